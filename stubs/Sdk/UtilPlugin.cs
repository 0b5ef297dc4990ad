// Stand-in for the game's native utility plugin: no other app plays music here.
public static class UtilPlugin
{
    public static bool IsMusicPlaying() => false;
}
