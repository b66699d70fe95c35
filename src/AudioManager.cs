using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays sounds on the "Utility" object through one AudioSource per clip, so Stop stops just that
/// clip. Utility is kept across scene loads.
/// </summary>
public class AudioManager : MonoBehaviour {
	private Dictionary<AudioClip, AudioSource> sources = new Dictionary<AudioClip, AudioSource>();

	public void Awake() {
		DontDestroyOnLoad(gameObject);
	}

	public void Play(AudioClip clip, float volume) {
		if (!sources.ContainsKey(clip)) {
			sources.Add(clip, gameObject.AddComponent<AudioSource>());
		}
		sources[clip].PlayOneShot(clip, volume);
	}

	public void Stop(AudioClip clip) {
		if (sources.ContainsKey(clip)) {
			sources[clip].Stop();
		}
	}
}
