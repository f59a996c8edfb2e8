/*
 * A confirmation dialog for buying either a car option tier or a track with gold. Each Initialize
 * method stores the item and its price from GameStatus and sets _isCarConfiguration to say which
 * kind it is. UpdatePanel then shows the name and price and disables Yes when gold is short.
 * OnYesClicked uses the flag to call the matching unlock; a track purchase also continues through
 * the stored MainMenuController. Both buttons hide the dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnlockDialogController : MonoBehaviour
{
    public Text OptionNameText;
    public Text OptionPriceText;
    public Button YesButton;

    private string _optionName;
    private int _price;
    private bool _isCarConfiguration;
    private CONFIGURATIONOPTIONS _configurationOption;
    private int _tier;
    private int _trackID;
    public Color HasEnoughGoldColor;
    public Color HasNotEnoughGoldColor;

    /// <summary>
    /// This is set only by the track dialog; the car path neither sets nor reads it.
    /// </summary>
    private MainMenuController _mainMenuControllerObject;

    public void InitializeCarOptionUnlockDialog(CONFIGURATIONOPTIONS configurationOption, int tier)
    {
        _configurationOption = configurationOption;
        _price = MainController.GameStatus.GetPriceForCarUnlockOption(configurationOption, tier);
        _tier = tier;
        _optionName = MainController.GameStatus.GetNameForConfigurationOption(_configurationOption) + " tier " + tier;
        _isCarConfiguration = true;
        UpdatePanel();
    }

    public void InitializeTrackUnlockDialog(int trackID, MainMenuController mainMenuController)
    {
        _mainMenuControllerObject = mainMenuController;
        _trackID = trackID;
        _price = MainController.GameStatus.GetPriceTrackUnlockOption(trackID);
        _optionName = "Track number #" + trackID;
        _isCarConfiguration = false;
        UpdatePanel();
    }

    private void UpdatePanel()
    {
        OptionNameText.text = _optionName;

        // Having exactly the price is enough; e.g. a price of 500 with 500 gold leaves Yes
        // enabled.
        if(_price > MainController.GameStatus.GetGoldAmount())
        {
            OptionPriceText.text = "Price : " + _price + " Gold\nYou don't have enough Gold for this.";
            OptionPriceText.color = HasNotEnoughGoldColor;
            YesButton.interactable = false;
        }
        else
        {
            OptionPriceText.text = "Price : " + _price + " Gold";
            OptionPriceText.color = HasEnoughGoldColor;
            YesButton.interactable = true;
        }
    }

    public void OnYesClicked()
    {
        if (_isCarConfiguration)
        {
            MainController.GameStatus.UnlockOption(_configurationOption, _tier, _price);
        }
        else
        {
            MainController.GameStatus.UnlockTrack(_trackID, _price);
            _mainMenuControllerObject.OnRaceButtonClicked();
        }

        gameObject.SetActive(false);
    }

    public void OnNoClicked()
    {
        gameObject.SetActive(false);
    }


}
