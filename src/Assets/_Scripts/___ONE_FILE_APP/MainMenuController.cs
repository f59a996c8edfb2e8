/*
 * Runs the main menu as a small state machine. Each button handler hides every panel, shows one,
 * sets the back button and records the matching MainMenuState in the static
 * MainController.MainMenuState. Start registers the six panels, shows the main menu and loads the
 * track information that track selection later reads from TrackInfoLoader. Back returns to the
 * main menu from any sub-panel state and only logs an error otherwise. Starting a race stores the
 * track through MainController and loads the racing scene, while unlock requests open the unlock
 * dialog on top of the current panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuController : MonoBehaviour
{
    public enum MainMenuState
    {
        // MainMenuController is currently showing main menu which will lead user to other menus listed below.
        MainMenu,

        // MainMenuController is currently showing track selection screen.
        TrackSelection,

        // MainMenuController has deactivated it's gameobject or is currently in a scene which is not main menu.
        RaceStarted,

        // MainMenuController is currently showing built in configuration panel.
        Configuration,

        // MainMenuController is currently showing Settings panel, which will allow user to configure control mode, graphics mode etc..
        Settings,

        // MainMenuController is currently showing NaB Pro Buy Panel.
        Shop,

        // MainMenuController is currently showing advertisement panel which will encourage user to watch (or skip) an advertisement.
        Advertisement
    };

    // Handy references to in-scene objects.
    public MainController MainControllerObject;
    public AudioController AudioControllerObject;
    // Handy references to in-scene UI objects.
    public GameObject MainMenuObject;
    public GameObject SettingsPanelObject;
    public GameObject TrackSelectionPanelObject;
    public GameObject ConfigurationPanelObject;
    public GameObject ShopPanelObject;

    public GameObject AdvertisementPanelObject;
    public AdvertisementPanelController AdvertisementPanelControllerObject;

    public GameObject BackButtonObject;
    public GameObject ShopButtonObject;

    public UnlockDialogController UnlockDialogObject;

    public ShopPanelController ShopPanelControllerObject;

    /// <summary>
    /// Filled in Start. HideAllPanels iterates it, so handlers that hide panels depend on Start
    /// having run.
    /// </summary>
    private List<GameObject> _panels;

    private void HideAllPanels()
    {
        foreach (var panel in _panels)
            panel.SetActive(false);
    }

    /// <summary>
    /// Sets the back button's visibility from the first argument.
    /// </summary>
    private void ShowButtons(bool backButtonVisibility, bool shopButtonVisibility)
    {
        BackButtonObject.SetActive(backButtonVisibility);
        ShopButtonObject.SetActive(false);
    }    
    
    private void Start()
    {
        _panels = new List<GameObject>();
        _panels.Add(MainMenuObject);
        _panels.Add(SettingsPanelObject);
        _panels.Add(TrackSelectionPanelObject);
        _panels.Add(ConfigurationPanelObject);
        _panels.Add(ShopPanelObject);
        _panels.Add(AdvertisementPanelObject);

        // Every panel is hidden first, so only the main menu stays active, whatever state the
        // scene was saved in.
        HideAllPanels();
        

        MainMenuObject.SetActive(true);
        ShowButtons(false, true);

        MainController.MainMenuState = MainMenuController.MainMenuState.MainMenu;

        // Loads track data when the menu starts; GoToTrackSelection later reads
        // TrackInfoLoader.TrackXMLDataStorage.
        TrackInfoLoader.LoadTrackInfo();
    }

    private void Update()
    {

    }

    public void OnShopButtonClicked()
    {
        AudioControllerObject.PlayUIClick();
        HideAllPanels();
        ShopPanelObject.SetActive(true);
        ShowButtons(true, false);
        // Refreshes the shop content each time the shop opens, after the panel is active.
        ShopPanelControllerObject.UpdatePanelStatus();
        MainController.MainMenuState = MainMenuController.MainMenuState.Shop;
    }



    public void OnRaceButtonClicked()
    {
        AudioControllerObject.PlayUIClick();
        GoToTrackSelection();
    }

    private void GoToTrackSelection()
    {
        HideAllPanels();

        // The panel is initialized with the track list before it is activated.
        TrackSelectionPanelController trackSelect = TrackSelectionPanelObject.GetComponent<TrackSelectionPanelController>();
        trackSelect.Initialize(TrackInfoLoader.TrackXMLDataStorage.TrackListXMLRootData, this);
        TrackSelectionPanelObject.SetActive(true);

        MainController.MainMenuState = MainMenuController.MainMenuState.TrackSelection;
        ShowButtons(true, true);
    }

    public void OnStartRaceButtonClicked(TrackListXMLTrack trackInfo)
    {
        AudioControllerObject.PlayUIClick();
        HideAllPanels();

        // Marks RaceStarted before the scene change. The state is static, so it stays RaceStarted
        // until a MainMenuController Start sets it back to MainMenu.
        MainController.MainMenuState = MainMenuController.MainMenuState.RaceStarted;
        MainControllerObject.GoToRacingScene(trackInfo);
    }

    public void OnUnlockTrackButtonClicked(TrackListXMLTrack trackInfo)
    {
        // The unlock dialog is not one of the managed panels, so it opens over the track selection
        // panel without changing MainMenuState.
        AudioControllerObject.PlayUIClick();
        // Prepare button
        UnlockDialogObject.InitializeTrackUnlockDialog(trackInfo.TrackID, this);
        // Activate dialog.
        UnlockDialogObject.gameObject.SetActive(true);

    }

    public void OnUnlockOptionsButtonClicked(CONFIGURATIONOPTIONS configurationOption, int tier)
    {
        AudioControllerObject.PlayUIClick();
        // Unlike the track dialog, this one is given only the option and tier, not this
        // controller.
        UnlockDialogObject.InitializeCarOptionUnlockDialog(configurationOption, tier);
        UnlockDialogObject.gameObject.SetActive(true);
    }


    public void OnConfigurationButtonClicked()
    {
        AudioControllerObject.PlayUIClick();
        HideAllPanels();
        ConfigurationPanelObject.SetActive(true);

        MainController.MainMenuState = MainMenuController.MainMenuState.Configuration;
        ShowButtons(true, true);
    }

    public void OnSettingsButtonClicked()
    {
        AudioControllerObject.PlayUIClick();
        HideAllPanels();
        SettingsPanelObject.SetActive(true);

        MainController.MainMenuState = MainMenuController.MainMenuState.Settings;
        ShowButtons(true, true);
    }

    public void OnBackButtonClicked()
    {
        AudioControllerObject.PlayUIClick();

        // RaceStarted and any other unlisted state fall to the default case and only log an error.
        switch(MainController.MainMenuState)
        {
            case MainMenuState.MainMenu:
                Debug.LogError("Back clicked while already in main menu.");
                break;

            // Every sub-panel state, including Advertisement, leads straight back to the main
            // menu.
            case MainMenuState.TrackSelection:
            case MainMenuState.Configuration:
            case MainMenuState.Settings:
            case MainMenuState.Shop:
            case MainMenuState.Advertisement:
                GoToMainMenu();                
                break;


            default:
                Debug.LogError("Back clicked while in unkown menu state (" + MainController.MainMenuState + ").");
                break;
        }
    }

    private void GoToMainMenu()
    {
        HideAllPanels();
        MainMenuObject.SetActive(true);

        MainController.MainMenuState = MainMenuController.MainMenuState.MainMenu;
        ShowButtons(false, true);
    }
}
