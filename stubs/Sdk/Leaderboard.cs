// Stand-in for the platform leaderboard/achievement plugin: logs that the platform UI would open.
using UnityEngine;

public static class Leaderboard
{
    public static void ShowLeaderboardUI() { Debug.Log("Leaderboard: the platform leaderboard UI would open"); }

    public static void ShowAchievementUI() { Debug.Log("Leaderboard: the platform achievement UI would open"); }
}
