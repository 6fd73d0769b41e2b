/*
 * Animates a sibling Image by stepping through the stripes sprites, one frame each time more than
 * timePerFrame seconds have passed, and wraps back to the first sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class uiLoadingStripes : MonoBehaviour
{
	public Sprite[] stripes = null;
	private Image img = null;

	private int index = 0;
	private float lastChange = 0f;

	public float timePerFrame = 0.1f;

	// Use this for initialization
	void Start ()
	{
		img = GetComponent<Image>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Without an Image on this object, nothing is animated.
		if(!img)
		{
			return;
		}

		if(Time.time > lastChange + timePerFrame)
		{
			lastChange = Time.time;
			index += 1;
			if(index >= stripes.Length)
			{
				index = 0;
			}

			img.sprite = stripes[index];
		}
	}
}
