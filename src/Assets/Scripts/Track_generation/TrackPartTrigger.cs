using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Class is responsible of using CarToRoadCoordinates to find place of car in track part data
///
/// It allows visualizing driving guides on track
/// </summary>
public class TrackPartTrigger : MonoBehaviour
{
    public int MyNumber;
    public Transform DebugVisualPrefab;

    private Transform _debugVisualTransform;

    public List<MiniTransform> MiniTransforms;
    private RaceTriggers RaceTriggersObject;

    public bool Debug_ROAD_GUIDES = false;

    private static int _trackpartCounter = 0;

    /// <summary>
    /// Called before a track is built so that MyNumber values restart at 0.
    /// </summary>
    public static void Reset()
    {
        _trackpartCounter = 0;
    }

    public void Initialize(RaceTriggers raceTriggers)
    {
        // The part is hidden until MainController.DataLoaded is set, but the rest of the
        // initialization still runs.
        if (!MainController.DataLoaded)
        {
            gameObject.SetActive(false);
        }

        RaceTriggersObject = raceTriggers;
        MiniTransforms = new List<MiniTransform>();
        // Numbers follow initialization order, 0, 1, 2 and so on, counted from the last Reset.
        MyNumber = _trackpartCounter++;
    }

    internal void AddRoadDirectionGuide(Vector3 currentMiddlePoint, Quaternion currentDirection)
    {
        MiniTransform miniTransform = new MiniTransform();
        miniTransform.position = currentMiddlePoint;
        miniTransform.Direction = currentDirection;
        MiniTransforms.Add(miniTransform);
    }

    /// <summary>
    /// Returns coordinate on road point list (=MiniRoad).
    /// </summary>
    /// <param name="coordinate">Is a coordinate on map (e.g. Car)</param>
    public MiniTransform FindClosestCoordinate(Vector3 coordinate, float maxSearchDistance)
    {
        MiniTransform closestMatch = null;
        float closestDistance = maxSearchDistance;

        foreach (MiniTransform road in MiniTransforms)
        {
            float currentDistance = Vector3.Distance(coordinate, road.position);
            if (currentDistance < closestDistance)
            {
                closestMatch = road;
                closestDistance = currentDistance;
            }
        }

        if (Debug_ROAD_GUIDES && closestMatch != null)
        {
            // These draw rectangles to world which show driving guides 

            if (_debugVisualTransform)
            {
                _debugVisualTransform.position = closestMatch.position;
                _debugVisualTransform.rotation = closestMatch.Direction;
            }
            else
            {
                // Created once and only moved on later calls.
                _debugVisualTransform = (Transform)Instantiate(DebugVisualPrefab, closestMatch.position, closestMatch.Direction);
            }
        }

        return closestMatch;
    }


    private void OnTriggerEnter(Collider collider)
    {
        // RaceTriggersObject stays null until Initialize runs, so entries before that are ignored.
        if (collider.gameObject.tag == "Car" && RaceTriggersObject != null)
        {
            RaceTriggersObject.OnCarEnteredTrackPart(this);
        }
    }
}
