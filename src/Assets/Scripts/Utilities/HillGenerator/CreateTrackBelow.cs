/*
 * Builds the underside of the track as a strip two units below the road and one unit wider on each
 * side. Call Initialize first, then AddNextPart once for each road coordinate in order, then
 * CreateMesh. Unlike the wall builders, this one adds the triangles as each pair arrives, so
 * CreateMesh only uploads the lists.
 */
using System.Collections.Generic;
using UnityEngine;

public class CreateTrackBelow : MonoBehaviour
{
  private int verticesCounter;
  private List<Vector3> verticesList;
  private List<Vector3> vNormalsList;
  private List<Vector2> vUVsList;
  private List<int> indicesList;

  /*
     0-----1
     |     |
     |     |
     2-----3
  */

  public void Initialize()
  {
    // Starting at -1 makes the counter equal the index of the last vertex once pairs are added: 1
    // after the first pair, 3 after the second.
    verticesCounter = -1;
    verticesList = new List<Vector3>();
    vNormalsList = new List<Vector3>();
    vUVsList = new List<Vector2>();
    indicesList = new List<int>();
  }

  public void AddNextPart(RoadCoordinate newParameters, float distanceFromRoadStart)
  {
    // The first pair has nothing to connect to, so only its vertices are stored.
    if (verticesCounter < 1)
    {
      AddCoordinatesToLists(newParameters, distanceFromRoadStart);
    }
    else
    {
      AddCoordinatesToLists(newParameters, distanceFromRoadStart);
      // Connects the new pair to the previous one. With the counter at 3, this gives triangles
      // 3-2-0 and 1-3-0, which cover the quad between vertices 0 to 3.
      indicesList.Add(verticesCounter - 0);
      indicesList.Add(verticesCounter - 1);
      indicesList.Add(verticesCounter - 3);
      indicesList.Add(verticesCounter - 2);
      indicesList.Add(verticesCounter - 0);
      indicesList.Add(verticesCounter - 3);
    }
  }

  private void AddCoordinatesToLists(RoadCoordinate newParameters, float distanceFromRoadStart)
  {
    Quaternion direction = newParameters.GetDirection();
    // Pushes each edge point one more unit outward along the coordinate's rotation, so the
    // underside is wider than the road surface.
    Vector3 leftCoordinate = newParameters.leftCoordinate + (direction * Vector3.left);
    Vector3 rightCoordinate = newParameters.rightCoordinate + (direction * Vector3.right);

    leftCoordinate.y -= 2f;
    rightCoordinate.y -= 2f;

    verticesList.Add(leftCoordinate);
    verticesList.Add(rightCoordinate);

    // The normals face downward because this surface is seen from below.
    vNormalsList.Add(newParameters.GetDownDirection());
    vNormalsList.Add(newParameters.GetDownDirection());

    vUVsList.Add(newParameters.leftUV);
    vUVsList.Add(newParameters.rightUV);

    verticesCounter += 2;
  }

  public void CreateMesh()
  {
    Mesh mesh = new Mesh();
    mesh.vertices = verticesList.ToArray();
    mesh.uv = vUVsList.ToArray();
    mesh.normals = vNormalsList.ToArray();
    mesh.SetIndices(indicesList.ToArray(), MeshTopology.Triangles, 0);
    GetComponent<MeshFilter>().mesh = mesh;
    // Both a MeshFilter and a MeshCollider must be on the GameObject, because the same mesh is
    // given to each.
    GetComponent<MeshCollider>().sharedMesh = mesh;
  }
}
