/*
 * Each trigger activates the first inactive, non-null object in the stack; once all are active it
 * does nothing.
 */
using UnityEngine;

public class Trigger_ItemStack : MonoBehaviour {

	public void OnTrigger()
	{
		for (int i = 0; i < stack.Length; i++) {
			if (!stack[i]) {
				continue;
			}

			if (!stack[i].activeSelf) {
				stack[i].SetActive(true);
				return;
			}
		}
	}

	public GameObject[] stack;
}
