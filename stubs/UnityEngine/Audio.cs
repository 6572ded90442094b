// Stands in for the Unity engine: audio. Nothing is heard; AudioSource.Play records the clip it plays.
namespace UnityEngine
{
	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		bool playing;

		public bool isPlaying { get { return playing; } }
		public void Play() { playing = clip != null; }
		public void Stop() { playing = false; }
	}

	public static class AudioListener
	{
		public static float volume = 1f;
	}
}
