/*
 * Holds the shop panel's objects, its price and status texts and three purchase flags.
 * MainMenuController calls UpdatePanelStatus each time it opens the shop, and the three OnBuy
 * methods are public so button events can reach them. Every method body is empty, so none of these
 * calls changes the panel or the flags.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopPanelController : MonoBehaviour {
    public MainMenuController MainMenuControllerObject;

    public GameObject NaBPro_ShopObject;
    public GameObject BeforeProText;
    public GameObject AfterProText;

    public GameObject UnlockTopicText;
    public GameObject UnlockCarUpgrades_ShopObject;
    public GameObject UnlockTracks_ShopObject;

    public GameObject AdShopObject;

    public Text IAPStatusText;

    public Text ProPriceText;
    public Text UnlockCarUpgradesPriceText;
    public Text UnlockTracksPriceText;

    private bool _pro;
    private bool _unlockCarUpgrades;
    private bool _unlockTracks;

    private float lastChecked;

    private void Start()
    {
    }

    private void Update()
    {

    }

    public void OnBuyProButtonClicked()
    {

    }

    public void OnBuyUnlockTracksButtonClicked()
    {

    }

    public void OnBuyUnlockCarUpgradesButtonClicked()
    {

    }

    public void UpdatePanelStatus()
    {

    }

    private void SetIAPStatusText()
    {

    }
    
}
