/*
 * At start, creates a "(proxy)" object under targetCanvas that has an Image and a
 * uiCopyTransformFrom. That component points back at this object and carries overrideSprite.
 * Without a canvas, nothing is created.
 */
using UnityEngine;
using UnityEngine.UI;

public class uiMakeDuplicate : MonoBehaviour
{
	public Canvas targetCanvas = null;
	public Sprite overrideSprite = null;

	// Use this for initialization
	void Start()
	{
		if(targetCanvas)
		{
			GameObject newObj = new GameObject(this.gameObject.name + " (proxy)");
			newObj.transform.SetParent(targetCanvas.transform);

			newObj.AddComponent<uiCopyTransformFrom>();
			newObj.GetComponent<uiCopyTransformFrom>().source = this.gameObject;
			newObj.GetComponent<uiCopyTransformFrom>().overrideSprite = overrideSprite;

			newObj.AddComponent<Image>();
		}
	}
}
