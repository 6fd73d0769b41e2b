/*
 * When triggered, enables or disables rend according to state; rend must be assigned.
 */
using UnityEngine;

public class Trigger_ActivateRenderer : MonoBehaviour
{

	public Renderer rend;

	public bool state = true;

	public void OnTrigger()
	{
		this.rend.enabled = this.state;
	}
}
