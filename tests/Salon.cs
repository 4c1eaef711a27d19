using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game as the example does: a fresh engine and shared state, a scene, input lines.
/// </summary>
public static class Salon
{
	public static string persistent;

	public static void Start(string scene)
	{
		Engine.Reset();
		Engine.logWriter = null;
		typeof(SharedGameState).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		AndroidJava.TBNativeBinding.didShowMenu = false;
		Screen.dpi = 160;
		WebCamTexture.devices = new WebCamDevice[0];
		UnityEngine.Random.seed = 7;
		if (persistent != null && Directory.Exists(persistent))
			Directory.Delete(persistent, true);
		persistent = Path.Combine(Path.GetTempPath(), "salon-" + System.Guid.NewGuid().ToString("N"));
		Host.Setup(persistent);
		Engine.LoadLevel(scene);
	}

	public static void Run(params string[] lines)
	{
		foreach (string line in lines)
			Host.Execute(line);
	}

	public static T Find<T>() where T : Component
	{
		Object[] found = Object.FindObjectsOfType(typeof(T));
		return found.Length > 0 ? (T)found[0] : null;
	}

	/// <summary>
	/// The screen point of a world point, as a touch line's coordinates.
	/// </summary>
	public static string At(Vector3 world)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(world);
		return p.x.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + p.y.ToString(System.Globalization.CultureInfo.InvariantCulture);
	}

	public static bool Logged(string line) { return Engine.log.Contains(line); }

	/// <summary>
	/// The salon, three seconds in: the head has entered, idles and takes touches.
	/// </summary>
	public static void Enter()
	{
		Start("GameScene");
		Run("wait 3");
	}

	public static HairImplementation Strand(int index) { return (HairImplementation)Find<Head>().hairs[index]; }

	/// <summary>
	/// Where vertex lies, in the world, on the strand.
	/// </summary>
	public static Vector3 Point(int strand, int vertex)
	{
		HairImplementation hair = Strand(strand);
		return hair.transform.TransformPoint(hair.head.vertices[hair.offset + vertex]);
	}

	/// <summary>
	/// A finger down at from, moved to to in five steps, held, and lifted.
	/// </summary>
	public static void Stroke(Vector3 from, Vector3 to, float hold)
	{
		Run("touch down " + At(from));
		for (int i = 1; i <= 5; i++)
			Run("touch move " + At(Vector3.Lerp(from, to, i / 5f)));
		if (hold > 0)
			Run("wait " + hold.ToString(System.Globalization.CultureInfo.InvariantCulture));
		Run("touch up " + At(to));
	}

	public static void Click(string button) { Run("send " + button + " OnClick"); }

	/// <summary>
	/// A press and release on a world point.
	/// </summary>
	public static void Press(Vector3 world) { Run("touch down " + At(world), "touch up " + At(world)); }

	/// <summary>
	/// A one-colour PNG photo of size pixels, written under name in the persistent folder.
	/// </summary>
	public static string Photo(string name, int size, Color color) { return Photo(name, size, size, color, color); }

	/// <summary>
	/// A PNG photo, below in its lower half and above in its upper half, written under name in the
	/// persistent folder.
	/// </summary>
	public static string Photo(string name, int width, int height, Color below, Color above)
	{
		Texture2D photo = new Texture2D(width, height);
		for (int y = 0; y < height; y++)
			for (int x = 0; x < width; x++)
				photo.SetPixel(x, y, y < height / 2 ? below : above);
		string path = Path.Combine(persistent, name);
		File.WriteAllBytes(path, photo.EncodeToPNG());
		return path;
	}

	/// <summary>
	/// A quick flick along the table to the next group (step 1) or the previous one (step -1).
	/// </summary>
	public static void Flick(int step)
	{
		Vector3 from = new Vector3(Camera.main.transform.position.x, 0.4f, 0), to = from + Vector3.right * 0.5f * step;
		Run("touch down " + At(from), "touch move " + At(to), "touch up " + At(to), "wait 1.5");
	}

	/// <summary>
	/// A tap on a tool button of the table, found by name.
	/// </summary>
	public static void Tap(string name)
	{
		Vector3 p = GameObject.Find(name).transform.position;
		Run("touch down " + At(p), "touch up " + At(p));
	}
}
