/*
 * Guard that, once primed, runs an alert countdown that ends the game at zero unless the Confusion
 * power wipes it first. While alerting, each frame it stuns its Route, points the camera at
 * itself, resets the player's Telekinesis timer and shows an alert icon. It also drives a static
 * purple bar shared by all instances, which shows the smallest countdown seen. A wipe stops the
 * alert, shows a mind-wiped icon for DetectGap minus stunDuration seconds and stuns the Route for
 * that long.
 */
using UnityEngine;

[RequireComponent(typeof(SavingInstance_DelayedAlertState))]
public class Confu_Trg_DelayedAlert : Confusion_Trg_Base {
	
	GameObject _afterStunIndicator;
	float _afterStunTimer = -1;
	
	/// <summary>
	/// Reads true while the mind-wiped indicator exists; setting false destroys it, and setting
	/// true does nothing.
	/// </summary>
	public bool IsConfused {
		get {
			return _afterStunIndicator;
		}
		set {
			if(!value) {
				if(_afterStunIndicator) {
					Destroy(_afterStunIndicator);
				}
			}
		}
	}

	public bool allowMemoryErase = true;
	

	float stunDuration = 2;
	
	public void ClearAlert() {
		_running = false;
		
		SetMinAlertTimeActive(false);
		
		var sos = GetComponent<SpotOnSight>();
		if(sos) {
			// With DetectGap 5 and stunDuration 2 this gives 3 seconds. If DetectGap is 2 or less
			// the timer is not positive, and Update never counts it down.
			_afterStunTimer = sos.DetectGap - stunDuration;
		}
		
		if(CameraFollowing.GetInstance()) {
			CameraFollowing.GetInstance().ResetTemporaryTarget();
		}
	}
	
	public override void Interact(Confusion master) {
		if(!allowMemoryErase) return;

		AudioMgr.GetInstance().HaltSound("detect");

		InGameMusicSys.GetInstance().isMuted = false;
		
		_running = false;
		
		SetMinAlertTimeActive(false);
		
		if(_afterStunIndicator) {
			Destroy(_afterStunIndicator);
		}
		
		_afterStunIndicator = hudIconSpawner.GetInstance().Spawn(transform, hudIconSpawner.SpawnType.MindWipedIndicator);
		
		var sos = GetComponent<SpotOnSight>();
		if(sos) {
			_afterStunTimer = sos.DetectGap - stunDuration;
			sos.IsAlertBasedMusicMute = false;
		}
		
		var rt = GetComponent<Route>();
		if(rt) {
			rt.AddStun(_afterStunTimer);
		}
		
		if(CameraFollowing.GetInstance()) {
			CameraFollowing.GetInstance().ResetTemporaryTarget();
		}
	}
	
	public void PrimeAlert(DialogOverTime dot, string detectionLine = "") {
		if(GameOverMgr.GetInstance().gameOverTriggered) return;

		InGameMusicSys.GetInstance().isMuted = true;
		
		alert = true;
		
		// Needs both a DialogOverTime and a non-empty line. The pair goes into fields because
		// Invoke cannot pass arguments to deferred_AlertDialog.
		if(dot && detectionLine.Length > 0) {
			_def_dot = dot;
			_def_detLine = detectionLine;
			Invoke("deferred_AlertDialog", 1f);
		} else {
			Debug.Log("Couldn't prime detection line dialog since DialogOverTime or detection line wasn't given.");
		}
	}
	DialogOverTime _def_dot;
	string _def_detLine;
	void deferred_AlertDialog() {
		_def_dot.Arm(_def_detLine, false);
	}
	
	public Texture2D alertIndicator;

	[System.NonSerialized]
	public float _start;
	
	[System.NonSerialized]
	public bool _running = false;
	
	public bool alert {
		get {
			return _running;
		}
		set {
			// Only a false-to-true change resets the countdown, counts a spotting and plays the
			// sound; priming a running alert keeps the time left.
			if(!_running && value) {
				_start = CameraFollowing.DefaultAlertBustTime;

				if(JournalMgr.GetInstance()) {
					JournalMgr.GetInstance().stats.AddSpotting();
				}
				
				if(AudioMgr.GetInstance()) {
					AudioMgr.GetInstance().PlaySound("detect");
				}
			}
			
			_running = value;
		}
	}

	Route rt;

