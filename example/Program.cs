// The start: plays the Unity player's part. It builds the game's four scenes (Scenes.cs), opens "menu",
// runs frames and takes input lines from standard input until their end or Application.Quit (see README).
using System;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using System.Threading;
using UnityEngine;

public class Player
{
	/// <summary>
	/// Forty frames of 0.02 s each, so 0.8 s of game time, run after the first load, after each
	/// click and after each key.
	/// </summary>
	const int fewFrames = 40;
	readonly bool paced;
	readonly Stopwatch clock = Stopwatch.StartNew();

	/// <summary>
	/// Scenes must be registered before Load, which calls the builder stored under the name; the
	/// frames after it let Start and the first updates run.
	/// </summary>
	public Player(bool paced = true)
	{
		this.paced = paced;
		Scenes.Register();
		Engine.Load("menu");
		Frames(fewFrames);
	}

	/// <summary>
	/// Reads until standard input ends or a script asks to quit, then writes the prefs once.
	/// </summary>
	public static void Main()
	{
		Player player = new Player();
		string line;
		while (!Application.isQuitting && (line = Console.ReadLine()) != null)
			Console.Write(player.Do(line));
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Returns the text to print: empty when a command succeeds silently, a message otherwise.
	/// </summary>
	public string Do(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		try
		{
			switch (words.Length == 0 ? "" : words[0])
			{
				case "":
					break;
				case "click":
				case "down":
				case "up":
					// A missing name throws IndexOutOfRangeException, which the catch below turns
					// into a "cannot read" reply.
					GameObject button = Button(words[1]);
					if (button == null)
						return "no button " + words[1] + " on the screen\n";
					// click sends down, then up, then runs frames; down or up alone sends one
					// message and runs no frames, so a button can be held down across input lines.
					if (words[0] != "up")
						button.SendMessage("OnMouseDown");
					if (words[0] != "down")
						button.SendMessage("OnMouseUp");
					if (words[0] == "click")
						Frames(fewFrames);
					break;
				case "key":
					// Engine.Frame clears keysUp at the end of every frame, so only the first of
					// these frames sees the key.
					Input.keysUp.Add(Enum.Parse<KeyCode>(words[1]));
					Frames(fewFrames);
					break;
				case "axis":
					Input.axes[words[1]] = Number(words[2]);
					break;
				case "tilt":
					Input.acceleration = new Vector3(Number(words[1]), Number(words[2]), Number(words[3]));
					break;
				case "platform":
					Application.platform = Enum.Parse<RuntimePlatform>(words[1]);
					break;
				case "network":
					// Any word other than "on" means no network.
					Application.internetReachability = words[1] == "on" ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
					break;
				case "frames":
					Frames(int.Parse(words[1]));
					break;
				case "show":
					return Show();
				default:
					return "unknown command " + words[0] + "\n";
			}
		}
		catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
		{
			// Bad numbers, unknown enum names and missing words all end here instead of stopping
			// the loop.
			return "cannot read \"" + line + "\"\n";
		}
		return "";
	}

	static float Number(string text)
	{
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	static GameObject Button(string name)
	{
		GameObject found = GameObject.Find(name);
		return found != null && found.GetComponent<Collider>() != null ? found : null;
	}

	// Frames of 0.02 s, paced to real time unless the player was made unpaced.
	public void Frames(int count)
	{
		// Frame i is due at start + 20·i ms, and the sleep covers only what is left of that, so a
		// slow frame is made up by later ones instead of pushing them back; for example, frame 3
		// ending at 50 ms waits 10 ms.
		long start = clock.ElapsedMilliseconds;
		for (int i = 1; i <= count && !Application.isQuitting; i++)
		{
			Engine.Frame();
			long wait = start + i * 20 - clock.ElapsedMilliseconds;
			if (paced && wait > 0)
				Thread.Sleep((int)wait);
		}
	}

	// The screen as text: each visible object with its material and text, then the moving bodies and the camera.
	public string Show()
	{
		StringBuilder screen = new StringBuilder("scene " + Engine.sceneName + "\n");
		foreach (GameObject obj in Engine.objects)
			if (obj.transform.parent == null)
				Show(obj.transform, 1, screen);
		bool moving = false;
		foreach (GameObject obj in Engine.objects)
			if (obj.activeInHierarchy && obj.GetComponent<Rigidbody>() != null)
			{
				screen.Append("body " + obj.name + " " + obj.transform.position + "\n");
				moving = true;
			}
		if (moving)
			screen.Append("camera " + Camera.main.name + " " + Camera.main.transform.position + "\n");
		screen.Append("volume " + AudioListener.volume + (RenderSettings.skybox ? ", skybox " + RenderSettings.skybox.name : "") + "\n");
		return screen.ToString();
	}

	/// <summary>
	/// An inactive object hides its whole subtree. An active one is printed only if it has text, a
	/// renderer or a button and lies within 20 units of the centre on x; otherwise its children are
	/// still visited at the same depth.
	/// </summary>
	static void Show(Transform part, int depth, StringBuilder screen)
	{
		if (!part.gameObject.activeSelf)
			return;
		TextMesh text = part.GetComponent<TextMesh>();
		Renderer renderer = part.GetComponent<Renderer>();
		if ((text || renderer || part.GetComponent<ObserverCollider>()) && Math.Abs(part.position.x) <= 20)
		{
			screen.Append(new string(' ', depth * 2) + part.name);
			if (renderer)
				screen.Append(" [" + renderer.material.name + "]");
			if (text)
				screen.Append(" \"" + text.text.Replace("\n", "|") + "\"");
			screen.Append("\n");
			depth++;
		}
		for (int i = 0; i < part.childCount; i++)
			Show(part.GetChild(i), depth, screen);
	}
}
