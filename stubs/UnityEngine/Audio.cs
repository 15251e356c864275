// Stand-in for Unity's engine (UnityEngine): audio and animation components; they keep what they are given and play nothing.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; set; }
		public int samples { get; set; }
		public int channels { get; set; } = 1;
		public int frequency { get; set; } = 44100;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public bool isPlaying { get; private set; }
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public float pitch { get; set; } = 1f;
		public float volume { get; set; } = 1f;
		public float time { get; set; }
		/// <summary>
		/// isPlaying stays true until Pause or Stop, since no clip ever plays to its end; in Unity
		/// it turns false when a clip that doesn't loop finishes.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Play(ulong delay) { isPlaying = true; }
		public void PlayOneShot(AudioClip c) { }
		public void PlayOneShot(AudioClip c, float volumeScale) { }
		public void Pause() { isPlaying = false; }
		public void Stop() { isPlaying = false; time = 0; }
	}

	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

	public class AnimationClip : Object
	{
		public float length { get; set; }
		public float frameRate { get; set; } = 30f;
		public WrapMode wrapMode { get; set; }
	}

	public class AnimationState
	{
		public string name { get; set; }
		public AnimationClip clip { get; set; }
		public bool enabled { get; set; }
		public float speed { get; set; } = 1f;
		public float time { get; set; }
		public float weight { get; set; }
		public int layer { get; set; }
		public WrapMode wrapMode { get; set; }
		public float length { get { return clip != null ? clip.length : 0f; } }
		public float normalizedTime { get { return length > 0 ? time / length : 0f; } set { time = value * length; } }
	}

	// Keeps its clips and states; "playing" is whichever state was last played.
	public class Animation : Behaviour, IEnumerable
	{
		readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();
		string m_Playing;
		public AnimationClip clip { get; set; }
		public bool playAutomatically { get; set; } = true;
		public WrapMode wrapMode { get; set; }
		public bool isPlaying { get { return m_Playing != null; } }

		// Unity answers null for a clip it doesn't have; with no art here, a state is made on request.
		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				if (!m_States.TryGetValue(name, out s)) { s = new AnimationState { name = name }; m_States[name] = s; }
				return s;
			}
		}
		public IEnumerator GetEnumerator() { return new List<AnimationState>(m_States.Values).GetEnumerator(); }
		public int GetClipCount() { return m_States.Count; }
		public void AddClip(AnimationClip c, string name) { this[name].clip = c; }
		public void RemoveClip(string name) { m_States.Remove(name); }
		public AnimationClip GetClip(string name) { AnimationState s; return m_States.TryGetValue(name, out s) ? s.clip : null; }
		public bool IsPlaying(string name) { return m_Playing == name; }
		/// <summary>
		/// Returns true and counts as playing even with no clip set, whereas Unity returns false
		/// when there is no default animation.
		/// </summary>
		public bool Play() { m_Playing = clip != null ? clip.name : ""; return true; }
		public bool Play(string name) { return Play(name, PlayMode.StopSameLayer); }
		public bool Play(PlayMode mode) { return Play(); }
		public bool Play(string name, PlayMode mode) { AnimationState s = this[name]; s.enabled = true; s.time = 0; m_Playing = name; return true; }
		public void CrossFade(string name) { Play(name); }
		public void CrossFade(string name, float fadeLength) { Play(name); }
		public void CrossFade(string name, float fadeLength, PlayMode mode) { Play(name); }
		/// <summary>
		/// Starts the state at once instead of waiting, as Unity does, for the clips already
		/// playing.
		/// </summary>
		public AnimationState PlayQueued(string name) { Play(name); return this[name]; }
		public AnimationState PlayQueued(string name, QueueMode queue) { Play(name); return this[name]; }
		public void Stop() { m_Playing = null; foreach (AnimationState s in m_States.Values) { s.enabled = false; s.time = 0; } }
		public void Stop(string name) { if (m_Playing == name) m_Playing = null; this[name].enabled = false; }
		public void Sample() { }
		public void Rewind() { foreach (AnimationState s in m_States.Values) s.time = 0; }
		public void Rewind(string name) { this[name].time = 0; }
	}

	public struct AnimatorStateInfo
	{
		internal string m_Name;
		public int nameHash { get; internal set; }
		public float normalizedTime { get; internal set; }
		public float length { get; internal set; }
		public bool loop { get; internal set; }
		public bool IsName(string name) { return m_Name == name || Animator.StringToHash(name) == nameHash; }
		/// <summary>
		/// Always false here, whatever tags a state has in Unity.
		/// </summary>
		public bool IsTag(string tag) { return false; }
	}

	// Keeps the state it was told to play and its parameters.
	public class Animator : Behaviour
	{
		readonly Dictionary<string, float> m_Params = new Dictionary<string, float>();
		string m_State = "";
		int m_StateHash = StringToHash("");
		float m_Time;
		public float speed { get; set; } = 1f;
		public bool applyRootMotion { get; set; }
		public static int StringToHash(string name)
		{
			// A stable hash of the name (Unity uses CRC32; only equality matters here).
			uint h = 0xFFFFFFFF;
			foreach (char c in name)
			{
				h ^= c;
				for (int k = 0; k < 8; k++) h = (h & 1) != 0 ? (h >> 1) ^ 0xEDB88320 : h >> 1;
			}
			return (int)~h;
		}
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			AnimatorStateInfo info = new AnimatorStateInfo();
			info.m_Name = m_State;
			info.nameHash = m_StateHash;
			info.normalizedTime = m_Time;
			info.length = 1f;
			return info;
		}
		public void Play(string stateName) { Play(stateName, -1, 0f); }
		public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }
		public void Play(string stateName, int layer, float normalizedTime) { m_State = stateName; Play(StringToHash(stateName), layer, normalizedTime); }
		public void Play(int stateNameHash) { Play(stateNameHash, -1, 0f); }
		public void Play(int stateNameHash, int layer) { Play(stateNameHash, layer, 0f); }
		public void Play(int stateNameHash, int layer, float normalizedTime)
		{
			if (stateNameHash != StringToHash(m_State)) m_State = null;
			m_StateHash = stateNameHash;
			m_Time = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
		}
		public void CrossFade(string stateName, float transitionDuration) { Play(stateName); }
		public void CrossFade(string stateName, float transitionDuration, int layer) { Play(stateName, layer); }
		public void Update(float deltaTime) { m_Time += deltaTime * speed; }
		/// <summary>
		/// Any parameter name is stored, and a trigger stays set until ResetTrigger, whereas Unity
		/// warns on unknown names and clears a trigger when a transition uses it.
		/// </summary>
		public void SetTrigger(string name) { m_Params[name] = 1f; }
		public void ResetTrigger(string name) { m_Params[name] = 0f; }
		public void SetBool(string name, bool value) { m_Params[name] = value ? 1f : 0f; }
		public bool GetBool(string name) { float v; return m_Params.TryGetValue(name, out v) && v != 0f; }
		public void SetFloat(string name, float value) { m_Params[name] = value; }
		public float GetFloat(string name) { float v; return m_Params.TryGetValue(name, out v) ? v : 0f; }
		public void SetInteger(string name, int value) { m_Params[name] = value; }
		public int GetInteger(string name) { return (int)GetFloat(name); }
	}
}
