/*
 * Turns a list of hill parts into a road mesh by walking from the local origin along +Z, adding a
 * left and a right vertex per step and joining each pair to the one before. The optional
 * side-line, wall and below builders on the children receive every pair and build their own meshes
 * after the walk. The child trigger receives a direction guide for each step. The finished mesh
 * goes to this object's filter and collider, and the end point and heading are stored in world
 * space.
 */
using System.Collections.Generic;
using UnityEngine;

public class GenerateHillPart : MonoBehaviour
{
    public Vector3 EndCoordinate;
    public Quaternion EndDirection;

    private List<Vector3> _vertices;
    private List<Vector3> _normals;
    private List<Vector2> _uvs;
    private List<int> _indices;
    private CreateRoadSideLine _sideLine;
    private CreateRoadWalls _walls;
    private CreateTrackBelow _below;

    // Built in local space from the origin heading +Z; a part's pitch is its Angle, yaw turns by Curve/Steps per step.
    public void Initialize(List<HillPart> hillParts, RaceTriggers raceTriggers)
    {
        _vertices = new List<Vector3>();
        _normals = new List<Vector3>();
        _uvs = new List<Vector2>();
        _indices = new List<int>();
        _sideLine = GetComponentInChildren<CreateRoadSideLine>(true);
        _walls = GetComponentInChildren<CreateRoadWalls>(true);
        _below = GetComponentInChildren<CreateTrackBelow>(true);
        var trigger = GetComponentInChildren<TrackPartTrigger>(true);
        _sideLine?.Initialize();
        _walls?.Initialize();
        _below?.Initialize();
        trigger?.Initialize(raceTriggers);

        Vector3 position = Vector3.zero;
        float yaw = 0, distance = 0;
        foreach (var part in hillParts)
        {
            // Length is scaled by 10 and split evenly; Length 3 with Steps 6 gives steps of 5.
            // HillPart keeps Steps at 1 or more.
            float stepLength = part.Length * 10 / part.Steps;
            float stepYaw = part.Curve / part.Steps;
            // Adds Steps + 1 sections per part: Steps 4 gives sections at steps 0 to 4. The last
            // section stays at the end point, so the next part's first section repeats that point
            // with its own angle.
            for (int step = 0; ; step++)
            {
                AddSection(position, Quaternion.Euler(-part.Angle, yaw, 0), part.Width, distance);
                if (step == part.Steps)
                {
                    break;
                }
                // Steps follow the chord of the arc, so each section is square to the heading.
                Quaternion chord = Quaternion.Euler(-part.Angle, yaw + stepYaw / 2, 0);
                Vector3 next = position + chord * Vector3.forward * stepLength;
                trigger?.AddRoadDirectionGuide(transform.TransformPoint((position + next) / 2), transform.rotation * chord);
                position = next;
                yaw += stepYaw;
                distance += stepLength;
            }
        }

        Mesh mesh = new Mesh();
        mesh.vertices = _vertices.ToArray();
        mesh.uv = _uvs.ToArray();
        mesh.normals = _normals.ToArray();
        mesh.SetIndices(_indices.ToArray(), MeshTopology.Triangles, 0);
        GetComponent<MeshFilter>().mesh = mesh;
        GetComponent<MeshCollider>().sharedMesh = mesh;
        _sideLine?.CreateMesh();
        _walls?.CreateMesh();
        _below?.CreateMesh();

        EndCoordinate = transform.TransformPoint(position);
        // Only yaw is kept, so a piece that ends on a slope still hands on a level heading.
        EndDirection = transform.rotation * Quaternion.Euler(0, yaw, 0);
    }

    private void AddSection(Vector3 center, Quaternion direction, float width, float distance)
    {
        Vector3 half = direction * Vector3.right * (width / 2);
        var section = new RoadCoordinate(center - half, center + half, new Vector2(0, distance), new Vector2(1, distance), direction);
        int count = _vertices.Count;
        if (count > 0)
        {
            // Joins the previous pair (left at count-2, right at count-1) to the new one. For the
            // second section count is 2, which gives triangles 0,2,3 and 0,3,1.
            _indices.AddRange(new[] { count - 2, count, count + 1, count - 2, count + 1, count - 1 });
        }
        _vertices.Add(section.leftCoordinate);
        _vertices.Add(section.rightCoordinate);
        _normals.Add(direction * Vector3.up);
        _normals.Add(direction * Vector3.up);
        _uvs.Add(section.leftUV);
        _uvs.Add(section.rightUV);
        _sideLine?.AddLeftSideVertice(section.leftCoordinate, direction, distance);
        _sideLine?.AddRightSideVertice(section.rightCoordinate, direction, distance);
        _walls?.AddLeftSideVertice(section.leftCoordinate, direction, distance);
        _walls?.AddRightSideVertice(section.rightCoordinate, direction, distance);
        _below?.AddNextPart(section, distance);
    }
}
