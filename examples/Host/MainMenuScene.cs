// MainMenuScene as its scene file would hold it: main menu, track selection, unlock dialog, car configuration, settings, shop, music.
using UnityEngine;
using UnityEngine.UI;
using B = Build;

public static class MainMenuScene
{
    /// <summary>
    /// These colours fill the locked, active and selected colour fields and the unlock dialog's
    /// gold colours.
    /// </summary>
    static readonly Color Grey = new Color(0.5f, 0.5f, 0.5f), Orange = new Color(1f, 0.6f, 0f), Green = new Color(0.2f, 0.8f, 0.2f), Red = new Color(0.9f, 0.2f, 0.2f);
    /// <summary>
    /// The lock sprite is shared by every lock image. It is set at the start of Build and read by
    /// TrackEntry, so it must be assigned before the track template is made.
    /// </summary>
    static Sprite _lock;

    public static void Build()
    {
        _lock = B.Sprite("Lock");
        B.Add<SceneCamera>("Main Camera");
        // MainController and MainMenuController are given references to each other, and the menu
        // also gets the AudioController.
        var main = B.Add<MainController>("MainController");
        var menu = B.Add<MainMenuController>("MainMenuController");
        var audio = B.Add<AudioController>("AudioController");
        // The click sound's AudioSource sits on the AudioController's own object.
        audio.UIClickAudioSource = audio.gameObject.AddComponent<AudioSource>();
        audio.UIClickAudioSource.clip = B.Clip("UIClick");
        main.MainMenuControllerObject = menu;
        menu.MainControllerObject = main;
        menu.AudioControllerObject = audio;

        Transform canvas = B.Obj("Canvas").transform;
        // The gold counter sits directly under the canvas, so hiding any one panel leaves it
        // visible.
        B.Text("Gold", canvas).gameObject.AddComponent<GoldCounterController>();
        Transform mainMenu = B.Obj("MainMenu", canvas).transform;
        menu.MainMenuObject = mainMenu.gameObject;
        // Button names are the words a player types after "click". Each button calls the named
        // method on the menu controller.
        B.Button("Race", mainMenu, menu, "OnRaceButtonClicked");
        B.Button("Configuration", mainMenu, menu, "OnConfigurationButtonClicked");
        B.Button("Settings", mainMenu, menu, "OnSettingsButtonClicked");
        // Back and Shop are children of the canvas rather than of MainMenu, so deactivating
        // MainMenu does not hide them.
        menu.BackButtonObject = B.Button("Back", canvas, menu, "OnBackButtonClicked").gameObject;
        menu.ShopButtonObject = B.Button("Shop", canvas, menu, "OnShopButtonClicked").gameObject;

        // Panels start inactive, so they and their children are skipped by lookups and by the
        // screen listing until something activates them.
        var tracks = B.Add<TrackSelectionPanelController>("TrackSelectionPanel", canvas, false);
        Transform tp = tracks.transform;
        menu.TrackSelectionPanelObject = tracks.gameObject;
        tracks.ProObject = B.Text("Pro", tp, "NaB Pro : full track rewards").gameObject;
        tracks.Reward100Object = B.Text("Reward100", tp, "Track reward 100%").gameObject;
        tracks.RewardWarningText = B.Text("RewardWarning", tp);
        tracks.RewardWarningObject = tracks.RewardWarningText.gameObject;
        tracks.TrackSelectionAreaObject = B.Obj("TrackSelectionArea", tp);
        // TrackEntry builds one entry and hands it over as a prefab, which the panel keeps as its
        // template.
        tracks.TrackSelectionPrefab = TrackEntry();

        Transform config = B.Obj("ConfigurationPanel", canvas, false).transform;
        menu.ConfigurationPanelObject = config.gameObject;
        // Six options at five levels each make thirty buttons, named option plus level, such as
        // "MotorPower3".
        foreach (CONFIGURATIONOPTIONS option in new[] { CONFIGURATIONOPTIONS.MotorPower, CONFIGURATIONOPTIONS.CarWeight,
            CONFIGURATIONOPTIONS.DriverCorrectionAngle, CONFIGURATIONOPTIONS.SuspensionStiffness, CONFIGURATIONOPTIONS.SuspensionHeight, CONFIGURATIONOPTIONS.TireQuality })
            for (int level = 1; level <= 5; level++)
            {
                string name = option.ToString() + level;
                // Choice adds a Button whose click calls OnClicked on the option component itself.
                // The background Image is then placed on the same object.
                var o = Choice<ConfigurationOptionButton>(name, config);
                o.BackgroundImage = o.gameObject.AddComponent<Image>();
                o.ButtonText = B.Text(name + "Level", o.transform);
                o.LockImage = B.Image(name + "LockImage", o.transform, _lock);
                o.LockText = B.Text(name + "Lock", o.transform);
                o.LockedColor = Grey;
                o.UnlockedColor = Color.white;
                o.ActiveColor = Orange;
                o.ConfigurationOption = option;
                o.ConfigurationLevel = level;
                o.MainMenuControllerObject = menu;
            }
        // Five colour buttons, CarColor1 to CarColor5, mark the chosen level with a "Selected"
        // sprite image instead of background colours.
        for (int level = 1; level <= 5; level++)
        {
            string name = "CarColor" + level;
            var c = Choice<CarColorConfigurationButton>(name, config);
            c.ActiveImage = B.Image(name + "Active", c.transform, B.Sprite("Selected"));
            c.LockImage = B.Image(name + "LockImage", c.transform, _lock);
            c.LockText = B.Text(name + "Lock", c.transform);
            c.ConfigurationOption = CONFIGURATIONOPTIONS.CarColor;
            c.ConfigurationLevel = level;
            c.MainMenuControllerObject = menu;
        }

        var settings = B.Add<SettingsPanelController>("SettingsPanel", canvas, false);
        menu.SettingsPanelObject = settings.gameObject;
        settings.MainMenuControllerObject = menu;
        settings.SelectedColor = Orange;
        settings.UnselectedColor = Grey;
        // Set makes a settings button that calls method(value) on the settings controller. It tags
        // the object with marker component T and returns an Image on the same object for a
        // settings field. For example, "DeadzoneMax" calls OnControllerDeadzoneSelected(2).
        Image Set<T>(string name, string method, int value) where T : Component
        {
            Button b = B.Button(name, settings.transform, settings, method, value);
            b.gameObject.AddComponent<T>();
            return b.gameObject.AddComponent<Image>();
        }
        // Buttons that share a method differ only in the value passed. Left and Center controls
        // pass 0 and 1, and the steering types pass 0 to 2.
        settings.CtrL_DefaultImage = Set<ControlSelectionButton>("ControlsLeft", "OnControllerLocationSelected", 0);
        settings.CtrL_CenterImage = Set<ControlSelectionButton>("ControlsCenter", "OnControllerLocationSelected", 1);
        settings.CtrL_ThrottleSliderImage = Set<ControlSelectionButton>("ThrottleSlider", "OnThrottleTypeSelected", 0);
        settings.CtrL_ThrottleButtonsImage = Set<ControlSelectionButton>("ThrottleButtons", "OnThrottleTypeSelected", 1);
        settings.CtrL_SteeringSliderImage = Set<ControlSelectionButton>("SteeringSlider", "OnSteeringTypeSelected", 0);
        settings.CtrL_SteeringButtonsImage = Set<ControlSelectionButton>("SteeringButtons", "OnSteeringTypeSelected", 1);
        settings.CtrL_SteeringDevRotImage = Set<ControlSelectionButton>("SteeringRotate", "OnSteeringTypeSelected", 2);
        settings.SliderDZ_MinImage = Set<ControlDeadzoneButton>("DeadzoneMin", "OnControllerDeadzoneSelected", 0);
        settings.SliderDZ_DefaultImage = Set<ControlDeadzoneButton>("DeadzoneDefault", "OnControllerDeadzoneSelected", 1);
        settings.SliderDZ_MaxImage = Set<ControlDeadzoneButton>("DeadzoneMax", "OnControllerDeadzoneSelected", 2);
        settings.Gfx_MinImage = Set<GraphicsDetailsButton>("GraphicsLow", "OnGraphicsDetailsSelected", 0);
        settings.Gfx_DefaultImage = Set<GraphicsDetailsButton>("GraphicsDefault", "OnGraphicsDetailsSelected", 1);
        settings.Gfx_HighImage = Set<GraphicsDetailsButton>("GraphicsHigh", "OnGraphicsDetailsSelected", 2);
        settings.VersionTextObject = B.Text("Version", settings.transform);

        var shop = B.Add<ShopPanelController>("ShopPanel", canvas, false);
        Transform sh = shop.transform;
        menu.ShopPanelObject = shop.gameObject;
        menu.ShopPanelControllerObject = shop;
        shop.MainMenuControllerObject = menu;
        shop.IAPStatusText = B.Text("IAPStatus", sh);
        shop.BeforeProText = B.Text("BeforePro", sh).gameObject;
        shop.AfterProText = B.Text("AfterPro", sh).gameObject;
        // Each price text is a child of its buy button, so it shows and hides with that button.
        shop.NaBPro_ShopObject = B.Button("BuyPro", sh, shop, "OnBuyProButtonClicked").gameObject;
        shop.ProPriceText = B.Text("ProPrice", shop.NaBPro_ShopObject.transform);
        shop.UnlockTopicText = B.Text("UnlockTopic", sh).gameObject;
        shop.UnlockTracks_ShopObject = B.Button("BuyUnlockTracks", sh, shop, "OnBuyUnlockTracksButtonClicked").gameObject;
        shop.UnlockTracksPriceText = B.Text("UnlockTracksPrice", shop.UnlockTracks_ShopObject.transform);
        shop.UnlockCarUpgrades_ShopObject = B.Button("BuyUnlockCarUpgrades", sh, shop, "OnBuyUnlockCarUpgradesButtonClicked").gameObject;
        shop.UnlockCarUpgradesPriceText = B.Text("UnlockCarUpgradesPrice", shop.UnlockCarUpgrades_ShopObject.transform);
        shop.AdShopObject = B.Obj("AdShop", sh);

        // The advertisement panel's four result panels are children of it. The menu holds both the
        // panel object and its controller.
        var ad = B.Add<AdvertisementPanelController>("AdvertisementPanel", canvas, false);
        menu.AdvertisementPanelObject = ad.gameObject;
        menu.AdvertisementPanelControllerObject = ad;
        ad.WaitingPanelObject = B.Obj("AdWaiting", ad.transform);
        ad.SuccessPanelObject = B.Obj("AdSuccess", ad.transform);
        ad.SkippedPanelObject = B.Obj("AdSkipped", ad.transform);
        ad.FailedPanelObject = B.Obj("AdFailed", ad.transform);

        var dialog = B.Add<UnlockDialogController>("UnlockDialog", canvas, false);
        // The menu keeps the dialog's controller, not just its object.
        menu.UnlockDialogObject = dialog;
        dialog.OptionNameText = B.Text("OptionName", dialog.transform);
        dialog.OptionPriceText = B.Text("OptionPrice", dialog.transform);
        // Only the Yes button is kept in a field. The No button is just wired to OnNoClicked.
        dialog.YesButton = B.Button("Yes", dialog.transform, dialog, "OnYesClicked");
        B.Button("No", dialog.transform, dialog, "OnNoClicked");
        dialog.HasEnoughGoldColor = Green;
        dialog.HasNotEnoughGoldColor = Red;

        var music = B.Add<SoundtrackController>("Soundtrack");
        // The music's AudioSource is on the soundtrack object, and the screen listing reports it
        // while it plays.
        music.AudioSourceObject = music.gameObject.AddComponent<AudioSource>();
        music.AudioSourceObject.clip = B.Clip("Soundtrack");
        music.ToggleObject = B.Add<Toggle>("Mute", canvas);
        // SetMute on the soundtrack controller runs when the Mute toggle changes.
        music.ToggleObject.onValueChanged.AddPersistentListener(music, "SetMute");
    }

