// Stand-ins for the ad network and the leaderboard service: an ad is printed, and the leaderboard keeps
// the scores reported to it and prints them, best first, when shown.
using System;
using System.Collections.Generic;

public static class AdNetwork
{
	public static void Start()
	{
		Console.WriteLine("Ads: started");
	}

	public static void ShowInterstitial()
	{
		Console.WriteLine("Ads: interstitial shown");
	}
}

public static class LeaderboardService
{
	static readonly Dictionary<string, List<int>> boards = new Dictionary<string, List<int>>();

	public static void ReportScore(string leaderboardID, int score)
	{
		if (!boards.ContainsKey(leaderboardID))
			boards[leaderboardID] = new List<int>();
		boards[leaderboardID].Add(score);
	}

	public static void ShowLeaderboardUI(string leaderboardID)
	{
		List<int> scores = boards.ContainsKey(leaderboardID) ? new List<int>(boards[leaderboardID]) : new List<int>();
		scores.Sort((a, b) => b.CompareTo(a));
		Console.WriteLine("Leaderboard " + leaderboardID + ": " + (scores.Count == 0 ? "no scores yet" : string.Join(", ", scores)));
	}
}
