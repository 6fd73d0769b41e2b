using UnityEngine;

/// <summary>
/// Plays the player's animations depending on the movement direction.
/// </summary>
public class avatarAnimationMgr : MonoBehaviour {

	Animator anim;
	AnimationSystem asys;

	public string overrideAnimation;

	// We get the animation attached to this player
	void Start(){
		
		anim = GetComponentInChildren<Animator> ();
		asys = GetComponentInChildren<AnimationSystem> ();

		// asys is used without a null check here and in Update, so the player needs an
		// AnimationSystem in its children.
		asys.AllowDuringGameover = true;

		if (SavingManager.GetInstance () != null) {
			
			// Loading a save clears any override, so a levelup in progress does not persist after
			// loading.
			SavingManager.GetInstance ().OnLoaded += () => {
				
				overrideAnimation = string.Empty;
			};
		}
	}

	/// <summary>
	/// Animates the movement.
	/// </summary>
	/// <param name="movOffset">Mov offset.</param>
	public void AnimateMovement(Vector2 movOffset){

		if (asys) {
			
			// Movement.GetInstance() is not null-checked here, unlike in Update.
			if (Movement.GetInstance ().isUsingTricycle) {
				asys.Play (asys.GetByDirectionVector (movOffset, string.Empty, "tricycle_left", "tricycle_up", "tricycle_right", "tricycle_down"), 0); // We play the animation to the asys too
			} else {

				asys.Play (asys.GetByDirectionVector (movOffset, string.Empty, "left", "up", "right", "down"), 0); // We play the animation to the asys too
			}
		}
	}

	bool endOverrideAfterAnimationEnd;

	// Trigger a LevelUp animation
	public void TriggerLevelup(){
		endOverrideAfterAnimationEnd = true;
		overrideAnimation = "levelup";
	}

	/// <summary>
	/// Plays the override animation or the animation matching the current movement
	/// </summary>
	void Update () {

		if (overrideAnimation != string.Empty) {
			asys.Play (asys.GetByKey(overrideAnimation), 0);
			// An override set directly from outside never ends on its own; only TriggerLevelup
			// arms the automatic end.
			if (!asys.isPlaying && endOverrideAfterAnimationEnd) {
				endOverrideAfterAnimationEnd = false;
				overrideAnimation = string.Empty;
				// After the levelup the player faces down (0, -1) until movement updates the
				// animation.
				AnimateMovement (new Vector2(0, -1));
			}

			// While an override is set, movement never drives the animator or the animation
			// system.
			return;
		}

		if (!Movement.GetInstance ()) {
			return;
		}

		if (anim) {
			anim.SetFloat ("xspeed", Movement.GetInstance ().movVec.x);
			anim.SetFloat ("yspeed", Movement.GetInstance ().movVec.y);
		}

		AnimateMovement (new Vector2 (Movement.GetInstance ().movVec.x, Movement.GetInstance ().movVec.y));
	}
}
