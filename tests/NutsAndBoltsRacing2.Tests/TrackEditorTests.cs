// The track editor's jobs, run through the host's commands as a player types them.
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class TrackEditorTests
{
    /// <summary>
    /// Each command sits on its own line, so scripts can be joined by plain concatenation. This one
    /// starts a track and names it "t" through the name dialog.
    /// </summary>
    const string NewTrack = "click NewTrack\ntype DialogName t\nclick DialogOk\n";
    /// <summary>
    /// Adds one section to the new track and clicks Edit with argument 1, so the test opens in that
    /// section's editor.
    /// </summary>
    const string EditFirstSection = NewTrack + "click AddSection\nclick Edit 1\n";

    /// <summary>
    /// Runs the host in a fresh directory with the given scene and assets folder, or with a fresh
    /// copy of the assets when none is passed. It returns each screen dump in output order, so s[0]
    /// belongs to the first "screen" command. A dump is the text between a "== Word" header line
    /// and the next "==" line. Singleline lets ".*?" span lines, and the lazy match stops each dump
    /// at its own closing "==".
    /// </summary>
    static string[] Screens(string commands, string assets = null, string scene = "TrackEditorScene")
    {
        string output = HostRun.Run(HostRun.NewDir(), commands, scene, assets ?? HostRun.CopyAssets());
        return Regex.Matches(output, "== \\w+\n(.*?)\n==\n", RegexOptions.Singleline).Select(m => m.Groups[1].Value).ToArray();
    }

    /// <summary>
    /// Keeps only the lines that start with prefix, in screen order, and drops the prefix. For
    /// example, "text Message: Saved." with prefix "text Message: " yields "Saved.".
    /// </summary>
    static string[] Lines(string screen, string prefix) =>
        screen.Split('\n').Where(l => l.StartsWith(prefix)).Select(l => l.Substring(prefix.Length)).ToArray();

    /// <summary>
    /// Null when no message is shown. SingleOrDefault throws if a screen holds more than one
    /// message line.
    /// </summary>
    static string Message(string screen) => Lines(screen, "text Message: ").SingleOrDefault();

    /// <summary>
    /// Single makes the test fail unless the screen has exactly one mesh summary line.
    /// </summary>
    static string Meshes(string screen) => Lines(screen, "meshes ").Single();

    [Fact]
    public void NewTrackIsSavedRefusedUnderItsNameAndLoadedWhileMessagesComeAndGo()
    {
        // One assets folder serves the whole script, so the t.xml saved early can be loaded at the
        // end.
        string assets = HostRun.CopyAssets();
        // Messages show one after another. Right after saving, "New track started." is still
        // visible. "Saved." replaces it after 3.1 s, and 3.1 s later no message is left. A second
        // new track named "t" fails while t.xml exists, and its failure message is likewise
        // followed by the failed load of "nosuch".
        string[] s = Screens(NewTrack + "click AddSection\nclick SaveTrack\nscreen\nwait 3.1\nscreen\nwait 3.1\nscreen\n" +
            NewTrack + "click LoadTrack\ntype DialogName nosuch\nclick DialogOk\nscreen\nwait 3.1\nscreen\n" +
            "click LoadTrack\nscreen\ntype DialogName t\nclick DialogOk\nscreen\n", assets);
        Assert.Contains("text Status: Track name : t", s[0]);
        Assert.Equal("New track started.", Message(s[0]));
        Assert.Equal(new[] { "Section_0" }, Lines(s[0], "text TrackSectionName: "));
        Assert.Equal("Saved.", Message(s[1]));
        Assert.Null(Message(s[2]));
        // The saved track lands in the assets' Resources folder as the track name plus ".xml".
        Assert.Contains("<SectionName>Section_0</SectionName>", File.ReadAllText(Path.Combine(assets, "Resources", "t.xml")));
        Assert.Equal("Failed to start new track.", Message(s[3]));
        Assert.DoesNotContain("button AddSection", s[3]);
        Assert.Equal("Load failed.", Message(s[4]));
        Assert.Contains("t", Lines(s[5], "text Name: "));
        Assert.Contains("text Status: Track name : t", s[6]);
        Assert.Equal(new[] { "Section_0" }, Lines(s[6], "text TrackSectionName: "));
    }

    [Fact]
    public void SectionsAreRenamedOffsetRemovedAndMovedAndTheTrackIsRebuilt()
    {
        // Three sections are made. The first is renamed alpha, given OffsetY 5 and one part. The
        // second gets OffsetX 10 but no part, so only alpha produces geometry.
        string[] s = Screens(NewTrack + "click AddSection\nclick AddSection\nclick AddSection\n" +
            "click Edit 1\ntype SectionName alpha\ntype OffsetY 5\nclick Parts\nclick AddPartLast\nclick PartsBack\nclick Sections\n" +
            "click Edit 2\ntype OffsetX 10\nclick Sections\nscreen\nclick Down 1\nclick Remove 3\nscreen\nclick Up 2\nscreen\n");
        Assert.Equal(new[] { "alpha", "Section_1", "Section_2" }, Lines(s[0], "text TrackSectionName: "));
        Assert.Equal("4 objects, 24 vertices, bounds (-3.0, 3.0, 0.0) .. (3.0, 5.0, 10.0)", Meshes(s[0]));
        // Down 1 puts alpha after Section_1 and Remove 3 drops Section_2. Alpha's bounds then move
        // by +10 in x, from -3..3 to 7..13: this is the OffsetX of Section_1, which now comes
        // first.
        Assert.Equal(new[] { "Section_1", "alpha" }, Lines(s[1], "text TrackSectionName: "));
        Assert.Equal("4 objects, 24 vertices, bounds (7.0, 3.0, 0.0) .. (13.0, 5.0, 10.0)", Meshes(s[1]));
        Assert.Equal(new[] { "alpha", "Section_1" }, Lines(s[2], "text TrackSectionName: "));
        // Up 2 restores the first order, and the rebuilt mesh must match the first one exactly.
        Assert.Equal(Meshes(s[0]), Meshes(s[2]));
    }

    [Fact]
    public void PartsAreAddedWhereAskedEditedWithSlidersResetRemovedAndMoved()
    {
        const string id = "type PartID {0}\nclick PartUpdate\n";
        // IDs trace the insert points. AddPartLast gives [10]. AddPartBefore with the new part
        // edited as 1 gives [5, 10]. AddPartAfter gives [5, 7, 10], AddPartFirst gives [1, 5, 7,
        // 10], and AddPartLast gives [1, 5, 7, 10, 20].
        string[] s = Screens(EditFirstSection + "click Parts\n" +
            "click AddPartLast\nclick Edit 1\n" + string.Format(id, 10) +
            "click AddPartBefore\nclick Edit 1\n" + string.Format(id, 5) +
            "click AddPartAfter\nclick Edit 2\n" + string.Format(id, 7) +
            "click AddPartFirst\nclick Edit 1\n" + string.Format(id, 1) +
            "click AddPartLast\nclick Edit 5\n" + string.Format(id, 20) + "screen\n" +
            "slide PartValue 18 1\nslide PartValue 20 2\nslide PartValue -60 3\nslide PartValue 8 4\nslide PartValue 8 5\nclick PartUpdate\nscreen\n" +
            "click PartReset\nscreen\nslide PartType 2\nscreen\nclick Remove 1\nclick Up 4\nclick Down 1\nscreen\n");
        Assert.Equal(new[] { "1", "5", "7", "10", "20" }, Lines(s[0], "text TrackPartName: "));
        Assert.Equal(new[] { "Length", "Angle", "Curve", "Width", "Steps" }, Lines(s[1], "text Topic: "));
        Assert.Equal(new[] { "18", "20", "-60", "8", "8" }, Lines(s[1], "text Value: "));
        Assert.Equal("4 objects, 204 vertices, bounds (-83.3, -2.0, 0.0) .. (5.0, 61.6, 184.3)", Meshes(s[1]));
        // PartReset brings the five values back to 1, 0, 0, 4, 1.
        Assert.Equal(new[] { "1", "0", "0", "4", "1" }, Lines(s[2], "text Value: "));
        Assert.Contains("text PartTypeText: Jump", s[3]);
        Assert.Equal(new[] { "Offset X", "Offset Y", "Offset Z" }, Lines(s[3], "text Topic: "));
        // Remove 1 gives [5, 7, 10, 20], Up 4 gives [5, 7, 20, 10], and Down 1 gives [7, 5, 20,
        // 10].
        Assert.Equal(new[] { "7", "5", "20", "10" }, Lines(s[4], "text TrackPartName: "));
    }

    [Fact]
    public void ItemsAreTypedOffsetRotatedNudgedResetAndRemoved()
    {
        // The typed offset X of 2 and rotation Z of 30 are followed by key presses. Those keys
        // move offset X to 3 and set the Z offset and the X and Y rotations, while rotation Z
        // stays at 30.
        string[] s = Screens(EditFirstSection + "click Items\nclick AddItem\nclick Edit 1\nslide ItemType 7\n" +
            "type ItemOffsetX 2\ntype ItemRotateZ 30\nkey W\nkey Q\nkey E\nkey LeftShift+A\nkey LeftShift+S\nkey LeftAlt+Q\nkey LeftAlt+D\nscreen\n" +
            "click ItemReset\nscreen\nclick Remove 1\nclick AddItem\nscreen\n");
        Assert.Contains("text ItemTypeText: StreetCone", s[0]);
        Assert.Equal(new[] { "7" }, Lines(s[0], "text ItemName: "));
        string[] values = { "ItemOffsetX", "ItemOffsetY", "ItemOffsetZ", "ItemRotateX", "ItemRotateY", "ItemRotateZ" };
        Assert.Equal(new[] { "3", "0", "-0.9", "-45", "45", "30" }, values.Select(v => Lines(s[0], "input " + v + ": ").Single()));
        // The appended "\n" makes every field, including the last line of the dump, end in "0\n".
        // A value such as "0.5" therefore cannot pass.
        Assert.All(values, v => Assert.Contains("input " + v + ": 0\n", s[1] + "\n"));
        // After removing the edited item, a newly added item shows the name 0 instead of 7.
        Assert.Equal(new[] { "0" }, Lines(s[2], "text ItemName: "));
    }

    [Fact]
    public void RandomDialogAddsTheGeneratedSections()
    {
        string[] s = Screens(NewTrack + "click AddRandom\nscreen\ntype Seed 7\ntype Length 9\nclick RandomOk\nscreen\nclick AddRandom\nclick RandomCancel\nscreen\n");
        // These are the random dialog's defaults before anything is typed.
        Assert.Equal(new[] { "0", "10", "10", "30" }, new[] { "Seed", "Length", "Height", "Curvature" }.Select(f => Lines(s[0], "input " + f + ": ").Single()));
        // Seed 7 with length 9 yields three sections, named with the seed and a running index.
        Assert.Equal(new[] { "Random_7_0", "Random_7_1", "Random_7_2" }, Lines(s[1], "text TrackSectionName: "));
        Assert.Equal("15 objects, 708 vertices, bounds (-302.7, -8.3, 0.0) .. (4.5, 93.0, 955.8)", Meshes(s[1]));
        // Cancel closes the dialog and adds nothing, so the track keeps its three sections.
        Assert.DoesNotContain("input Seed", s[2]);
        Assert.Equal(3, Lines(s[2], "text TrackSectionName: ").Length);
    }

    [Fact]
    public void SectionPrefabIsSavedUnderANameAndAddedFromTheList()
    {
        string assets = HostRun.CopyAssets();
        // Saving with an empty name fails first. The prefab saved as "curve" is then added back
        // from the list through its first name button, which copies the "bend" section.
        string[] s = Screens(EditFirstSection + "type SectionName bend\nclick Parts\nclick AddPartLast\nclick PartsBack\n" +
            "click SavePrefab\ntype DialogName\nclick DialogOk\nwait 3.1\nscreen\nclick SavePrefab\ntype DialogName curve\nclick DialogOk\n" +
            "click Sections\nclick AddSectionPrefab\nscreen\nclick NameButton(Clone) 1\nclick ClosePrefabs\nwait 3.1\nscreen\nclick LoadTrack\nscreen\n", assets);
        Assert.Equal("Save Failed. No name given.", Message(s[0]));
        Assert.Contains("<SectionName>bend</SectionName>", File.ReadAllText(Path.Combine(assets, "Resources", "SPF_curve.xml")));
        Assert.Equal(new[] { "curve" }, Lines(s[1], "text Name: "));
        Assert.Equal(new[] { "bend", "bend" }, Lines(s[2], "text TrackSectionName: "));
        Assert.Equal("Road section prefab saved.", Message(s[2]));
        // Two copies of the one-part section give twice the 4 objects and 24 vertices that a
        // single copy has.
        Assert.Contains("8 objects, 48 vertices", Meshes(s[2]));
        Assert.DoesNotContain("button ClosePrefabs", s[2]);
        // The track load list shows the stock tracks but leaves out the SPF_ prefab files.
        Assert.Contains("ag1", Lines(s[3], "text Name: "));
        Assert.DoesNotContain("SPF_curve", Lines(s[3], "text Name: "));
    }

    [Fact]
    public void TrackListIsStartedSavedWithAVersionBumpAndLoadedBack()
    {
        string assets = HostRun.CopyAssets();
        string info = Path.Combine(assets, "Resources", "TrackInfo.xml");
        // Deleting the list file makes the load fail. Until TrackListNew is clicked, a save has
        // nothing to write.
        File.Delete(info);
        string[] s = Screens("screen\nclick TrackListLoad\nscreen\nclick TrackListSave\nscreen\nclick TrackListNew\nscreen\nclick TrackListSave\nclick TrackListSave\nscreen\n", assets);
        Assert.Equal(new[] { "Info : Track info not loaded.", "ERROR : Failed to load track info.", "Info : Nothing to save for track info.",
            "Info : New track info started.", "Info : Track info saved." }, s.Select(x => Lines(x, "text TrackListOutput: ").Single()));
        // The list written from scratch holds 12 tracks at Version 1, even after two saves in this
        // run.
        Assert.Equal(12, Regex.Matches(File.ReadAllText(info), "<Track ").Count);
        Assert.Contains("<Version>1</Version>", File.ReadAllText(info));
        // A second run loads the file and saves twice more, and the version goes up to 2.
        s = Screens("click TrackListLoad\nscreen\nclick TrackListSave\nclick TrackListSave\n", assets);
        Assert.Contains("text TrackListOutput: Info : Track info loaded.", s[0]);
        Assert.Contains("<Version>2</Version>", File.ReadAllText(info));
        Assert.Contains("<TrackXMLFilename>ag12</TrackXMLFilename>", File.ReadAllText(info));
    }

    [Fact]
    public void TrackSavedInTheEditorUnderAListedNameIsTheTrackTheRaceBuilds()
    {
        string assets = HostRun.CopyAssets();
        // The editor loads ag1, appends a random stretch with seed 3 and saves it over ag1.
        string editor = Meshes(Screens("click LoadTrack\ntype DialogName ag1\nclick DialogOk\nclick AddRandom\ntype Seed 3\nclick RandomOk\nclick SaveTrack\nscreen\n", assets)[0]);
        // The race started from the menu's first track button must build exactly the mesh the
        // editor showed, so that button has to load the saved ag1.
        string race = Meshes(Screens("click Race\nclick TrackButton 1\nwait 0.1\nscreen\n", assets, "MainMenuScene").Last());
        Assert.Equal(editor, race);
    }
}
