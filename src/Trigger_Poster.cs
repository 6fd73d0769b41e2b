/*
 * Shows a poster close-up. OnTrigger toggles it. On opening it moves the room binding's target to
 * temp_cameraTarget and hides the player's sprite, and BreakOff undoes both. BreakOff also runs on
 * load, save and setup activation, and those subscriptions are removed in OnDestroy. While the
 * view is up, Update ends it on movement, skip or Use.
 */
using UnityEngine;

/// <summary>
/// Use posters to pause the entire system, while the player can look at all the detail.
/// </summary>
public class Trigger_Poster : MonoBehaviour {
	public bool isActive {
		get;
		set;
	}

	float startTime;
	public Transform temp_cameraTarget;
	Transform oldTarget;

	void Start() {
		
		if (SavingManager.GetInstance()) {
			SavingManager.GetInstance().OnLoaded += this.BreakOff;
			SavingManager.GetInstance().OnSaved += this.BreakOff;
		}

		if (SetupManager.GetInstance()) {
			SetupManager.GetInstance().OnSetupActivated += this.BreakOff;
		}
	}

	void OnDestroy() {
		if (SavingManager.GetInstance()) {
			SavingManager.GetInstance().OnLoaded -= this.BreakOff;
			SavingManager.GetInstance().OnSaved -= this.BreakOff;
		}

		if (SetupManager.GetInstance()) {
			SetupManager.GetInstance().OnSetupActivated -= this.BreakOff;
		}
	}

	public void OnTrigger() {
		// Neither opening nor closing happens while a menu is open.
		if (MenuStacking.GetInstance().IsMenuOpen()) return;
		
		if (isActive) {
			BreakOff();
		} else {
			startTime = Time.time;
			isActive = true;

			if (StaticRoomBinding.GetInstance()) {
				// The previous target is kept so BreakOff can restore it; BreakOff restores only
				// when one was saved.
				oldTarget = StaticRoomBinding.GetInstance().activateByObject;
				StaticRoomBinding.GetInstance().activateByObject = temp_cameraTarget;
			}

			if (Movement.GetInstance() != null) {
				AnimationSystem playerAnims = Movement.GetInstance().GetComponentInChildren<AnimationSystem>();

				if (playerAnims != null) {
					SpriteRenderer spriteR = playerAnims.GetComponent<SpriteRenderer>();

					if (spriteR != null) {
						spriteR.enabled=false;
					}
				}
			}
		}
	}

	void BreakOff() {
		isActive = false;
		if (StaticRoomBinding.GetInstance() && oldTarget != null) {
			StaticRoomBinding.GetInstance().activateByObject = oldTarget;
			oldTarget = null;
		}

		if (Movement.GetInstance() != null) {
			AnimationSystem playerAnims = Movement.GetInstance().GetComponentInChildren<AnimationSystem>();
			
			if (playerAnims != null) {
				SpriteRenderer spriteR = playerAnims.GetComponent<SpriteRenderer>();
				
				if (spriteR != null) {
					spriteR.enabled=true;
				}
			}
		}
	}

	void Update() {
		if (MenuStacking.GetInstance().IsMenuOpen()) return;

		// Input in the first half second after opening is ignored, so the view stays up for at
		// least that long.
		if (isActive && Time.time > startTime + 0.5f) {

			if (Movement.GetInstance()) {

				// Any movement vector longer than 0.1 closes the view.
				if (Movement.GetInstance().movVec.magnitude > .1f) {
					BreakOff();
				}
			}

			// Exit on Enter
			if (InputManager.GetInstance().GetSkipKeyDown()) {
				BreakOff();
			}

			// Exit on Each action
			if (InputManager.GetInstance().GetButtonDown("Use")) {
				BreakOff();
			}
		}
	}

}
