/*
 * Adds a GetComponentInChildren overload that, when disabledToo is true, checks the object itself
 * and then each child subtree depth-first in index order, so inactive objects are searched too.
 */
using UnityEngine;

public static class GameObjectExtraHandlers
{
	public static T GetComponentInChildren<T>(this GameObject go, bool disabledToo) where T : Component
	{
		// False falls back to Unity's built-in search.
		if (!disabledToo)
		{
			return go.GetComponentInChildren<T>();
		}
		T result = go.GetComponent<T>();
		if (result)
		{
			return result;
		}
		for (int i = 0; i < go.transform.childCount; i++)
		{
			T componentInChildren = go.transform.GetChild(i).gameObject.GetComponentInChildren<T>(true);
			if (componentInChildren)
			{
				return componentInChildren;
			}
		}
		return null;
	}
}
