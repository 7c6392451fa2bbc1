// A plain stand-in for the Unity engine: Animation plays only the clips that were added to it (AddClip);
// a state's time runs on the game clock while it plays.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		public float length;
	}

	public class AnimationState
	{
		public AnimationClip clip;
		public string name;
		internal bool m_Playing;
		float m_Time;
		float m_Since;
		float m_Speed = 1f;

		public float length { get { return clip.length; } }
		public float time
		{
			get { return m_Playing ? m_Time + (Time.time - m_Since) * m_Speed : m_Time; }
			set { m_Time = value; m_Since = Time.time; }
		}
		public float speed
		{
			get { return m_Speed; }
			set { m_Time = time; m_Since = Time.time; m_Speed = value; }
		}
		public float normalizedTime { get { return length > 0f ? time / length : 1f; } set { time = value * length; } }

		// Starts from the beginning, or stops and rewinds.
		internal void Play(bool on)
		{
			m_Time = 0f;
			m_Since = Time.time;
			m_Playing = on;
		}
		// A clip plays once: it is done when its time reaches its length.
		internal bool IsPlaying { get { return m_Playing && time < length; } }
	}

	public class Animation : Behaviour
	{
		List<AnimationState> m_States = new List<AnimationState>();

		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationState state = new AnimationState();
			state.clip = clip;
			state.name = newName;
			m_States.Add(state);
		}
		public AnimationState this[string name]
		{
			get { return m_States.Find(s => s.name == name); }
		}
		public AnimationClip GetClip(string name)
		{
			AnimationState state = this[name];
			return state != null ? state.clip : null;
		}

		// Plays the clip of that name (the first added one when no name is given), if it was added.
		public bool Play() { return m_States.Count > 0 && Play(m_States[0].name); }
		public bool Play(string animation)
		{
			AnimationState state = this[animation];
			if (state == null)
				return false;
			foreach (AnimationState s in m_States)
				s.Play(s == state);
			return true;
		}
		public void Stop()
		{
			foreach (AnimationState s in m_States)
				s.Play(false);
		}
		public bool isPlaying { get { return m_States.Exists(s => s.IsPlaying); } }
	}
}
