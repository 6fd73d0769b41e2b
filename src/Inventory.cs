/*
 * Runs the player's inventory as a singleton menu: a list of Inventory_Item objects, a grid of UI
 * cells rebuilt from that list, and one holstered item that the Use button applies in the world.
 * Items are added by type name, Type or instance. Removals are queued in deferredRemove and
 * applied by the next Update, which then closes and rebuilds the menu; only RemoveItemNow applies
 * them at once. Update checks that the managers exist, the one-frame wait after closing,
 * fullscreen messages and open menus. It then refreshes the holster icon, decides whether Use
 * reaches the item, and opens or closes the menu with the toggle and escape keys.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Inventory : Menu_Base
{
    // live member references
    public GameObject inventoryObject;
    public GameObject inventoryContainer;
    public Text inventoryName;
    public Text inventoryDescription;
    public Transform inventory_gridItemPref;
    public RectTransform inventory_selectorIndicator;
    public RectTransform inventory_combineSelectorIndicator;

    /// <summary>
    /// NonSerialized keeps invActive out of scene data, so it starts false. Update copies it onto
    /// inventoryObject every frame.
    /// </summary>
    [System.NonSerialized]
    public bool invActive;  // when this is true, the inventory is open
    /// <summary>
    /// HolsteredItem, PendingCombine, deferredRemove and each cell's GridItemData.itemIndex are all
    /// positions in this list, so its order matters.
    /// </summary>
    public List<Inventory_Item> inventory = new List<Inventory_Item>();
	/// <summary>
	/// When false, Update forces the menu closed and skips removals and toggling.
	/// </summary>
	public bool allowed = true;
    /// <summary>
    /// Set in Awake, cleared in OnDestroy only if it still points here, and reclaimed by Update
    /// when null.
    /// </summary>
    static Inventory instance = null;
    public Transform invItemPref;
    /// <summary>
    /// These UI references are filled in at runtime by InvUI_hooking rather than stored in the
    /// scene.
    /// </summary>
    [System.NonSerialized]
    public RectTransform inventoryPanel;
    [System.NonSerialized]
    public ScrollRect inventoryScrollRect;
    [System.NonSerialized]
    public Text invMsg;
    [System.NonSerialized]
    public Image invIconImg;
    [System.NonSerialized]
    public Image invIconBg;
    [System.NonSerialized]
    public Image invIconOverlay;

    /// <summary>
    /// CloseMenu sets this so the next Update returns early and ignores that frame's input.
    /// </summary>
    bool closedMenuWaitFrame;

    public override bool IsMenuOpen()
    {
        // An existing but inactive panel counts as closed even with invActive true. Update
        // activates the panel before handling the toggle key, so on the frame the menu is opened
        // this still returns false.
        if(inventoryObject && !inventoryObject.activeSelf)
        {
            return false;
        }
        return invActive;
    }

    public Inventory_Item GetSelectedItem()
    {
        // A negative index, or one left past the end of the list, yields null rather than
        // throwing.
        if(HolsteredItem < 0)
        {
            return null;
        }
        if(inventory.Count > 0 && HolsteredItem < inventory.Count)
        {
            return inventory[HolsteredItem];
        }
        return null;
    }

    public void ShowMessage(string m)
    {
        // distribute message to MessageMgr (this used to have control over huds and stuff before, but that's no longer needed)
        if(MessageMgr.GetInstance())
        {
            MessageMgr.GetInstance().AddMessage(new MessageMgr.Message(m, MessageMgr.MessageType.System));
        }
    }

    // call autoholster to give the item and select it at the same time
    public void AddItem(string n, bool autoholster = false)
    {
        // Type.GetType must resolve the name, for example the full type name that HasItem(string)
        // compares. If it returns null, CreateInstance throws.
        System.Type t = System.Type.GetType(n);
        Inventory_Item item = (Inventory_Item)System.Activator.CreateInstance(t);
        AddItem(item, autoholster);
    }

    // add using the reflection type object directly
    public void AddItem(System.Type n, bool autoholster = false)
    {
        // The type needs a public parameterless constructor and must derive from Inventory_Item,
        // or the cast fails.
        Inventory_Item item = (Inventory_Item)System.Activator.CreateInstance(n);
        AddItem(item, autoholster);
    }

    // add using existing item object
    public void AddItem(Inventory_Item extItm, bool autoholster = false)
    {
        ShowMessage(LocalizationSys.GetWithKey("ID1116") + extItm.GetName());
        // Duplicates are not checked. With two of a type, HasItem, Holster and the RemoveItem
        // overloads all match the first one.
        inventory.Add(extItm);
        if (autoholster)
        {
            Holster(extItm);
        }

        // report collected item status
        if (JournalMgr.GetInstance())
        {
            // Every add counts as a collected item in the journal stats, including re-adding an
            // item.
            JournalMgr.GetInstance().stats.AddCollectedItem();
        }
    }

    public bool HasItem(string item)
    {
        for (int i = 0; i < inventory.Count; i++)
        {
            // ToString of a Type is its full name, namespace included, so the string must match
            // exactly.
            if (inventory[i].GetType().ToString() == item)
            {
                return true;
            }
        }
        return false;
    }

    public bool HasItem(System.Type item)
    {
        for (int i = 0; i < inventory.Count; i++)
        {
            if (inventory[i].GetType() == item)
            {
                return true;
            }
        }
        return false;
    }

    void Awake()
    {
        // When several instances wake, the last one becomes the singleton.
        instance = this;
    }

    public static Inventory GetInstance()
    {
        return instance;
    }

    protected virtual void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    void Start()
    {
        // The overlay starts hidden, and the grid is built from whatever the list holds, without
        // selecting anything.
        invIconOverlay.gameObject.SetActive(false);
        RefreshUI(false, false);
    }

    /// <summary>
    /// Reuses existing cells by index, creates only the missing ones and destroys the surplus from
    /// the end. For example, three items with five cells keep cells 0 to 2 and remove 4 then 3.
    /// When setSelection is set, the first cell, or the last with selectLast, becomes the
    /// EventSystem selection.
    /// </summary>
    public void RefreshUI(bool setSelection  = false, bool selectLast = false)
    {
        GameObject reselect = null;
        for (int i = 0; i < inventory.Count; i++)
        {
            if (i >= inventoryContainer.transform.childCount)
            {
                Transform cell = Instantiate(inventory_gridItemPref, Vector3.zero, Quaternion.identity);
                cell.SetParent(inventoryContainer.transform);
                // Scale is reset after parenting so the new cell matches the grid rather than its
                // spawn scale.
                cell.localScale = Vector3.one;
            }
            Image cellImage = inventoryContainer.transform.GetChild(i).GetComponent<Image>();
            cellImage.sprite = Resources.Load("InventoryIcons/" + inventory[i].GetIcon(), typeof(Sprite)) as Sprite;

            GridItemData d = cellImage.GetComponent<GridItemData>();
            if(d)
            {
                // The cell learns its list position, which is how grid events map back to an item.
                d.itemIndex = i;
            }

            if(i == (selectLast ? inventory.Count - 1 : 0))
            {
                reselect = cellImage.gameObject;
            }
        }

        for (int i = inventoryContainer.transform.childCount - 1; i >= inventory.Count; i--)
        {
            Destroy(inventoryContainer.transform.GetChild(i).gameObject);
        }

        // navigation rope connection
        SetupInventoryNavigation();

        if (setSelection)
        {
            // After selecting reselect, OnSelect(null) is called on the first cell directly,
            // whichever cell was selected.
            FindObjectOfType<UnityEngine.EventSystems.EventSystem>().SetSelectedGameObject(reselect, null);
            if (inventoryContainer.transform.childCount > 0)
            {
                GridItemData g = inventoryContainer.transform.GetChild(0).GetComponent<GridItemData>();
                if (g)
                {
                    g.OnSelect(null);
                }
            }
        }
    }

    // set up navigation and wrappability (it was a pain in the ass to do this by hand in the editor)
    Selectable GetItemWithCoords(int columns, int x, int y)
    {
        // Maps grid coordinates to a row-major child index. For example, with 4 columns, x 1 and y
        // 2 give index 9. An x outside 0 to columns-1, or an index past the last child, gives
        // null.
        if (x >= columns)
        {
            return null;
        }
        if (x < 0)
        {
            return null;
        }
        int index = y * columns + x;
        if (index < 0)
        {
            return null;
        }
        if (index < inventoryContainer.transform.childCount)
        {
            Transform t = inventoryContainer.transform.GetChild(index);
            if (t)
            {
                return t.GetComponent<Selectable>();
            }
        }
        return null;
    }

    // this required far too much fiddling to get right but it works *knock on wood*
    public void SetupInventoryNavigation()
    {
        
        Debug.Log("inv navi setup");
        if (inventoryContainer)
        {
            GridLayoutGroup g = inventoryContainer.GetComponent<GridLayoutGroup>();
            if (g)
            {
                // A cell's step counts its width plus half the spacing.
                float cellSizeX = g.cellSize.x + g.spacing.x*0.5f;
                RectTransform panel = (RectTransform)inventoryObject.transform;

                // Column count comes from the panel width, one less than what fits. For example, a
                // width of 500 with 100 cells and 20 spacing gives step 110, floor 4, so 3
                // columns.
                int columns = Mathf.FloorToInt(panel.sizeDelta.x / cellSizeX) - 1;
                int count = inventoryContainer.transform.childCount;
                int rows = 0;
                // Afterwards rows is the index of the last row and count is the number of cells in
                // it. For example, 7 cells in 3 columns give rows 2 and count 1, while 6 cells
                // give rows 1 and count 3.
                while (count > columns)
                {
                    count -= columns;
                    ++rows;
                }

                int x = 0;
                int y = 0;
                for (int i = 0; i < inventoryContainer.transform.childCount; i++)
                {
                    Selectable selectable = inventoryContainer.transform.GetChild(i).GetComponent<Selectable>();
                    if (selectable)
                    {
                        Navigation n = new Navigation();
                        n.mode = Navigation.Mode.Explicit;
                        n.selectOnRight = GetItemWithCoords(columns, x + 1, y);
                        n.selectOnLeft = GetItemWithCoords(columns, x - 1, y);
                        n.selectOnUp = GetItemWithCoords(columns, x, y - 1);
                        n.selectOnDown = GetItemWithCoords(columns, x, y + 1);

                        // line wrapping in x axis
                        if (x == 0)
                        {
                            // Left from the first column wraps to the last column of the same row,
                            // or to null if that row is short.
                            n.selectOnLeft = GetItemWithCoords(columns, columns - 1, y);
                        }
                        if (x >= columns - 1)
                        {
                            // Right from the last column wraps to the start of the row.
                            n.selectOnRight = GetItemWithCoords(columns, 0, y);
                        }

                        // set on y+ -> we can still be on the last line accidentally
                        if (n.selectOnDown == null)
                        {
                            n.selectOnDown = GetItemWithCoords(columns, x, 0);

                            if (x == 0)
                            {
                                // In this case, left from column 0 uses count - 1, the width of
                                // the final row, as the column instead of the last grid column.
                                n.selectOnLeft = GetItemWithCoords(columns, count - 1, y);
                            }
                            if (n.selectOnRight == null)
                            {
                                // In a short last row, right from the last filled cell wraps to
                                // the row's start.
                                n.selectOnRight = GetItemWithCoords(columns, 0, y);
                            }
                        }

                        // set on y-
                        if (y == 0)
                        {
                            // Up from the top row goes to the last row when that row reaches this
                            // column, otherwise to the row above it. For example, with 7 cells in
                            // 3 columns, up from x 0 goes to row 2 and from x 1 to row 1.
                            if (x < count)
                            {
                                n.selectOnUp = GetItemWithCoords(columns, x, rows);
                            }
                            else
                            {
                                n.selectOnUp = GetItemWithCoords(columns, x, rows - 1);
                            }
                        }

                        // result
                        selectable.navigation = n;
                    }
                    // Advances in row-major order, matching GetItemWithCoords.
                    ++x;
                    if (x >= columns)
                    {
                        x = 0;
                        ++y;
                    }
                }
            }
        }
    }

    // call to reset the UI and close it going forward
    public override void CloseMenu()
    {
        // Closing also drops a pending combine and makes the next Update skip its input.
        invActive = false;
        PendingCombine = -1;
        closedMenuWaitFrame = true;
        for (int i = inventoryContainer.transform.childCount - 1; i >= 0; i--)
        {
            Image img = inventoryContainer.transform.GetChild(i).GetComponent<Image>();
            if(img && img.sprite)
            {
                // Sprites are cleared before the cells are destroyed so UnloadUnusedAssets finds
                // the icons unreferenced.
                img.sprite = null;
            }
            Destroy(inventoryContainer.transform.GetChild(i).gameObject);
        }
        Resources.UnloadUnusedAssets();

        // The grid is rebuilt without a selection so it is ready for the next opening.
        RefreshUI(false, false);
    }

    // mark item for deferred removal
    int deferredRemove = -1;
    public void RemoveItem(int index)
    {
        // Only one removal can be queued. A second call before the next Update replaces the first,
        // and Update also closes the menu when it applies it.
        deferredRemove = index;
    }

    public void RemoveItem(string n)
    {
        for(int i = 0; i < inventory.Count; i++)
        {
            // Marks only the first match. With no match, any earlier queued index stays.
            if(inventory[i].GetType().ToString() == n)
            {
                deferredRemove = i;
                break;
            }
        }
    }

    public void RemoveItem(System.Type n)
    {
        for (int i = 0; i < inventory.Count; i++)
        {
            if (inventory[i].GetType() == n)
            {
                deferredRemove = i;
                break;
            }
        }
    }

    public void RemoveItem(Inventory_Item n)
    {
        for (int i = 0; i < inventory.Count; i++)
        {
            // Compares references, so an equal but different item object is not found.
            if (inventory[i] == n)
            {
                deferredRemove = i;
                break;
            }
        }
    }

    // instantly remove an item - use with caution, if an item is removed permanently world data might write over it
    public void RemoveItemNow(int index)
    {
        // Replaces any queued removal and applies it at once. Unlike the string overload, it does
        // not refresh the grid. An index past the end makes RemoveAt throw.
        RemoveItem(index);
        if(deferredRemove >= 0)
        {
            int removed = deferredRemove;
            inventory.RemoveAt(deferredRemove);
            deferredRemove = -1;
            if(inventory.Count == 0)
            {
                invActive = false;
            }
            // update holstered item if something before that item was removed
            if (removed < HolsteredItem)
            {
                HolsteredItem--;
            }
        }
    }

    public void RemoveItemNow(string n)
    {
        RemoveItem(n);
        if (deferredRemove >= 0)
        {
            int removed = deferredRemove;
            inventory.RemoveAt(deferredRemove);
            deferredRemove = -1;
            if (inventory.Count == 0)
            {
                invActive = false;
            }
            // update holstered item if something before that item was removed
            if (removed < HolsteredItem)
            {
                HolsteredItem--;
            }
        }
        // The grid is rebuilt here, which the int overload leaves to its caller.
        RefreshUI(false, false);
    }

    // combining items
    int _pendingCombine = -1;
    /// <summary>
    /// -1 means no combine is pending. CloseMenu resets it.
    /// </summary>
    public int PendingCombine
    {
        get {
            return _pendingCombine;
        }
        set {
            _pendingCombine = value;
        }
    }

    // holstered item properties
    bool pendingHolsterUpdate = true;
    /// <summary>
    /// Starts at -1, nothing holstered. The setter marks the icon for reloading in Update.
    /// </summary>
    int _holsteredItem = -1;
    public int HolsteredItem
    {
        get {
            return _holsteredItem;
        }
        set {
            _holsteredItem = value;
            pendingHolsterUpdate = true;
        }
    }

    // get the object
    public Inventory_Item GetHolsteredItemObject()
    {
        if (HolsteredItem < 0)
        {
            return null;
        }
        if (HolsteredItem >= inventory.Count)
        {
            return null;
        }
        return inventory[HolsteredItem];
    }

    void OnEnable()
    {
        // Re-enabling marks the icon for reloading.
        pendingHolsterUpdate = true;
    }

    void OnDisable()
    {
        if (invIconImg && invIconImg.sprite)
        {
            // Releases the holster icon loaded through Resources when the component is disabled.
            Resources.UnloadAsset(invIconImg.sprite);
        }
    }

    // set the holstered item
    public void Holster(Inventory_Item itm)
    {
        // Matches by type, so the first item of that type is holstered, not necessarily the object
        // passed. With no match, HolsteredItem is left unchanged.
        for (int i = 0; i < inventory.Count; i++)
        {
            if (inventory[i].GetType() == itm.GetType())
            {
                HolsteredItem = i;
                break;
            }
        }
    }

    // event interface connections: avoid directly changing stuff because the UI and event system may refresh lots
    public void RepositionSelectionIndicator(Vector3 pos)
    {
        if (inventory_selectorIndicator)
        {
            inventory_selectorIndicator.position = pos;
            inventory_selectorIndicator.gameObject.SetActive(true);
        }
    }

    public void RepositionSelectionIndicator(bool allowed)
    {
        // Here allowed is the parameter, hiding the field of the same name, and only shows or
        // hides the indicator.
        if (inventory_selectorIndicator)
        {
            inventory_selectorIndicator.gameObject.SetActive(allowed);
        }
    }

    // mostly the same as above, but for the combination multiplexer
    public void RepositionCombineSelectionIndicator(bool active)
    {
        if (inventory_combineSelectorIndicator)
        {
            inventory_combineSelectorIndicator.gameObject.SetActive(active);
        }
    }

    // mostly the same as above, but for the combination multiplexer
    public void RepositionCombineSelectionIndicator(Vector3 pos, bool active)
    {
        if (inventory_combineSelectorIndicator)
        {
            inventory_combineSelectorIndicator.gameObject.SetActive(active);
            inventory_combineSelectorIndicator.position = pos;
        }
    }

    // block inventory item spamming
    float holsterUseLocking = 0.0f;
    /// <summary>
    /// A timestamp: Use on the holstered item works only once Time.time passes it.
    /// </summary>
    public float InventoryLocked
    {
        get {
            return holsterUseLocking;
        }
    }

    public void FlashHolsteredItem(Sprite spr = null)
    {
        if(spr == null)
        {
            // Defaults to the current holster icon, which the overlay effect receives through
            // Prime.
            spr = invIconImg.sprite;
        }
        uiInvOverlayEffect overlayEffect = invIconOverlay.GetComponent<uiInvOverlayEffect>();
        if (overlayEffect)
        {
            overlayEffect.Prime(spr);
        }
    }

    void Update()
    {
        if (!InputManager.GetInstance())
        {
            return;
        }
        if (!MenuStacking.GetInstance())
        {
            return;
        }

        // Reclaims the singleton if it was cleared and skips the rest of that frame.
        if (instance == null)
        {
            instance = this;
            return;
        }

        // catch activities on title screen
        if (closedMenuWaitFrame)
        {
            closedMenuWaitFrame = false;
            return;
        }

        // do not accept input in fullscreen (cutscene) mode
        if(MessageMgr.GetInstance().msgHostFullscreen.gameObject.activeSelf)
        {
            return;
        }

        // lock when we opened the inventory recently
        if(MenuStacking.GetInstance().IsMenuOpen())
        {
            // The lock is pushed forward on every frame a menu is open. For example, if a menu
            // closes at 10.0 s, Use works again after 10.1 s.
            holsterUseLocking = Time.time + 0.1f;
        }

        // key input when item is holstered
        if (HolsteredItem >= 0 && HolsteredItem < inventory.Count)
        {
            if (pendingHolsterUpdate)
            {
                // The icon is reloaded from Resources/InventoryIcons while the flag is set.
                invIconImg.sprite = Resources.Load("InventoryIcons/" + inventory[HolsteredItem].GetIcon(), typeof(Sprite)) as Sprite;
                invIconImg.color = Color.white;
            }

            // blocking because ungodly lag
            if (holsterUseLocking < Time.time && !invActive && InputManager.GetInstance().GetButtonDown("Use") && !MenuStacking.GetInstance().IsMenuOpen(this) && !DialogMgr.GetInstance().IsActive && !DialogMgr.GetInstance().IsInterruptiveActiveOrJustSkipped)
            {
                // verify the  UI won't eat the key event
                bool allowAction = true;
                if (MessageMgr.GetInstance().msgHostFullscreen.gameObject.activeSelf)
                {
                    allowAction = false;
                }

                // With a target, the item is withheld for a World_Item, a BumpSpeak or
                // TargetingItem that disallows use, a Ouija_Item, or a use-button TriggerMgr whose
                // trg is this transform. An inspection trigger on the target is the exception: it
                // is marked used and lets the item through.
                GameObject target = TargetingMgr.GetInstance().GetCurrentTarget();
                if (target && allowAction)
                {
                    World_Item world_item = target.GetComponent<World_Item>();
                    if (world_item)
                    {
                        allowAction = false;
                    }

                    BumpSpeak bmp = target.GetComponent<BumpSpeak>();
                    if (bmp != null && bmp.disallowItemUseWhenTargeted)
                    {
                        allowAction = false;
                    }

                    // explicit disallow
                    TargetingItem titm = target.GetComponent<TargetingItem>();
                    if (titm != null && titm.invalidateItemUse)
                    {
                        allowAction = false;
                    }

                    // checks for trigger managers with inspection-like function
                    TriggerMgr trg_mgr = target.GetComponentInParent<TriggerMgr>();
                    if (trg_mgr)
                    {
                        // if the trigger requires a use button press to activate, don't use item
                        if (trg_mgr.requireUseButtonToActivate)
                        {
                            // but use inspection triggers
                            if (trg_mgr.trg == transform)
                            {
                                allowAction = false;
                                if (target.GetComponent<Trigger_Inspect>())
                                {
                                    // this will be used for the animation state machine 
                                    allowAction = true;

                                    // auto used
                                    target.GetComponent<Trigger_Inspect>().used = true;
                                }
                            }
                        }
                    }

                    // even more checks
                    if (target.GetComponent<Ouija_Item>())
                    {
                        allowAction = false;
                    }
                }

                if (allowAction)
                {
                    // This GameObject is passed as owner, and GenericUse looks up Inventory on it
                    // to show messages.
                    inventory[HolsteredItem].Use(gameObject);
                }
            }

            // The icon background shows whenever the holster index is valid.
            invIconBg.gameObject.SetActive(true);
        }
        else
        {
            // fade out nastily
            if (invIconOverlay && !invIconOverlay.gameObject.activeSelf)
            {
                // The background hides only after the overlay effect has turned itself off. The
                // icon is blanked to black.
                invIconBg.gameObject.SetActive(false);
            }
            if (invIconImg)
            {
                invIconImg.sprite = null;
                invIconImg.color = Color.black;
            }
        }

        // inventory toggling
        inventoryObject.SetActive(invActive);
		
		if(!allowed)
		{
			// This frame's panel state is already set, so the panel hides on the next frame.
			invActive = false;
			return;
		}
		
        if (deferredRemove >= 0)
        {
            int removed = deferredRemove;
            inventory.RemoveAt(deferredRemove);
            deferredRemove = -1;
            // if this was the last item, close inv
            if (inventory.Count == 0)
            {
                invActive = false;
            }
            // update holstered item if something before that item was removed
            if (removed < HolsteredItem)
            {
                HolsteredItem--;
            }
            // CloseMenu clears invActive, so any queued removal closes the menu. It also rebuilds
            // the grid and skips the next frame's input.
            CloseMenu();
        }

        // inventory closing conditions
        bool toggled = false;
        // open from both states
        if (!invActive && InputManager.GetInstance().GetButtonDown("Toggle Inventory") && !MenuStacking.GetInstance().IsMenuOpen())
        {
            toggled = true;
            invActive = true;
        }

        if (!toggled && invActive && InputManager.GetInstance().GetEscKeyDown())
        {
            toggled = true;
            invActive = false;
        }

        // The toggle key closes the menu only when it is not reserved by InputManager.
        if (!toggled && invActive && !InputManager.GetInstance().IsReservedButton("Toggle Inventory") && InputManager.GetInstance().GetButtonDown("Toggle Inventory"))
        {
            toggled = true;
            invActive = false;
        }

        // react on toggled
        if (toggled)
        {
            // don't highlight selected item on close
            if (inventory.Count == 0)
            {
                // An empty inventory shows the localized empty text and hides the selector.
                inventoryName.text = string.Empty;
                inventoryDescription.text = LocalizationSys.GetWithKey("ID0676");
                RepositionSelectionIndicator(false);
            }

            if (invActive)
            {
                RepositionCombineSelectionIndicator(false);
                // Opening hides the combine indicator and selects the first cell.
                RefreshUI(true);
            }
            else
            {
                CloseMenu();
            }
        }

        if (invActive)
        {
            if (inventoryContainer.transform.childCount > 0)
            {
                // Keeps a cell selected while the menu is open, so keyboard and gamepad navigation
                // always has a start.
                if (!FindObjectOfType<UnityEngine.EventSystems.EventSystem>().currentSelectedGameObject)
                {
                    FindObjectOfType<UnityEngine.EventSystems.EventSystem>().SetSelectedGameObject(inventoryContainer.transform.GetChild(0).gameObject, null);
                }
            }
        }
    }

    void internal_FlushSelection()
    {
        // Clears whatever the EventSystem has selected.
        FindObjectOfType<UnityEngine.EventSystems.EventSystem>().SetSelectedGameObject(null);
    }
}
