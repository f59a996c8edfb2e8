/*
 * Road geometry is built from lists of HillPart inside the engine, and the tests check where a
 * part ends, which way it faces, its guide transforms, its collider and its meshes. Generate makes
 * the prefabs, places a track part at the given pose and initializes it with the parts. The tests
 * then read EndCoordinate and EndDirection. RandomTrackGenerator is checked for the same output
 * from the same seed and for staying within its limits. The "Engine" collection keeps xUnit from
 * running these tests in parallel with the others in that collection.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class TrackGenerationTests
{
    static GenerateHillPart Generate(Vector3 position, Quaternion rotation, params HillPart[] parts)
    {
        TrackPrefabs.Make();
        var road = (GameObject)Object.Instantiate(TrackPrefabs.TrackPart, position, rotation);
        GenerateHillPart generator = road.GetComponent<GenerateHillPart>();
        generator.Initialize(new List<HillPart>(parts), null);
        return generator;
    }

    /// <summary>
    /// A tolerance of 0.01 absorbs floating point error in the generated coordinates and angles.
    /// </summary>
    static void Near(float expected, float actual) => Assert.InRange(actual, expected - 0.01f, expected + 0.01f);

    [Fact]
    public void StraightPartEndsStraightAheadWithOneGuideAStep()
    {
        // The road starts at x 10 facing +x (yaw 90) and ends at x 60, 50 units straight ahead.
        // The two guides match the part's last argument of 2.
        GenerateHillPart road = Generate(new Vector3(10, 0, 0), Quaternion.Euler(0, 90, 0), new HillPart(0, 0, 5, 4, 2));
        Near(60, road.EndCoordinate.x);
        Near(0, road.EndCoordinate.z);
        Near(90, road.EndDirection.eulerAngles.y);

        List<MiniTransform> guides = road.GetComponentInChildren<TrackPartTrigger>(true).MiniTransforms;
        Assert.Equal(2, guides.Count);
        Near(22.5f, guides[0].position.x);
        Near(90, guides[1].Direction.eulerAngles.y);

        // A ray cast down from 5 units above the road must hit its collider at height 0.
        Assert.True(Physics.Raycast(new Vector3(30, 5, 1.5f), Vector3.down, out RaycastHit hit, 10));
        Near(0, hit.point.y);
        foreach (Component c in new Component[] { road, road.GetComponentInChildren<CreateRoadSideLine>(), road.GetComponentInChildren<CreateRoadWalls>(), road.GetComponentInChildren<CreateTrackBelow>() })
            Assert.NotEmpty(c.GetComponent<MeshFilter>().mesh.triangles);
    }

    [Fact]
    public void CurvedPartEndsTurnedAndClimbingPartEndsHigher()
    {
        GenerateHillPart curve = Generate(Vector3.zero, Quaternion.identity, new HillPart(45, 0, 5, 4, 3));
        Near(45, curve.EndDirection.eulerAngles.y);
        Assert.True(curve.EndCoordinate.x > 0 && curve.EndCoordinate.z > 0);

        GenerateHillPart climb = Generate(Vector3.zero, Quaternion.identity, new HillPart(0, 10, 5, 4, 1), new HillPart(0, 0, 1, 4, 1));
        // A 50-unit rise at 10 degrees ends at 50·sin 10° ≈ 8.68 high. The flat part after it
        // brings the pitch back to 0.
        Near(50 * Mathf.Sin(10 * Mathf.Deg2Rad), climb.EndCoordinate.y);
        Near(0, climb.EndDirection.eulerAngles.x);
    }

    /// <summary>
    /// Serializes the sections to XML, so whole generated tracks can be compared by value.
    /// </summary>
    static string Xml(List<TrackSectionData> sections)
    {
        var writer = new StringWriter();
        new XmlSerializer(typeof(List<TrackSectionData>)).Serialize(writer, sections);
        return writer.ToString();
    }

    [Fact]
    public void RandomTrackIsTheSameForTheSameSeedAndEndsWithAFinish()
    {
        var generator = new RandomTrackGenerator();
        List<TrackSectionData> track = generator.GenerateTrack(7, 10, 5, 20);
        // A new generator given seed 7 must produce the identical track. Seed 8 must differ, even
        // when the generator object is reused.
        Assert.Equal(Xml(track), Xml(new RandomTrackGenerator().GenerateTrack(7, 10, 5, 20)));
        Assert.NotEqual(Xml(track), Xml(generator.GenerateTrack(8, 10, 5, 20)));

        List<TrackPartData> parts = track.SelectMany(s => s.TrackParts).ToList();
        Assert.Equal((int)TrackPartTypes.Finish, parts.Last().PartStyle);
        List<TrackPartData> roads = parts.Where(p => p.PartStyle == (int)TrackPartTypes.Hill).ToList();
        Assert.Equal(10, roads.Count);
        // There are 10 Hill parts, matching the length argument, and each F2 and F3 stays within
        // the 5 and 20 passed in.
        Assert.All(roads, p => Assert.True(System.Math.Abs(p.F2) <= 5 && System.Math.Abs(p.F3) <= 20));
    }
}
