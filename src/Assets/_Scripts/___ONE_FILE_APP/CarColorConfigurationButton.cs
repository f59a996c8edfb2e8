/*
 * Drives one car colour option button, which shows whether its option and level is selected,
 * unlocked or locked according to MainController.GameStatus. UpdateButton runs at Start, again
 * from Update no more than every 0.3 seconds, and right after a click. Clicking a locked button
 * asks MainMenuController to open the unlock dialog; clicking any other button makes this option
 * active.
 */
using UnityEngine;
using UnityEngine.UI;

public class CarColorConfigurationButton : MonoBehaviour
{
    public Image LockImage;
    public Image ActiveImage;    
    public Text LockText;
    
    public CONFIGURATIONOPTIONS ConfigurationOption;
    public int ConfigurationLevel;
    public bool Selected;
    public bool Locked;

    public MainMenuController MainMenuControllerObject;

    /// <summary>
    /// Time.timeSinceLevelLoad of the last refresh; Update compares against it to throttle polling.
    /// </summary>
    private float lastChecked;

    private void Start()
    {
        UpdateButton();
    } 

    private void Update()
    {
        // Returns until 0.3 s have passed since the last refresh; e.g. a refresh at 2.0 s means
        // the next one happens on the first frame at or after 2.3 s.
        if (lastChecked + 0.3f > Time.timeSinceLevelLoad)
            return;

        UpdateButton();
    }

    private void UpdateButton()
    {
        Selected = false;
        Locked = false;

        // Selection is tested before unlock status, so a selected option shows the active marker
        // and never the lock.
        if (MainController.GameStatus.OptionSelectionStatus(ConfigurationOption, ConfigurationLevel))
        {
            ActiveImage.gameObject.SetActive(true);

            LockText.gameObject.SetActive(false);
            LockImage.gameObject.SetActive(false);

            Selected = true;
        }
        else if (MainController.GameStatus.OptionUnlockStatus(ConfigurationOption, ConfigurationLevel))
        {
            ActiveImage.gameObject.SetActive(false);

            LockText.gameObject.SetActive(false);
            LockImage.gameObject.SetActive(false);
        }
        else
        {
            ActiveImage.gameObject.SetActive(false);

            LockText.gameObject.SetActive(true);
            LockImage.gameObject.SetActive(true);

            int requiredGold = MainController.GameStatus.GetPriceForCarUnlockOption(ConfigurationOption, ConfigurationLevel);
            // For a price of 500 the label reads Unlock on one line and 500 Gold on the next.
            LockText.text = "Unlock\n" + requiredGold.ToString() + " Gold";

            Locked = true;
        }

        lastChecked = Time.timeSinceLevelLoad;
    }

    public void OnClicked()
    {
        if (Locked)
            MainMenuControllerObject.OnUnlockOptionsButtonClicked(ConfigurationOption, ConfigurationLevel);
        else
        {
            // Refreshes at once instead of waiting for the next 0.3 s poll; other buttons for the
            // same option catch up on their own polls.
            MainController.GameStatus.SelectActiveOption(ConfigurationOption, ConfigurationLevel);
            UpdateButton();
        }
    }
}
