using UnityEngine;

/// <summary>
/// A cloud from Charles's extinguisher: drifts to targetPos at its scale times scalemultiplier, shows
/// the player's cloud face when it reaches the player, and vanishes when deathtimer runs out. An
/// unset timer never runs out.
/// </summary>
public class CloudArea : MonoBehaviour {
	public float scalemultiplier = 1f;
	public Vector3 targetPos;
	public float deathtimer = Mathf.Infinity;
	public float speed = 1f;

	void Start() {
		transform.localScale = transform.localScale * scalemultiplier;
	}

	void Update() {
		if (MenuStacking.GetInstance().IsMenuOpen(MenuStacking.mask_WorldFreeze)) return;

		transform.position = Vector3.Lerp(transform.position, targetPos, speed * Time.deltaTime);
		deathtimer -= Time.deltaTime;
		if (deathtimer < 0f) Destroy(gameObject);
	}

	void OnTriggerEnter2D(Collider2D other) {
		Movement m = other.GetComponent<Movement>();
		if (m) m.CloudMovement();
	}
}
