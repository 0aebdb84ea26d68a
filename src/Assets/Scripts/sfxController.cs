using System.Collections.Generic;
using UnityEngine;

// The game's sound-effect player (object "sfxController", found by name by the level and map scripts).
// playSound("name") plays the AudioClip of that name from sfxClips (given in the inspector), unless sfxOn is false.
// sfxOn starts from PlayerPrefs "SFX" (1 or no key = on, as MusicController reads "Music"); menuManager and
// mapSceneMenuPopup switch it when the player toggles the SFX button.
//
// Sounds are layered: each sound takes an AudioSource that is not busy, so a combo of note sounds or two
// collisions do not cut each other off. restartSound = true (menuManager's button clicks) instead restarts the
// same sound if it is still playing, so a double click does not stack the same click twice.
public class sfxController : MonoBehaviour {

	public bool sfxOn = true;

	[UnityEngine.Header("Sound Effects (matched by clip name)")]
	public List<AudioClip> sfxClips = new List<AudioClip>();

	[UnityEngine.Header("Audio Sources")]
	public int maxSources = 8;

	private List<AudioSource> audioSources = new List<AudioSource>();
	private List<float> busyUntil = new List<float>();	// realtime at which each source is free again (works while the game is paused)

	void Awake () {
		sfxOn = !PlayerPrefs.HasKey("SFX") || PlayerPrefs.GetInt("SFX") == 1;

		AudioSource[] sources = GetComponents<AudioSource>();
		for (int i = 0; i < sources.Length; i++) {
			audioSources.Add(sources[i]);
			busyUntil.Add(0f);
		}
	}

	void Update () {
		// switching SFX off silences what is still playing too
		for (int i = 0; i < audioSources.Count; i++) {
			if (audioSources[i] != null) {
				audioSources[i].mute = !sfxOn;
			}
		}
	}

	public void playSound (string soundName, bool restartSound = false) {
		if (!sfxOn) {
			return;
		}

		AudioClip clip = findClip(soundName);
		if (clip == null) {
			Debug.Log("sfxController: no sound named " + soundName);
			return;
		}

		int index = -1;
		if (restartSound) {
			index = findPlayingSource(clip);
		}
		if (index < 0) {
			index = findFreeSource();
		}

		AudioSource source = audioSources[index];
		source.mute = false;
		source.clip = clip;
		source.Play();		// Play restarts the clip if it was playing
		busyUntil[index] = Time.realtimeSinceStartup + clip.length;
	}

	private AudioClip findClip (string soundName) {
		for (int i = 0; i < sfxClips.Count; i++) {
			if (sfxClips[i] != null && sfxClips[i].name == soundName) {
				return sfxClips[i];
			}
		}
		return null;
	}

	// the source still playing this clip, or -1
	private int findPlayingSource (AudioClip clip) {
		for (int i = 0; i < audioSources.Count; i++) {
			if (audioSources[i] != null && audioSources[i].clip == clip && busyUntil[i] > Time.realtimeSinceStartup) {
				return i;
			}
		}
		return -1;
	}

	// a source that is not playing; a new one while there are fewer than maxSources; else the one that ends first
	private int findFreeSource () {
		int soonestFree = -1;
		for (int i = 0; i < audioSources.Count; i++) {
			if (audioSources[i] == null) {
				audioSources[i] = gameObject.AddComponent<AudioSource>();
				busyUntil[i] = 0f;
			}
			if (busyUntil[i] <= Time.realtimeSinceStartup) {
				return i;
			}
			if (soonestFree < 0 || busyUntil[i] < busyUntil[soonestFree]) {
				soonestFree = i;
			}
		}

		if (audioSources.Count < maxSources || soonestFree < 0) {
			audioSources.Add(gameObject.AddComponent<AudioSource>());
			busyUntil.Add(0f);
			return audioSources.Count - 1;
		}
		return soonestFree;
	}
}