    static T Choice<T>(string name, Transform parent) where T : Component
    {
        T c = B.Add<T>(name, parent);
        c.gameObject.AddComponent<Button>().onClick.AddPersistentListener(c, "OnClicked");
        return c;
    }

    static GameObject TrackEntry()
    {
        var entry = B.Add<TrackSelectionController>("TrackEntry");
        Transform t = entry.transform;
        entry.TrackImage = B.Image("TrackImage", t);
        entry.FrameImage = B.Image("Frame", t);
        entry.ThemeInfoText = B.Text("Theme", t);
        entry.TrackInfoText = B.Text("TrackNumber", t);
        entry.TrackRecordsText = B.Text("Record", t);
        entry.TrackStatsText = B.Text("Stats", t);
        // A null target leaves the race button with no click listener.
        entry.StartRaceButton = B.Button("TrackButton", t, null, null);
        Transform b = entry.StartRaceButton.transform;
        entry.ButtonPlayImage = B.Image("Play", b, B.Sprite("Play"));
        entry.ButtonLockImage = B.Image("LockImage", b, _lock);
        // The lock image is disabled, and the screen listing shows only enabled images.
        entry.ButtonLockImage.enabled = false;
        entry.ButtonText = B.Text("ButtonText", b, "Race");
        // The prefab returned here is what the panel stores. The built entry itself is not kept by
        // Build.
        return B.Prefab(entry.gameObject);
    }
}
