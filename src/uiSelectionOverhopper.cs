/*
 * When this object gains selection, it passes selection on. mainObj is chosen if it is active;
 * otherwise the alternative not selected most recently is chosen. That is altTwo if altOne was
 * last, and altOne otherwise. Update tracks which alternative held focus. The hand-off happens
 * about a millisecond later through Invoke by method name.
 */
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.EventSystems;

public class uiSelectionOverhopper : MonoBehaviour, ISelectHandler
{
	public Selectable mainObj;
	public Selectable altOne;
	public Selectable altTwo;

	private EventSystem _evSys = null;
	private EventSystem CurEventSystem
	{
		get
		{
			if(!_evSys)
			{
				_evSys = FindObjectOfType<EventSystem>();
			}
			return _evSys;
		}
	}

	private GameObject setTrgTo = null;

	/// <summary>
	/// Starting as true makes altTwo the first alternative chosen.
	/// </summary>
	private bool firstWasLast = true;

	public void OnSelect(BaseEventData eventData)
	{
		// Nothing is redirected unless both alternatives are assigned.
		if(altOne && altTwo)
		{
			if(mainObj && mainObj.gameObject.activeInHierarchy)
			{
				SetupSelection(mainObj.gameObject);
			}
			else
			{
				SetupSelection(firstWasLast ? altTwo.gameObject : altOne.gameObject);
			}
		}
	}

	void Update()
	{
		Debug.Log(CurEventSystem.currentSelectedGameObject + " >> " + (CurEventSystem.currentSelectedGameObject == altOne.gameObject) + " >> " + (CurEventSystem.currentSelectedGameObject == altTwo.gameObject));
		if(CurEventSystem.currentSelectedGameObject == altOne.gameObject)
		{
			firstWasLast = true;
		}

		if(CurEventSystem.currentSelectedGameObject == altTwo.gameObject)
		{
			firstWasLast = false;
		}
	}

	private void SetupSelection(GameObject go)
	{
		setTrgTo = go;
		Invoke("internal_SelectTarget", 0.001f);
	}

	private void internal_SelectTarget()
	{
		FindObjectOfType<EventSystem>().SetSelectedGameObject(setTrgTo);
	}
}
