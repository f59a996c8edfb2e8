public static class TrackEditorScene
{
    public static void Build()
    {
    }
}
