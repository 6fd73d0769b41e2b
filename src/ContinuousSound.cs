using UnityEngine;

/// <summary>
/// Plays a looping sound while the object is visible and sound is enabled.
/// </summary>
public class ContinuousSound : MonoBehaviour {

	public string sound;
	public bool allowDuringCutscenes;
	private AudioSource src;
	private Route rt;

	// We get the route attached to this object
	void Start(){
		rt = GetComponent<Route> ();
	}

	// We stop audio if disabled
	void OnDisable(){
		if (src) {
			src.loop = false;
			src.Stop ();
		}
	}

	private bool SoundEnabled{
		get {
			return PlayerPrefs.GetInt("set_enable_sound", 1) > 0;
		}
	}

	private float SoundVolume{
		get {
			return PlayerPrefs.GetFloat("set_sound_volume", 1.0f);
		}
	}

	/// <summary>
	///  We play the sound over time
	/// </summary>
	void Update(){
		if (!allowDuringCutscenes) {

			if (FullMotionVideo.GetInstance () != null && FullMotionVideo.GetInstance().IsMenuOpen ()) {

				if (src) {
					src.loop = false;
					src.Stop ();
					// Dropping the reference means the next frame with sound allowed asks AudioMgr
					// for a fresh source instead of reusing this one.
					src = null;
				}

				return;
			}
		}

		if (!SoundEnabled) {
			
			if (src) {
				src.loop = false;
				src.Stop ();
				src = null;
			}

			return;
		}

		if (rt) {
			
			if (!rt.GetVisible ()) {
				
				if (src) {
					src.loop = false;
					src.Stop ();
					src = null;
				}

				return;
			}
		}

		if (src) {
			
			// Volume is reapplied every frame so a changed setting takes effect on a sound already
			// looping.
			src.volume = SoundVolume;

			if (src.isPlaying) {
				return;
			}
		}

		// A stopped or missing source starts a new one; looping is set after PlaySound, so it
		// starts as a one-shot.
		if (AudioMgr.GetInstance() != null) {
			
			src = AudioMgr.GetInstance ().PlaySound (sound, false, 1.0f);

			if (src) {
				src.loop = true;
			}
		}
	}
}
