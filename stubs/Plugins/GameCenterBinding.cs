// Stands in for prime31's GameCenterBinding (the iOS Game Center plugin). There is no Game Center here:
// it is never available, the player is never authenticated, and each request only prints what was asked.
using UnityEngine;

public enum GameCenterLeaderboardTimeScope
{
	AllTime = 2
}

public static class GameCenterBinding
{
	public static bool isGameCenterAvailable()
	{
		return false;
	}

	public static bool isPlayerAuthenticated()
	{
		return false;
	}

	public static void authenticateLocalPlayer()
	{
		Debug.Log("GameCenter: authenticateLocalPlayer");
	}

	public static void reportScore(long score, string leaderboardId)
	{
		Debug.Log("GameCenter: reportScore " + score + " to " + leaderboardId);
	}

	public static void reportAchievement(string achievementId, float percentComplete)
	{
		Debug.Log("GameCenter: reportAchievement " + achievementId + " " + percentComplete + "%");
	}

	public static void showAchievements()
	{
		Debug.Log("GameCenter: showAchievements");
	}

	public static void showLeaderboardWithTimeScopeAndLeaderboard(GameCenterLeaderboardTimeScope timeScope, string leaderboardId)
	{
		Debug.Log("GameCenter: showLeaderboard " + leaderboardId + " (" + timeScope + ")");
	}
}
