/*
 * Awake builds one source for every name of each enum, in enum order, so a track or effect reaches
 * its source by casting its value to an array index, and adding or reordering enum members keeps
 * the arrays in step. Play, stop, volume and pitch calls act on that single source, while the two
 * mute switches set every source of one kind.
 */
using UnityEngine;

/// <summary>
/// Music tracks and sound effects, each on its own AudioSource; the clips are blank placeholders.
/// </summary>
public class SoundManager : MonoBehaviour {

	public enum BGMLIST { INTRO, HOWLING, INGAME, SCORE }
	public enum EFFECTLIST { HIT, BOMB, LEVEL_UP, HIGH_SCORE, BUTTON, UPGRADE }

	// The player's sound settings; a pause mutes without changing them.
	public bool m_isBGMSoundPlay = true;
	public bool m_isEffectSoundPlay = true;

	private AudioSource[] bgmSources;
	private AudioSource[] effectSources;

	private static SoundManager _instance;

	/// <summary>
	/// Uses the first SoundManager that FindObjectOfType returns, or else makes a new object
	/// holding one. AddComponent runs Awake at once on an active object, so the sources exist
	/// before the getter returns.
	/// </summary>
	public static SoundManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(SoundManager)) as SoundManager;
				if (_instance == null)
					_instance = new GameObject("Sound Manager").AddComponent<SoundManager>();
			}
			return _instance;
		}
	}

	void Awake () {
		bgmSources = CreateSources(System.Enum.GetNames(typeof(BGMLIST)));
		effectSources = CreateSources(System.Enum.GetNames(typeof(EFFECTLIST)));
	}

	AudioSource[] CreateSources (string[] names) {
		AudioSource[] sources = new AudioSource[names.Length];
		for (int i = 0; i < names.Length; i++) {
			sources[i] = gameObject.AddComponent<AudioSource>();
			// Each clip is 4410 mono samples at 44100 Hz, a tenth of a second, so a source that
			// isn't looping reports playing for only that long.
			sources[i].clip = AudioClip.Create(names[i], 4410, 1, 44100, false);
		}
		return sources;
	}

	/// <summary>
	/// With play false, the source only stops, and loop and volume are left as they were. They are
	/// set only when a track starts.
	/// </summary>
	public void PlayBGM (BGMLIST track, bool play, bool loop = false, float volume = 1f) {
		AudioSource source = bgmSources[(int)track];
		if (play) {
			source.loop = loop;
			source.volume = volume;
			source.Play();
		} else {
			source.Stop();
		}
	}

	public void SetBGMVolume (BGMLIST track, float volume, float pitch) {
		bgmSources[(int)track].volume = volume;
		bgmSources[(int)track].pitch = pitch;
	}

	public void MuteBgmSwitch (bool mute) {
		foreach (AudioSource source in bgmSources)
			source.mute = mute;
	}

	public void MuteEffSwitch (bool mute) {
		foreach (AudioSource source in effectSources)
			source.mute = mute;
	}

	public void PlayEffectSound (EFFECTLIST effect, float volume = 1f, float pitch = 1f) {
		AudioSource source = effectSources[(int)effect];
		source.volume = volume;
		source.pitch = pitch;
		source.Play();
	}
}
