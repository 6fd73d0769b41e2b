/*
 * Shows and hides a floor map and keeps a static reference to the live instance. When the map
 * opens, it picks the floor from the first active child of StaticRoomBinding. Only that floor's
 * object is activated, and its MapHighlightingSys is refreshed. Each frame, Update toggles the map
 * on the Map and Esc buttons, closes it on Use, and steps between browsable floors with Move Up
 * and Move Down. Opening while the fullscreen message host allows override marks that host's
 * message as terminated.
 */
using UnityEngine;

public class MapMgr : Menu_Base
{
    private static MapMgr instance;

	private float openTime = 0f;

    private void Awake()
    {
        instance = this;
    }

    public static MapMgr GetInstance()
    {
        return instance;
    }

    protected virtual void OnDestroy()
    {
        // Clear the static reference only if it still points here, so destroying an older object
        // cannot wipe a newer instance.
        if (instance == this)
        {
            instance = null;
        }
    }

    public override void CloseMenu()
    {
        isOpen = false;
        mapContainer.SetActive(false);
    }

    public override bool IsMenuOpen()
    {
        return isOpen;
    }

    public Color playerColor = new Color(0.5f, 0.5f, 1.0f, 0.3f);
    public Color targetColor = new Color(1.0f, 0.5f, 0.5f, 0.3f);

	public GameObject mapContainer;

	public GameObject[] floors;
	/// <summary>
	/// Same-index partner of floors: entry i names floors[i]. OpenFloor(int) reads it at every
	/// index of floors, so it must be at least as long as floors.
	/// </summary>
	public string[] floorStringToIndexMap;

	public ActivationTrigger lobbyActivation;

    void Start()
    {
        mapContainer.SetActive(false);
    }

    public void OpenMap()
    {
        isOpen = true;

		mapContainer.SetActive(true);
		// Update ignores Use for 0.5 seconds after this, so the press that opened the map does not
		// close it again.
		openTime = Time.time;
		OpenFromCurrent();

        if (FSHost && FSHost.allowOverride && FSHost.msgObject != null)
            FSHost.msgObject.Terminated = true;
    }

    private bool isOpen { get; set; }

    string _visFloor;

    public string VisibleFloor
    {
        get { return _visFloor; }
        private set { _visFloor = value; }
    }

    public GameObject[] navigationObjList;
    public GameObject[] altNavObjList;

    public string[] floorsForBrowsing;
    public string[] floorsThatLockNavigation;

    public void SetNaviHintVisibility(bool vis)
    {
        for (int i = 0; i < navigationObjList.Length; ++i)
        {
            if (navigationObjList[i])
                navigationObjList[i].SetActive(vis);
        }

        for (int i = 0; i < altNavObjList.Length; ++i)
        {
            if (altNavObjList[i])
                altNavObjList[i].SetActive(!vis);
        }
    }

    public void OpenFromCurrent()
    {
            // The first active child decides the floor and the loop stops there. If no child is
            // active, nothing is opened and the previous floor objects keep their state.
            for (int i = 0; i < StaticRoomBinding.GetInstance().transform.childCount; ++i)
            {
                if (StaticRoomBinding.GetInstance().transform.GetChild(i).gameObject.activeSelf)
                {
                    string name = StaticRoomBinding.GetInstance().transform.GetChild(i).gameObject.name;
					// Do not open Floor 2 if we're in the lobby.
					// We need this as a workaround as the Floor
					// 2 object may remain enabled when we've gone
					// to the lobby.
					if (name == "Floor2"
						&& lobbyActivation.CheckInside(Movement.GetInstance().transform.position))
					{
						OpenFloor("Floor1");
					}
					else
					{
                    	OpenFloor(name);
					}
                    break;
                }
            }
    }

    public void OpenFloor(string name)
    {
        // An unknown name matches no entry and changes nothing, not even the navigation hints.
        for (int i = 0; i < floorStringToIndexMap.Length; ++i)
        {
            if (floorStringToIndexMap[i] == name)
            {
                OpenFloor(i);
                return;
            }
        }
    }

    public void OpenFloor(int f)
    {
        for (int i = 0; i < floors.Length; ++i)
        {
            if (floors[i])
            {
                // Only index f stays active. If f is out of range, every assigned floor is hidden
                // and VisibleFloor keeps its old value.
                floors[i].SetActive(i == f);

                if (i == f)
                {
                    VisibleFloor = floorStringToIndexMap[i];

                    MapHighlightingSys sys = floors[i].GetComponent<MapHighlightingSys>();
                    if (sys)
                        sys.Refresh();
                }
            }
            else if (i == f)
                Debug.LogWarning("Map for index " + i + " is not assigned.");
        }

        // Navigation hints show when floor browsing is allowed, and the alternate objects show
        // otherwise.
        SetNaviHintVisibility(CanNavigate());
    }

