// RacingScene as its scene file would hold it: controllers, track loader, car, cameras, controls, race UI and menus.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using B = Build;

public static class RacingScene
{
    public static void Build()
    {
        // The prefabs are made first, because the loader's prefab fields are read from
        // TrackPrefabs just below.
        TrackPrefabs.Make();
        var main = B.Add<MainController>("MainController");
        var race = B.Add<RaceController>("RaceController");
        var loader = B.Add<TrackLoader>("Track");
        var triggers = B.Add<RaceTriggers>("RaceTriggers");
        // MainController reaches the loader and the race controller, and the race controller and
        // triggers point back to it.
        main.TrackLoaderObject = loader;
        main.RaceControllerObject = race;
        main.TestTrackName = "test";
        race.MainControllerObject = main;
        triggers.RaceControllerObject = race;
        loader.RaceTriggersObject = triggers;
        loader.TrackPartPrefab = TrackPrefabs.TrackPart;
        loader.CheckpointAreaPrefab = TrackPrefabs.CheckpointArea;
        loader.JumpPrefab = TrackPrefabs.Jump;
        loader.FinishAreaPrefab = TrackPrefabs.FinishArea;

        // The start location is (0, 0, 2), and the car is placed at that spot when built.
        race.StartingLocationTransform = B.Obj("StartingLocation").transform;
        race.StartingLocationTransform.position = new Vector3(0, 0, 2);
        GameObject car = B.Obj("Car");
        // The "Car" tag makes the screen listing print the car's position, speed, texture and the
        // skybox.
        car.tag = "Car";
        car.transform.position = race.StartingLocationTransform.position;
        // The Rigidbody holds the velocity Car reads and writes each frame.
        car.AddComponent<Rigidbody>();
        BoxCollider body = car.AddComponent<BoxCollider>();
        // The box is 1.5 high with its centre 0.75 up, so its bottom sits at the car's origin.
        body.center = new Vector3(0, 0.75f, 0);
        body.size = new Vector3(2, 1.5f, 4);
        race.CarMaterial = B.Material("CarMaterial");
        // The material created here goes to both the race controller and the car's renderer.
        car.AddComponent<MeshRenderer>().material = race.CarMaterial;
        car.AddComponent<Car>().RaceControllerObject = race;
        race.CarTransform = loader.CarTransform = car.transform;
        // The chase and hood cameras are children of the car at local offsets, so they follow it.
        // The sky camera has no parent, so its offset is a world position.
        race.Cameras = new List<GameObject> { Camera("ChaseCamera", car.transform, new Vector3(0, 3, -8)),
            Camera("HoodCamera", car.transform, new Vector3(0, 1.5f, 1)), Camera("SkyCamera", null, new Vector3(0, 200, 0)) };
        race.SkyboxDesert = B.Material("SkyboxDesert");
        race.SkyboxCoastal = B.Material("SkyboxCoastal");
        race.SkyboxCrater = B.Material("SkyboxCrater");
        race.RedCarTexture = B.Texture("RedCarTexture");
        race.BlueCarTexture = B.Texture("BlueCarTexture");
        race.GreenCarTexture = B.Texture("GreenCarTexture");
        race.PurpleCarTexture = B.Texture("PurpleCarTexture");
        race.YellowCarTexture = B.Texture("YellowCarTexture");

        Transform canvas = B.Obj("Canvas").transform;
        // The race triggers hold the controls built under the canvas.
        var controls = Controls(canvas);
        triggers.CarControlsObject = controls;
        GameObject timer = B.Text("RaceTimer", canvas).gameObject;
        timer.AddComponent<RaceTimer>().RaceControllerObject = race;
        Transform record = B.Obj("RecordPanel", canvas).transform;
        B.Text("RecordTopic", record, "Record :");
        // The record text sits inside RecordPanel. RaceUIObjects lists that panel through the
        // text's parent, so hiding it hides both the topic and the record.
        race.RaceRecordUIObject = B.Text("RaceRecord", record).gameObject.AddComponent<RaceRecordUI>();
        race.RaceRecordUIObject.RaceControllerObject = race;
        // The race UI list holds the controls, the record panel, the in-race menu and the timer.
        // The starting lights and the race-ended panel are not in it.
        race.RaceUIObjects = new List<GameObject> { controls.gameObject, race.RaceRecordUIObject.transform.parent.gameObject,
            InRaceMenu(canvas, race).gameObject, timer };
        StartingLights(canvas);
        // The race-ended panel is built inactive.
        race.RaceEndedUIObject = RaceEnded(canvas, main, race);
    }

