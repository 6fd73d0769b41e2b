/*
 * When triggered, activates or deactivates every listed object according to setTo, skipping empty
 * entries.
 */
using UnityEngine;

public class Trigger_ActivateObjects : MonoBehaviour
{
	public GameObject[] objectList;

	public bool setTo = true;

	public void OnTrigger()
	{
		for (int i = 0; i < this.objectList.Length; i++)
		{
			if (this.objectList[i])
			{
				this.objectList[i].SetActive(this.setTo);
			}
		}
	}
}
