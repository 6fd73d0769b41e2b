/*
 * Polls the inventory every frame and, once itemName is held, fires this object's triggers and
 * deactivates itself. It deactivates at Start if no inventory exists.
 */
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class TriggerByPosessingItem : MonoBehaviour
{
	public string itemName;

	private void Start()
	{
		if (!Inventory.GetInstance())
		{
			base.gameObject.SetActive(false);
			Debug.LogWarning(base.name + " couldn't find Inventory");
		}
	}

	private void Update()
	{
		if (Inventory.GetInstance().HasItem(this.itemName))
		{
			this.gameObject.FireTrigger();
			base.gameObject.SetActive(false);
		}
	}
}
