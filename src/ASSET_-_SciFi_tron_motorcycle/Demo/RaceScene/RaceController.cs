/*
 * Runs one race in the race scene. Start applies the chosen skybox and car texture, loads the
 * track's best time and shows the race UI. StartRace resets the camera and sets a start time four
 * seconds ahead. Update turns IsRaceActive on once that time passes, keeps RaceTime current, and
 * returns the car to the last checkpoint or the start when it drops far below the latest road
 * height. EndRace freezes the clock, saves the time and shows the end screen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class RaceController : MonoBehaviour {

    public MainController MainControllerObject;
    public GameObject RaceEndedUIObject;
    public Transform CarTransform;
    public Transform StartingLocationTransform;

    private bool _isCheckpointReached;
    private Vector3 _checkpointLocation;
    private Quaternion _checkpointDirection;
    private float _latestTrackCoordinateHeight;

    public List<GameObject> Cameras;
    private int CurrentCamera;
    
    /// <summary>
    /// Level time at which the clock starts. RaceTime is measured from it, and Update turns the
    /// race on once level time passes it.
    /// </summary>
    private float _raceStartTime;
    public float RaceTime;
    public float CurrentRecord;
    public RaceRecordUI RaceRecordUIObject;
    public List<GameObject> RaceUIObjects;

    public Material SkyboxDesert;
    public Material SkyboxCrater;
    public Material SkyboxCoastal;
    public Material CarMaterial;
    public Texture RedCarTexture;
    public Texture BlueCarTexture;
    public Texture GreenCarTexture;
    public Texture PurpleCarTexture;
    public Texture YellowCarTexture;

    public bool IsRaceActive;
    private bool _isRaceEnded;

    // Use this for initialization
    void Start () {
        _raceStartTime = 0;
        IsRaceActive = false;
        MainControllerObject.StartRace();
        SetupEnvironmentMap();
        SetupCarTexture();
        CurrentRecord = MainControllerObject.GetTimeForTrack(MainController.SelectedTrackInfo.TrackID);
        RaceRecordUIObject.UpdateRecord();
        SetRaceUIStatus(true);
    }

    void SetupCarTexture()
    {
        // Car colour values 1 to 5 each pick a texture; any other value falls through to the red
        // texture, the same as 1.
        switch(MainController.GameStatus.GetActiveOptionValue(CONFIGURATIONOPTIONS.CarColor))
        {
            case 1:
            default:
                CarMaterial.mainTexture = RedCarTexture;
                break;
            case 2:
                CarMaterial.mainTexture = BlueCarTexture;
                break;
            case 3:
                CarMaterial.mainTexture = GreenCarTexture;
                break;
            case 4:
                CarMaterial.mainTexture = PurpleCarTexture;
                break;
            case 5:
                CarMaterial.mainTexture = YellowCarTexture;
                break;
        }
    }

    void SetupEnvironmentMap()
    {
        // Theme IDs 0, 1 and 2 select SkyboxDesert, SkyboxCoastal and SkyboxCrater; any unknown ID
        // also gets SkyboxDesert.
        switch (MainController.SelectedTrackInfo.TrackThemeID)
        {
            case 0:
            default:
                RenderSettings.skybox = SkyboxDesert;
                break;
            case 1:
                RenderSettings.skybox = SkyboxCoastal;
                break;
            case 2:
                RenderSettings.skybox = SkyboxCrater;
                break;
        }
    }

    public void StartRace()
    {
        _isCheckpointReached = false;

        // Change camera
        foreach(GameObject camera in Cameras)
        {
            camera.SetActive(false);
        }

        CurrentCamera = 0;
        Cameras[CurrentCamera].SetActive(true);
        // The clock starts four seconds later; e.g. StartRace at level time 10.0 makes the race go
        // active and timing begin at 14.0.
        _raceStartTime = Time.timeSinceLevelLoad + 4.0f;
    }

    void SetRaceUIStatus(bool active)
    {
        foreach (GameObject gameObject in RaceUIObjects)
        {
            gameObject.SetActive(active);
        }
    }

    internal void CheckpointReached(Vector3 myCoordinates, Quaternion myRotation)
    {
        _isCheckpointReached = true;
        _checkpointLocation = myCoordinates;
        _checkpointDirection = myRotation;
    }

    public void EndRace()
    {
        IsRaceActive = false;
        // Marks the race as over so that Update does not turn IsRaceActive back on, since the
        // start time is already in the past.
        _isRaceEnded = true;
        SetRaceUIStatus(false);
        RaceTime = Time.timeSinceLevelLoad - _raceStartTime;
        RaceEndedUIController raceEndedUIController = RaceEndedUIObject.GetComponent<RaceEndedUIController>();
        // SaveRaceEndTime reports whether this time is a new record, which picks the end-screen
        // message.
        bool hasNewRecord = MainControllerObject.SaveRaceEndTime(RaceTime);

        if(hasNewRecord)
        {
            raceEndedUIController.OnNewRecord();
        }
        else
        {
            raceEndedUIController.OnShowCurrentRecord(CurrentRecord);
        }

        RaceEndedUIObject.SetActive(true);
    }

    public void CancelRace()
    {
        SetRaceUIStatus(false);
        GoBackToMainMenu();
    }

    public void GoBackToMainMenu()
    {
        MainControllerObject.OnRaceSceneEnded();
    }

    public void UpdateLatestTrackCoordinateHeight(float newHeight)
    {
        _latestTrackCoordinateHeight = newHeight;
    }

    // Update is called once per frame
    void Update () {

        if (IsRaceActive)
        {
            // Check if we have fallen off the track.
            if (CarTransform.position.y < (_latestTrackCoordinateHeight - 60))
            {
                ResetCarToStartingLocation();
            }

            RaceTime = Time.timeSinceLevelLoad - _raceStartTime;
        }
        else
        {
            if (!_isRaceEnded && _raceStartTime < Time.timeSinceLevelLoad)
            {
                IsRaceActive = true;
            }
        }
    }

    public void ResetCarToStartingLocation()
    {
        // Both velocities are cleared before moving the car, so it does not keep its falling speed
        // at the reset point.
        Rigidbody rigidBody = CarTransform.gameObject.GetComponent<Rigidbody>();
        rigidBody.angularVelocity = Vector3.zero;
        rigidBody.velocity = Vector3.zero;

        if (_isCheckpointReached)
        {
            CarTransform.position = _checkpointLocation;
            CarTransform.rotation = _checkpointDirection;
        }
        else
        {
            CarTransform.position = StartingLocationTransform.position;
            CarTransform.rotation = StartingLocationTransform.rotation;
        }
    }

    public void NextCamera()
    {
        // The post-increment hides the current camera, then the index wraps to 0 past the end;
        // e.g. with 3 cameras, index 2 hides camera 2 and shows camera 0.
        Cameras[CurrentCamera++].SetActive(false);

        if (CurrentCamera > Cameras.Count-1)
        {
            CurrentCamera = 0;
        }

        Cameras[CurrentCamera].SetActive(true);
    }
}
