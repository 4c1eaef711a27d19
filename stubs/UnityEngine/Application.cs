// Stand-in for the Unity engine's player services: Application, Resources (the Resources/ folder and
// registered assets), PlayerPrefs kept in a file, WWW for file:// URLs, Input, Time, Debug, the
// device facts the host sets, and AndroidJavaClass reaching the Java stand-ins of stubs/Android.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		Android = 11,
	}

	public static class Application
	{
		public static string persistentDataPath = Path.Combine(Environment.CurrentDirectory, "persistent");
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static int targetFrameRate;
		public static string loadedLevelName;

		/// <summary>
		/// The level loads at the end of the frame.
		/// </summary>
		public static void LoadLevel(string name) { Engine.RequestLevel(name); }

		public static void Quit()
		{
			Debug.Log("Application.Quit");
			Engine.quitRequested = true;
		}
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public static class Resources
	{
		/// <summary>
		/// The game's Resources folder, beside the built program unless the host points elsewhere.
		/// </summary>
		public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");
		static Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		/// <summary>
		/// A file under Resources/ (.png or .jpg a Texture2D, .xml or .txt a TextAsset, .wav an
		/// AudioClip), else an asset the host registered under that path, else null.
		/// </summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object asset = LoadFile(path);
			if (asset == null)
				asset = Engine.FindAsset(path);
			return asset != null && systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
		}

		static Object LoadFile(string path)
		{
			Object asset;
			if (loaded.TryGetValue(path, out asset))
				return asset;
			foreach (string extension in new[] { ".png", ".jpg", ".xml", ".txt", ".wav" })
			{
				string file = Path.Combine(root, path + extension);
				if (!File.Exists(file))
					continue;
				byte[] data = File.ReadAllBytes(file);
				if (extension == ".png" || extension == ".jpg")
				{
					Texture2D texture = new Texture2D(2, 2);
					texture.LoadImage(data);
					asset = texture;
				}
				else if (extension == ".wav")
				{
					asset = AudioClip.FromWav(data);
				}
				else
				{
					TextAsset text = new TextAsset();
					text.text = File.ReadAllText(file);
					asset = text;
				}
				asset.name = Path.GetFileName(path);
				break;
			}
			loaded[path] = asset;
			return asset;
		}

		public static void UnloadUnusedAssets()
		{
		}

		internal static void Reset() { loaded.Clear(); }
	}

	/// <summary>
	/// Integer preferences, kept in PlayerPrefs.txt in persistentDataPath.
	/// </summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, int> values;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, int> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, int>();
					if (File.Exists(FilePath))
					{
						foreach (string line in File.ReadAllLines(FilePath))
						{
							string[] parts = line.Split('\t');
							if (parts.Length == 2)
								values[parts[0]] = int.Parse(parts[1]);
						}
					}
				}
				return values;
			}
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static int GetInt(string key, int defaultValue)
		{
			int value;
			return Values.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static int GetInt(string key) { return GetInt(key, 0); }

		public static void SetInt(string key, int value)
		{
			Values[key] = value;
			Save();
		}

		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, int> pair in Values)
				lines.Add(pair.Key + "\t" + pair.Value);
			File.WriteAllLines(FilePath, lines);
		}

		internal static void Reset() { values = null; }
	}

	/// <summary>
	/// Reads a file:// URL at once; a missing file gives a blank 8 x 8 texture.
	/// </summary>
	public class WWW
	{
		public Texture2D texture;

		public WWW(string url)
		{
			string path = url.StartsWith("file://") ? "/" + url.Substring(7).TrimStart('/') : url;
			texture = new Texture2D(8, 8);
			if (File.Exists(path))
				texture.LoadImage(File.ReadAllBytes(path));
		}
	}

	public struct WebCamDevice
	{
		public string name;
	}

	public class WebCamTexture : Texture
	{
		/// <summary>
		/// What the host sets; none by default.
		/// </summary>
		public static WebCamDevice[] devices = new WebCamDevice[0];
	}

	public static class SystemInfo
	{
		public static string deviceModel = "Stand-in device";
	}

	public enum KeyCode
	{
		Escape = 27,
	}

	public static class Input
	{
		static List<KeyCode> released = new List<KeyCode>();

		public static bool GetKeyUp(KeyCode key) { return released.Contains(key); }

		/// <summary>
		/// Host side: the key counts as released until the frame ends.
		/// </summary>
		public static void ReleaseKey(KeyCode key) { released.Add(key); }

		internal static void EndFrame() { released.Clear(); }

		internal static void Reset() { released.Clear(); }
	}

	public enum FullScreenMovieControlMode
	{
		Full,
		Minimal,
		CancelOnInput,
		Hidden,
	}

	public enum FullScreenMovieScalingMode
	{
		None,
		AspectFit,
		AspectFill,
		Fill,
	}

	public static class Handheld
	{
		public static void PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
		{
			Debug.Log("Playing movie " + path);
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Log(message == null ? "Null" : message.ToString()); }

		public static void LogError(object message) { Engine.Log("Error: " + message); }

		public static void DrawLine(Vector3 start, Vector3 end, Color color)
		{
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
		{
		}

		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration)
		{
		}
	}

	/// <summary>
	/// Time advances 1/60 s a frame.
	/// </summary>
	public static class Time
	{
		static double now;

		public static float time { get { return (float)now; } }
		public static float deltaTime;
		public static float smoothDeltaTime;
		public static int frameCount;

		internal static void Advance(float delta)
		{
			frameCount++;
			now += delta;
			deltaTime = smoothDeltaTime = delta;
		}

		internal static void Reset()
		{
			now = 0;
			frameCount = 0;
			deltaTime = smoothDeltaTime = 0;
		}
	}

	public class AndroidJavaObject : IDisposable
	{
		internal object instance;
		internal Type type;

		internal AndroidJavaObject()
		{
		}

		public void Dispose()
		{
		}
	}

	/// <summary>
	/// Reaches the stand-in of the Java class with the same simple name in the AndroidJava namespace.
	/// </summary>
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
		{
			string simpleName = className.Substring(className.LastIndexOf('.') + 1);
			type = typeof(AndroidJavaClass).Assembly.GetType("AndroidJava." + simpleName);
			if (type == null)
				Debug.LogError("Java class not found: " + className);
		}

		public T GetStatic<T>(string fieldName)
		{
			object value;
			FieldInfo field = type.GetField(fieldName, BindingFlags.Public | BindingFlags.Static);
			if (field != null)
				value = field.GetValue(null);
			else
				value = type.GetProperty(fieldName, BindingFlags.Public | BindingFlags.Static).GetValue(null);
			if (typeof(T) == typeof(AndroidJavaObject) && !(value is AndroidJavaObject))
			{
				AndroidJavaObject wrapper = new AndroidJavaObject();
				wrapper.instance = value;
				wrapper.type = value.GetType();
				value = wrapper;
			}
			return (T)value;
		}

		public void CallStatic(string methodName, params object[] args)
		{
			foreach (MethodInfo m in type.GetMethods(BindingFlags.Public | BindingFlags.Static))
			{
				if (m.Name == methodName && m.GetParameters().Length == args.Length)
				{
					m.Invoke(null, args);
					return;
				}
			}
			Debug.LogError("Java method not found: " + type.Name + "." + methodName);
		}
	}
}
