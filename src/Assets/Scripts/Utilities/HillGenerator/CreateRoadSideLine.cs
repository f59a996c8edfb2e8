/*
 * Builds a flat, one-unit-wide strip mesh for the sides of a road. Call Initialize first, then the
 * side-vertex methods in the order the block layout expects, then CreateMesh. Each add appends one
 * pair of vertices whose normals point along the rotated up axis, with UVs running 0 to 1 across
 * the strip and V equal to the distance from the start, so the texture repeats once per unit of
 * length. CreateMesh builds the triangles from the layout of the vertex list.
 */
using System.Collections.Generic;
using UnityEngine;

public class CreateRoadSideLine : MonoBehaviour
{
  private int verticesCounter;
  private List<Vector3> verticesList;
  private List<Vector3> vNormalsList;
  private List<Vector2> vUVsList;
  private List<int> indicesList;

  /*
  Vertices indexing
      4-----5
      |     |
      |     |
      0-----1
      6-----7

      2     3

      4-----5
      |     |
      |     |
      0-----1
      ...n-2-n-1
  */

  public void Initialize()
  {
    // Resets all lists, so the same component can be filled again from scratch.
    verticesCounter = -1;
    verticesList = new List<Vector3>();
    vNormalsList = new List<Vector3>();
    vUVsList = new List<Vector2>();
    indicesList = new List<int>();
  }

  public void AddLeftSideVertice(Vector3 startingVertice, Quaternion direction, float distanceFromStart)
  {
    // The rotated unit vector puts the outer vertex exactly one unit to the left of the given edge
    // point, which fixes the strip width at 1.
    verticesList.Add(startingVertice + (direction * Vector3.left));
    verticesList.Add(startingVertice);

    vNormalsList.Add(direction * Vector3.up);
    vNormalsList.Add(direction * Vector3.up);

    vUVsList.Add(new Vector2(0, distanceFromStart));
    vUVsList.Add(new Vector2(1, distanceFromStart));

    verticesCounter += 2;
  }

  public void AddRightSideVertice(Vector3 startingVertice, Quaternion direction, float distanceFromStart)
  {
    // Mirrors the left variant: the inner point comes first and the outer point is one unit to the
    // right, so UV x runs from 0 at the road edge to 1 at the outside.
    verticesList.Add(startingVertice);
    verticesList.Add(startingVertice + (direction * Vector3.right));

    vNormalsList.Add(direction * Vector3.up);
    vNormalsList.Add(direction * Vector3.up);

    vUVsList.Add(new Vector2(0, distanceFromStart));
    vUVsList.Add(new Vector2(1, distanceFromStart));

    verticesCounter += 2;
  }

  private void CalculateIndices()
  {
    // Vertices are grouped in blocks of 8 in the order shown above: pairs 0-1 and 4-5 come from
    // left calls, and pairs 2-3 and 6-7 come from right calls.
    int checkPointsNumber = verticesList.Count / 8;
    bool additionalVerticesCheck = verticesList.Count % 8 > 0;
    int i = 0;

    for (; i < checkPointsNumber; i++)
    {
      // From the second block on, pairs 4-5 and 6-7 of the previous block (offsets -4 to -1) are
      // joined to pairs 0-1 and 2-3 of this block, so there are no gaps between blocks.
      if (i > 0)
      {
        indicesList.Add(i * 8 - 4);
        indicesList.Add(i * 8 + 0);
        indicesList.Add(i * 8 + 1);

        indicesList.Add(i * 8 - 4);
        indicesList.Add(i * 8 + 1);
        indicesList.Add(i * 8 - 3);

        indicesList.Add(i * 8 - 2);
        indicesList.Add(i * 8 + 2);
        indicesList.Add(i * 8 + 3);

        indicesList.Add(i * 8 - 2);
        indicesList.Add(i * 8 + 3);
        indicesList.Add(i * 8 - 1);
      }

      // Inside each block, quad 0-4-5-1 forms the left strip segment and quad 2-6-7-3 forms the
      // right one.
      indicesList.Add(i * 8 + 0);
      indicesList.Add(i * 8 + 4);
      indicesList.Add(i * 8 + 5);

      indicesList.Add(i * 8 + 0);
      indicesList.Add(i * 8 + 5);
      indicesList.Add(i * 8 + 1);

      indicesList.Add(i * 8 + 2);
      indicesList.Add(i * 8 + 6);
      indicesList.Add(i * 8 + 7);

      indicesList.Add(i * 8 + 2);
      indicesList.Add(i * 8 + 7);
      indicesList.Add(i * 8 + 3);
    }

    // Leftover vertices after the last full block are joined to it through indices i*8+0 to i*8+3,
    // so the leftover must hold at least those four. For example, 20 vertices make two blocks, and
    // the trailing join links vertices 12 to 15 with 16 to 19.
    if (i > 0 && additionalVerticesCheck)
    {
      indicesList.Add(i * 8 - 4);
      indicesList.Add(i * 8 + 0);
      indicesList.Add(i * 8 + 1);

      indicesList.Add(i * 8 - 4);
      indicesList.Add(i * 8 + 1);
      indicesList.Add(i * 8 - 3);

      indicesList.Add(i * 8 - 2);
      indicesList.Add(i * 8 + 2);
      indicesList.Add(i * 8 + 3);

      indicesList.Add(i * 8 - 2);
      indicesList.Add(i * 8 + 3);
      indicesList.Add(i * 8 - 1);
    }
  }

  public void CreateMesh()
  {
    CalculateIndices();
    // A new Mesh uses 16-bit indices by default in Unity, so the vertex count needs to stay within
    // 65535.
    Mesh mesh = new Mesh();
    mesh.vertices = verticesList.ToArray();
    mesh.uv = vUVsList.ToArray();
    mesh.normals = vNormalsList.ToArray();
    mesh.SetIndices(indicesList.ToArray(), MeshTopology.Triangles, 0);
    // The same mesh is used for rendering and collision, so the GameObject needs both a MeshFilter
    // and a MeshCollider.
    GetComponent<MeshFilter>().mesh = mesh;
    GetComponent<MeshCollider>().sharedMesh = mesh;
  }
}
