// Stand-in for the FingerGestures input library: finger state, its static finger events and the
// detector components that pass them on as messages. The host presses, moves and releases fingers.
using System.Collections.Generic;
using UnityEngine;

public static class FingerGestures
{
	public class Finger
	{
		public int Index;
		public Vector2 Position;
		public float StarTime;
		public bool IsDown;
		internal Vector2 previous;
		internal int movedFrame = -1;

		/// <summary>
		/// Where the finger was before its last move, during the frame that sees that move; the
		/// position itself after that.
		/// </summary>
		public Vector2 PreviousPosition { get { return Time.frameCount <= movedFrame ? previous : Position; } }
	}

	public delegate void FingerDownEventHandler(int fingerIndex, Vector2 fingerPos);
	public delegate void FingerUpEventHandler(int fingerIndex, Vector2 fingerPos, float timeHeldDown);
	public delegate void FingerMoveEventHandler(int fingerIndex, Vector2 fingerPos);

	public static event FingerDownEventHandler OnFingerDown;
	public static event FingerUpEventHandler OnFingerUp;
	public static event FingerMoveEventHandler OnFingerMove;

	static List<Finger> fingers = new List<Finger>();

	public static Finger GetFinger(int index)
	{
		while (fingers.Count <= index)
		{
			Finger finger = new Finger();
			finger.Index = fingers.Count;
			fingers.Add(finger);
		}
		return fingers[index];
	}

	/// <summary>
	/// Host side: a finger touches the screen at position, in pixels.
	/// </summary>
	public static void Press(int index, Vector2 position)
	{
		Finger finger = GetFinger(index);
		finger.Position = finger.previous = position;
		finger.StarTime = Time.time;
		finger.IsDown = true;
		if (OnFingerDown != null)
			OnFingerDown(index, position);
	}

	public static void Move(int index, Vector2 position)
	{
		Finger finger = GetFinger(index);
		finger.previous = finger.Position;
		finger.Position = position;
		finger.movedFrame = Time.frameCount;
		if (OnFingerMove != null)
			OnFingerMove(index, position);
	}

	public static void Release(int index, Vector2 position)
	{
		Finger finger = GetFinger(index);
		finger.Position = position;
		finger.IsDown = false;
		if (OnFingerUp != null)
			OnFingerUp(index, position, Time.time - finger.StarTime);
	}
}

public class FingerEvent
{
	public FingerGestures.Finger Finger;
	public Vector2 Position;

	internal static FingerEvent For(int index, Vector2 position)
	{
		FingerEvent e = new FingerEvent();
		e.Finger = FingerGestures.GetFinger(index);
		e.Position = position;
		return e;
	}
}

/// <summary>
/// Sends OnFingerDown with a FingerEvent to its own object for every finger that touches the screen.
/// </summary>
public class FingerDownDetector : MonoBehaviour
{
	void OnEnable() { FingerGestures.OnFingerDown += Down; }

	void OnDisable() { FingerGestures.OnFingerDown -= Down; }

	void Down(int index, Vector2 position)
	{
		gameObject.SendMessage("OnFingerDown", FingerEvent.For(index, position), SendMessageOptions.DontRequireReceiver);
	}
}

public class FingerUpDetector : MonoBehaviour
{
	void OnEnable() { FingerGestures.OnFingerUp += Up; }

	void OnDisable() { FingerGestures.OnFingerUp -= Up; }

	void Up(int index, Vector2 position, float timeHeldDown)
	{
		gameObject.SendMessage("OnFingerUp", FingerEvent.For(index, position), SendMessageOptions.DontRequireReceiver);
	}
}

public class FingerMoveDetector : MonoBehaviour
{
	void OnEnable() { FingerGestures.OnFingerMove += Moved; }

	void OnDisable() { FingerGestures.OnFingerMove -= Moved; }

	void Moved(int index, Vector2 position)
	{
		gameObject.SendMessage("OnFingerMove", FingerEvent.For(index, position), SendMessageOptions.DontRequireReceiver);
	}
}
