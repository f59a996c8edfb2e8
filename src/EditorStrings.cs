/// <summary>
/// Fixed UI texts: the dialog topics and the editor's initial status line.
/// </summary>
public static class EditorStrings
{
    public const string TrackNameTopic = "Track name :";
    public const string SectionPrefabTopic = "Section prefab name :";
    public const string DefaultStatusText = "No track loaded.";
}
