/*
 * Logs the owning object's name whenever HandleSelect is called.
 */
using UnityEngine;

public class uiListViewItemHandler : MonoBehaviour
{
	public void HandleSelect()
	{
		Debug.Log("Index: " + this.gameObject.name);
	}
}
