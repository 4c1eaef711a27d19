// Stand-in for the maker's Android library (settings button, analytics, browser, settings,
// configuration and parental lock): it logs what it is asked and keeps the settings in PlayerPrefs.
using System;
using System.Collections.Generic;
using UnityEngine;

public class SettingsButton
{
	public static readonly SettingsButton sharedInstance = new SettingsButton();

	public void FadeIn(float delay, float duration) { Debug.Log("Settings button shown"); }

	public void FadeOut(float delay, float duration) { Debug.Log("Settings button hidden"); }
}

public static class TBGrowTool
{
	public static void TrackEvent(string name) { TrackEvent(name, null); }

	public static void TrackEvent(string name, IDictionary<string, object> parameters)
	{
		string line = "Track event: " + name;
		if (parameters != null)
			foreach (KeyValuePair<string, object> pair in parameters)
				line += " " + pair.Key + "=" + pair.Value;
		Debug.Log(line);
	}
}

public static class AndroidBrowser
{
	public static void OpenURL(string url) { Debug.Log("Browser opens " + url); }
}

public static class AndroidSettings
{
	public class ToggleSetting
	{
		public string name;
		public bool defaultValue;

		public ToggleSetting(string name, bool defaultValue)
		{
			this.name = name;
			this.defaultValue = defaultValue;
		}
	}

	/// <summary>
	/// Puts the default into PlayerPrefs under the setting's name when the key is absent.
	/// </summary>
	public static void RegisterSetting(ToggleSetting setting)
	{
		if (!PlayerPrefs.HasKey(setting.name))
			PlayerPrefs.SetInt(setting.name, setting.defaultValue ? 1 : 0);
		Debug.Log("Setting registered: " + setting.name + " = " + PlayerPrefs.GetInt(setting.name));
	}
}

public static class AndroidConfiguration
{
	/// <summary>
	/// The value of a key=value line in Resources/configuration.txt, else defaultValue.
	/// </summary>
	public static string GetString(string key, string defaultValue)
	{
		TextAsset configuration = Resources.Load("configuration", typeof(TextAsset)) as TextAsset;
		if (configuration != null)
		{
			foreach (string line in configuration.text.Split('\n'))
			{
				int equals = line.IndexOf('=');
				if (equals > 0 && line.Substring(0, equals).Trim() == key)
					return line.Substring(equals + 1).Trim();
			}
		}
		return defaultValue;
	}
}

/// <summary>
/// Show opens a lock object named ParentalLock; the host answers it with the message Unlock or
/// Refuse. HideLock closes it unanswered.
/// </summary>
public static class ParentalLock
{
	public static bool visible;
	static GameObject lockObject;

	public static void Show(Action<bool> callback)
	{
		HideLock();
		lockObject = new GameObject("ParentalLock");
		lockObject.AddComponent<ParentalLockAnswer>().callback = callback;
		visible = true;
		Debug.Log("Parental lock shown: waiting for Unlock or Refuse");
	}

	public static void HideLock()
	{
		if (lockObject != null)
			UnityEngine.Object.Destroy(lockObject);
		lockObject = null;
		visible = false;
	}

	internal static void Answer(Action<bool> callback, bool unlocked)
	{
		HideLock();
		Debug.Log(unlocked ? "Parental lock unlocked" : "Parental lock refused");
		callback(unlocked);
	}
}

public class ParentalLockAnswer : MonoBehaviour
{
	internal Action<bool> callback;

	void Unlock() { ParentalLock.Answer(callback, true); }

	void Refuse() { ParentalLock.Answer(callback, false); }
}
