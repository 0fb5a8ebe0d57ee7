using UnityEngine;

/// <summary>
/// Plays effect sounds on the AudioSource of the kept managers object.
/// </summary>
public class SoundManager : MonoBehaviour {
	private static SoundManager _instance;
	public static SoundManager Instance {
		get { return _instance; }
	}

	void Awake() {
		_instance = this;
	}

	/// <summary>
	/// Plays the clip at the Resources path once.
	/// </summary>
	public void PlayEfSound(string path) {
		AudioClip clip = Resources.Load(path, typeof(AudioClip)) as AudioClip;
		if (clip != null) {
			GetComponent<AudioSource>().PlayOneShot(clip);
		}
	}
}
