/*
 * When triggered, plays this object's AudioSource, which must be present.
 */
using UnityEngine;

public class Trigger_ActivateAudio : MonoBehaviour
{
	public void OnTrigger()
	{
		base.GetComponent<AudioSource>().Play();
	}
}
