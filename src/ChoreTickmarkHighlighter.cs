using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Animates a chore's completion tick once: its Image shrinks into place while fading in, then
/// the component removes itself.
/// </summary>
public class ChoreTickmarkHighlighter : MonoBehaviour {
	public float duration = 0.5f;
	public float startScale = 2f;

	Image img;
	Vector3 scale;
	Color col;
	float t;

	void Start() {
		img = GetComponent<Image>();
		scale = transform.localScale;
		col = img.color;
	}

	void Update() {
		t += Time.unscaledDeltaTime / duration;
		if (t >= 1f) {
			Destroy(this);
			return;
		}
		transform.localScale = scale * Mathf.Lerp(startScale, 1f, t);
		img.color = new Color(col.r, col.g, col.b, col.a * t);
	}

	void OnDisable() {
		// Closing the journal mid-animation leaves the tick as it should end.
		if (!img) return;
		transform.localScale = scale;
		img.color = col;
	}
}