    DisableByMsgTerminate _fsHost;

    DisableByMsgTerminate FSHost
    {
        get
        {
            // The host is looked up lazily and looked up again for as long as the cached value is
            // null.
            if (!_fsHost)
                _fsHost = MessageMgr.GetInstance().msgHostFullscreen.GetComponent<DisableByMsgTerminate>();

            return _fsHost;
        }
    }

    private bool CanNavigate()
    {
        for (int i = 0; i < floorsThatLockNavigation.Length; ++i)
        {
            if (VisibleFloor == floorsThatLockNavigation[i])
                return false;
        }

        return true;
    }

    void Update()
    {
        // While the journal is disallowed, or the fullscreen host is active without override, no
        // map input is handled at all.
        if (JournalMgr.GetInstance() && !JournalMgr.GetInstance().allowed)
            return;

        if (FSHost && !FSHost.allowOverride && FSHost.gameObject.activeSelf)
            return;

        if (isOpen)
        {
            // exception: when opening the map via 'use', don't close the map menu in the same frame
            if (InputManager.GetInstance().GetButtonDown("Use") && Time.time > openTime + 0.5f)
                CloseMenu();

            // Ascending scan: once the visible floor is found at index k, later indices are tried
            // in order, and the first one listed in floorsForBrowsing opens. With floors F1, F2,
            // F3, F1 visible and browsing F1 and F3, F2 is skipped and F3 opens. If none
            // qualifies, nothing changes.
            if (InputManager.GetInstance().GetButtonDown("Move Up") && CanNavigate())
            {
                int changeTo = -1;

                for (int i = 0; i < floors.Length; ++i)
                {
                    if (changeTo >= 0)
                    {
                        bool can = false;
                        for (int j = 0; j < floorsForBrowsing.Length; ++j)
                        {
                            if (floorsForBrowsing[j] == floorStringToIndexMap[i])
                            {
                                can = true;
                                break;
                            }
                        }

                        if (!can)
                            continue;

                        OpenFloor(floorStringToIndexMap[i]);
                        break;
                    }

                    if (floorStringToIndexMap[i] == VisibleFloor)
                        changeTo = i;
                }
            }
            
            // Mirror of Move Up, scanning downward. It runs after Move Up in the same frame, so it
            // sees any floor Move Up just opened.
            if (InputManager.GetInstance().GetButtonDown("Move Down") && CanNavigate())
            {
                int changeTo = -1;

                for (int i = floors.Length - 1; i >= 0; --i)
                {
                    if (changeTo >= 0)
                    {
                        bool can = false;
                        for (int j = 0; j < floorsForBrowsing.Length; ++j)
                        {
                            if (floorsForBrowsing[j] == floorStringToIndexMap[i])
                            {
                                can = true;
                                break;
                            }
                        }

                        if (!can)
                            continue;

                        OpenFloor(floorStringToIndexMap[i]);
                        break;
                    }

                    if (floorStringToIndexMap[i] == VisibleFloor)
                        changeTo = i;
                }
            }
        }

        // At most one open or close per frame, so the Map press that opens the map is not read
        // again below as a close.
        bool changed = false;

        if (!isOpen && InputManager.GetInstance() && InputManager.GetInstance().GetButtonDown("Map") && !MenuStacking.GetInstance().IsMenuOpen(null))
        {
            changed = true;
            isOpen = true;

            if (FSHost && FSHost.allowOverride && FSHost.msgObject != null)
                FSHost.msgObject.Terminated = true;
        }

        if (!changed && isOpen && InputManager.GetInstance().GetEscKeyDown(true))
        {
            changed = true;
            isOpen = false;
        }

        // If we're open and press 'Map' (and the map isn't bound to Esc), we close.
        if (!changed && isOpen && !InputManager.GetInstance().IsReservedButton("Map", -1) && InputManager.GetInstance().GetButtonDown("Map"))
        {
            changed = true;
            isOpen = false;
        }

        // Opening here re-reads the current room and resets openTime, matching OpenMap. Closing
        // only hides the container.
        if (changed)
        {
            if (isOpen)
            {
                OpenFromCurrent();
				openTime = Time.time;
            }

            mapContainer.SetActive(isOpen);
        }
    }
}
