/*
 * Runs the startup sequence as a stage machine driven from Update. The stages are an optional
 * disclaimer and analytics opt-in panel, then two timed loading objects, then a list of Frame
 * slides, and finally a fade-out and a load of the next scene by build index. Each slide
 * crossfades in over the previous one with stepped alpha, types its localized narration one
 * character at a time and plays its audio clip. Escape, Space or pad button 0 skips to the next
 * scene once the disclaimer and panel are gone.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class IntroMgr : MonoBehaviour {
	/// <summary>
	/// One slide. Its duration runs from when it starts, but finished narration can cut it short
	/// (see the typing step in Update).
	/// </summary>
	[System.Serializable]
	public class Frame {
		public Sprite image;
		[LocalizationField]
		public string narration;
		public bool useFullscreen;
		public bool useBackgroundFlashing;
		public AudioClip startAudio;
		public float duration = 5f;
		public bool useStripes = true;
	}
	
	public Image splashFrame;
	public Image crossfadeImage;
	public Text narrationTxt;
	public GameObject stillframeObject;
	public GameObject loaderObject;
	public GameObject secondLoadingObject;
	public GameObject loadingScreen;
	public GameObject disclaimer;
	public GameObject musicManager;
	public GameObject analyticsPanel;
	public Frame[] sequence; 
	public float crossfadeDuration = 0.5f;
	public float typeLetterDuration = 0.2f;
	public float textInducedEndingDelay = 2f;
	/// <summary>
	/// Number of steps in each crossfade; alpha is rounded to multiples of 1/fadeChopper.
	/// </summary>
	public int fadeChopper = 10;
	/// <summary>
	/// These three are compared against Time.time directly, so they are points in time since the
	/// game started, not spans from the start of their own stage.
	/// </summary>
	public float disclaimerduration = 5f;
	public float loaderDuration = 8f;
	public float secloadDuration = 7f;
	public AudioSource audioPlayer;

	public GameObject stripeAnimationObj;
	public GameObject frameAnimationObj;

	public RectTransform normalSize;
	public RectTransform fullscreenSize;

	float currentStarted = 0f;
	/// <summary>
	/// -1 means no slide is shown yet; the first pass through the slide stage advances it to 0.
	/// </summary>
	int index = -1;
	string targetNarration = string.Empty;
	float lastCharAddTime;
	bool fadingOut = false;
	bool normalIntroStarted = false;
    /// <summary>
    /// Skip presses are ignored until this time; it is pushed 0.1 s ahead on each frame the
    /// analytics panel is open.
    /// </summary>
    float cancelledSkipTime = 0f;
    
	/// <summary>
	/// While the disclaimer shows, the analytics panel stays hidden and is set up only after the
	/// disclaimer ends.
	/// </summary>
	void Start() {
		crossfadeImage.sprite = sequence[0].image;
		frameAnimationObj.SetActive(false);

		if(disclaimer && disclaimer.activeSelf && analyticsPanel) {
			analyticsPanel.SetActive(false);
		} else {
			InitAnalyticsPanel();
		}
		
		
		if(loadingScreen) {
			loadingScreen.SetActive(false);
		}
	}
	
	/// <summary>
	/// Hides the panel and ticks its toggle when startupSettingMgr reports the choice is already
	/// made; otherwise it shows the panel, and Update waits.
	/// </summary>
	void InitAnalyticsPanel() {
		if(!analyticsPanel) return;
		startupSettingMgr setMgr = FindObjectOfType<startupSettingMgr>();
		if(setMgr.hasSetAnalytics) {
			analyticsPanel.SetActive(false);
			analyticsPanel.GetComponentInChildren<Toggle>(true).isOn = true;
		} else {
			analyticsPanel.SetActive(true);
		}
	}
	
	/// <summary>
	/// Stores the toggle as 1 or 0 under "set_analytics" in PlayerPrefs.
	/// </summary>
	public void ApplyAnalyticsSetting() {
		bool enabled = analyticsPanel.GetComponentInChildren<Toggle>().isOn;
		PlayerPrefs.SetInt("set_analytics", enabled ? 1 : 0);
	}
	
	/// <summary>
	/// Copies layout and the aspect setting; used to move images between the normal and fullscreen
	/// rectangles.
	/// </summary>
	void CopyRectTransformTo(RectTransform from, RectTransform to){
		to.anchoredPosition = from.anchoredPosition;
		to.sizeDelta = from.sizeDelta;
		to.eulerAngles = from.eulerAngles;
		to.anchorMax = from.anchorMax;
		to.anchorMin = from.anchorMin;
		to.pivot = from.pivot;

		Image fromImg = from.GetComponent<Image>();
		Image toImg = to.GetComponent<Image>();
		if(fromImg && toImg) {
			toImg.preserveAspect = fromImg.preserveAspect;
		}
	}

	void Finish() {
		SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
	}

	/// <summary>
	/// Runs once: starts the first loader and resets the slide and typing clocks.
	/// </summary>
	void StartNormalIntro() {
		if(normalIntroStarted) return;
		normalIntroStarted = true;

		if(loaderObject) {
			loaderObject.SetActive(true);
		}
		currentStarted = Time.time;
		if(stillframeObject) {
			stillframeObject.SetActive(false);                                      
		}
		if(secondLoadingObject) {
			secondLoadingObject.SetActive(false);
		}
		lastCharAddTime = Time.time;
		if(musicManager){
			musicManager.SetActive(true);
		}
	}
	
	void Update () {
		// An open panel halts every stage below it.
		if(analyticsPanel) {
			if(analyticsPanel.activeSelf) {
                cancelledSkipTime = Time.time + 0.1f;
				return;
			}

			bool isDisclamerActive = false;
			if(disclaimer && disclaimer.activeSelf) {
				isDisclamerActive = true;
			}

			if(!isDisclamerActive) {
				StartNormalIntro();
			}
		}
		if(disclaimer && disclaimer.activeSelf){
			if(Time.time > disclaimerduration) {
				disclaimer.SetActive(false);
				
				if(analyticsPanel) {
					InitAnalyticsPanel();
				} else {
					StartNormalIntro();
				}
				
			}
			return;
		}

		// Skipping shows the loading screen, refreshes its localized prompt, and loads the next
		// scene through Invoke.
		if(Input.GetKeyDown(KeyCode.Escape)||Input.GetKeyDown(KeyCode.Space)||Input.GetKeyDown(KeyCode.JoystickButton0)){
        if(Time.time > cancelledSkipTime ) { 
			if(loadingScreen) {
				loadingScreen.SetActive(true);
				uiLocLine prompt = loadingScreen.GetComponentInChildren<uiLocLine>();
				if(prompt) {
					prompt.SetLocLine();
				}
			}
			Invoke("Finish", 0.001f);
        }
        }
		// Each loader stage returns early, so slides don't run until both loaders have ended.
		if(loaderObject && loaderObject.activeSelf){
			if(Time.time > loaderDuration) {
				loaderObject.SetActive(false);
				if(secondLoadingObject) {
					secondLoadingObject.SetActive(true);
				}
			}
			return;
		}
		if(secondLoadingObject && secondLoadingObject.activeSelf){
			if(Time.time > secloadDuration) {
				secondLoadingObject.SetActive(false);
				if(stillframeObject) {
					stillframeObject.SetActive(true);
				}
			}
			return;
		}
		
		// After the last slide, the crossfade image fades from opaque to clear, then the next
		// scene loads.
		if(fadingOut){
			splashFrame.color = new Color(1f,1f,1f,0f);
			crossfadeImage.color = new Color(1f,1f,1f,1f-(Mathf.Round(Mathf.Min(1f,(Time.time-currentStarted)/crossfadeDuration)*fadeChopper)/fadeChopper));
			if(Time.time - currentStarted > crossfadeDuration) {
				Finish();
			}
			return;
		}
		
		// Stepped fade-in. With a duration of 0.5 and fadeChopper 10, 0.23 s in gives 0.46, which
		// rounds to 5 steps for an alpha of 0.5.
		crossfadeImage.color = new Color(1f,1f,1f,(Mathf.Round(Mathf.Min(1f,(Time.time-currentStarted)/crossfadeDuration)*fadeChopper)/fadeChopper));
		
		// For fullscreen slides after the first, the previous image fades out as the new one fades
		// in.
		if(index > 0 && index < sequence.Length && sequence[index].useFullscreen) {
			splashFrame.color = new Color(1f,1f,1f,1f-crossfadeImage.color.a);
		}
		
		// Types one character per typeLetterDuration. Once all text is shown, currentStarted is
		// pulled back so the slide ends textInducedEndingDelay later, unless it would already end
		// sooner. For example, with duration 5 and delay 2, text done at t = 10 gives
		// currentStarted 7 and the switch at 12.
		if(Time.time > lastCharAddTime + typeLetterDuration) {
			if(narrationTxt.text.Length < targetNarration.Length) {
				narrationTxt.text += targetNarration[narrationTxt.text.Length];
				lastCharAddTime = Time.time;
			} else if(targetNarration.Length > 0){
				currentStarted = Mathf.Min(currentStarted, Time.time - sequence[index].duration + textInducedEndingDelay);
			}
		}
		
		// Advancing: the old crossfade sprite moves to splashFrame at full opacity, and the new
		// slide loads into crossfadeImage at alpha 0.
		if(index < 0 || Time.time > currentStarted + sequence[index].duration) {
			currentStarted = Time.time;
			index++;

			if(index >= sequence.Length) {
				fadingOut = true;
			} else {
				splashFrame.sprite = crossfadeImage.sprite;
				splashFrame.color = new Color(1f,1f,1f,1f);
				RectTransform rectTrans = splashFrame.GetComponent<RectTransform>();
				RectTransform crossRectTrans = crossfadeImage.GetComponent<RectTransform>();
				if(rectTrans && crossRectTrans){
					// The splash takes the old crossfade layout before the crossfade gets the new
					// one; on the first slide the splash simply matches it.
					if(index>0) CopyRectTransformTo(crossRectTrans, rectTrans);
					CopyRectTransformTo(sequence[index].useFullscreen ? fullscreenSize : normalSize, crossRectTrans);
					if(index==0) CopyRectTransformTo(crossRectTrans, rectTrans);
				}
				
				crossfadeImage.color = new Color(1f,1f,1f,0f);
				crossfadeImage.sprite = sequence[index].image;
				stripeAnimationObj.SetActive(sequence[index].useStripes);
				frameAnimationObj.SetActive(sequence[index].useBackgroundFlashing);
				
				// narration holds a localization key resolved through LocalizationSys; an empty
				// key shows no text.
				if(sequence[index].narration.Length > 0) {
					targetNarration = LocalizationSys.GetWithKey(sequence[index].narration, null);
				} else {
					targetNarration = string.Empty;
				}
				narrationTxt.text = string.Empty;
				lastCharAddTime = Time.time;
				if(sequence[index].startAudio) {
					audioPlayer.clip = sequence[index].startAudio;
					audioPlayer.Play();
				}
			}
		}
	}
}
