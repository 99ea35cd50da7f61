// Stand-in for the Unity engine (UnityEngine audio and animation: AudioClip, AudioSource, Animator,
// Animation, AnimationState, AnimationClip, WrapMode, PlayMode): nothing plays (isPlaying stays
// false); members hold the values the code gives them. An Animation has no clips from an editor
// here, so asking it for a state by name makes one (length 0) instead of returning null.
// An Animator's controller (a prefab's description gives it) holds clips by name: a trigger set or
// a state played runs the clip of that name as far as its events go, each event calling its
// function on the object's scripts (SendMessage) at its time, as the engine's animation events do.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public class AudioClip : Object
	{
		public bool isReadyToPlay { get { return true; } }
	}

	public class AudioSource : Behaviour
	{
		public float volume { get; set; } = 1f;
		public bool isPlaying { get { return false; } }
		public void Play() { }
		public void Stop() { }
		public void PlayOneShot(AudioClip clip) { }
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<int, int> m_ints = new Dictionary<int, int>();
		readonly Dictionary<int, bool> m_bools = new Dictionary<int, bool>();

		public float speed { get; set; } = 1f;

		public static int StringToHash(string name) { return name == null ? 0 : name.GetHashCode(); }

		public void SetInteger(string name, int value) { m_ints[StringToHash(name)] = value; }
		public void SetInteger(int id, int value) { m_ints[id] = value; }
		public int GetInteger(string name) { int v; return m_ints.TryGetValue(StringToHash(name), out v) ? v : 0; }
		public void SetBool(string name, bool value) { m_bools[StringToHash(name)] = value; }
		public RuntimeAnimatorController runtimeAnimatorController;

		public void SetTrigger(string name) { SetTrigger(StringToHash(name)); PlayClip(name); }
		public void SetTrigger(int id) { m_bools[id] = true; }
		public void ResetTrigger(string name) { m_bools[StringToHash(name)] = false; }
		public void Play(string stateName) { PlayClip(stateName); }

		void PlayClip(string name)
		{
			if (runtimeAnimatorController == null || gameObject == null || !gameObject.activeInHierarchy)
				return;
			foreach (AnimationClip clip in runtimeAnimatorController.animationClips)
				if (clip != null && clip.name == name)
					foreach (AnimationEvent e in clip.events)
					{
						AnimationEvent animationEvent = e;
						EngineLoop.After(e.time / (speed > 0f ? speed : 1f), () =>
						{
							if (!m_destroyed && gameObject.activeInHierarchy)
							{
								if (animationEvent.stringParameter != null)
									gameObject.SendMessage(animationEvent.functionName, animationEvent.stringParameter, SendMessageOptions.DontRequireReceiver);
								else
									gameObject.SendMessage(animationEvent.functionName, SendMessageOptions.DontRequireReceiver);
							}
						});
					}
		}
	}

	public class RuntimeAnimatorController : Object
	{
		public AnimationClip[] animationClips = new AnimationClip[0];
	}

	public sealed class AnimationEvent
	{
		public string functionName;
		public float time;
		public string stringParameter;
	}

	public class AnimationClip : Object
	{
		public AnimationEvent[] events = new AnimationEvent[0];

		public void SampleAnimation(GameObject go, float time) { }
	}

	public sealed class AnimationState
	{
		public string name { get; internal set; }
		public float speed { get; set; } = 1f;
		public float time { get; set; }
		public float length { get { return 0f; } }
	}

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> m_states = new Dictionary<string, AnimationState>();

		public AnimationClip clip { get; set; }
		public WrapMode wrapMode { get; set; }
		public bool isPlaying { get { return false; } }

		public AnimationState this[string name]
		{
			get
			{
				AnimationState state;
				if (!m_states.TryGetValue(name, out state))
					m_states[name] = state = new AnimationState { name = name };
				return state;
			}
		}

		public bool Play() { return true; }
		public bool Play(string animation) { return true; }
		public bool Play(string animation, PlayMode mode) { return true; }
		public void Stop() { }
		public void Stop(string name) { }
	}
}
