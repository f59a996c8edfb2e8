/*
 * Builds vertical walls two units high along the road edges as a single mesh. Call Initialize
 * first, then the vertex methods, then CreateMesh. Each vertex method appends one bottom/top pair:
 * the Exact variants place the wall at the given point with normals along the rotated forward
 * axis, and the other variants place it one unit out to the left or right with normals facing
 * outward. UV x is half the distance from the start, so the texture repeats every two units of
 * length, and UV y runs from 0 at the bottom to 1 at the top. CalculateIndices groups the vertices
 * into blocks of eight and joins consecutive blocks, the same way the road side line is built.
 */
using System.Collections.Generic;
using UnityEngine;

public class CreateRoadWalls : MonoBehaviour
{
  private int verticesCounter;
  private List<Vector3> verticesList;
  private List<Vector3> vNormalsList;
  private List<Vector2> vUVsList;
  private List<int> indicesList;

  public void Initialize()
  {
    // Clears all lists so a later build starts from an empty mesh.
    verticesCounter = -1;
    verticesList = new List<Vector3>();
    vNormalsList = new List<Vector3>();
    vUVsList = new List<Vector2>();
    indicesList = new List<int>();
  }

  public void AddExactLeftSideVertice(Vector3 startingVertice, Quaternion direction, float distanceFromStart)
  {
    Vector3 newStartingVertice = startingVertice;
    // Only the height is changed, and it is lowered by 2, so the wall runs from two units below
    // the point up to the point.
    newStartingVertice.y -= 2f;

    verticesList.Add(newStartingVertice);
    verticesList.Add(startingVertice);

    vNormalsList.Add(direction * Vector3.forward);
    vNormalsList.Add(direction * Vector3.forward);

    vUVsList.Add(new Vector2(distanceFromStart / 2, 0));
    vUVsList.Add(new Vector2(distanceFromStart / 2, 1));

    verticesCounter += 2;
  }

  public void AddExactRightSideVertice(Vector3 startingVertice, Quaternion direction, float distanceFromStart)
  {
    // The pair is stored top first, the reverse of the left variant. This flips the winding of the
    // quads built from it, so the right wall faces the opposite way from the left.
    verticesList.Add(startingVertice);
    Vector3 newRightVertice = startingVertice;
    newRightVertice.y -= 2f;
    verticesList.Add(newRightVertice);

    vNormalsList.Add(direction * Vector3.forward);
    vNormalsList.Add(direction * Vector3.forward);

    vUVsList.Add(new Vector2(distanceFromStart / 2, 1));
    vUVsList.Add(new Vector2(distanceFromStart / 2, 0));

    verticesCounter += 2;
  }

  public void AddLeftSideVertice(Vector3 startingVertice, Quaternion direction, float distanceFromStart)
  {
    // Offset one unit left along the rotated axis before lowering, so the bottom vertex sits
    // directly under the top one.
    Vector3 leftStartingVertice = startingVertice + (direction * Vector3.left);
    leftStartingVertice.y -= 2f;

    verticesList.Add(leftStartingVertice);
    verticesList.Add(startingVertice + (direction * Vector3.left));

    // These normals face outward from the road, unlike the Exact variants, which use the rotated
    // forward axis.
    vNormalsList.Add(direction * Vector3.left);
    vNormalsList.Add(direction * Vector3.left);

    vUVsList.Add(new Vector2(distanceFromStart / 2, 0f));
    vUVsList.Add(new Vector2(distanceFromStart / 2, 1f));

    verticesCounter += 2;
  }

  public void AddRightSideVertice(Vector3 startingVertice, Quaternion direction, float distanceFromStart)
  {
    // The pair is stored top first here too, matching the Exact right variant.
    verticesList.Add(startingVertice + (direction * Vector3.right));
    Vector3 newRightVertice = startingVertice + (direction * Vector3.right);
    newRightVertice.y -= 2f;
    verticesList.Add(newRightVertice);

    vNormalsList.Add(direction * Vector3.right);
    vNormalsList.Add(direction * Vector3.right);

    vUVsList.Add(new Vector2(distanceFromStart / 2, 1f));
    vUVsList.Add(new Vector2(distanceFromStart / 2, 0f));

    verticesCounter += 2;
  }

  private void CalculateIndices()
  {
    // The same 8-vertex blocks as the side line: pairs 0-1 and 4-5 make one wall segment, and
    // pairs 2-3 and 6-7 make the other.
    int checkPointsNumber = verticesList.Count / 8;
    bool additionalVerticesCheck = verticesList.Count % 8 > 0;
    int i = 0;

    for (; i < checkPointsNumber; i++)
    {
      // Joins the previous block's last two pairs (offsets -4 to -1) to this block's first two
      // pairs, so wall segments meet without gaps.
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

      // Inside a block, quad 0-4-5-1 closes one wall and quad 2-6-7-3 closes the other.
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

    // A partial last block is joined through indices i*8+0 to i*8+3, so at least four trailing
    // vertices must exist. For example, 20 vertices link 12 to 15 with 16 to 19.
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
    Mesh mesh = new Mesh();
    mesh.vertices = verticesList.ToArray();
    mesh.uv = vUVsList.ToArray();
    mesh.normals = vNormalsList.ToArray();
    mesh.SetIndices(indicesList.ToArray(), MeshTopology.Triangles, 0);
    // Rendering and collision share this mesh, so both a MeshFilter and a MeshCollider must be
    // present.
    GetComponent<MeshFilter>().mesh = mesh;
    GetComponent<MeshCollider>().sharedMesh = mesh;
  }
}
