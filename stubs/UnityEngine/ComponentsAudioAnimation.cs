// Stand-in for UnityEngine (engine stand-in): AudioSource, Animator, Animation and ParticleSystem: state only, they play nothing, and blank art ends on the next frame
// (a clip's events are sent then).
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		private float sourceVolume = 1f;
		private bool playing;
		private bool paused;
		private int playFrame;
		private float playTime;

		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;

		public float volume
		{
			get { return sourceVolume; }
			set { sourceVolume = Mathf.Clamp01(value); }
		}

		// A looping clip plays until stopped; any other ends once its length has passed, no sooner
		// than the next frame.
		public bool isPlaying
		{
			get
			{
				if (!playing || paused) return false;
				if (loop) return true;
				float length = clip != null ? clip.length : 0f;
				if (Time.frameCount > playFrame && Time.time - playTime >= length)
				{
					playing = false;
				}
				return playing;
			}
		}

		public void Play()
		{
			if (clip == null) return;
			playing = true;
			paused = false;
			playFrame = Time.frameCount;
			playTime = Time.time;
		}

		public void Stop()
		{
			playing = false;
			paused = false;
		}

		public void Pause()
		{
			if (playing) paused = true;
		}

		public void UnPause()
		{
			paused = false;
		}

		// A one-shot leaves the source's own clip and state alone, and a blank clip makes no sound.
		public void PlayOneShot(AudioClip clip)
		{
			PlayOneShot(clip, 1f);
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip == null) Debug.LogWarning("PlayOneShot was called with a null AudioClip.");
		}
	}

	// A blank controller: it keeps the state it is told to play and its parameters, and animates nothing.
	public class Animator : Behaviour
	{
		private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		private string stateName;
		private float stateTime;

		public void Play(string stateName)
		{
			Play(stateName, -1, 0f);
		}

		public void Play(string stateName, int layer, float normalizedTime)
		{
			this.stateName = stateName;
			stateTime = normalizedTime;
		}

		public void SetBool(string name, bool value)
		{
			bools[name] = value;
		}
	}

	// The legacy animation: its clip is blank art, so it ends on the next frame after the object comes alive (or
	// is shown again) and its events are sent to the object then, as Unity sends a clip's events by name.
	public class Animation : Behaviour
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		private bool played;

		// Every animation made, so a frame looks at these alone; destroyed ones drop out.
		static readonly List<Animation> s_Made = new List<Animation>();

		public Animation() { s_Made.Add(this); }

		internal static void Step()
		{
			s_Made.RemoveAll(a => a.m_Destroyed || (a.m_GameObject != null && a.m_GameObject.m_Destroyed));
			foreach (Animation a in s_Made.ToArray())
			{
				GameObject go = a.m_GameObject;
				if (go == null) continue;
				if (!a.enabled || !go.activeInHierarchy) { a.played = false; continue; }
				if (a.played || !a.playAutomatically || a.clip == null) continue;
				a.played = true;
				foreach (AnimationEvent e in a.clip.events)
				{
					if (go.activeInHierarchy) Core.SendMessage(go, e.functionName, null, false, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}

	public class AnimationClip : Object
	{
		public AnimationEvent[] events = new AnimationEvent[0];
	}

	[System.Serializable]
	public class AnimationEvent
	{
		public string functionName;
	}

	public class ParticleSystem : Component
	{
		private MinMaxGradient startColor = new MinMaxGradient(Color.white);

		public MainModule main { get { return new MainModule(this); } }

		// Blank art emits nothing.
		public int particleCount { get { return 0; } }

		// Blank art: there is nothing to emit, so playing and stopping change nothing.
		public void Play()
		{
		}

		public void Stop()
		{
		}

		// A view on the system's settings: setting through a copy changes the system, as in Unity.
		public struct MainModule
		{
			private readonly ParticleSystem system;

			internal MainModule(ParticleSystem system) { this.system = system; }

			public MinMaxGradient startColor
			{
				get { return system.startColor; }
				set { system.startColor = value; }
			}
		}

		public struct MinMaxGradient
		{
			private Color m_Color;

			public MinMaxGradient(Color color) { m_Color = color; }
		}
	}
}

namespace UnityEngine
{
	// The legacy animation's per-clip state; the game only declares a field of it.
	public sealed class AnimationState
	{
	}
}
