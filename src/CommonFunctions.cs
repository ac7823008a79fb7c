/*
 * Holds the game's progress as string pairs in one static dictionary, filled from computed
 * defaults on first use. Each change goes to both the dictionary and PlayerPrefs. savePlayerData
 * writes defaults only for keys the prefs lack, and getPlayerData copies every dictionary key back
 * from the prefs, so after the first runs, every default key has a stored value. The remaining
 * methods pass calls on to the ad and leaderboard services.
 */
using UnityEngine;
using System.Collections.Generic;

public class CommonFunctions
{
	public static int totalLevels = 6;
	public static int totalLevelPages = 2;
	const int totalCars = 3;
	const string leaderboardID = "totalscore";
	
	// The game's data. Level 0 and car 0 are open; the rest are unlocked with tyres.
	static Dictionary<string, string> gameDictionary = defaultGameData();
	
	static Dictionary<string, string> defaultGameData()
	{
		Dictionary<string, string> data = new Dictionary<string, string>();
		for(int i=0; i<totalLevels; i++)
		{
			// Level 2, for example, unlocks at 40 tyres, with time 30, score 2000 and tyres 40;
			// truck 2 unlocks at 300.
			data["level" + i + "locked"] = (i == 0 ? "no" : "yes");
			data["level" + i + "unlockvalue"] = (i * 20).ToString();
			data["level" + i + "time"] = (20 + i * 5).ToString();
			data["level" + i + "score"] = (1000 + i * 500).ToString();
			data["level" + i + "tyres"] = (20 + i * 10).ToString();
			data["level" + i + "gameover"] = "-5";
		}
		for(int i=0; i<totalCars; i++)
		{
			data["playertruck" + i + "locked"] = (i == 0 ? "no" : "yes");
			data["playertruck" + i + "unlockvalue"] = (i * 150).ToString();
		}
		return data;
	}
	
	public static string getGameDictionaryData(string key)
	{
		// A key not in the dictionary throws KeyNotFoundException.
		return gameDictionary[key];
	}
	
	public static void changeGameDictionary(string key, string value)
	{
		gameDictionary[key] = value;
		PlayerPrefs.SetString(key, value);
	}
	
	// Stores the game's data where the player prefs don't hold it yet, so a value changed in an earlier run stays.
	public static void savePlayerData()
	{
		foreach(KeyValuePair<string, string> item in defaultGameData())
		{
			if(!PlayerPrefs.HasKey(item.Key))
				PlayerPrefs.SetString(item.Key, item.Value);
		}
		PlayerPrefs.Save();
	}
	
	public static void getPlayerData()
	{
		// Loops over a copy of the keys, so writing values never changes the collection being
		// enumerated.
		foreach(string key in new List<string>(gameDictionary.Keys))
		{
			gameDictionary[key] = PlayerPrefs.GetString(key);
		}
	}
	
	public static bool CheckInternetConnection()
	{
		return Application.internetReachability != NetworkReachability.NotReachable;
	}
	
	public static void initAds()
	{
		AdNetwork.Start();
	}
	
	public static void showTurnAds()
	{
		AdNetwork.ShowInterstitial();
	}
	
	public static void ShowLeaderboardUIWithGlobalID()
	{
		LeaderboardService.ShowLeaderboardUI(leaderboardID);
	}
	
	public static void ReportLeaderboardWithGlobalID(int score)
	{
		LeaderboardService.ReportScore(leaderboardID, score);
	}
}
