using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Plays the menu sounds: the change sound when the selection moves (or the clip of the newly
/// selected object's uiOverrideSelectionSnd) and the submit sound on every button click (the change
/// sound on buttons marked with uiOverrideSubmitAsChange). It has its own AudioSource, because
/// AudioMgr plays nothing while the main menu is open, and honours the same sound switch and volume.
/// </summary>
public class uiSoundSys : MonoBehaviour
{
	public AudioClip selectionChangeClip;
	public AudioClip submitClip;

	private static uiSoundSys instance;
	private AudioSource src;
	private EventSystem evSys;
	private GameObject lastSelected;
	private float cancelUntil = -1f;

	public static uiSoundSys GetInstance()
	{
		return instance;
	}

	void Awake()
	{
		instance = this;
		src = gameObject.AddComponent<AudioSource>();
		src.playOnAwake = false;
	}

	protected virtual void OnDestroy()
	{
		if (instance == this) instance = null;
	}

	/// <summary>
	/// Buttons that exist now, hidden ones too, get the click sound; rows made later are given it by
	/// whoever makes them (AssignToSingleButton).
	/// </summary>
	void Start()
	{
		evSys = FindObjectOfType<EventSystem>();
		foreach (Button b in Resources.FindObjectsOfTypeAll<Button>()) AssignToSingleButton(b);
	}

	void Update()
	{
		GameObject cur = evSys ? evSys.currentSelectedGameObject : null;
		// A selection appearing, or leaving an object that was hidden (a panel switch), is not a move.
		if (cur != lastSelected && cur && lastSelected && lastSelected.activeInHierarchy)
		{
			uiOverrideSelectionSnd o = cur.GetComponent<uiOverrideSelectionSnd>();
			Play(o && o.overrideClip ? o.overrideClip : selectionChangeClip);
		}
		lastSelected = cur;
	}

	public void CancelUIsoundsFor(float seconds)
	{
		cancelUntil = Time.unscaledTime + seconds;
	}

	public void PlaySelectionChange()
	{
		Play(selectionChangeClip);
	}

	public void AssignToSingleButton(Button b)
	{
		b.onClick.AddListener(() => Play(b.GetComponent<uiOverrideSubmitAsChange>() ? selectionChangeClip : submitClip));
	}

	void Play(AudioClip clip)
	{
		if (!clip || Time.unscaledTime < cancelUntil || PlayerPrefs.GetInt("set_enable_sound", 1) == 0) return;
		src.volume = PlayerPrefs.GetFloat("set_sound_volume", 1f);
		src.clip = clip;
		src.Play();
	}
}
