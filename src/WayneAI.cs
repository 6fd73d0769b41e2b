using UnityEngine;

/// <summary>
/// Wayne walks his Route; a hit stops him for the stun and makes his sprite flicker.
/// </summary>
public class WayneAI : MonoBehaviour {
	public Color flickerColor = Color.red;

	float flickerEnd = -1f;
	SpriteRenderer ren;
	Color startColor = Color.white;

	void Start() {
		ren = GetComponentInChildren<SpriteRenderer>();
		if (ren) startColor = ren.color;
	}

	public void AddStun(float dur) {
		Route r = GetComponent<Route>();
		if (r) r.AddStun(dur);
	}

	public void AddFlicker(float dur) {
		flickerEnd = Time.time + dur;
	}

	void Update() {
		if (!ren || flickerEnd < 0f) return;
		if (Time.time < flickerEnd) {
			ren.color = Color.Lerp(flickerColor, startColor, Mathf.PingPong(Time.time * 10, 1));
		} else {
			ren.color = startColor;
			flickerEnd = -1f;
		}
	}
}
