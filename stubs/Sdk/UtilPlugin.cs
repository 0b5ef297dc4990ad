// Stand-in for the game's native utility plugin: another app plays music when the host says so.
public static class UtilPlugin
{
    public static bool musicPlaying;

    public static bool IsMusicPlaying() => musicPlaying;
}
