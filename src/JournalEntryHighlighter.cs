using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Reveals a new journal line letter by letter on its own Text, then removes itself.
/// </summary>
public class JournalEntryHighlighter : MonoBehaviour {
	public float lettersPerSecond = 40f;

	Text txt;
	string line;
	float shown;

	public void InitLine(string text) {
		txt = GetComponent<Text>();
		line = text;
		shown = 0f;
	}

	void Update() {
		if (line == null) return;
		// Unscaled, so the reveal runs while a menu stops time.
		shown += Time.unscaledDeltaTime * lettersPerSecond;
		int n = Mathf.Min((int)shown, line.Length);
		txt.text = line.Substring(0, n);
		if (n == line.Length) Reset();
	}

	/// <summary>
	/// Stops the reveal without touching the text.
	/// </summary>
	public void Reset() {
		line = null;
		Destroy(this);
	}
}
