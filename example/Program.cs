using System;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// The engine's part: builds the scenes the game loads, runs frames, and turns input lines into
/// fingers, messages, keys and waits.
/// </summary>
public static class Host
{
	/// <summary>
	/// Registers the assets and the scene builders; what the game writes goes to persistentPath.
	/// </summary>
	public static void Setup(string persistentPath)
	{
		Directory.CreateDirectory(persistentPath);
		Application.persistentDataPath = Path.GetFullPath(persistentPath);
		Engine.sceneLoader = BuildScene;
		Assets.Register();
	}

	static void BuildScene(string name)
	{
		Debug.Log("Loading scene " + name);
		switch (name)
		{
		case "IntroScene":
			StartScene.BuildIntro();
			break;
		case "StartScene":
			StartScene.Build();
			break;
		case "GameScene":
			GameScene.Build();
			break;
		case "CreateScene":
			FaceScenes.BuildCreate();
			break;
		case "SetupScene":
			FaceScenes.BuildSetup();
			break;
		default:
			Debug.LogError("No scene named " + name);
			break;
		}
	}

	static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

	/// <summary>
	/// Runs a frame with one input line, which reaches the scene after its scripts' Starts; false
	/// once the game should stop.
	/// </summary>
	public static bool Execute(string line)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return true;
		switch (words[0])
		{
		case "wait":
			Engine.RunSeconds(Number(words[1]));
			return !Engine.quitRequested;
		case "quit":
			return false;
		}
		Engine.Frame(delegate { Dispatch(words, line); });
		return !Engine.quitRequested;
	}

	static void Dispatch(string[] words, string line)
	{
		switch (words[0])
		{
		case "touch":
			int finger = words.Length > 4 ? int.Parse(words[4]) : 0;
			Vector2 position = new Vector2(Number(words[2]), Number(words[3]));
			if (words[1] == "down")
				FingerGestures.Press(finger, position);
			else if (words[1] == "move")
				FingerGestures.Move(finger, position);
			else
				FingerGestures.Release(finger, position);
			break;
		case "send":
			GameObject target = GameObject.Find(words[1]);
			if (target == null)
				Debug.LogError("No active object named " + words[1]);
			else
				target.SendMessage(words[2], words.Length > 3 ? string.Join(" ", words, 3, words.Length - 3) : null);
			break;
		case "key":
			Input.ReleaseKey(KeyCode.Escape);
			break;
		default:
			Debug.LogError("Unknown input: " + line);
			break;
		}
	}

	public static void Main(string[] args)
	{
		Setup("persistent");
		Engine.LoadLevel(args.Length > 0 ? args[0] : "IntroScene");
		string line;
		while ((line = Console.ReadLine()) != null && Execute(line))
		{
		}
	}
}