	void Start() {
		rt = GetComponent<Route>();

		if(SavingManager.GetInstance()) {
			SavingManager.GetInstance().OnLoaded += delegate() {
				SetMinAlertTimeActive(false);
			};
		}
	}
	
	
	Telekinesis _curTK;
	Telekinesis CurrentTK {
		get {
			if(!_curTK && Movement.GetInstance()) {
				_curTK = Movement.GetInstance().GetComponent<Telekinesis>();
			}
			return _curTK;
		}
	}
	GameObject _alertIndicatorGO;
	
	void Update() {
		if(alert) {
			if(MessageMgr.GetInstance() && MessageMgr.GetInstance().msgHostFullscreenIcon) {
				MessageMgr.GetInstance().msgHostFullscreenIcon.gameObject.SetActive(false);
			}
		}
		
		if(_afterStunTimer > 0) {
			_afterStunTimer -= Time.deltaTime;
			if(_afterStunTimer < 0) {
				if(_afterStunIndicator) Destroy(_afterStunIndicator);
				_afterStunIndicator = null;
			}
		}
		
		if(GameOverMgr.GetInstance() && GameOverMgr.GetInstance().gameOverTriggered) {
			_running = false;
		}
		if(_running) {
			
			
			//health
			SetMinAlertTimeActive(true);
			// The setter keeps the minimum, so with guards at 3s and 1.5s the shared bar shows
			// 1.5s.
			MinimumAlertTime = _start;
			
			//bust prevention
			if(CurrentTK) {
				CurrentTK.ResetTimer();
			}
			
			//camera forward
			if(!CameraFollowing.GetInstance().HasTemporaryTarget) {
				CameraFollowing.GetInstance().SetTargetFor(transform, CameraFollowing.DefaultAlertBustTime);
			}
			
			
			//countdown
			if(rt) {
				rt.AddStun(stunDuration);
			}
			
			//alert indicator!
			if(!_alertIndicatorGO) {
				_alertIndicatorGO = hudIconSpawner.GetInstance().Spawn(transform, hudIconSpawner.SpawnType.AlertIndicator);
			}
			
			// Time drains only while no menu is open; without a MenuStacking instance the
			// countdown never advances.
			if(MenuStacking.GetInstance() && !MenuStacking.GetInstance().IsMenuOpen()) {
				_start -= Time.deltaTime;
			}
			
			if(_start <= 0) {
				//bangg
				if(GameOverMgr.GetInstance()) {
					GameOverMgr.GetInstance().gameOverTriggered = true;
				}
				var sos = GetComponent<SpotOnSight>();
				if(sos) {
					sos.IsAlertBasedMusicMute = false;
					InGameMusicSys.GetInstance().isMuted = false;
				}
				SetMinAlertTimeActive(false);
				_running = false;
			}
		}
		if(!_running) {
			//no alert
			if(_alertIndicatorGO) Destroy(_alertIndicatorGO);
		}
	}
	
	static float _healthBarMinTime = 0;
	static float MinimumAlertTime {
		get {
			return _healthBarMinTime;
		}
		set {
			// Only ever lowers the value until SetMinAlertTimeActive resets it to infinity. Fill
			// is the value's fraction of DefaultAlertBustTime times maxHealth, e.g. 2 of 4 on a
			// 100 bar gives 50.
			_healthBarMinTime = Mathf.Min(_healthBarMinTime, value);
			if(_healthBarActive && HealthBarSys.GetInstance()) {
				HealthBarSys.GetInstance().Health = _healthBarMinTime / CameraFollowing.DefaultAlertBustTime
					* HealthBarSys.GetInstance().maxHealth;
			}
		}
	}
	static bool _healthBarActive = false;
	
	static Confusion _confu = null;
	static Confusion PlayerConfusionPower {
		get {
			if(!_confu) {
				_confu = Movement.GetInstance().GetComponent<Confusion>();
			}
			return _confu;
		}
	}
	
	/// <summary>
	/// Returns early unless the state actually changes, and forces it off when the player's
	/// Confusion power is not allowed. Each real toggle resets the minimum and switches the bar's
	/// visibility and colour.
	/// </summary>
	static void SetMinAlertTimeActive(bool activ) {
		if(!PlayerConfusionPower.allowed) activ = false;
		
		if(_healthBarActive == activ) return;
		
		_healthBarActive = activ;
		_healthBarMinTime = float.PositiveInfinity;
		if(HealthBarSys.GetInstance()) {
			HealthBarSys.GetInstance().SetVisible(activ);
			if(activ) {
				HealthBarSys.GetInstance().SetBarType(HealthBarSys.BarType.Purple);
			} else {
				HealthBarSys.GetInstance().SetBarType(HealthBarSys.BarType.Normal);
			}
		}
	}
}
