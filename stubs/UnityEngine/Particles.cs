// Stand-in for UnityEngine.ParticleSystem: playback time; nothing is drawn.
namespace UnityEngine {
	public class ParticleSystem : Component {
		public float playbackSpeed = 1f;
		public float time;

		bool playing;

		public void Play() { Play(true); }

		public void Play(bool withChildren) {
			ParticleSystem[] all = withChildren ? gameObject.GetComponentsInChildren<ParticleSystem>() : new ParticleSystem[] { this };
			foreach (ParticleSystem ps in all) {
				ps.playing = true;
				ps.time = 0f;
			}
		}

		/// <summary>
		/// Emits nothing here; Unity's Emit spawns count particles at once.
		/// </summary>
		public void Emit(int count) { }

		internal override void EngineUpdate() {
			if (playing) time += Time.deltaTime * playbackSpeed;
		}
	}
}
