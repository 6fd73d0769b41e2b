/*
 * Keeps the EventSystem from ending up with nothing selected. It remembers the selection each
 * frame and reselects the last remembered object whenever the selection is cleared. SetPrevious
 * overrides the object that would be restored.
 */
using UnityEngine;

using UnityEngine.EventSystems;

public class uiRetainSelection : MonoBehaviour
{
	private EventSystem evSys = null;
	private GameObject lastSelection = null;

	// Use this for initialization
	void Start ()
	{
		evSys = FindObjectOfType<EventSystem>();
		lastSelection = evSys.currentSelectedGameObject;
	}

	public void SetPrevious(GameObject go)
	{
		lastSelection = go;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(evSys.currentSelectedGameObject == null)
		{
			evSys.SetSelectedGameObject(lastSelection);
		}

		if(evSys.currentSelectedGameObject != lastSelection)
		{
			lastSelection = evSys.currentSelectedGameObject;
		}
	}
}
