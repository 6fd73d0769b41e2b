/*
 * Covers the screen with horizontal stripes in fadeCol that grow, hold and shrink, and can lower
 * the music volume in step with them. StartFade switches the component on and stamps the start
 * time. Each OnGUI pass then works out progress from the elapsed time, draws the stripes, and
 * switches the component off once the shrink has ended. Grow, shrink and hold times can be
 * overridden for one fade, and the saved values are put back when the fade ends or is cancelled.
 * CurrentPhase tells callers which stage is running.
 */
using UnityEngine;

public class BlindfoldFadeSys : MonoBehaviour
{
	private static BlindfoldFadeSys instance;

	private bool _inProg;

	private float duration = 1f;

	private float middleDuration = 0.5f;

	/// <summary>
	/// Progress is rounded to steps of 1/8, so the stripes grow and shrink in eight visible jumps.
	/// </summary>
	private int chopper = 8;

	private int amountOfStripes = 20;

	private float fadeStarted;

	private Color fadeCol = Color.black;

	private bool isVolumeMuting = true;

	private float _oDur;

	private float _oMdur;

	private bool _hasOverride;

	private float progress;

	private void Awake()
	{
		instance = this;
	}

	public static BlindfoldFadeSys GetInstance()
	{
		return instance;
	}

	protected virtual void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	private void Start()
	{
		// The component stays off until StartFade, so OnGUI does not run while no fade is active.
		base.enabled = false;
	}

	public bool IsInProgress
	{
		get
		{
			return _inProg;
		}
		private set
		{
			_inProg = value;
			if (_inProg)
			{
				fadeStarted = Time.time;
				CurrentPhase = 0;
			}
		}
	}

	public void SetSettingsOverrideForNextFade(float dur, float wait)
	{
		ResetSettingsOverride();
		_hasOverride = true;
		_oDur = duration;
		_oMdur = middleDuration;
		duration = dur;
		middleDuration = wait;
	}

	public void ResetSettingsOverride()
	{
		if (_hasOverride)
		{
			duration = _oDur;
			middleDuration = _oMdur;
		}
	}

	public float TotalDuration
	{
		get
		{
			// With the defaults this is 1 + 1 + 0.5 = 2.5 seconds.
			return duration * 2f + middleDuration;
		}
	}

	public void StartFade(bool mutevolume = true)
	{
		if (!IsInProgress)
		{
			IsInProgress = true;
			isVolumeMuting = mutevolume;
			base.enabled = true;
		}
	}

	public void CancelFade()
	{
		// Music is restored to full volume only if the running fade was muting it.
		if (IsInProgress && isVolumeMuting)
		{
			InGameMusicSys.GetInstance().SetMusicVolume(1f);
		}
		progress = 0f;
		IsInProgress = false;
		CurrentPhase = 0;
		ResetSettingsOverride();
	}

	public int CurrentPhase { get; private set; }

	private void OnGUI()
	{
		if (IsInProgress)
		{
			float growEnd = fadeStarted + duration;
			float holdEnd = growEnd + middleDuration;
			float shrinkEnd = holdEnd + duration;
			progress = 0f;
			if (Time.time < growEnd)
			{
				// During the grow phase, progress runs from 0 to 1 as Time.time approaches
				// growEnd.
				progress = 1f - (growEnd - Time.time) / duration;
				CurrentPhase = 0;
			}
			else if (Time.time < holdEnd)
			{
				progress = 1f;
				CurrentPhase = 1;
			}
			else if (Time.time < shrinkEnd)
			{
				progress = (shrinkEnd - Time.time) / duration;
				CurrentPhase = 2;
			}
			else
			{
				progress = 0f;
				IsInProgress = false;
				CurrentPhase = 0;
				ResetSettingsOverride();
			}
			// For example, 0.3 becomes Mathf.Round(2.4) / 8 = 0.25.
			progress = Mathf.Round(progress * chopper) / chopper;
			if (isVolumeMuting)
			{
				InGameMusicSys.GetInstance().SetMusicVolume(1f - progress);
			}
			Color color = GUI.color;
			GUI.color = fadeCol;
			int stripeHeight = Screen.height / amountOfStripes;
			// One extra stripe covers the remainder lost to integer division: at 1080 px and 20
			// stripes, each stripe is 54 px and 21 stripes reach 1134 px.
			for (int i = 0; i < amountOfStripes + 1; i++)
			{
				int stripeTop = stripeHeight * i;
				GUI.DrawTexture(new Rect(0f, stripeTop, Screen.width, stripeHeight * progress), Texture2D.whiteTexture);
			}
			GUI.color = color;
		}
		else
		{
			base.enabled = false;
		}
	}
}
