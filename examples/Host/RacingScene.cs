public static class RacingScene
{
    public static void Build()
    {
    }
}
