using UnityEngine;

using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// The slot refers to the inventory list by position, so itemIndex must stay in range.
/// </summary>
public class GridItemData : MonoBehaviour 
{
	//The item is used with the inventory, rather than being set to something's value inspector. This is safer because slots are specific to the indeces, and since items and slots must have indeces, it's safer to do it this way.
	public int itemIndex = 0;

	//Called when we get clicked on.
	public void OnSelect(BaseEventData eventData)
	{
		if (Inventory.GetInstance())
		{
			//Update the title and description.
			Inventory.GetInstance().inventoryName.text = Inventory.GetInstance().inventory[itemIndex].GetName();
			Inventory.GetInstance().inventoryDescription.text = Inventory.GetInstance().inventory[itemIndex].GetDescription();

			//Move the selection.
			Inventory.GetInstance().RepositionSelectionIndicator(transform.position);
		}
	}

	SpriteRenderer _sprRen;
	SpriteRenderer SprRen { get { if(!_sprRen) _sprRen = GetComponent<SpriteRenderer>(); return _sprRen; } }

	void Update()
	{
		if(Inventory.GetInstance())
		{
			//An error caused by our asset bundles, causing them to be wiped to the default Unity package when un-pausing. For now, re-load the source images.
			if(SprRen && SprRen.sprite == null)
			{
				Debug.Log("Reloaded missing sprite for " + this);
				// Loads Resources/InventoryIcons/ plus the item's icon name.
				SprRen.sprite = Resources.Load("InventoryIcons/" + Inventory.GetInstance().inventory[itemIndex].GetIcon(), typeof(Sprite)) as Sprite;
			}

			//Self-Reposition the selection box.
			if (EventSystem.current.currentSelectedGameObject == gameObject)
			{
				Inventory.GetInstance().RepositionSelectionIndicator(transform.position);
			}

			if(InputManager.GetInstance() && InputManager.GetInstance().GetButtonDown("Use"))
				if(!InputManager.GetInstance().IsReservedButton("Use"))
				{
					if(GameObject.FindObjectOfType<EventSystem>().currentSelectedGameObject == gameObject)
					{
						InteractFromInventory();
					}
				}
		}
	}

	public void InteractFromInventory()
	{
		if(!Inventory.GetInstance()) return;

		//If we already have a combinable item, try to combine and clear the slot.
		//First make sure we CAN combine.
		System.Type t = Inventory.GetInstance().inventory[itemIndex].GetType();
		// Combinable only when the item's own type declares CombineWith. An inherited version does
		// not count.
		bool canCombine = t.GetMethod("CombineWith").DeclaringType == t;
		//If we can combine...
		if(canCombine)
		{
			//If there's something pending for combination...
			if(Inventory.GetInstance().PendingCombine >= 0)
			{
				//If we're moving on the existing item...
				if(Inventory.GetInstance().PendingCombine == itemIndex)
				{
					//Cancel.
					Inventory.GetInstance().PendingCombine = -1;
					Inventory.GetInstance().RepositionCombineSelectionIndicator(false);
				}
				else
				{
					//Combine;
					Inventory_Item result = Inventory.GetInstance().inventory[Inventory.GetInstance().PendingCombine].CombineWith(Inventory.GetInstance().inventory[itemIndex]);
					if(result != null)
					{
						//Make sure we account for item removal indexing.
						int i = Inventory.GetInstance().PendingCombine, j = itemIndex;
						// Orders the indices so the larger one is removed first. Removing the
						// smaller first would shift the other entry.
						if(i > j) { int t1 = j; j = i; i = t1; }

						//Prime the UI combination effect, assuming it exists.
						if (j < transform.parent.childCount)
						{
							RectTransform rt1 = (RectTransform)transform.parent.GetChild(i);
							RectTransform rt2 = (RectTransform)transform.parent.GetChild(j);
							Transform spr = transform.parent.GetChild(transform.parent.childCount - 2);
							uiCombineEffect.PrimeMaster((RectTransform)transform.parent.parent, rt1, rt2, (RectTransform)spr);
						}

						//Perform combine.
						Inventory.GetInstance().inventory.RemoveAt(j);
						Inventory.GetInstance().inventory.RemoveAt(i);
						// The result goes to the end of the list and becomes the holstered item.
						Inventory.GetInstance().inventory.Add(result);
						Inventory.GetInstance().Holster(result);
						
						if(JournalMgr.GetInstance()) JournalMgr.GetInstance().stats.AddCombinedItem();

						if (AudioMgr.GetInstance()) AudioMgr.GetInstance().PlaySound("combine");
						
						Inventory.GetInstance().PendingCombine = -1;
						Inventory.GetInstance().RepositionCombineSelectionIndicator(false);
						Inventory.GetInstance().RefreshUI(true);
					}
					else //ID0648=Failed to combine...
					{
						Inventory.GetInstance().ShowMessage(LocalizationSys.GetWithKey("ID0648"));
						Inventory.GetInstance().PendingCombine = -1;
						Inventory.GetInstance().RepositionCombineSelectionIndicator(false);
					}
				}
			}
			else //Otherwise, hang onto this slot for combination.
			{
				Inventory.GetInstance().PendingCombine = itemIndex;
				Inventory.GetInstance().RepositionCombineSelectionIndicator(transform.position, true);
			}
		}
		else //Otherwise, holster the item and close.
		{
			// A non-combinable item is holstered and the menu closes.
			Inventory.GetInstance().HolsteredItem = itemIndex;
			Inventory.GetInstance().PendingCombine = -1;
			Inventory.GetInstance().CloseMenu();
		}
	}
}
