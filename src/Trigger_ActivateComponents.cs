/*
 * When triggered, sets enabled to setTo on every assigned component, skipping empty slots.
 */
using UnityEngine;

public class Trigger_ActivateComponents : MonoBehaviour
{

	public MonoBehaviour[] components;

	public bool setTo = true;

	public void OnTrigger()
	{
		for (int i = 0; i < this.components.Length; i++)
		{
			if (this.components[i])
			{
				this.components[i].enabled = this.setTo;
			}
		}
	}
}
