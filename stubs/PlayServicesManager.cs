// Stand-in for the Google Play Games sign-in/leaderboard manager: ShowLeaderboard logs and counts.
using UnityEngine;

public static class PlayServicesManager
{
    public static int LeaderboardShows;

    public static void ShowLeaderboard()
    {
        LeaderboardShows++;
        Debug.Log("PlayServices: show leaderboard");
    }
}
