/*
 * Keeps a scene's room layout in step with a tracked transform. Each frame it tests which room
 * triggers on the current floor contain that transform, enables only those, and rebuilds dependent
 * state when the set of occupied rooms changes. The rebuild mirrors active states from this
 * object's children onto the first active floor under another container, then recollects active
 * triggers and footstep materials, regenerates pathfinding nodes and clears power use. Switching
 * floors activates one named child and caches its direct-child triggers, which Update and
 * CheckIfVisible read. A static instance is set in Awake and cleared on destroy.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class StaticRoomBinding : MonoBehaviour
{
    /// <summary>
    /// Its children are floors; RefreshConnections treats only the first one active in the
    /// hierarchy as the target.
    /// </summary>
    public Transform dynamicEnvContainer;
    public IndependentActivatorMgr persistentItemsContainer;
    private static StaticRoomBinding instance;
    private string _curFloor;

    public Transform activateByObject;
    /// <summary>
    /// Filled once by Resources.FindObjectsOfTypeAll, so it also holds triggers on inactive objects
    /// and on every floor.
    /// </summary>
    ActivationTrigger[] roomBoundAr;
    [NonSerialized] public List<ActivationTrigger> activeActivationTriggers = new List<ActivationTrigger>();

    [NonSerialized] public List<FootstepMaterialSys> activeFootstepMats = new List<FootstepMaterialSys>();

    /// <summary>
    /// Makes RefreshTriggerList run its search only once for the lifetime of this component.
    /// </summary>
    bool hasLoaded;

    /// <summary>
    /// Both arrays are indexed by the menu's RetroRoomTransition value and need an entry for every
    /// value it can take.
    /// </summary>
    public float[] roomChange_fadeDuration, roomChange_stallDuration;
    /// <summary>
    /// Time.time until which IsChangeEffectPlaying reports true.
    /// </summary>
    float changeEffectEndTime = 0.0f;

    /// <summary>
    /// Starts empty, so Update and CheckIfVisible test nothing until ChangeFloor or
    /// RefreshActivationTriggers fills it.
    /// </summary>
    private ActivationTrigger[] activeFloorTrigs = new ActivationTrigger[0];
    /// <summary>
    /// Indices into activeFloorTrigs of occupied rooms, from last frame and this frame, kept in
    /// ascending order so Update can compare them position by position.
    /// </summary>
    List<int> oldActiveRooms = new List<int>(), newActiveRooms = new List<int>();

    void Awake()
    {
        instance = this;
    }

    public static StaticRoomBinding GetInstance()
    {
        // Covers callers that run before Awake or after the instance was destroyed.
        if (instance == null)
        {
            instance = GameObject.FindObjectOfType<StaticRoomBinding>();
        }
        return instance;
    }

    protected virtual void OnDestroy()
    {
        // Clears the static reference only if it still points here, so destroying a second copy
        // keeps the live one reachable.
        if (instance == this)
        {
            instance = null;
        }
    }

    public void RefreshConnections()
    {
        if (!dynamicEnvContainer) { return; }

        RefreshTriggerList();

        // Find which floor is active
        GameObject activeFloor = null;
        for (int i = 0; i < dynamicEnvContainer.childCount; i++)
        {
            if (dynamicEnvContainer.GetChild(i).gameObject.activeInHierarchy)
            {
                activeFloor = dynamicEnvContainer.GetChild(i).gameObject;
                break;
            }
        }

        if (activeFloor == null)
        {
            return; // No active floor found. Exit from this method before starting NullReferenceException.
        }
        
        // Turn on active layout
        for (int i = 0; i < activeFloor.transform.childCount; i++)
        {
            // Find with a plain name searches only direct children of this object, so each child
            // of the active floor is paired with a same-named floor-level child here.
            Transform prototypeChild = activeFloor.transform.GetChild(i), clone = transform.Find(prototypeChild.name);
            if (clone)
            {
                // Children with no match keep their current active state, and only one level of
                // grandchildren is mirrored.
                prototypeChild.gameObject.SetActive(clone.gameObject.activeSelf);

                if (prototypeChild.gameObject.activeSelf)
                {
                    for (int j = 0; j < prototypeChild.childCount; j++)
                    {
                        Transform subChild = clone.Find(prototypeChild.GetChild(j).name);
                        if (subChild)
                        {
                            prototypeChild.GetChild(j).gameObject.SetActive(subChild.gameObject.activeSelf);
                        }
                    }
                }
            }

            // This call sits inside the loop, so item states are refreshed once per child of the
            // active floor.
            if (persistentItemsContainer)
            {
                persistentItemsContainer.RefreshItemStates();
            }
        }

        // Grab the activation triggers
        activeActivationTriggers.Clear();
        for (int i = 0; i < roomBoundAr.Length; i++)
        {
            // Only triggers still active in the hierarchy after the mirroring above are kept.
            if (roomBoundAr[i].gameObject.activeInHierarchy)
            {
                activeActivationTriggers.Add(roomBoundAr[i]);
            }
        }

        // Log the visible rooms as a screen view
        if (GoogleAnalyticsMgr.GetInstance().AllowSendingAnalytics() && activeActivationTriggers.Count <= 3)
        {
            string screenName = string.Empty;
            for (int i = 0; i < activeActivationTriggers.Count; i++)
            {
                if (i > 0)
                {
                    screenName += ", ";
                }
                screenName += activeActivationTriggers[i].gameObject.name;
            }
            UniversalAnalytics.LogScreenView(SetupManager.GetInstance().currentSetup + " >> " + screenName);
        }

        // Grab footstepsFX
        activeFootstepMats.Clear();
        // This searches the whole scene, so footstep materials are gathered from all active
        // objects, not just the visible rooms.
        FootstepMaterialSys[] footFX = FindObjectsOfType<FootstepMaterialSys>();
        for (int i = 0; i < footFX.Length; i++)
        {
            activeFootstepMats.Add(footFX[i]);
        }

        // Finally, make sure the player's pathfinding system is rebuilt for the new area
        if (PlayerPathfinder.GetInstance())
        {
            PlayerPathfinder.GetInstance().GenerateNodes();
        }

        // Clear all power systems
        Power_Base[] powBase = FindObjectsOfType<Power_Base>();
        for (int i = 0; i < powBase.Length; i++)
        {
            powBase[i].ClearPowerUse();
        }
    }

    public string CurrentFloor
    {
        get { return _curFloor; }
        private set { _curFloor = value; }
    }

    public void SetCurrentFloor(string cf)
    {
        CurrentFloor = cf;
    }

    /// This is a backup method for forcing the layout to change- Kept here for embedded purposes
    public void ChangeFloor(string name)
    {
        ChangeFloor(name, true, false);
    }

    /// <summary>
    /// Only the child whose name equals name stays active. If none matches, every floor is turned
    /// off and activeFloorTrigs keeps its old contents.
    /// </summary>
    public void ChangeFloor(string name, bool useFade, bool useLerp = false)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            GameObject floor = transform.GetChild(i).gameObject;
            floor.SetActive(floor.name == name ? true : false);
            if (floor.activeSelf == true)
            {
                List<ActivationTrigger> atList = new List<ActivationTrigger>();
                for (int j = 0; j < floor.transform.childCount; j++)
                {
                    ActivationTrigger actTrigger = floor.transform.GetChild(j).GetComponent<ActivationTrigger>();
                    if (actTrigger)
                    {
                        atList.Add(actTrigger);
                    }
                }
                activeFloorTrigs = atList.ToArray();
            }
        }
        // Clearing the previous room set makes the next Update see a change in count whenever any
        // room is occupied, so connections refresh again then.
        oldActiveRooms.Clear();
        RefreshConnections();

        if (!useLerp)
        {
            // Without lerp the camera snaps by resetting its follower instead of easing to the new
            // floor.
            CameraFollowing camFoll = Camera.main.GetComponent<CameraFollowing>();
            if (camFoll)
            {
                camFoll.SetToReset();
            }
        }

        if (useFade && CameraFadeSys.GetInstance())
        {
            // Fades in from the fade colour over half a second.
            CameraFadeSys.GetInstance().Fade(new CameraFadeSys.ParamData()
            {
                duration = 0.5f,
                direction = CameraFadeSys.ParamData.Direction.FromColor
            });
        }

        CurrentFloor = name;
    }

    public void RefreshActivationTriggers()
    {
        // Gathers triggers the same way as ChangeFloor without switching floors. If several floors
        // are active, the last one's triggers win.
        for (int i = 0; i < transform.childCount; i++)
        {
            GameObject floor = transform.GetChild(i).gameObject;
            if (floor.activeSelf == true)
            {
                List<ActivationTrigger> atList = new List<ActivationTrigger>();
                for (int j = 0; j < floor.transform.childCount; j++)
                {
                    ActivationTrigger actTrigger = floor.transform.GetChild(j).GetComponent<ActivationTrigger>();
                    if (actTrigger)
                    {
                        atList.Add(actTrigger);
                    }
                }
                activeFloorTrigs = atList.ToArray();
            }
        }
    }

    public ActivationTrigger[] rooms
    {
        get
        {
            return roomBoundAr;
        }
    }

    void RefreshTriggerList()
    {
        if (!hasLoaded)
        {
            roomBoundAr = Resources.FindObjectsOfTypeAll<ActivationTrigger>();
            hasLoaded = true;
        }
    }
    void Start()
    {
        RefreshTriggerList();
        TeddyFlag.CheckAllActivations();
    }

    /// <summary>
    /// Update checks the rooms of the active floor every frame. It's okay for slim layouts, but not large ones
    /// This does the same check over all rooms, as a single method for delayed use
    /// </summary>
    public void HeavyRoomRefresh()
    {
        // Walks every known trigger on all floors. Triggers whose parent is inactive keep their
        // current state but are still counted if active.
        for (int i = 0; i < roomBoundAr.Length; i++)
        {
            if (roomBoundAr[i].transform.parent.gameObject.activeInHierarchy)
            {
                // Indices added below refer to roomBoundAr rather than activeFloorTrigs, and the
                // list is not cleared here first.
                roomBoundAr[i].gameObject.SetActive(roomBoundAr[i].CheckInside(activateByObject.position));
            }
            if (roomBoundAr[i].gameObject.activeSelf)
            {
                newActiveRooms.Add(i);
            }
        }
    }

    public bool CheckIfVisible(Vector3 pos)
    {
        // Returns true only when pos lies inside a currently enabled trigger of the current floor,
        // so hidden rooms never count.
        for (int i = 0; i < activeFloorTrigs.Length; i++)
        {
            if (activeFloorTrigs[i].gameObject.activeSelf && activeFloorTrigs[i].CheckInside(pos))
            { 
                return true;
            }
        }
        return false;
    }

    public void ChangeRoomCameraEffect()
    {
        if (CameraFadeSys.GetInstance())
        { 
            CameraFadeSys.ParamData dat = new CameraFadeSys.ParamData();
            // For example, a RetroRoomTransition of 1 uses roomChange_fadeDuration[1] for the fade
            // and roomChange_stallDuration[1] for the stall.
            dat.duration = roomChange_fadeDuration[MenuMgr.GetInstance().RetroRoomTransition];
            CameraFadeSys.GetInstance().Fade(dat);
            changeEffectEndTime = Time.time + roomChange_stallDuration[MenuMgr.GetInstance().RetroRoomTransition];
        }
    }

    public bool IsChangeEffectPlaying()
    {
        return Time.time < changeEffectEndTime;
    }

    void Update()
    {
        if (activateByObject)
        {
            newActiveRooms.Clear();
            // A room stays enabled only while the tracked position is inside it, so leaving a room
            // hides it in the same frame.
            for (int i = 0; i < activeFloorTrigs.Length; i++)
            {
                bool isActive = activeFloorTrigs[i].CheckInside(activateByObject.position);
                activeFloorTrigs[i].gameObject.SetActive(isActive);
                if (isActive)
                { 
                    newActiveRooms.Add(i);
                }
            }

            // A count change only refreshes. An equal count with different indices also plays the
            // room-change effect. For example, [0] to [0,2] only refreshes, while [0] to [2]
            // refreshes and fades.
            if (oldActiveRooms.Count != newActiveRooms.Count)
            { 
                RefreshConnections();
            }
            else
            {
                for (int i = 0; i < oldActiveRooms.Count; i++)
                {
                    if (oldActiveRooms[i] != newActiveRooms[i])
                    { 
                        RefreshConnections();
                        ChangeRoomCameraEffect();
                        break;
                    }
                }
            }
            // Copies this frame's set by value, because newActiveRooms is cleared at the start of
            // the next frame.
            oldActiveRooms.Clear();
            for (int i = 0; i < newActiveRooms.Count; i++)
            {
                oldActiveRooms.Add(newActiveRooms[i]);
            }
        }
    }
}
