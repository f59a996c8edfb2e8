// The track prefabs that RacingScene and TrackEditorScene point at, and the item prefabs that
// TrackItemSpawner loads by name, as their prefab files would hold them (blank art: plain boxes).
using UnityEngine;

/// <summary>
/// Make builds the track prefabs into the static fields and registers the item and FlyCam prefabs
/// with Resources under the paths the game loads.
/// </summary>
public static class TrackPrefabs
{
    public static GameObject TrackPart, CheckpointArea, Jump, FinishArea;

    /// <summary>A box mesh of this size whose top face is at y = 0, starting at z = 0.</summary>
    public static Mesh Box(float width, float height, float length)
    {
        var mesh = new Mesh();
        var v = new Vector3[8];
        // Bit 0 of i picks the x side, bit 1 the top (y = 0) or bottom (y = -height), and bit 2
        // the near (z = 0) or far end; for example, i = 6 gives (-width/2, 0, length).
        for (int i = 0; i < 8; i++)
            v[i] = new Vector3((i & 1) == 0 ? -width / 2 : width / 2, (i & 2) == 0 ? -height : 0, (i & 4) == 0 ? 0 : length);
        mesh.vertices = v;
        // Twelve triangles, two per face. The first pair uses vertices 2, 3, 6 and 7, which all
        // have bit 1 set, so it is the top face.
        mesh.SetIndices(new[] { 2, 6, 7, 2, 7, 3, 0, 1, 5, 0, 5, 4, 0, 4, 6, 0, 6, 2, 1, 3, 7, 1, 7, 5, 0, 2, 3, 0, 3, 1, 4, 5, 7, 4, 7, 6 },
            MeshTopology.Triangles, 0);
        return mesh;
    }

    static GameObject Solid(string name, Transform parent, Mesh mesh)
    {
        GameObject go = Build.Obj(name, parent);
        go.AddComponent<MeshFilter>().mesh = mesh;
        go.AddComponent<MeshRenderer>();
        go.AddComponent<MeshCollider>().sharedMesh = mesh;
        return go;
    }

    /// <summary>
    /// The mesh components are left empty; GenerateHillPart fills its own MeshFilter and
    /// MeshCollider in Initialize.
    /// </summary>
    static T MeshPart<T>(string name, Transform parent) where T : Component
    {
        GameObject go = Build.Obj(name, parent);
        go.AddComponent<MeshFilter>();
        go.AddComponent<MeshRenderer>();
        go.AddComponent<MeshCollider>();
        return go.AddComponent<T>();
    }

    static BoxCollider Trigger(GameObject go, Vector3 center, Vector3 size)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.center = center;
        box.size = size;
        return box;
    }

    static GameObject Platform(string name)
    {
        GameObject go = Solid(name, null, Box(10, 1, 10));
        // Marks the centre of the far edge, on the top face at z = 10, which is the end of the
        // 10-unit box.
        Build.Obj("EndCenterPoint", go.transform).transform.localPosition = new Vector3(0, 0, 10);
        return Build.Prefab(go);
    }

    static void Item(string path, bool collisionOnce)
    {
        // The object takes the last segment of the path as its name, so
        // "Triggers/CheckpointTrigger" gives CheckpointTrigger, but it is registered under the
        // full path.
        GameObject go = Build.Obj(System.IO.Path.GetFileName(path));
        go.AddComponent<MeshRenderer>();
        if (collisionOnce)
        {
            go.AddComponent<CollisionOnce>();
            Trigger(go, new Vector3(0, 1, 0), new Vector3(12, 6, 1));
        }
        Resources.Register(path, go);
    }

    public static void Make()
    {
        GameObject part = MeshPart<GenerateHillPart>("TrackPart", null).gameObject;
        MeshPart<CreateRoadSideLine>("RoadSideLine", part.transform);
        MeshPart<CreateRoadWalls>("RoadWalls", part.transform);
        MeshPart<CreateTrackBelow>("TrackBelow", part.transform);
        GameObject trigger = Build.Obj("TrackPartTrigger", part.transform);
        trigger.AddComponent<TrackPartTrigger>();
        // The trigger box spans x -6 to 6, y -2 to 4 and z 0 to 2, at the start of the part.
        Trigger(trigger, new Vector3(0, 1, 1), new Vector3(12, 6, 2));
        TrackPart = Build.Prefab(part);

        CheckpointArea = Platform("CheckpointArea");
        Jump = Platform("Jump");
        FinishArea = Solid("FinishArea", null, Box(10, 1, 20));
        // The finish line trigger crosses the 20-long box at z = 5 and is 10 wide, matching the
        // box.
        Trigger(Build.Add<CollisionOnce>("FinishLine", FinishArea.transform).gameObject, new Vector3(0, 1, 5), new Vector3(10, 6, 1));
        Build.Prefab(FinishArea);

        Item("ArrowsXYZ_LP", false);
        Item("Triggers/FinishLineTrigger", true);
        Item("Triggers/CheckpointTrigger", true);
        Item("Triggers/SetHeightTrigger", true);
        GameObject flyCam = Build.Obj("FlyCam");
        flyCam.AddComponent<FlyCam>();
        Resources.Register("FlyCam", flyCam);
        foreach (string name in new[] { "RoadBlock", "RoadSign", "StreetCone", "GoldenWall", "SpiceWall", "WitchWall" })
            Item(name, false);
    }
}
