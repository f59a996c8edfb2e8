/*
 * Builds a track's scene objects from TrackData loaded by name. Visualizing clears earlier
 * children, puts a placement cursor (_position and _rotation) at this transform, restarts the
 * TrackPartTrigger counter, and then walks the sections in order. Each section shifts the cursor
 * by its offset and places its items relative to the cursor. Runs of hill parts are batched into
 * one generated road piece. Checkpoint, jump and finish prefabs follow, and generated pieces and
 * end points move the cursor on. Because every section shares that cursor, section order decides
 * where each piece lands.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrackLoader : MonoBehaviour
{
    public RaceTriggers RaceTriggersObject;
    public GameObject TrackPartPrefab;
    public GameObject CheckpointAreaPrefab;
    public GameObject JumpPrefab;
    public GameObject FinishAreaPrefab;

    public Transform CarTransform;

    private XMLDataStorage _xmlDataStorage;


    /// <summary>
    /// Tries the bundled resource first and falls back to XMLDataStorage.Load only if that fails.
    /// If both fail, VisualizeTrack is not called and the current scene stays as it is.
    /// </summary>
    public void LoadTrack(string trackName)
    {
      _xmlDataStorage = new XMLDataStorage();
      if (_xmlDataStorage.LoadResource(trackName))
      {
        VisualizeTrack(_xmlDataStorage.RoadData);
      }
      else if (_xmlDataStorage.Load(trackName))
      {
        VisualizeTrack(_xmlDataStorage.RoadData);
      }
      else
      {
        // Loading failed
      }
    }

    public void VisualizeTrack(TrackData trackData)
    {
        ClearCurrentVisualization();

        // The cursor starts at the loader's own pose, so moving or rotating the loader moves the
        // whole track.
        _position = transform.position;
        _rotation = transform.rotation;

        // Restarts the static counter, so trigger numbers handed out by
        // TrackPartTrigger.Initialize for this track begin at zero again.
        TrackPartTrigger.Reset();

        foreach (var trackSectionData in trackData.TrackSections)
        {
            MakeSectionMeshes(trackSectionData);
        }
    }

    /// <summary>
    /// Placement cursor shared across all sections: where the next piece starts and which way it
    /// faces.
    /// </summary>
    private Vector3 _position;
    private Quaternion _rotation;

    private void MakeSectionMeshes(TrackSectionData trackSectionData)
    {
        // A new spawner per section, given the same race triggers and car transform.
        TrackItemSpawner trackItemSpawner = new TrackItemSpawner();
        trackItemSpawner.RaceTriggersObject = RaceTriggersObject;
        trackItemSpawner.CarTransform = CarTransform;

        List<HillPart> hillPartList = new List<HillPart>();

        Vector3 offset = new Vector3(trackSectionData.OffSet_X, trackSectionData.OffSet_Y, trackSectionData.OffSet_Z);
        // The offset is rotated by the current heading. For example, (0,0,10) moves 10 units along
        // the direction the last piece ended in, not along world Z.
        _position += _rotation * offset;

        foreach (var itemData in trackSectionData.Items)
        {
          GameObject item = trackItemSpawner.SpawnItem(itemData.ItemID);
          item.transform.SetParent(transform);

          var localPos  = new Vector3(itemData.OffSet_X, itemData.OffSet_Y, itemData.OffSet_Z);
          var localRot = Quaternion.Euler(itemData.Rotation_X, itemData.Rotation_Y, itemData.Rotation_Z);
          // Items are placed relative to the cursor but never move it, so they do not affect where
          // road pieces go.
          item.transform.position = _rotation * localPos + _position;
          item.transform.rotation = _rotation * localRot;
        }

        foreach (var trackPartData in trackSectionData.TrackParts)
        {
            if (trackPartData.PartStyle == (int)TrackPartTypes.Hill)
            {
                // Our main race object created as list object instead game object
                // So we can create one hill/track from many different parts to make it more interesting during the race
                hillPartList.Add(new HillPart(trackPartData.F3, trackPartData.F2, trackPartData.F1, trackPartData.F4, trackPartData.Steps));
            }
            else
            {
                // This is not main race object
                // It's an event / additional object that is part of whole race
                GameObject trackPart = (GameObject)Instantiate(TrackPartPrefab, _position, _rotation);
                // Any non-hill part first turns the hills collected so far into one generated
                // piece. This also runs when no hills came before it, with an empty list.
                GenerateHillPart generateTrackPart = trackPart.GetComponent<GenerateHillPart>();
                generateTrackPart.Initialize(hillPartList, RaceTriggersObject);
                // The generated piece reports where it ends, and the next piece starts from there.
                _position = generateTrackPart.EndCoordinate;
                _rotation = generateTrackPart.EndDirection;
                trackPart.transform.SetParent(transform);

                // The same list object is cleared and refilled, so Initialize must be done with it
                // by now.
                hillPartList.Clear();

                switch (trackPartData.PartStyle)
                {
                    case (int)TrackPartTypes.CheckPointArea:
                        // Creating trigger for checkpoint
                        GameObject checkpointTrigger = (GameObject)Instantiate(CheckpointAreaPrefab, _position, _rotation);
                        checkpointTrigger.transform.SetParent(transform);

                        // The prefab must have a child named EndCenterPoint. Its result is used
                        // without a null check, and its pose becomes the cursor for the next
                        // piece.
                        Transform endTransform = checkpointTrigger.transform.FindChild("EndCenterPoint");
                        _position = endTransform.position;
                        _rotation = endTransform.rotation;
                        break;
                    case (int)TrackPartTypes.JumpArea:
                        // Creating jump
                        GameObject jump = (GameObject)Instantiate(JumpPrefab, _position, _rotation);
                        // Jump and finish objects take the section name, so several in one section
                        // share a name.
                        jump.name = trackSectionData.SectionName;
                        jump.transform.SetParent(transform);

                        Transform endTransform2 = jump.transform.FindChild("EndCenterPoint");
                        _position = endTransform2.position;
                        _rotation = endTransform2.rotation;

                        break;
                    // The finish does not move the cursor, so anything placed after it starts
                    // where the finish starts.
                    case (int)TrackPartTypes.Finish:
                        // Finish line
                        GameObject finishLine = (GameObject)Instantiate(FinishAreaPrefab, _position, _rotation);
                        finishLine.name = trackSectionData.SectionName;
                        finishLine.transform.SetParent(transform);

                        CollisionOnce collisionOnce = finishLine.GetComponentInChildren<CollisionOnce>();
                        // A fresh event replaces any listeners set on the prefab, so only the
                        // finish-line callback runs when the car enters.
                        collisionOnce.OnCarEnter = new UnityEngine.Events.UnityEvent();
                        collisionOnce.OnCarEnter.AddListener(
                            () =>
                            {
                                RaceTriggersObject.OnCarAtFinishLine();
                            }
                        );
                        break;

                    // Unknown styles are logged and skipped. The hill flush above has already
                    // happened for them.
                    default:
                        Debug.LogError("Tried to spawn track part with style " + trackPartData.PartStyle + " which is not supported. Part ID : " + trackPartData.PartID + "\n");
                        break;
                }
            }
        }

        // Example: a section of hill, hill, checkpoint, hill gives one piece for the first two
        // hills, then the checkpoint, then one piece here for the last hill.
        if (hillPartList.Count > 0)
        {
            // We have to finish if section has only HillParts
            // because otherwise they would be lost after going to next trackpart
            GameObject trackPart = (GameObject)Instantiate(TrackPartPrefab, _position, _rotation);
            GenerateHillPart generateTrackPart = trackPart.GetComponent<GenerateHillPart>();
            generateTrackPart.Initialize(hillPartList, RaceTriggersObject);
            _position = generateTrackPart.EndCoordinate;
            _rotation = generateTrackPart.EndDirection;
            trackPart.transform.SetParent(transform);
        }
    }

    private void ClearCurrentVisualization()
    {
        // We are handling children to delete them so we copy children from original transform to new list
        List<GameObject> children = new List<GameObject>();
        foreach (Transform child in transform)
        {
            children.Add(child.gameObject);
        }

        foreach (GameObject child in children)
        {
            if (!child.CompareTag("DoNotDestroy"))
            {
                // Destroy is deferred to the end of the frame, so the old children still exist
                // while the new track is built in the same call.
                Destroy(child);
            }
        }
    }
}
