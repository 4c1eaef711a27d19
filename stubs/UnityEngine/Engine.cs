// Stand-in for the Unity engine's player loop: the host side that builds scenes, registers assets and
// runs frames (Start, Update, coroutines, animation, LateUpdate, end of frame, destroys, level loads).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly object NotCopied = new object();

		static List<Coroutine> coroutines = new List<Coroutine>();
		static List<Object> pendingDestroy = new List<Object>();
		static Dictionary<string, Object> assets = new Dictionary<string, Object>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static int deferDepth;
		static bool inEndOfFrame;
		static string pendingLevel;

		const int NextFrame = 0, Seconds = 1, EndOfFrame = 2, Waiting = 3;

		/// <summary>
		/// Builds the named scene; Application.LoadLevel calls it once the old scene is gone.
		/// </summary>
		public static Action<string> sceneLoader;
		public static Action<string> logWriter = Console.WriteLine;
		public static readonly List<string> log = new List<string>();
		public static readonly List<Exception> exceptions = new List<Exception>();
		public static bool quitRequested;

		internal static void Log(string line)
		{
			log.Add(line);
			if (logWriter != null)
				logWriter(line);
		}

		/// <summary>
		/// A prefab or other asset that Resources.Load finds under path. A prefab's scripts never run;
		/// build it inactive and register it before it is activated.
		/// </summary>
		public static void RegisterAsset(string path, Object asset)
		{
			GameObject g = asset as GameObject;
			if (g != null)
			{
				MarkAsset(g);
				g.SetActiveSilently(true);
			}
			asset.name = path.Substring(path.LastIndexOf('/') + 1);
			assets[path] = asset;
		}

		static void MarkAsset(GameObject g)
		{
			g.isAsset = true;
			objects.Remove(g);
			foreach (Component c in g.components)
				if (c is MonoBehaviour)
					behaviours.Remove((MonoBehaviour)c);
			foreach (Transform child in g.transform.children)
				MarkAsset(child.gameObject);
		}

		internal static Object FindAsset(string path)
		{
			Object asset;
			return assets.TryGetValue(path, out asset) ? asset : null;
		}

		/// <summary>
		/// Runs build with the scripts held back, then wakes every script of the scene, as a scene
		/// load does once all its fields are set.
		/// </summary>
		public static void Build(Action build)
		{
			deferDepth++;
			try
			{
				build();
			}
			finally
			{
				deferDepth--;
			}
			foreach (GameObject g in objects.ToArray())
				if (g.transform.parent == null && !g.destroyed && g.activeInHierarchy)
					ActivateTree(g, true);
		}

		/// <summary>
		/// Destroys every scene object and builds the named scene with sceneLoader.
		/// </summary>
		public static void LoadLevel(string name)
		{
			pendingLevel = null;
			foreach (GameObject g in objects.ToArray())
				if (g.transform.parent == null && !g.destroyed)
					DestroyNow(g);
			pendingDestroy.Clear();
			Application.loadedLevelName = name;
			Build(delegate { sceneLoader(name); });
		}

		internal static void RequestLevel(string name) { pendingLevel = name; }

		/// <summary>
		/// Everything goes: scene, assets, coroutines, log and time start afresh.
		/// </summary>
		public static void Reset()
		{
			foreach (GameObject g in objects.ToArray())
				if (g.transform.parent == null && !g.destroyed)
					DestroyNow(g);
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			pendingDestroy.Clear();
			assets.Clear();
			pendingLevel = null;
			quitRequested = false;
			log.Clear();
			exceptions.Clear();
			Time.Reset();
			Resources.Reset();
			PlayerPrefs.Reset();
			Input.Reset();
		}

		public static void Frame() { Frame(null); }

		/// <summary>
		/// One frame of 1/60 s in Unity's order; the host's input reaches the scene after the Starts
		/// and before the Updates.
		/// </summary>
		public static void Frame(Action input)
		{
			Time.Advance(1f / 60f);
			for (int i = 0; i < behaviours.Count; i++)
			{
				MonoBehaviour b = behaviours[i];
				if (Runs(b) && !b.started)
				{
					b.started = true;
					Invoke(b, "Start", null, false);
				}
			}
			if (input != null)
				input();
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (Runs(b) && b.started)
					Invoke(b, "Update", null, false);
			ResumeCoroutines(false);
			foreach (GameObject g in objects.ToArray())
			{
				if (g.destroyed || !g.activeInHierarchy)
					continue;
				foreach (Component c in g.components.ToArray())
					if (c is Animation && ((Animation)c).enabled)
						((Animation)c).Tick(Time.deltaTime);
			}
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (Runs(b) && b.started)
					Invoke(b, "LateUpdate", null, false);
			inEndOfFrame = true;
			ResumeCoroutines(true);
			inEndOfFrame = false;
			while (pendingDestroy.Count > 0)
			{
				Object[] list = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				foreach (Object o in list)
					DestroyNow(o);
			}
			Input.EndFrame();
			if (pendingLevel != null)
				LoadLevel(pendingLevel);
		}

		/// <summary>
		/// Runs frames until seconds have passed.
		/// </summary>
		public static void RunSeconds(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds * 60 - 0.001);
			for (int i = 0; i < frames && !quitRequested; i++)
				Frame();
		}

		static bool Runs(MonoBehaviour b)
		{
			return !b.destroyed && b.awakened && b.enabled && b.gameObject.activeInHierarchy;
		}

		internal static void Awaken(MonoBehaviour b)
		{
			if (deferDepth > 0)
				return;
			b.awakened = true;
			Invoke(b, "Awake", null, false);
			if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy)
				Invoke(b, "OnEnable", null, false);
		}

		internal static void ActiveChanged(GameObject g, bool wasActive)
		{
			if (deferDepth > 0 || g.isAsset || g.destroyed)
				return;
			bool now = g.activeInHierarchy;
			if (now == wasActive)
				return;
			if (now)
				ActivateTree(g, false);
			else
				DeactivateTree(g);
		}

		static void ActivateTree(GameObject g, bool onlyNew)
		{
			foreach (Component c in g.components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null || b.destroyed || (onlyNew && b.awakened))
					continue;
				if (!b.awakened)
				{
					b.awakened = true;
					Invoke(b, "Awake", null, false);
				}
				if (b.enabled && g.activeInHierarchy)
					Invoke(b, "OnEnable", null, false);
			}
			foreach (Transform child in g.transform.children.ToArray())
				if (child.gameObject.activeSelf)
					ActivateTree(child.gameObject, onlyNew);
		}

		/// <summary>
		/// g itself has just been deactivated; of its children, those that were active.
		/// </summary>
		static void DeactivateTree(GameObject g)
		{
			foreach (Component c in g.components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null || b.destroyed)
					continue;
				if (b.awakened && b.enabled)
					Invoke(b, "OnDisable", null, false);
				StopCoroutines(b);
			}
			foreach (Transform child in g.transform.children.ToArray())
				if (child.gameObject.activeSelf)
					DeactivateTree(child.gameObject);
		}

		internal static MethodInfo FindMethod(Type type, string name, int parameters)
		{
			string key = type.FullName + ":" + name + ":" + parameters;
			MethodInfo found;
			if (methods.TryGetValue(key, out found))
				return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && m.GetParameters().Length == parameters)
					{
						found = m;
						break;
					}
				}
			}
			methods[key] = found;
			return found;
		}

		/// <summary>
		/// Calls a script's message method; an exception is logged and the frame goes on, as in
		/// Unity. A message with a value prefers the one-parameter form.
		/// </summary>
		internal static bool Invoke(MonoBehaviour b, string name, object value, bool message)
		{
			MethodInfo m = FindMethod(b.GetType(), name, message && value != null ? 1 : 0);
			if (m == null && message)
				m = FindMethod(b.GetType(), name, value != null ? 0 : 1);
			if (m == null)
				return false;
			ParameterInfo[] parameters = m.GetParameters();
			// A message's text, as the host and Java plugins send it, becomes a number where one is asked.
			if (value is string && parameters.Length == 1 && parameters[0].ParameterType.IsPrimitive)
				value = Convert.ChangeType(value, parameters[0].ParameterType, System.Globalization.CultureInfo.InvariantCulture);
			object[] args = parameters.Length == 1 ? new object[] { value } : null;
			try
			{
				object result = m.Invoke(b, args);
				if (result is IEnumerator)
					StartCoroutine(b, (IEnumerator)result);
			}
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException);
			}
			return true;
		}

		static void LogException(Exception e)
		{
			exceptions.Add(e);
			Log(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine();
			c.routine = routine;
			c.owner = owner;
			coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			while (!c.done)
			{
				bool more;
				try
				{
					more = c.routine.MoveNext();
				}
				catch (Exception e)
				{
					LogException(e);
					more = false;
				}
				if (c.done)
					return;
				if (!more)
				{
					c.done = true;
					coroutines.Remove(c);
					foreach (Coroutine w in c.waiters)
						Step(w);
					return;
				}
				object y = c.routine.Current;
				Coroutine child = y as Coroutine;
				if (child != null)
				{
					if (child.done)
						continue;
					c.kind = Waiting;
					child.waiters.Add(c);
				}
				else if (y is WaitForSeconds)
				{
					c.kind = Seconds;
					c.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
					c.frame = Time.frameCount + 1;
				}
				else if (y is WaitForEndOfFrame)
				{
					c.kind = EndOfFrame;
					c.frame = inEndOfFrame ? Time.frameCount + 1 : Time.frameCount;
				}
				else
				{
					c.kind = NextFrame;
					c.frame = Time.frameCount + 1;
				}
				return;
			}
		}

		static void ResumeCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done || Time.frameCount < c.frame)
					continue;
				if (endOfFrame ? c.kind == EndOfFrame : (c.kind == NextFrame || (c.kind == Seconds && Time.time >= c.resumeAt - 1e-4f)))
					Step(c);
			}
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.owner == (object)owner)
				{
					c.done = true;
					coroutines.Remove(c);
				}
			}
		}

		internal static void DestroyLater(Object o)
		{
			if (!ReferenceEquals(o, null) && !o.destroyed && !pendingDestroy.Contains(o))
				pendingDestroy.Add(o);
		}

		/// <summary>
		/// OnDisable then OnDestroy for the scripts that woke, then the object counts as null.
		/// </summary>
		internal static void DestroyNow(Object o)
		{
			if (ReferenceEquals(o, null) || o.destroyed)
				return;
			GameObject g = o as GameObject;
			if (g != null)
			{
				if (!g.isAsset && g.activeInHierarchy)
					DeactivateTree(g);
				DestroyTree(g);
				g.transform.DetachFromParent();
				return;
			}
			MonoBehaviour b = o as MonoBehaviour;
			if (b != null)
			{
				if (b.awakened && b.enabled && b.gameObject.activeInHierarchy)
					Invoke(b, "OnDisable", null, false);
				if (b.awakened)
					Invoke(b, "OnDestroy", null, false);
				StopCoroutines(b);
				behaviours.Remove(b);
			}
			Component c = o as Component;
			if (c != null)
			{
				if (c is Transform)
					return;
				c.gameObject.components.Remove(c);
			}
			o.destroyed = true;
		}

		static void DestroyTree(GameObject g)
		{
			foreach (Component c in g.components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && b.awakened && !b.destroyed)
				{
					Invoke(b, "OnDestroy", null, false);
					StopCoroutines(b);
				}
				if (b != null)
					behaviours.Remove(b);
				c.destroyed = true;
			}
			foreach (Transform child in g.transform.children.ToArray())
				DestroyTree(child.gameObject);
			g.destroyed = true;
			objects.Remove(g);
		}

		/// <summary>
		/// Instantiate of a GameObject: the whole hierarchy with all its components, placed where the
		/// original is, its scripts woken once every field is copied.
		/// </summary>
		internal static GameObject CloneGameObject(GameObject original)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<Component> pairs = new List<Component>();
			deferDepth++;
			GameObject root = CloneTree(original, map, pairs);
			root.transform.localPosition = original.transform.position;
			root.transform.localRotation = original.transform.rotation;
			for (int i = 0; i < pairs.Count; i += 2)
				pairs[i].CopyTo(pairs[i + 1], map);
			root.name = original.name + "(Clone)";
			deferDepth--;
			if (deferDepth == 0 && root.activeInHierarchy)
				ActivateTree(root, true);
			return root;
		}

		static GameObject CloneTree(GameObject original, Dictionary<Object, Object> map, List<Component> pairs)
		{
			GameObject g = new GameObject(original.name);
			g.tag = original.tag;
			g.layer = original.layer;
			g.SetActiveSilently(original.activeSelf);
			map[original] = g;
			map[original.transform] = g.transform;
			original.transform.CopyTo(g.transform, map);
			foreach (Component c in original.components)
			{
				if (c is Transform || c.destroyed)
					continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				g.Attach(copy);
				map[c] = copy;
				pairs.Add(c);
				pairs.Add(copy);
			}
			foreach (Transform child in original.transform.children)
				CloneTree(child.gameObject, map, pairs).transform.SetParent(g.transform, false);
			return g;
		}

		/// <summary>
		/// A field's value for the clone: references into the cloned hierarchy turn into the clones,
		/// arrays and lists are copied. For scripts, values that Unity does not serialize are left to
		/// the clone's own initialiser.
		/// </summary>
		internal static object Remap(object value, Dictionary<Object, Object> map, bool script)
		{
			if (value == null)
				return null;
			Object o = value as Object;
			if (!ReferenceEquals(o, null))
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			Type t = value.GetType();
			if (t.IsValueType || value is string)
				return value;
			Array array = value as Array;
			if (array != null)
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++)
					if (copy.GetValue(i) is Object)
						copy.SetValue(Remap(copy.GetValue(i), map, script), i);
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)value)
					list.Add(item is Object ? Remap(item, map, script) : item);
				return list;
			}
			if (!script)
				return value;
			if (t.IsSerializable && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t))
				return value;
			return NotCopied;
		}
	}
}
