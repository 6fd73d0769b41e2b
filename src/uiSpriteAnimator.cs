using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Cycles the sibling Image through sprites at framesPerSecond while enabled, starting from the
/// first frame each time it is enabled.
/// </summary>
public class uiSpriteAnimator : MonoBehaviour
{
	public Sprite[] sprites = new Sprite[0];
	public float framesPerSecond = 10f;
	Image img;
	float startTime;

	void OnEnable()
	{
		img = GetComponent<Image>();
		startTime = Time.time;
	}

	void Update()
	{
		if (!img || sprites.Length == 0) return;
		img.sprite = sprites[(int)((Time.time - startTime) * framesPerSecond) % sprites.Length];
	}
}
