/*
 * Relays track trigger events to RaceController and gives CarControls the car's heading error
 * against the road. Each frame while a track part is set, it finds the road point nearest to a
 * spot four units ahead of the car. It reports that point's height for fall detection and sends
 * the yaw difference, wrapped into -180..180, as the road angle. With no part, or no point within
 * AutoSteeringMaxSearchDistance, it sends 0. The finish-line and reset-checkpoint callbacks end
 * the race or record a respawn pose.
 */
using UnityEngine;

public class RaceTriggers : MonoBehaviour {

    public RaceController RaceControllerObject;
    public CarControls CarControlsObject;

    /// <summary>
    /// This is set on entering a track part and is not cleared on exit, so the last part entered
    /// stays in use.
    /// </summary>
    private TrackPartTrigger activeTrackPartTrigger;
    public float CarVsRoadDirection;
    public int NumberOfDirectionCheckpoints;

    public float AutoSteeringMaxSearchDistance = 10.0f;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if (activeTrackPartTrigger != null)
        {
            // DEBUG
            NumberOfDirectionCheckpoints = activeTrackPartTrigger.MiniTransforms.Count;
            MiniTransform miniTransform = activeTrackPartTrigger.FindClosestCoordinate(RaceControllerObject.CarTransform.position + RaceControllerObject.CarTransform.forward * 4, AutoSteeringMaxSearchDistance);

            if (miniTransform == null)
            {
                CarControlsObject.CarVsRoadAngle(0);
            }
            else
            {
                RaceControllerObject.UpdateLatestTrackCoordinateHeight(miniTransform.position.y);
                CarVsRoadDirection = RaceControllerObject.CarTransform.eulerAngles.y - miniTransform.Direction.eulerAngles.y;

                // Wraps the yaw difference into -180..180; e.g. a car at 350° on a road at 10°
                // gives 340, which becomes -20.
                if (CarVsRoadDirection > 180)
                {
                    CarVsRoadDirection = CarVsRoadDirection - 360;
                }
                if (CarVsRoadDirection < -180)
                {
                    CarVsRoadDirection = CarVsRoadDirection + 360;
                }

                CarControlsObject.CarVsRoadAngle(CarVsRoadDirection);
            }
        }
        else
        {
            CarControlsObject.CarVsRoadAngle(0);
        }
    }

    public void OnCarEnteredTrackPart(TrackPartTrigger trackPartTrigger)
    {
        activeTrackPartTrigger = trackPartTrigger;
    }

    public void OnCarExitedTrackPart(TrackPartTrigger trackPartTrigger)
    {
    }

    public void OnCarAtFinishLine()
    {
        Debug.Log("Car at finish line! Yay!");
        RaceControllerObject.EndRace();
    }

    public void OnCarAtResetCheckpoint(CollisionOnce atCollisionComponent)
    {
        // Refreshes the collider's stored coordinates before they are read as the respawn pose.
        atCollisionComponent.UpdateMyInformation();
        RaceControllerObject.CheckpointReached(atCollisionComponent.MyCoordinates, atCollisionComponent.MyRotation);
        Debug.Log("Car at checkpoint in coordinates : " + atCollisionComponent.MyCoordinates + " and with rotation : " + atCollisionComponent.MyRotation + "! Good Job!");
    }

    public void OnCarAtSetHeight(CollisionOnce atCollisionComponent)
    {
        atCollisionComponent.UpdateMyInformation();
        Debug.Log("Car at new set height point in coordinates : " + atCollisionComponent.MyCoordinates + ". ok.");
    }
}
