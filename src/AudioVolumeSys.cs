/*
 * Applies the saved music or sound-effect settings to this object's AudioSource by polling
 * PlayerPrefs once a second. The enable flag switches the source on or off, and the saved volume
 * scales the volume the source had at start, so 0.5 saved on a clip starting at 0.8 gives 0.4.
 */
using UnityEngine;

public class AudioVolumeSys : MonoBehaviour {
	public enum VolumeType{
		Music,
		Sfx
	}

	public VolumeType type;

	bool SoundEnabled{
		get{
			return PlayerPrefs.GetInt((type == VolumeType.Music)?musicEnabled:sfxEnabled, 1) > 0?true:false;
		}
	}

	float SoundVolume{
		get{
			// Defaults to 1 (full) when unset, and the result multiplies the clip's own starting volume.
			return PlayerPrefs.GetFloat((type == VolumeType.Music)?musicVolume:sfxVolume, 1.0f);
		}
	}

	float original;
	AudioSource source;
	string musicEnabled = "set_enable_music";
	string sfxEnabled = "set_enable_sound";
	string musicVolume = "set_music_volume";
	string sfxVolume = "set_sound_volume";

	void Start () {
		source = GetComponent<AudioSource>();

		if(source){
			original = source.volume;

			InvokeRepeating("Fetch", 0.0f, 1.0f);
		}
	}

	void Fetch(){
		if(source){
			bool wasEnabled = source.enabled;
			source.enabled = SoundEnabled;

			// Playback restarts only when this poll turned the source back on and it is not
			// already playing.
			if(!wasEnabled && !source.isPlaying && source.enabled){
				source.Play();
			}

			float target = SoundVolume * original;
			if(target != source.volume){
				source.volume = SoundVolume * original;
			}
		}
	}
}
