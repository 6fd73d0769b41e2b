/*
 * Moves a short-lived object in a fixed direction and sets the game-over flag if it comes within
 * 0.5 units of the Movement instance. It destroys itself after one second or when the save manager
 * reports a load, and it is allowed to animate during game over.
 */
using UnityEngine;

public class Charles_SplashSys : MonoBehaviour {
	Vector3 movVector;
	float speed = 0.5f;
	float lifeLeft = 1.0f;

	void Start () {
		if(SavingManager.GetInstance()){
			SavingManager.GetInstance().OnLoaded += Kill;
		}

		AnimationSystem animSys = GetComponent<AnimationSystem>();
		if(animSys){
			animSys.AllowDuringGameover = true;
		}
	}

	void Kill(){
		// Guards against the event firing after this object was already destroyed; the handler is
		// still removed.
		if(this && gameObject != null){
			Destroy(gameObject);
		}

		if(SavingManager.GetInstance()){
			SavingManager.GetInstance().OnLoaded -= Kill;
		}
	}

	public void Init(Vector3 dir){
		// The direction's length is discarded, so movement is always 0.5 units per second; before
		// Init it stays still.
		movVector = dir.normalized * speed;
	}
	
	void Update () {
		lifeLeft -= Time.deltaTime;

		if(lifeLeft < 0.0f){
			Kill();
			return;
		}

		if(Movement.GetInstance()){
			float dist = (Movement.GetInstance().transform.position - transform.position).magnitude;

			if(dist < 0.5f && GameOverMgr.GetInstance()){
				GameOverMgr.GetInstance().gameOverTriggered = true;
			}
		}

		transform.Translate(movVector * Time.deltaTime);
	}
}
