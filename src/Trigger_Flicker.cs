/*
 * When OnTrigger is called, the child sprite's colour swings between flickerColor and its original
 * colour for timer seconds. It is then restored and the countdown reset for the next trigger.
 */
using UnityEngine;

public class Trigger_Flicker : MonoBehaviour {
	float _timer;

	public float timer = 5f;
	bool flicker = false;
	Color startColor = Color.white;
	public Color flickerColor = Color.white;

	void Start(){
		_timer = timer;
		startColor = GetComponentInChildren<SpriteRenderer> ().color;
	}

	void Update(){
		if (flicker)
			Flicker ();
	}
	
	void Flicker(){
		// PingPong(Time.time * 10, 1) goes 0 to 1 and back every 0.2 seconds.
		GetComponentInChildren<SpriteRenderer> ().color = Color.Lerp (flickerColor, startColor, Mathf.PingPong (Time.time * 10, 1));
		_timer -= Time.deltaTime;
		if (_timer < 0) {
			_timer = timer;
			flicker = false;
			GetComponentInChildren<SpriteRenderer> ().color = startColor;
		}
	}

	public void OnTrigger(){
		flicker = true;
	}
}
