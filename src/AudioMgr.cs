using System;
using UnityEngine;

/// <summary>
/// All sounds from one instance share one enable flag and volume, chosen by type, so music and
/// effects need separate instances.
/// </summary>
public class AudioMgr : MonoBehaviour 
{
	private string 	musicEnabled = 	"set_enable_music";
	private string 	sfxEnabled = 	"set_enable_sound";
	private string 	musicVolume = 	"set_music_volume";
	private string 	sfxVolume = 	"set_sound_volume";
	public enum VolumeType {
		Music,
		Sfx
	}

	// List of all audio set definitions.
	public AudioSet[] audioSets;

	//Are we using the modern sounds instead?
	private bool _playBetter = false;

	// Sound definition.
	[System.Serializable]
	public class AudioSet 
	{
		public string setName;    // Name of the set of the audio clips.
		public AudioClip modern; // Sound file to play for newer model.
		public AudioClip old; // Sound file to play for last auth lvl.
	}

	//SINGLETON (INSTANCE):
	private static AudioMgr    instance;

	/// <summary>
	/// Read only once, when the pool is first built, so changing it later has no effect. At 0 no
	/// sound can ever play.
	/// </summary>
	public int maxSimulAudio = 10;
	private AudioSource[] auSources;

	public VolumeType type;

	// Returns the AudioSource array of the AudioMgr instance.
	public AudioSource[] AudioSourcesArray 
	{
		get { return auSources; }
	}

	//When created
	private void Awake()
	{
		//Setup
		instance = this;
	}

	//Access the singleton instance
	public static AudioMgr GetInstance()
	{
		return instance;
	}

	//If deleted
	protected virtual void OnDestroy()
	{

		//Clear singleton
		if(instance == this)
		{

			//Set null
			instance = null;
		}
	}

	private AudioSource FreeAudioSource 
	{
		get{
			//Create
			if(auSources == null) 
			{
				// Built lazily on the first PlaySound, not in Awake.
				auSources = new AudioSource[maxSimulAudio];
				for(int i = 0; i < maxSimulAudio; i++) 
				{
					auSources[i] = gameObject.AddComponent<AudioSource>();
					auSources[i].loop = false;
					auSources[i].playOnAwake = false;
				}
			}

			//Find one, return it
			for(int i = 0; i < auSources.Length; i++) {
				if(auSources[i].isPlaying) continue;
				// A looping source is held even when stopped, so a caller that sets loop on a
				// returned source keeps it out of the pool.
				if(auSources[i].loop) continue;
				else { //Free sound source
					auSources[i].clip = null;
					return auSources[i];
				}
			}

			//All sources are taken
			return null;
		}
	}

	// Use this for initialization
	void Start () 
	{
		// Switch between modern or old audio.
		_playBetter = PlayerPrefs.GetInt("set_authLvlSounds", 0) == 0 ? true : false;
	}

	/// <summary>
	/// A setting of 0, or no setting, picks the modern clip; any other value picks the old one. It
	/// is read only in Start, so changes apply after a reload, and the old clips are used before
	/// Start.
	/// </summary>
	public bool GetPlayBetter() {
		return _playBetter;
	}

	// Check if sounds were disabled.
	private bool SoundEnabled 
	{
		get{ return PlayerPrefs.GetInt((type == VolumeType.Music ? musicEnabled : sfxEnabled), 1) > 0 ? true : false; }
	}

	// Get volume.
	private float SoundVolume 
	{
		get{ return PlayerPrefs.GetFloat((type == VolumeType.Music ? musicVolume : sfxVolume), 1f); }
	}



	//Returns true when the clip is already being played
	bool GetIsClipPlaying(AudioClip clp) {
		//Clip not valid
		if(!clp) return false;
		//Atomics sources not valid
		if(auSources == null) return false;
		//No atomics sources present
		if(auSources.Length == 0) return false;

		for(int i = 0; i < auSources.Length; i++) {
			if(!auSources[i]) continue;
			//This clip is already playin
			if(auSources[i].isPlaying && auSources[i].clip == clp) return true;
		}

		//nope, you're fine
		return false;
	}

	//Stop a particular sound
	public void HaltSound(string snd) {
		//Get the clip
		AudioClip myClip = GetAudioClip(snd);
		
		//Invalid clip
		if (!myClip)
			return;
		//Atomics sources not valid
		if(auSources == null) return;
		//No atomics sources present
		if(auSources.Length == 0) return;
		
		// Matches only the clip of the variant currently selected.
		for(int i = 0; i < auSources.Length; i++) {
			if(!auSources[i]) continue;
			//This clip is already playin
			if(auSources[i].isPlaying && auSources[i].clip == myClip) {
				auSources[i].Stop();
			}
		}
	}

	public void HaltSoundAll() {
		//Atomics sources not valid
		if(auSources == null) return;
		//No atomics sources present
		if(auSources.Length == 0) return;
		
		for(int i = 0; i < auSources.Length; i++) {
			if(!auSources[i]) continue;
			if(auSources[i].isPlaying) {
				auSources[i].Stop();
			}
		}
	}

	// Play a sound.
	public AudioSource PlaySound(string ac, bool atomic = false, float pitch = 1f) 
	{
		//Is sound completely disabled?
		if(!SoundEnabled) return null;

		//Don't play when main menu is up
		if(MenuStacking.GetInstance() && MenuStacking.GetInstance().IsMenuOpen(MenuStacking.MenuMask.MainMenu)) return null;

		// Get the clip.
		AudioClip myClip = GetAudioClip(ac);

		// Valid clip?
		if (myClip) 
		{
			// With atomic set, a clip already playing on any pooled source is not started again.
			if(atomic) {
				//Bleh, earrape is bad
				if(GetIsClipPlaying(myClip)) return null;
			}
			
			AudioSource sc = FreeAudioSource;
			if(sc != null) {
				sc.volume = SoundVolume;
				sc.clip = myClip;
				sc.pitch = pitch;
				// Cleared so the source returns to the pool once it finishes.
				sc.loop = false;
				sc.Play();
				return sc;
			} else {
				Debug.LogWarning("Maximum amount of audio sources already in use.");
			}
		} 
		else 
		{
			Debug.LogWarning("Couldn't play audio clip fetched with query: " + ac);
		}

		return null;
	}

	public AudioSet GetAudioSet(string ac) {
		for(int i = 0; i < audioSets.Length; i++) {
			// The first set with that name wins.
			if(audioSets[i].setName == ac) return audioSets[i];
		}
		return null;
	}

	// Search for an audio clip defined in a set list.
	public AudioClip GetAudioClip(string ac) 
	{
		AudioSet audioSet = GetAudioSet(ac);

		if(audioSet != null) {
			return GetPlayBetter() ? audioSet.modern : audioSet.old;
		}

		return null;
	}

	// Overload for AudioSet.
	public AudioClip GetAudioClip(AudioSet ac) 
	{
		if(ac != null) {
			return GetPlayBetter() ? ac.modern : ac.old;
		}
		
		return null;
	}
}
