// A plain stand-in for the Unity engine: audio sources and the listener hold what is set; nothing sounds.
namespace UnityEngine
{
	public enum AudioRolloffMode { Logarithmic, Linear, Custom }
	public enum AudioVelocityUpdateMode { Auto, Fixed, Dynamic }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool playOnAwake = true;
		public float maxDistance = 500f;
		public int priority = 128;
		public AudioRolloffMode rolloffMode;
		public AudioVelocityUpdateMode velocityUpdateMode;
		bool m_Playing;

		// The clips are blank (no length): only a looping clip keeps playing.
		public bool isPlaying { get { return m_Playing && loop && clip != null; } }
		public void Play() { m_Playing = true; }
		public void Pause() { m_Playing = false; }
		public void Stop() { m_Playing = false; }
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
	}
}
