// Stand-in for UnityEngine audio: sources keep time with their clips; no sound is made.
namespace UnityEngine {
	public class AudioClip : Object {
		public float length;

		public AudioClip(string name, float length) {
			this.name = name;
			this.length = length;
		}
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;

		bool playing;
		float playTime;

		// True while the clip set in clip plays (one-shots do not count).
		public bool isPlaying { get { return playing && clip != null && playTime < clip.length; } }

		public void Play() {
			playing = true;
			playTime = 0f;
		}

		public void PlayOneShot(AudioClip clip) {
		}

		// A temporary "One shot audio" object plays the clip and goes away when it ends.
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) {
			GameObject go = new GameObject("One shot audio");
			go.transform.position = position;
			AudioSource source = go.AddComponent<AudioSource>();
			source.clip = clip;
			source.Play();
			Object.Destroy(go, clip.length * (Time.timeScale < 0.01f ? 0.01f : Time.timeScale));
		}

		// Audio runs on real time, not scaled game time.
		internal override void EngineUpdate() {
			if (playing && enabled) playTime += EngineLoop.FrameTime;
		}
	}
}
