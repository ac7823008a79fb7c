using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game afresh at the menu, as a new player would, and plays it unpaced.
public abstract class Play
{
	protected readonly Player player;
	protected readonly StringWriter printed = new StringWriter();

	protected Play()
	{
		Console.SetOut(printed);
		PlayerPrefs.DeleteAll();
		Input.axes.Clear();
		Input.acceleration = Vector3.zero;
		Application.platform = RuntimePlatform.LinuxPlayer;
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Application.isQuitting = false;
		player = new Player(false);
	}

	protected string Do(params string[] lines)
	{
		string output = "";
		foreach (string line in lines)
			output += player.Do(line);
		return output;
	}

	protected static T Find<T>(string name)
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	protected static bool Shown(string name)
	{
		return GameObject.Find(name) != null;
	}
}
