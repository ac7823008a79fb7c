using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game afresh at the menu, as a new player would, and plays it unpaced.
// A script that throws fails the test, as the engine logs it to the error output.
public abstract class Play : IDisposable
{
	protected readonly Player player;
	protected readonly StringWriter printed = new StringWriter();
	readonly StringWriter errors = new StringWriter();

	protected Play()
	{
		Console.SetOut(printed);
		Console.SetError(errors);
		PlayerPrefs.DeleteAll();
		Input.axes.Clear();
		Input.acceleration = Vector3.zero;
		Application.platform = RuntimePlatform.LinuxPlayer;
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Application.isQuitting = false;
		player = new Player(false);
	}

	public void Dispose()
	{
		Assert.Equal("", errors.ToString());
	}

	protected string Do(params string[] lines)
	{
		string output = "";
		foreach (string line in lines)
			output += player.Do(line);
		return output;
	}

	// Runs frames until the condition holds, for at most 30 seconds of game.
	protected void FramesUntil(Func<bool> condition)
	{
		for (int i = 0; i < 150 && !condition(); i++)
			Do("frames 10");
		Assert.True(condition());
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
