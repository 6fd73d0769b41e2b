/*
 * When triggered, enables or disables the assigned sprite renderer according to setTo, if one is
 * set.
 */
using UnityEngine;

public class Trigger_ActivateSpriteRenderer : MonoBehaviour
{

	public SpriteRenderer targetSpriteRenderer;

	public bool setTo = true;

	public void OnTrigger()
	{
		if (this.targetSpriteRenderer)
		{
			this.targetSpriteRenderer.enabled = this.setTo;
		}
	}
}
