/*
 * The XML storage classes are used directly, without the UI host. These are the quick race track
 * list, written through TrackListEditorController and read through TrackXMLDataStorage, and the
 * tracks and section prefabs handled by XMLDataStorage. NewAssets points the static
 * Application.dataPath at a fresh directory that has a Resources folder, so each test reads and
 * writes only its own files. Because that static is shared, the class sits in the "Engine"
 * collection.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("Engine")]
public class TrackStorageTests
{
    static string NewAssets()
    {
        Application.dataPath = HostRun.NewDir();
        Directory.CreateDirectory(Application.dataPath + "/Resources");
        return Application.dataPath;
    }

    [Fact]
    public void TrackListIsSavedUnderDataPathAndReadBack()
    {
        string assets = NewAssets();
        var editor = new GameObject("TrackList").AddComponent<TrackListEditorController>();
        editor.OutputTextObject = editor.gameObject.AddComponent<Text>();
        // Before StartNew there is no list to write, so Save only reports that. After StartNew,
        // Save writes Resources/TrackInfo.xml.
        editor.Save();
        Assert.Equal("Info : Nothing to save for track info.", editor.OutputTextObject.text);
        editor.StartNew();
        editor.Save();
        Assert.True(File.Exists(assets + "/Resources/TrackInfo.xml"));

        var storage = new TrackXMLDataStorage();
        Assert.True(storage.LoadQuickRaceTrackInfoFromResource());
        Assert.Equal(12, storage.TrackListXMLRootData.TrackList.Count);
        TrackListXMLTrack hard = storage.TrackListXMLRootData.TrackList[3];
        // The fourth entry of the fresh list is ag4: Hard, paying 2000.
        Assert.Equal(("ag4", TrackDifficulty.Hard, 2000), (hard.TrackXMLFilename, hard.TrackDifficultyLevel, hard.WinMoney));
        Assert.True(storage.LoadTrackInfo());
    }

    [Fact]
    public void TracksAndSectionPrefabsAreSavedAndReadBack()
    {
        NewAssets();
        var storage = new XMLDataStorage();
        // Loading a track that does not exist returns false.
        Assert.False(storage.Load("missing"));
        Assert.True(storage.CreateNew("mytrack"));
        var section = new TrackSectionData();
        section.Initialize();
        section.OffSet_Y = 2.5f;
        var part = new TrackPartData();
        part.Initialize();
        part.F3 = 30;
        section.TrackParts.Add(part);
        section.Items.Add(new ItemData { ItemID = 7 });
        storage.RoadData.TrackSections.Add(section);
        storage.Save();
        var prefab = new RoadSectionPrefab();
        prefab.Initialize("corner", section);
        storage.Save(prefab);

        var read = new XMLDataStorage();
        // CreateNew refuses a name whose track file already exists.
        Assert.False(read.CreateNew("mytrack"));
        Assert.True(read.LoadResource("mytrack"));
        TrackSectionData loaded = read.RoadData.TrackSections[0];
        Assert.Equal(("mytrack", 2.5f, 30f, 7u), (read.RoadData.RoadName, loaded.OffSet_Y, loaded.TrackParts[0].F3, loaded.Items[0].ItemID));
        // Only the prefab saved as "corner" is listed. The track file saved in the same folder
        // does not appear.
        Assert.Equal(new[] { "corner" }, read.GetPrefabList());
        Assert.Equal(part.PartID, read.LoadSectionPrefab("corner").SectionData.TrackParts[0].PartID);
        // Asking for a prefab name that was never saved gives null.
        Assert.Null(read.LoadSectionPrefab("straight"));
    }
}
