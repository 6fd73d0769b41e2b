/*
 * Picks one background track by priority (event clip, then room clip, then default clip) and
 * crossfades whenever that choice changes. Awake stores the component as the static instance, and
 * Start adds two AudioSources: the main one plays the chosen track while the second replays the
 * outgoing clip from the same position and fades it down. Each Update drops a room override whose
 * object is gone or inactive, silences music while the main menu is open, scales volume by the
 * saved setting and GameMusicVolume, and advances the fade.
 */
using UnityEngine;

public class InGameMusicSys : MonoBehaviour {
    private   static InGameMusicSys instance;
	private AudioSource aSource;
	private AudioSource aSourceCrossFade;

	public enum VolumeType {
		Music,
		Sfx,
	}

	public VolumeType type;

	public AudioClip normalClip;
    public AudioClip roomOverride;
    public AudioClip eventOverride;
    GameObject roomOverrideRef;
    public bool isMuted = false;

    public InGameMusicSys() {
    }

    void Awake() {
        instance = this;
    }
    public static InGameMusicSys GetInstance() {
        return InGameMusicSys.instance;
    }
    protected virtual void OnDestroy() {
        if (InGameMusicSys.instance == this)
            InGameMusicSys.instance = null;
    }

	public AudioSource MusicAudioSource {
		get {
			return aSource;
		}
	}

	public AudioSource AudioSourceCrossFade {
		get {
			return aSourceCrossFade;
		}
	}

	const string musicEnabled = "set_enable_music";
	const string sfxEnabled = "set_enable_sound";
	const string musicVolume = "set_music_volume";
	const string sfxVolume = "set_sound_volume";
	
	private bool SoundEnabled {
		get {
			// The PlayerPrefs key depends on type; a missing key reads as 1, meaning enabled and
			// full volume.
			return PlayerPrefs.GetInt (type==VolumeType.Music?musicEnabled:sfxEnabled,1)>0;
		}
	}
	
	private float SoundVolume {
		get {
			return PlayerPrefs.GetFloat (type==VolumeType.Music?musicVolume:sfxVolume,1);
		}
	}

	float GameMusicVolume = 1;
	AudioClip oldClip;
	
	void Start () {
		GameMusicVolume=1;
		aSource=gameObject.AddComponent<AudioSource>();
		aSourceCrossFade=gameObject.AddComponent<AudioSource>();

		// The LoopMusicTrack setter does nothing until aSource exists, so loop flags passed before
		// Start are lost.
		LoopMusicTrack = true;

		// After a save loads, music returns to the scene's configured default and both overrides
		// are dropped.
		SavingManager.GetInstance().OnLoaded+=delegate() {
			var configurator = GameObject.FindObjectOfType<SetupActivation_Configurator>();
			if (configurator) SetDefaultMusic(configurator.defaultMusicClip);

			roomOverride=null;
			roomOverrideRef=null;
			ClearEvent();
		};
	}

    public void SetDefaultMusic(AudioClip clp, bool doLoop = true) {
        normalClip = clp;
		LoopMusicTrack = doLoop;
    }

	public void SetMusicVolume(float vol) {
		GameMusicVolume=vol;
	}

	public void RegisterRoomOverride(AudioClip clp, GameObject roomObj, bool doLoop = true) {
        roomOverride = clp;
        roomOverrideRef = roomObj;
		// The loop flag lives on the single main source, so the last registration of any slot
		// wins.
		LoopMusicTrack = doLoop;
    }

	public void RegisterEvent(AudioClip clp, bool doLoop = true) {
        eventOverride = clp;
		LoopMusicTrack = doLoop;
    }

	public void ClearEvent() {
		eventOverride = null;
	}

	public bool LoopMusicTrack {
		get { return aSource?aSource.loop:false; }
		set {
			if (aSource)
				aSource.loop = value;
		}
	}

    public AudioClip CurrentAudioClip {
        get {
            if (eventOverride) {
                return eventOverride;
            } else if (roomOverride) {
                return roomOverride;
            } else {
                return normalClip;
            }
        }
    }

	float fadePos = 0;

	void Update () {
		if (!aSource) return;

        bool doNullify = false;

        // A room override lasts only while its object exists and is active in the hierarchy.
        if (!roomOverrideRef) {
            doNullify = true;
        } else if (!roomOverrideRef.activeInHierarchy) {
            doNullify = true;
        }

        if (doNullify) {
            roomOverrideRef = null;
            roomOverride = null;
        }

		if (MenuStacking.GetInstance().IsMenuOpen(MenuStacking.MenuMask.MainMenu)) {
			aSource.volume=0;
			// Opening the main menu mid-fade finishes the fade at once and stops the outgoing
			// track.
			if (fadeInProgress) {
				fadePos=1;
				fadeInProgress=false;
				AudioSourceCrossFade.Stop();
			}
			return;
		}

		// Example: saved volume 0.8, GameMusicVolume 1, fadePos 0.25 gives main 0.2 and crossfade
		// 0.8 × 0.75 = 0.6; with fadeSpeed 1 the fade takes about one second.
		aSource.volume=SoundVolume*GameMusicVolume*(fadeInProgress?fadePos:1f);

		if (fadeInProgress) {
			AudioSourceCrossFade.volume=SoundVolume*GameMusicVolume*(1-fadePos);
			fadePos+=Time.deltaTime*fadeSpeed;

			if (fadePos>1f) {
				fadePos=1;
				fadeInProgress=false;
				AudioSourceCrossFade.Stop();
			} 
		} 

		var currentTrack =CurrentAudioClip;
		// Null when muted or disabled, so the current music fades out rather than stopping
		// abruptly.
		if (isMuted || !SoundEnabled) currentTrack=null;

		if (oldClip!=currentTrack) {
			// A change during a fade swaps the main clip directly; the crossfade source keeps
			// fading the earlier clip.
			if (fadeInProgress) {
				aSource.clip=currentTrack;
				aSource.Play();
				oldClip=currentTrack;
				return;
			}

			if (aSource.isPlaying) {
				AudioSourceCrossFade.volume=SoundVolume*GameMusicVolume;
				AudioSourceCrossFade.clip=aSource.clip;
				// Clamping keeps the start time at least 0.05 seconds before the clip's end.
				AudioSourceCrossFade.time=Mathf.Clamp(aSource.time,0f,aSourceCrossFade.clip.length-0.05f);
				AudioSourceCrossFade.loop=aSource.loop;
				AudioSourceCrossFade.Play();
			} else {
				AudioSourceCrossFade.Stop();
			}

			aSource.clip=currentTrack;
			aSource.volume=0;
			aSource.Play();
			fadePos=0;
			fadeInProgress=true;
			oldClip=currentTrack;
		}
	}

	float fadeSpeed = 1f;
	bool fadeInProgress = false;

	public bool IsCrossFading { get { return fadeInProgress; } }
}
