// Stand-in for the Unity engine's legacy animation, audio and particles: clips with a length, a
// wrap mode and the pose they key, sounds that last their clip's length, particle systems that last
// their duration. A playing clip writes its pose each frame; nothing makes a sound or draws a
// particle: what plays is logged.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Loop = 2,
	}

	public enum AnimationPlayMode
	{
		Stop,
		Queue,
		Mix,
	}

	public enum AnimationCullingType
	{
		AlwaysAnimate,
		BasedOnRenderers,
	}

	public class AnimationClip : Object
	{
		public float length = 1;
		public WrapMode wrapMode;
		List<string> keyedPaths = new List<string>();
		List<Vector3> keyedPositions = new List<Vector3>();
		List<Quaternion> keyedRotations = new List<Quaternion>();

		/// <summary>
		/// Host side: keys every transform under root, by its path from root, at the pose it has now,
		/// all through the clip.
		/// </summary>
		public void KeyPose(Transform root) { KeyPose(root, ""); }

		void KeyPose(Transform parent, string path)
		{
			foreach (Transform child in parent.children)
			{
				keyedPaths.Add(path + child.name);
				keyedPositions.Add(child.localPosition);
				keyedRotations.Add(child.localRotation);
				KeyPose(child, path + child.name + "/");
			}
		}

		/// <summary>
		/// Puts the keyed transforms under root back into the keyed pose.
		/// </summary>
		internal void Sample(Transform root)
		{
			for (int i = 0; i < keyedPaths.Count; i++)
			{
				Transform t = root;
				foreach (string name in keyedPaths[i].Split('/'))
					t = t == null ? null : t.children.Find(c => c.name == name);
				if (t == null)
					continue;
				t.localPosition = keyedPositions[i];
				t.localRotation = keyedRotations[i];
			}
		}
	}

	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float time;
		public float speed = 1;
		public bool enabled;

		public float length { get { return clip.length; } }

		public float normalizedTime
		{
			get { return clip.length > 0 ? time / clip.length : 1; }
			set { time = value * clip.length; }
		}
	}

	public class Animation : Behaviour
	{
		public AnimationCullingType cullingType;
		List<AnimationState> states = new List<AnimationState>();
		List<string> queued = new List<string>();

		/// <summary>
		/// Null for a clip the animation does not hold.
		/// </summary>
		public AnimationState this[string name]
		{
			get { return states.Find(s => s.name == name); }
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			states.RemoveAll(s => s.name == newName);
			AnimationState state = new AnimationState();
			state.name = newName;
			state.clip = clip;
			states.Add(state);
		}

		public bool isPlaying { get { return states.Exists(s => s.enabled); } }

		public bool IsPlaying(string name)
		{
			AnimationState state = this[name];
			return state != null && state.enabled;
		}

		public bool Play(string animation) { return Play(animation, AnimationPlayMode.Stop); }

		/// <summary>
		/// Stop ends the others, Mix plays beside them, Queue waits until nothing plays. A playing
		/// clip goes on from its time.
		/// </summary>
		public bool Play(string animation, AnimationPlayMode mode)
		{
			AnimationState state = this[animation];
			if (state == null)
			{
				Debug.LogError("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			if (mode == AnimationPlayMode.Queue && isPlaying)
			{
				queued.Add(animation);
				return true;
			}
			if (mode == AnimationPlayMode.Stop)
			{
				queued.Clear();
				foreach (AnimationState other in states)
				{
					if (other != state && other.enabled)
					{
						other.enabled = false;
						other.time = 0;
					}
				}
			}
			if (!state.enabled)
				Debug.Log(name + " plays " + animation);
			state.enabled = true;
			return true;
		}

		public void CrossFade(string animation) { Play(animation); }

		public void CrossFade(string animation, float fadeLength) { Play(animation); }

		public void Stop()
		{
			queued.Clear();
			foreach (AnimationState state in states)
			{
				state.enabled = false;
				state.time = 0;
			}
		}

		/// <summary>
		/// Each playing clip writes its pose. A clip that is not looping stops at its end, or at 0
		/// when its speed is negative, and is rewound.
		/// </summary>
		internal void Tick(float deltaTime)
		{
			foreach (AnimationState state in states)
			{
				if (!state.enabled)
					continue;
				state.time += deltaTime * state.speed;
				state.clip.Sample(transform);
				WrapMode mode = state.clip.wrapMode;
				if (mode == WrapMode.Loop)
					continue;
				if ((state.speed > 0 && state.time >= state.clip.length) || (state.speed < 0 && state.time <= 0))
				{
					state.enabled = false;
					state.time = 0;
				}
			}
			if (queued.Count > 0 && !isPlaying)
			{
				string next = queued[0];
				queued.RemoveAt(0);
				Play(next, AnimationPlayMode.Mix);
			}
		}

		internal override void CopyTo(Component clone, Dictionary<Object, Object> map)
		{
			Animation a = (Animation)clone;
			a.cullingType = cullingType;
			a.enabledRaw = enabled;
			foreach (AnimationState state in states)
				a.AddClip(state.clip, state.name);
		}
	}

	public class AudioClip : Object
	{
		public float length;

		/// <summary>
		/// The length of a WAV file: its data size over its byte rate.
		/// </summary>
		internal static AudioClip FromWav(byte[] data)
		{
			AudioClip clip = new AudioClip();
			int byteRate = BitConverter.ToInt32(data, 28);
			for (int i = 12; i + 8 <= data.Length; )
			{
				string id = System.Text.Encoding.ASCII.GetString(data, i, 4);
				int size = BitConverter.ToInt32(data, i + 4);
				if (id == "data")
				{
					clip.length = byteRate > 0 ? (float)size / byteRate : 0;
					break;
				}
				i += 8 + size + (size & 1);
			}
			return clip;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1;
		bool playing;
		float startTime;

		/// <summary>
		/// Without a clip nothing plays.
		/// </summary>
		public void Play()
		{
			playing = clip != null;
			startTime = Time.time;
			if (playing)
				Debug.Log(name + " sounds " + clip.name);
		}

		public void Stop() { playing = false; }

		public bool isPlaying
		{
			get { return playing && clip != null && (loop || Time.time - startTime < clip.length); }
		}
	}

	public class ParticleSystem : Component
	{
		public float duration = 1;
		public bool loop;
		public Color startColor = Color.white;
		bool playing;
		float startTime;

		public void Play()
		{
			playing = true;
			startTime = Time.time;
		}

		public void Stop() { playing = false; }

		public bool isPlaying { get { return playing && (loop || Time.time - startTime < duration); } }
	}
}
