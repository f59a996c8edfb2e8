/*
 * Shows one configuration level button as selected, unlocked or locked by colouring its background
 * with ActiveColor, UnlockedColor or LockedColor and by swapping between a Level N label and a
 * lock with its gold price. The state comes from MainController.GameStatus. UpdateButton runs on
 * Start, from Update no more than every 0.3 seconds, and right after a click. A click on a locked
 * button hands the option and level to MainMenuController for the unlock dialog; a click on any
 * other button makes this level the active one.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConfigurationOptionButton : MonoBehaviour
{
    public Image BackgroundImage;
    public Image LockImage;
    public Text ButtonText;
    public Text LockText;

    public Color LockedColor;
    public Color UnlockedColor;
    public Color ActiveColor;


    public CONFIGURATIONOPTIONS ConfigurationOption;
    public int ConfigurationLevel;
    /// <summary>
    /// Selected and Locked are recomputed on every refresh, and OnClicked reads Locked, so it
    /// reflects the latest refresh, which can be up to 0.3 s old.
    /// </summary>
    public bool Selected;
    public bool Locked;

    public MainMenuController MainMenuControllerObject;

    private float lastChecked;

    private void Start()
    {
        UpdateButton();
    }

    private void UpdateButton()
    {
        Selected = false;
        Locked = false;

        // Checked in this order so a selected level wins over its unlocked state; a level that is
        // neither falls to the locked branch.
        if (MainController.GameStatus.OptionSelectionStatus(ConfigurationOption, ConfigurationLevel))
        {
            ButtonText.gameObject.SetActive(true);
            LockText.gameObject.SetActive(false);
            LockImage.gameObject.SetActive(false);
            BackgroundImage.color = ActiveColor;

            // With ConfigurationLevel 3 the label reads Level 3.
            ButtonText.text = "Level " + ConfigurationLevel.ToString();

            Selected = true;
        }
        else if (MainController.GameStatus.OptionUnlockStatus(ConfigurationOption, ConfigurationLevel))
        {
            ButtonText.gameObject.SetActive(true);
            LockText.gameObject.SetActive(false);
            LockImage.gameObject.SetActive(false);
            BackgroundImage.color = UnlockedColor;

            ButtonText.text = "Level " + ConfigurationLevel.ToString();
        }
        else
        {
            ButtonText.gameObject.SetActive(false);
            LockText.gameObject.SetActive(true);
            LockImage.gameObject.SetActive(true);
            BackgroundImage.color = LockedColor;

            int requiredGold = MainController.GameStatus.GetPriceForCarUnlockOption(ConfigurationOption, ConfigurationLevel);
            LockText.text = "Unlock\n" + requiredGold.ToString() + " Gold";

            Locked = true;
        }

        lastChecked = Time.timeSinceLevelLoad;
    }

    private void Update()
    {
        if (lastChecked + 0.3f > Time.timeSinceLevelLoad)
            return;

        UpdateButton();
    }

    public void OnClicked()
    {
        if (Locked)
            MainMenuControllerObject.OnUnlockOptionsButtonClicked(ConfigurationOption, ConfigurationLevel);
        else
        {
            MainController.GameStatus.SelectActiveOption(ConfigurationOption, ConfigurationLevel);
            UpdateButton();
        }
    }
}