    /// <summary>
    /// SceneCamera marks the object for the screen listing's camera line. The position is relative
    /// to the parent when there is one.
    /// </summary>
    static GameObject Camera(string name, Transform parent, Vector3 at)
    {
        GameObject go = B.Add<SceneCamera>(name, parent).gameObject;
        go.transform.localPosition = at;
        return go;
    }

    static CarControls Controls(Transform canvas)
    {
        var c = B.Add<CarControls>("Controls", canvas);
        // Each panel is an Image with the "ControlPanel" sprite under the controls object.
        GameObject Panel(string name) => B.Image(name, c.transform, B.Sprite("ControlPanel")).gameObject;
        // A hold control is an Image with a sprite of its own name. Pressing it calls down on the
        // controls, and releasing it calls up.
        void Hold(string name, Transform panel, string down, string up) =>
            B.Press(B.Image(name, panel, B.Sprite(name)).gameObject, c, down, up);
        // The eight panels are stored at index i × 4 + k. Here i is 0 for Low and 1 for Center,
        // and k is 0 to 3 for throttle slider, pedals, steering slider and steering buttons. For
        // example, made[6] is SteerCenterSlider.
        GameObject[] made = new GameObject[8];
        string[] at = { "Low", "Center" };
        for (int i = 0; i < 2; i++)
        {
            GameObject throttle = made[i * 4] = Panel("Speed" + at[i] + "Slider");
            B.Slider("Throttle", throttle.transform, -1, 1, c, "OnThrottleChange");
            GameObject pedals = made[i * 4 + 1] = Panel("Speed" + at[i] + "Buttons");
            Hold("Forward", pedals.transform, "Forward", "ForwardReleased");
            // The Brake control calls Break and BreakReleased on the controls.
            Hold("Brake", pedals.transform, "Break", "BreakReleased");
            GameObject steer = made[i * 4 + 2] = Panel("Steer" + at[i] + "Slider");
            // The steering slider also carries a hold control: pressing it calls
            // OnSteeringStatusChanged(true) and releasing it calls the same method with false.
            // Names repeat across the Low and Center sets, so the second active one needs a
            // number, as in "slide Steering 0.5 2".
            var press = B.Slider("Steering", steer.transform, -1, 1, c, "OnSteeringChange").gameObject.AddComponent<PressControl>();
            press.onDown.AddPersistentListener(c, "OnSteeringStatusChanged", true);
            press.onUp.AddPersistentListener(c, "OnSteeringStatusChanged", false);
            GameObject buttons = made[i * 4 + 3] = Panel("Steer" + at[i] + "Buttons");
            Hold("Left", buttons.transform, "Left", "LeftReleased");
            Hold("Right", buttons.transform, "Right", "RightReleased");
        }
        c.CP_SpeedLowSlider = made[0];
        c.CP_SpeedLowButtons = made[1];
        c.CP_SteerLowSlider = made[2];
        c.CP_SteerLowButtons = made[3];
        c.CP_SpeedCenterSlider = made[4];
        c.CP_SpeedCenterButtons = made[5];
        c.CP_SteerCenterSlider = made[6];
        c.CP_SteerCenterButtons = made[7];
        c.SteerRotateDevice = B.Image("RotateDevice", c.transform, B.Sprite("RotateDevice")).gameObject;
        // The auto-steering LED shows its state by swapping its Image between the dark, red and
        // green sprites.
        c.AutoSteeringLed = B.Add<NotificationLedController>("AutoSteeringLed", c.transform);
        c.AutoSteeringLed.LedType = NOTIFICATIONCONTROLLERTYPE.AutoSteering;
        c.AutoSteeringLed.LedObject = c.AutoSteeringLed.gameObject.AddComponent<Image>();
        c.AutoSteeringLed.DarkLight = B.Sprite("LedDark");
        c.AutoSteeringLed.RedLight = B.Sprite("LedRed");
        c.AutoSteeringLed.GreenLight = B.Sprite("LedGreen");
        // The steering visualizer has no listener and is not interactable, so a click on it is
        // refused.
        c.Steeringvisualizer = B.Slider("SteeringVisualizer", c.transform, -1, 1);
        c.Steeringvisualizer.interactable = false;
        return c;
    }

