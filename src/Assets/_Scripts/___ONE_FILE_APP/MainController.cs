/*
 * Holds game-wide state in static fields so that it outlives scene loads: the loaded GameState,
 * the selected track, the menu state, a component cache, and the player's control, graphics and
 * music settings. The first Awake in a run creates the cache, loads game data, then reads saved
 * settings through ES2 and applies the matching Unity quality level. Later Awakes skip all of this
 * because DataLoaded stays true. Instance methods switch between the racing and main menu scenes,
 * start a race through TrackLoader and RaceController, and query track records from GameStatus.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainController : MonoBehaviour
{
    /// <summary>
    /// Set once the first Awake has loaded data; SoundtrackController waits on it before reading
    /// settings.
    /// </summary>
    public static bool DataLoaded;
    /// <summary>
    /// Prefix joined with each setting name to form that setting's ES2 key.
    /// </summary>
    private static string _settingsFileString = "NaBSetting?tag=";

    // This object will store global data that will be needed troughout the game.
    public static TrackListXMLTrack SelectedTrackInfo;
    public static MainMenuController.MainMenuState MainMenuState;

    public static ComponentCache ComponentCacheObject;

    public static int ControllerLocation;
    public static int ControllerThrottleType;
    public static int ControllerSteeringType;
    public static int ControllerDeadzone;
    public static int GraphicsDetails;
    public static bool MusicMute;

    // Handy references to in-scene objects.
    public TrackLoader TrackLoaderObject;
    public RaceController RaceControllerObject;
    public MainMenuController MainMenuControllerObject;
    // During initial development it will be very handy to have a fixed, always working test track for running this project without running main menu.
    // I will keep this track name as a reference anyway.
    public string TestTrackName;

    public static GameState GameStatus;

    private void Awake()
    {
        // Order matters: settings must be loaded before InitializeQualityLevel reads
        // GraphicsDetails.
        if (!DataLoaded)
        {
            ComponentCacheObject = new ComponentCache();
            LoadData();
            DataLoaded = true;

            InitializeSettingsValues();
            InitializeQualityLevel();
        }
    }

    private static void InitializeQualityLevel()
    {
        // GraphicsDetails 2 picks Good and 0 picks Fast; 1 or any other value falls through to
        // Simple.
        if (GraphicsDetails == 2)
            SetQualitySetting("Good");
        else if (GraphicsDetails == 0)
            SetQualitySetting("Fast");
        else
            SetQualitySetting("Simple");
    }

    private static void SetQualitySetting(string name)
    {
        string[] names = QualitySettings.names;
        for (int i = 0; i < names.Length; i++)
        {
            // Matches the name exactly and case-sensitively. If no quality level has that name
            // nothing changes, and the level that is already active is not reapplied.
            if (string.Equals(names[i], name, System.StringComparison.Ordinal) && i != QualitySettings.GetQualityLevel())
                QualitySettings.SetQualityLevel(i, true);
        }
    }

    private void InitializeSettingsValues()
    {
        // Each setting falls back to a default when its key was never saved: 0 for the three
        // control settings, 1 for deadzone and graphics details, and false for music mute.
        if (ES2.Exists(_settingsFileString + "ControllerLocation"))
            ControllerLocation = ES2.Load<int>(_settingsFileString + "ControllerLocation");
        else
            ControllerLocation = 0;

        if (ES2.Exists(_settingsFileString + "ControllerThrottleType"))
            ControllerThrottleType = ES2.Load<int>(_settingsFileString + "ControllerThrottleType");
        else
            ControllerThrottleType = 0;

        if (ES2.Exists(_settingsFileString + "ControllerSteeringType"))
            ControllerSteeringType = ES2.Load<int>(_settingsFileString + "ControllerSteeringType");
        else
            ControllerSteeringType = 0;

        if (ES2.Exists(_settingsFileString + "ControllerDeadzone"))
            ControllerDeadzone = ES2.Load<int>(_settingsFileString + "ControllerDeadzone");
        else
            ControllerDeadzone = 1;

        if (ES2.Exists(_settingsFileString + "GraphicsDetails"))
            GraphicsDetails = ES2.Load<int>(_settingsFileString + "GraphicsDetails");
        else
            GraphicsDetails = 1;

        if (ES2.Exists(_settingsFileString + "MusicMute"))
            MusicMute = ES2.Load<bool>(_settingsFileString + "MusicMute");
        else
            MusicMute = false;
    }

    public static void SaveSettings()
    {
        ES2.Save<int>(ControllerLocation, _settingsFileString + "ControllerLocation");
        ES2.Save<int>(ControllerThrottleType, _settingsFileString + "ControllerThrottleType");
        ES2.Save<int>(ControllerSteeringType, _settingsFileString + "ControllerSteeringType");
        ES2.Save<int>(ControllerDeadzone, _settingsFileString + "ControllerDeadzone");
        ES2.Save<int>(GraphicsDetails, _settingsFileString + "GraphicsDetails");
        ES2.Save<bool>(MusicMute, _settingsFileString + "MusicMute");

        // Every call writes all six settings, then reapplies the quality level so that a graphics
        // change takes effect as soon as it is saved.
        InitializeQualityLevel();
    }

    public void StartRace()
    {
        // For testing.
        if (SelectedTrackInfo == null)
        {
            // When no track has been selected, e.g. when the racing scene is started directly, a
            // fixed track using the test XML file is built so the race can still run.
            SelectedTrackInfo = new TrackListXMLTrack();
            SelectedTrackInfo.TrackID = 1;
            SelectedTrackInfo.TrackDifficultyLevel = TrackDifficulty.Easy;
            SelectedTrackInfo.TrackXMLFilename = "test";
            SelectedTrackInfo.TrackThemeText = "Test Track Racing";
            SelectedTrackInfo.TrackInfoText = "Just for testing.";
            SelectedTrackInfo.TrackImageFilename = "Desert";

            SelectedTrackInfo.WinTime = 20f;
            SelectedTrackInfo.WinMoney = 0;
            SelectedTrackInfo.LastTime = 30f;
            SelectedTrackInfo.LastMoney = 0;
        }

        // RaceController.StartRace is called only after LoadTrack returns.
        TrackLoaderObject.LoadTrack(SelectedTrackInfo.TrackXMLFilename);

        RaceControllerObject.StartRace();
    }

    public void PlayAgain()
    {
        // SelectedTrackInfo is static, so reloading the scene replays the same track.
        SceneManager.LoadScene("RacingScene");
    }

    public void GoToRacingScene(TrackListXMLTrack trackInfo)
    {
        // Stored in the static field before the scene loads, so StartRace in the new scene finds
        // it.
        SelectedTrackInfo = trackInfo;
        SceneManager.LoadScene("RacingScene");
    }

    public void LoadData()
    {
        GameStatus = new GameState();
        GameStatus.LoadData();
    }

    public bool SaveRaceEndTime(float endTime)
    {
        // Requires a selected track; returns whatever GameStatus reports for this track ID and
        // time.
        return GameStatus.IsThisNewTrackRecord(SelectedTrackInfo.TrackID, endTime);
    }

    public float GetTimeForTrack(int trackID)
    {
        TrackState state = GameStatus.GetTrackState(trackID);
        if (state == null)
            return float.MaxValue;

        return state.FastestLap;
    }
    

    public void OnRaceSceneEnded()
    {
        // Will be called upon when player crosses the finish line.
        SceneManager.LoadScene("MainMenuScene");
    }
}
