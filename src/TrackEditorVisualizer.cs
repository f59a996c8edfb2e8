/*
 * Builds the 3D preview of a track or a single section as children of this object, laying pieces
 * end to end from a running position and rotation. Both public entry points first destroy the
 * previous children and reset that cursor to this object's transform. MakeSectionMeshes then
 * advances it through each section in order. Consecutive hill parts are batched into one
 * GenerateHillPart instance, whose end coordinate and direction become the new cursor. Checkpoint
 * and jump prefabs move the cursor to their EndCenterPoint child, while the finish prefab leaves
 * it unchanged.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrackEditorVisualizer : MonoBehaviour {
    public GameObject TrackPartPrefab;
    public GameObject CheckpointAreaPrefab;
    public GameObject JumpPrefab;
    public GameObject FinishAreaPrefab;

    public Transform CameraTransform;

    /// <summary>
    /// Running cursor kept across sections during one VisualizeTrack call, so each section starts
    /// where the previous one ended.
    /// </summary>
    private Vector3 _position;
    private Quaternion _rotation;

    public void VisualizeTrack(TrackData trackData)
    {
        ClearCurrentVisualization();
        _position = transform.position;
        _rotation = transform.rotation;

        foreach (var trackSection in trackData.TrackSections)
        {
            MakeSectionMeshes(trackSection);
        }
    }


    /// <summary>
    /// Starts from this object's own pose, so a section is drawn at the same place whatever its
    /// position in the track.
    /// </summary>
    public void VisualizeSection(TrackSectionData trackSectionData)
    {
        ClearCurrentVisualization();
        _position = transform.position;
        _rotation = transform.rotation;

        MakeSectionMeshes(trackSectionData);
    }



    /// <summary>
    /// Items are placed before any parts, relative to the pose after the section offset, so item
    /// positions do not follow the hill geometry of the same section.
    /// </summary>
    private void MakeSectionMeshes(TrackSectionData trackSectionData)
    {
        TrackItemSpawner spawner = new TrackItemSpawner();
        spawner.CarTransform = CameraTransform;
        var hillParts = new List<HillPart>();

        Vector3 offsetVector = new Vector3(trackSectionData.OffSet_X, trackSectionData.OffSet_Y, trackSectionData.OffSet_Z);
        // The offset is rotated into the current frame before it is added; an offset of (0,0,5)
        // moves 5 units along the current local forward, not world z.
        _position += _rotation * offsetVector;
        foreach (var item in trackSectionData.Items)
        {
            GameObject instanceItem = spawner.SpawnItem(item.ItemID);
            instanceItem.transform.SetParent(transform);
            Vector3 itemPositionOffset = new Vector3(item.OffSet_X, item.OffSet_Y, item.OffSet_Z);
            Quaternion itemRotationOffset = Quaternion.Euler(item.Rotation_X, item.Rotation_Y, item.Rotation_Z);
            // Each item sits at its rotated offset from the section start; for example, with
            // _rotation a 90° turn about Y, an offset of (0,0,1) lands one unit along world +x.
            instanceItem.transform.position = _rotation * itemPositionOffset + _position;
            instanceItem.transform.rotation = _rotation * itemRotationOffset;
            var meshRenderer = instanceItem.GetComponent<MeshRenderer>();
            // Items without a MeshRenderer are placed but otherwise left as spawned.
            if (meshRenderer != null)
            {
                meshRenderer.enabled = true;
            }
        }


        foreach (var trackPart in trackSectionData.TrackParts)
        {
            switch (trackPart.PartStyle)
            {
                case (int)TrackPartTypes.Hill:
                    // Hill parts are only collected here; they become geometry when a non-hill
                    // part or the end of the list is reached. HillPart receives F3, F2, F1 and F4
                    // in that order.
                    hillParts.Add(new HillPart(trackPart.F3, trackPart.F2, trackPart.F1, trackPart.F4, trackPart.Steps));
                    break;
                case (int)TrackPartTypes.CheckPointArea:
                    {
                        // Pending hills are flushed first, so the checkpoint is placed at their
                        // end pose.
                        if (hillParts.Count > 0)
                        {
                            GameObject hillInstance = (GameObject)Instantiate(TrackPartPrefab, _position, _rotation);
                            hillInstance.name = trackSectionData.SectionName;
                            GenerateHillPart partGenerator = hillInstance.GetComponent<GenerateHillPart>();
                            partGenerator.Initialize(hillParts, null);
                            _position = partGenerator.EndCoordinate;
                            _rotation = partGenerator.EndDirection;
                            hillInstance.transform.SetParent(transform);
                            hillParts.Clear();
                        }
                        GameObject objectInstance = (GameObject)Instantiate(CheckpointAreaPrefab, _position, _rotation);
                        objectInstance.name = trackSectionData.SectionName;
                        objectInstance.transform.SetParent(transform);
                        // The cursor moves to the prefab's EndCenterPoint child, so the next piece
                        // attaches where the checkpoint ends.
                        var endPointTransform = objectInstance.transform.FindChild("EndCenterPoint");
                        _position = endPointTransform.position;
                        _rotation = endPointTransform.rotation;
                    }

                    break;
                case (int)TrackPartTypes.JumpArea:
                    {
                        if (hillParts.Count > 0)
                        {
                            GameObject hillInstance = (GameObject)Instantiate(TrackPartPrefab, _position, _rotation);
                            hillInstance.name = trackSectionData.SectionName;
                            GenerateHillPart partGenerator = hillInstance.GetComponent<GenerateHillPart>();
                            partGenerator.Initialize(hillParts, null);
                            _position = partGenerator.EndCoordinate;
                            _rotation = partGenerator.EndDirection;
                            hillInstance.transform.SetParent(transform);
                            hillParts.Clear();
                        }
                        GameObject objectInstance = (GameObject)Instantiate(JumpPrefab, _position, _rotation);
                        objectInstance.name = trackSectionData.SectionName;
                        objectInstance.transform.SetParent(transform);
                        var endPointTransform = objectInstance.transform.FindChild("EndCenterPoint");
                        _position = endPointTransform.position;
                        _rotation = endPointTransform.rotation;
                    }
                    break;
                // The finish does not move the cursor, so anything after it starts at the finish's
                // own origin.
                case (int)TrackPartTypes.Finish:
                    {
                        if (hillParts.Count > 0)
                        {
                            GameObject hillInstance = (GameObject)Instantiate(TrackPartPrefab, _position, _rotation);
                            hillInstance.name = trackSectionData.SectionName;
                            GenerateHillPart partGenerator = hillInstance.GetComponent<GenerateHillPart>();
                            partGenerator.Initialize(hillParts, null);
                            _position = partGenerator.EndCoordinate;
                            _rotation = partGenerator.EndDirection;
                            hillInstance.transform.SetParent(transform);
                            hillParts.Clear();
                        }
                        GameObject objectInstance = (GameObject)Instantiate(FinishAreaPrefab, _position, _rotation);
                        objectInstance.name = trackSectionData.SectionName;
                        objectInstance.transform.SetParent(transform);
                    }
                    break;
                // Any other style only ends the current run of hills and places no prefab of its
                // own.
                default:
                    {
                        if (hillParts.Count > 0)
                        {
                            GameObject hillInstance = (GameObject)Instantiate(TrackPartPrefab, _position, _rotation);
                            hillInstance.name = trackSectionData.SectionName;
                            GenerateHillPart partGenerator = hillInstance.GetComponent<GenerateHillPart>();
                            partGenerator.Initialize(hillParts, null);
                            _position = partGenerator.EndCoordinate;
                            _rotation = partGenerator.EndDirection;
                            hillInstance.transform.SetParent(transform);
                            hillParts.Clear();
                        }
                    }
                    break;
            }
        }

        // Hills left at the end of the list are flushed here; the cursor still advances, and
        // VisualizeTrack uses it to start the next section.
        if (hillParts.Count > 0)
        {
            GameObject hillInstance = (GameObject)Instantiate(TrackPartPrefab, _position, _rotation);
            hillInstance.name = trackSectionData.SectionName;
            GenerateHillPart partGenerator = hillInstance.GetComponent<GenerateHillPart>();
            partGenerator.Initialize(hillParts, null);
            _position = partGenerator.EndCoordinate;
            _rotation = partGenerator.EndDirection;
            hillInstance.transform.SetParent(transform);
        }
    }

    /// <summary>
    /// Same two-pass clear as the editor panels: children are collected first, then destroyed
    /// unless tagged DoNotDestroy.
    /// </summary>
    private void ClearCurrentVisualization()
    {
        List<GameObject> objectsToremove = new List<GameObject>();
        foreach (Transform child in transform)
        {
            objectsToremove.Add(child.gameObject);
        }

        foreach (GameObject gameObj in objectsToremove)
        {
            if (!gameObj.CompareTag("DoNotDestroy"))
            {
                Destroy(gameObj);
            }
        }
    }
}