    static MenuController InRaceMenu(Transform canvas, RaceController race)
    {
        var menu = B.Add<MenuController>("InRaceMenu", canvas);
        Transform m = menu.transform;
        // DebugMenu is turned on for this menu.
        menu.DebugMenu = true;
        menu.MenuButtonObject = B.Button("Menu", m, menu, "ShowMenu").gameObject;
        Transform top = B.Obj("MenuTopPanel", m).transform;
        menu.MenuTopPanelObject = top.gameObject;
        // The left and right buttons page through Menus, and CloseMenu calls HideMenu.
        menu.MenuLeftButtonObject = B.Button("MenuLeft", top, menu, "MenuLeft").gameObject;
        menu.MenuRightButtonObject = B.Button("MenuRight", top, menu, "MenuRight").gameObject;
        B.Button("CloseMenu", top, menu, "HideMenu");
        Transform cameras = B.Obj("CameraMenu", m).transform;
        B.Text("CameraMenuTopic", cameras, "Camera");
        // NextCamera and CancelRace call the race controller directly, not the menu.
        B.Button("NextCamera", cameras, race, "NextCamera");
        Transform quit = B.Obj("RaceMenu", m).transform;
        B.Text("RaceMenuTopic", quit, "Race");
        B.Button("CancelRace", quit, race, "CancelRace");
        // The Menus list holds the camera menu first and then the race menu.
        menu.Menus = new List<GameObject> { cameras.gameObject, quit.gameObject };
        return menu;
    }

    static void StartingLights(Transform canvas)
    {
        var lights = B.Add<StartingLightsController>("StartingLights", canvas);
        // The three lights are Images. The dark, red and green sprites assigned below are what the
        // listing names.
        lights.Light1Object = B.Image("Light1", lights.transform);
        lights.Light2Object = B.Image("Light2", lights.transform);
        lights.Light3Object = B.Image("Light3", lights.transform);
        lights.DarkLight = B.Sprite("DarkLight");
        lights.RedLight = B.Sprite("RedLight");
        lights.GreenLight = B.Sprite("GreenLight");
        lights.AudioSourceObject = lights.gameObject.AddComponent<AudioSource>();
        lights.AudioSourceObject.clip = B.Clip("StartBeep");
    }

    static GameObject RaceEnded(Transform canvas, MainController main, RaceController race)
    {
        var ended = B.Add<RaceEndedUIController>("RaceEnded", canvas, false);
        Transform e = ended.transform;
        ended.RaceControllerObject = race;
        ended.FadeBackgroundImage = B.Image("FadeBackground", e);
        ended.FadeFromColor = Color.clear;
        // The fade runs from fully clear to black at 0.8 alpha.
        ended.FadeToColor = new Color(0, 0, 0, 0.8f);
        ended.EndTimeTextObject = B.Text("EndTime", e);
        ended.RaceEndedNewRecordObject = B.Text("NewRecord", e, "New track record!").gameObject;
        ended.RaceEndedCurrentRecordObject = B.Obj("CurrentRecord", e);
        ended.RaceEndedCurrentRecordText = B.Text("CurrentRecordText", ended.RaceEndedCurrentRecordObject.transform);
        Transform stats = B.Obj("Statistics", e).transform;
        ended.StatisticsView = stats.gameObject;
        B.Text("FinishedTopic", stats, "Finished :");
        ended.FinishedReward = B.Text("FinishedReward", stats);
        ended.PlaceText = B.Text("Place", stats);
        ended.PlaceReward = B.Text("PlaceReward", stats);
        ended.ProTopic = B.Text("ProTopic", stats, "Reward :");
        ended.ProReward = B.Text("ProReward", stats);
        B.Text("TotalTopic", stats, "Total :");
        ended.TotalReward = B.Text("TotalReward", stats);
        ended.AdWarning = B.Obj("AdWarning", stats);
        ended.AdWarningText = B.Text("AdWarningText", ended.AdWarning.transform);
        // One AudioSource plays both the cheer and the boos clips.
        ended.AudioSourceObject = ended.gameObject.AddComponent<AudioSource>();
        ended.AudioClipCheer = B.Clip("Cheer");
        ended.AudioClipBhoos = B.Clip("Boos");
        // PlayAgain goes to the main controller, while the MainMenu button calls GoBackToMainMenu
        // on the race controller.
        B.Button("PlayAgain", e, main, "PlayAgain");
        B.Button("MainMenu", e, race, "GoBackToMainMenu");
        return ended.gameObject;
    }
}
