/*
 * At Start, copies this object's sprite into up to two black sibling sprites on the Nightlight and
 * Nightshadow layers. Each copy takes the same sorting layer, position and rotation. Nothing is
 * created when there is no SpriteRenderer.
 */
using UnityEngine;

public class NightVariantOverlaySys : MonoBehaviour
{
	public bool lightOL = true;
	public bool shadowOL = true;
	
	void Start()
	{
		SpriteRenderer sr = GetComponent<SpriteRenderer>();
		if (sr)
		{
			if (lightOL)
			{
				GameObject go = new GameObject(gameObject.name + "_nightOverlay");
				// The overlay shares this object's parent instead of being its child, and copies
				// position and rotation only once.
				go.transform.parent = transform.parent;
				go.transform.position = transform.position;
				go.transform.rotation = transform.rotation;
				
				SpriteRenderer overlaySr = go.AddComponent<SpriteRenderer>();
				overlaySr.sprite = sr.sprite;
				overlaySr.color = new Color(0,0,0,1);
				overlaySr.sortingLayerID = sr.sortingLayerID;
				go.layer = LayerMask.NameToLayer("Nightlight");
			}
			
			if (shadowOL)
			{
				GameObject go = new GameObject(gameObject.name + "_nightOverlay (shadow)");
				go.transform.parent = transform.parent;
				go.transform.position = transform.position;
				go.transform.rotation = transform.rotation;
				
				SpriteRenderer overlaySr = go.AddComponent<SpriteRenderer>();
				overlaySr.sprite = sr.sprite;
				overlaySr.color = new Color(0,0,0,1);
				overlaySr.sortingLayerID = sr.sortingLayerID;
				go.layer = LayerMask.NameToLayer("Nightshadow");
			}
		}
	}
}
