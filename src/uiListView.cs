/*
 * Shows a window of this transform's children as a scrolling list and moves EventSystem focus
 * among them. Add either instantiates elementPref or adopts an existing transform as a new row,
 * and sets explicit navigation on it. The Select methods change currentSelection and columnIndex,
 * then schedule internal_SetSelection. That method wraps, clamps or hands focus outside the list,
 * scrolls the visible window through SetVisionRange and selects one of the row's selectables.
 * InitializeList applies the first window after rows have been added.
 */
using UnityEngine;
using UnityEngine.UI;


using UnityEngine.EventSystems;

public class uiListView : MonoBehaviour
{
	public Transform elementPref = null;

	public int listSize = 10;
	public float listElementHeight = 15.0f;

	public bool scrollWholePage = false;
	public bool scrollLooping = false;

	private int currentSelection = -1;
	private int _visBegin = 0;

	public Selectable selectNext = null;
	public Selectable selectPrev = null;

	public Selectable selectNextCTwo = null;
	public Selectable selectPrevCTwo = null;

	private int columnIndex = 0;

	public GameObject upSelectionOut = null;
	public GameObject downSelectionOut = null;

	void OnEnable()
	{
		// A negative listSize means fit rows to the height: a 100-unit rect with 15-unit elements
		// gives floor(6.67) = 6.
		if(listSize < 0)
		{
			listSize = Mathf.FloorToInt(GetComponent<RectTransform>().rect.height / listElementHeight);
		}
	}

	public void ClearView()
	{
		// Walking from the last child keeps GetChild(i) valid while children are destroyed
		// immediately.
		for(int i = transform.childCount - 1; i >= 0; i--)
		{
			DestroyImmediate(transform.GetChild(i).gameObject);
		}
	}

	/// <summary>
	/// Up/down on every row's first selectable lead to selectPrev/selectNext, and right leads to
	/// selTwo. The second column gets the CTwo targets plus a left link back to sel.
	/// </summary>
	void BindNaviHandlers(Selectable sel, Selectable selTwo = null)
	{
		Navigation n = new Navigation();

		n.mode = Navigation.Mode.Explicit;
		n.selectOnUp = selectPrev;
		n.selectOnDown = selectNext;
		if(selTwo)
		{
			n.selectOnRight = selTwo;
		}

		sel.navigation = n;

		if(selTwo)
		{
			n = new Navigation();

			n.mode = Navigation.Mode.Explicit;
			n.selectOnUp = selectPrevCTwo;
			n.selectOnDown = selectNextCTwo;
			n.selectOnLeft = sel;

			selTwo.navigation = n;
		}
	}

	public GameObject Add()
	{
		Transform elem = Transform.Instantiate(elementPref, Vector3.zero, Quaternion.identity);
		elem.SetParent(transform, false);

		// The prefab must contain at least one Selectable, including inactive ones, because
		// element 0 is taken unchecked.
		BindNaviHandlers(elem.GetComponentsInChildren<Selectable>(true)[0]);

		return elem.gameObject;
	}

	public GameObject Add(Transform external)
	{
		external.SetParent(transform, false);

		Selectable[] s = external.GetComponentsInChildren<Selectable>(true);

		// Only the first two selectables are wired as columns, and a transform with none keeps its
		// own navigation.
		if(s.Length > 0)
		{
			Selectable next = null;

			if(s.Length > 1)
			{
				next = s[1];
			}

			BindNaviHandlers(s[0], next);
		}

		return external.gameObject;
	}

	public void InitializeList()
	{
		OnEnable();
		SetVisionRange(0);
	}

	public void SetVisionRange(int beginingIndex)
	{
		_visBegin = beginingIndex;

		for(int i = 0; i < transform.childCount; i++)
		{
			// With a begin of 3 and a listSize of 10, children 3 to 12 are active and all others
			// are hidden.
			transform.GetChild(i).gameObject.SetActive(i >= beginingIndex && i < beginingIndex + listSize);
		}
	}

	void internal_SetSelection()
	{
		bool hadWrap = false;

		// Moving above the top hands focus to upSelectionOut if it is set. Otherwise the selection
		// wraps to the last row when looping, or stays at 0. hadWrap turns off page-wise scrolling
		// for this jump.
		if(currentSelection < 0)
		{
			if(upSelectionOut)
			{
				FindObjectOfType<EventSystem>().SetSelectedGameObject(upSelectionOut);
				return;
			}
			else
			{
				currentSelection = scrollLooping ? transform.childCount - 1 : 0;
				hadWrap = true;
			}
		}

		if(currentSelection >= transform.childCount)
		{
			if(downSelectionOut)
			{
				FindObjectOfType<EventSystem>().SetSelectedGameObject(downSelectionOut);
				return;
			}
			else
			{
				currentSelection = scrollLooping ? 0 : transform.childCount - 1;
				hadWrap = true;
			}
		}

		if(_visBegin > currentSelection)
		{
			// Scrolling up with listSize 5, _visBegin 5 and a selection of 4 gives a window
			// starting at 0 in whole-page mode, and at 4 otherwise.
			SetVisionRange(scrollWholePage && !hadWrap ? Mathf.Max(0, _visBegin - listSize) : currentSelection);
		}

		if(_visBegin + listSize < currentSelection + 1)
		{
			// Scrolling down with listSize 5, _visBegin 0 and a selection of 5 gives a start of
			// min(childCount - 5, 5) in whole-page mode, and 5 - 5 + 1 = 1 otherwise.
			SetVisionRange(scrollWholePage && !hadWrap ? Mathf.Min(transform.childCount - listSize, _visBegin + listSize) : currentSelection - listSize + 1);
		}

		GameObject go = transform.GetChild(currentSelection).gameObject;

		Selectable[] sub = go.GetComponentsInChildren<Selectable>();

		// Focus goes to the selectable at columnIndex, falls back to the first one, and goes to
		// the row itself if it has none.
		if(sub.Length > 0)
		{
			go = sub[0].gameObject;
		}

		if(sub.Length > columnIndex)
		{
			go = sub[columnIndex].gameObject;
		}

		FindObjectOfType<EventSystem>().SetSelectedGameObject(go);
	}

	public void SelectFirst()
	{
		SelectFirstWithColumn(0);
	}

	public void SelectLast()
	{
		SelectLastWithColumn(0);
	}

	public void SelectNext()
	{
		SelectNextWithColumn(0);
	}

	public void SelectPrev()
	{
		SelectPrevWithColumn(0);
	}

	public void SelectFirstWithColumn(int ind)
	{
		columnIndex = ind;
		currentSelection = 0;
		// The selection is applied about 0.01 s later through Invoke by method name, so renaming
		// internal_SetSelection breaks every Select method.
		Invoke("internal_SetSelection", 0.01f);
	}

	public void SelectLastWithColumn(int ind)
	{
		columnIndex = ind;
		currentSelection = transform.childCount - 1;
		Invoke("internal_SetSelection", 0.01f);
	}

	public void SelectNextWithColumn(int ind)
	{
		columnIndex = ind;
		// currentSelection starts at -1, so the first SelectNext lands on row 0.
		currentSelection++;
		Invoke("internal_SetSelection", 0.01f);
	}

	public void SelectPrevWithColumn(int ind)
	{
		columnIndex = ind;
		currentSelection--;
		Invoke("internal_SetSelection", 0.01f);
	}
}
