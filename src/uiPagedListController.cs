/*
 * Splits this transform's children into pages of itemsPerPage and shows one page at a time. The
 * arrow keys page left and right and select the first item of the new page. Each page change
 * points the up navigation of moveUppableBottomRow at the last visible item and writes
 * "current/total" into pageCount. Initialize defers the first SetPage, with selection, through
 * Invoke.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.EventSystems;

public class uiPagedListController : MonoBehaviour
{
	public int itemsPerPage = 5;
	public Selectable[] moveUppableBottomRow = null;

	public int CurrentPage
	{
		get;
		private set;
	}

	public Text pageCount;

	public float listElementHeight = 15.0f;

	public void ResizeView()
	{
		// A negative itemsPerPage is derived from the height: 100 units at 15 per element gives 6.
		if(itemsPerPage < 0)
		{
			itemsPerPage = Mathf.FloorToInt(GetComponent<RectTransform>().rect.height / listElementHeight);
		}
	}

	public void Initialize()
	{
		Invoke ("Internal_Init", 0.01f);
	}

	void Internal_Init()
	{
		SetPage(0, true);
	}

	void SetMovUp(int upTrg)
	{
		// The chosen child needs its own Selectable, otherwise the bottom row's up link becomes
		// null.
		Selectable s = transform.GetChild(upTrg).GetComponent<Selectable>();

		for(int i = 0; i < moveUppableBottomRow.Length; i++)
		{
			if(moveUppableBottomRow[i])
			{
				Navigation n = moveUppableBottomRow[i].navigation;
				n.selectOnUp = s;
				moveUppableBottomRow[i].navigation = n;
			}
		}
	}

	public void Previous(bool target = false)
	{
		SetPage(CurrentPage - 1, target);
	}

	public void Next(bool target = false)
	{
		SetPage(CurrentPage + 1, target);
	}

	public void SetPage(int pg, bool target = false)
	{
		if(pg < 0)
		{
			pg = 0;
		}

		// An empty list has no page to show.
		if(transform.childCount == 0)
		{
			return;
		}

		// lastPage is the index of the final page: 10 items at 5 per page gives 1, and 11 gives 2.
		float pC = ((float)transform.childCount / itemsPerPage);
		int lastPage = Mathf.FloorToInt(pC);
		if(pC % 1.0f == 0.0f)
		{
			lastPage--;
		}

		if(pg > lastPage)
		{
			pg = lastPage;
		}


		CurrentPage = pg;

		int start, end;

		start = pg * itemsPerPage;
		end = start + itemsPerPage;

		for(int i = 0; i < transform.childCount; i++)
		{
			transform.GetChild(i).gameObject.SetActive(i >= start && i < end);
		}

		// With 7 items and 5 per page, page 1 has a start of 5 and an end of 10, so the up target
		// is index min(10, 7) - 1 = 6.
		SetMovUp(Mathf.Min(end, transform.childCount) - 1);

		if(target)
		{
			FindObjectOfType<EventSystem>().SetSelectedGameObject(transform.GetChild(start).gameObject);
		}

		if(pageCount)
		{
			// Page 1 of 3 pages is shown as "2/3".
			pageCount.text = (pg + 1).ToString() + "/" + (lastPage + 1).ToString();
		}
	}	

	void Update()
	{
		if(Input.GetKeyDown(KeyCode.LeftArrow))
		{
			Previous(true);
		}

		if(Input.GetKeyDown(KeyCode.RightArrow))
		{
			Next(true);
		}
	}
}
