/*
 * Keeps one current target GameObject for the player and shows a blinking marker and a bracketed
 * name for it on the UI. Start collects candidate objects of several component kinds into one
 * master list. Each Update filters that list by activity, range and route visibility, then picks a
 * target: automatically while the player moves, or by tab and arrow input while the player stands
 * still. SetTarget is the only code that assigns the target; it caches the target's Route and
 * TargetOffsetter and resolves a localized name. The marker is placed by converting the target's
 * world point to viewport coordinates and scaling them by the root canvas size.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

public class TargetingMgr : MonoBehaviour {
    /// <summary>
    /// Found in Start and read in Update to hide the icon while it is levitating.
    /// </summary>
    Telekinesis tk;

    /// <summary>
    /// Static access point; the most recent Awake overwrites it.
    /// </summary>
    private static TargetingMgr instance;

    void Awake() {
        instance = this;
    }

    public static TargetingMgr GetInstance() {
        return instance;
    }

    protected virtual void OnDestroy() {
        // Cleared only if it still points at this component, so destroying an older manager does
        // not wipe a newer one.
        if(instance == this) {
            instance = null;
        }
    }

    // Use this for initialization
    void Start () {
        tk = FindObjectOfType<Telekinesis>();
        _trgIconImg = ui_hook_targetIcon.GetComponent<Image>();
        // The candidate set is built once here, so objects created after Start are never
        // targetable.
        GetTargetableAll();
    }
    /// <summary>
    /// Resources.FindObjectsOfTypeAll also returns inactive objects, which is why the per-frame
    /// filter checks activeInHierarchy. Routes are added first, right after clearing, with no
    /// duplicate check, so each route's array index equals its index in targetableList. The
    /// dictionary depends on that. Every later type skips objects already in the list through a
    /// linear Contains.
    /// </summary>
    private void GetTargetableAll() {
        targetableList.Clear();
        targetableRouteComs.Clear();
        Route[] routes = Resources.FindObjectsOfTypeAll<Route>();
        for(int i = 0; i < routes.Length; i++) {
            targetableList.Add(routes[i].gameObject);
            targetableRouteComs.Add(i, routes[i]);
        }

        World_Item[] world_Items = Resources.FindObjectsOfTypeAll<World_Item>();
        foreach(var item in world_Items) {
            if(!targetableList.Contains(item.gameObject)) {
                targetableList.Add(item.gameObject);
            }
        }


        Combustion_Trg_Base[] allCombustTrgs = Resources.FindObjectsOfTypeAll<Combustion_Trg_Base>();
        foreach(var trg in allCombustTrgs) {
            if(!targetableList.Contains(trg.gameObject)) {
                targetableList.Add(trg.gameObject);
            }
        }
        MindCon_Trg_Base[] allMCTrgs = Resources.FindObjectsOfTypeAll<MindCon_Trg_Base>();
        foreach(var trg in allMCTrgs) {
            if(!targetableList.Contains(trg.gameObject)) {
                targetableList.Add(trg.gameObject);
            }
        }
        Tel_Target_Base[] allTelTrgs = Resources.FindObjectsOfTypeAll<Tel_Target_Base>();
        foreach(var trg in allTelTrgs) {
            if(!targetableList.Contains(trg.gameObject)) {
                targetableList.Add(trg.gameObject);
            }
        }
        Confusion_Trg_Base[] allConfTrgs = Resources.FindObjectsOfTypeAll<Confusion_Trg_Base>();
        foreach(var trg in allConfTrgs) {
            // Confusion triggers flagged nonTargetable never enter the list.
            if(trg.nonTargetable) {
                continue;
            }
            if(!targetableList.Contains(trg.gameObject)) {
                targetableList.Add(trg.gameObject);
            }
        }
        TargetingItem[] targetingItems = Resources.FindObjectsOfTypeAll<TargetingItem>();
        foreach(var item in targetingItems) {
            if(!targetableList.Contains(item.gameObject)) {
                targetableList.Add(item.gameObject);
            }
        }
        TargetableItemObject[] targetableItemObjects = Resources.FindObjectsOfTypeAll<TargetableItemObject>();
        foreach(var item in targetableItemObjects) {
            if(!targetableList.Contains(item.gameObject)) {
                targetableList.Add(item.gameObject);
            }
        }
    }
    private void GetTargetableCurrent(List<GameObject> res) {
        // The list is rebuilt at most every 0.1 s. In between it drops only destroyed objects, so it
        // may still hold objects that are now inactive or out of range.
        res.RemoveAll((GameObject a) => !a);
        // _lastRefresh starts at -1, so the first call always rebuilds the list.
        if(Time.time < _lastRefresh + 0.1f) {
            return;
        }
        _lastRefresh = Time.time;
        res.Clear();
        for(int i = 0; i < targetableList.Count; i++) {
            if(!targetableList[i] || !targetableList[i].activeInHierarchy) {
                continue;
            }
            // Uses the full 3D distance against maxTargetRange, not the smaller automatic range.
            if((this.transform.position - targetableList[i].transform.position).magnitude > maxTargetRange) {
                continue;
            }
            Route route;
            // The index doubles as the dictionary key, which is valid only because routes occupy
            // the first slots of targetableList.
            if(targetableRouteComs.TryGetValue(i, out route)) {
                if(!route.GetVisible()) { continue; }
            }
            res.Add(targetableList[i]);
        }
    }

    string _internalTrgName;
    string _targetName {
        get { return _internalTrgName; }
        // Writing the name immediately updates the UI text. A name "X" shows as "[X]", and an
        // empty name shows as "[]".
        set {
            _internalTrgName = value;
            ui_hook_targetText.text = "["+ _targetName + "]";
        }
    }

    public GameObject GetCurrentTarget() {
        return _target;
    }
    public string GetCurrentTargetName() {
        if(_target) {
            return _targetName;
        }
        // The fallback applies whenever there is no target, whatever the cached name holds.
        return "No target";
    }

    public void SetTarget(GameObject go) {
        // Returning on the same object stops the name from being resolved and the text from being
        // rewritten every frame while the target is unchanged.
        if(_target == go) { return; }
        _target = go;
        _targetName = string.Empty;
        _targetRoute = null;
        _targetOffsetter = null;
        // Name sources are checked in a fixed order, and the first component found wins. If none
        // match, the name stays empty.
        if(_target) {
            _targetRoute = _target.GetComponent<Route>();
            _targetOffsetter = _target.GetComponent<TargetOffsetter>();
            var dialog = _target.GetComponent<DialogOverTime>();
            if(dialog) {
                _targetName = dialog.CharacterName;
                return;
            }
            var itemCom = _target.GetComponent<World_Item>();
            if(itemCom) {
                _targetName = LocalizationSys.GetWithKey(itemCom.itemName, null);
                return;
            }
            var trgItemCom = _target.GetComponent<PowerTarget_Base>();
            if(trgItemCom) {
                _targetName = LocalizationSys.GetWithKey(trgItemCom.targetName, null);
                return;
            }
            var targetingItemCom = _target.GetComponent<TargetingItem>();
            if(targetingItemCom) {
                _targetName = LocalizationSys.GetWithKey(targetingItemCom.targetName, null);
                return;
            }
            var targetableItemCom = _target.GetComponent<TargetableItemObject>();
            if(targetableItemCom) {
                _targetName = LocalizationSys.GetWithKey(targetableItemCom.targetName, null);
                return;
            }
        }
    }
    /// <summary>
    /// Scores each candidate as distance plus the angle, in degrees, between the last movement
    /// direction and the direction to the candidate. The lowest score wins. For example, a
    /// candidate 1 unit straight ahead scores 1+0=1, while one 0.5 units away at 90° scores 90.5,
    /// so the angle dominates. Positions are cast to Vector2, so z is ignored. If no candidate
    /// qualifies, the target is cleared.
    /// </summary>
    private void SetAutomaticallyForwardDistance(List<GameObject> targetable) {
        if(targetable.Count == 0) {
            SetTarget(null);
                return;
        }
        var moveDir = (Vector2)Movement.GetInstance().lastMovementDirection;
        float modifiedDist = float.PositiveInfinity;
        int targetFound = -1;
        for(int i = 0; i < targetable.Count; i++) {
            var deltaDist = (Vector2)(this.transform.position - targetable[i].transform.position);
            // A TargetingItem with a positive overrideMaxTargetDistance replaces the default
            // automatic range for that candidate only.
            float targetRange = maxAutoTargetRange;
            var targetingItemCom = targetable[i].GetComponent<TargetingItem>();
            if(targetingItemCom != null && targetingItemCom.overrideMaxTargetDistance > 0) {
                targetRange = targetingItemCom.overrideMaxTargetDistance;
            }

            // skip items in different zone
            var trg_mgr = targetable[i].GetComponentInParent<TriggerMgr>();
            if(trg_mgr) {
                if(!trg_mgr.ManualCheck()) {
                    continue;
                }
            }
            // skip items in different zone
            var item_ua = targetable[i].GetComponentInParent<ItemUseArea>();
            if(item_ua) {
                if(!item_ua.ManualCheck(Movement.GetInstance().transform.position)) {
                    continue;
                }
            }

            // The range test runs after the zone checks, so candidates outside the player's zone
            // are dropped even when close.
            if(deltaDist.magnitude > targetRange) {
                continue;
            }
            float dist = deltaDist.magnitude;
            // deltaDist points from the target to the player, so its negation points from the
            // player toward the target.
            float angle = Vector3.Angle(moveDir, -deltaDist);
            float modifiedI = dist + angle;
            if(modifiedI < modifiedDist) {
                modifiedDist = modifiedI;
                targetFound = i;
            }
        }
        if(targetFound >= 0) {
            SetTarget(targetable[targetFound]);
        } else {
            SetTarget(null);
        }
    }
    /// <summary>
    /// Picks the nearest candidate by 3D distance. An empty list leaves the current target
    /// unchanged.
    /// </summary>
    private void SetAutomaticallyByDistance(List<GameObject> targetable) {
        if(targetable.Count == 0) {
            return;
        }
        float minDist = float.PositiveInfinity;
        int lowestIdx = 0;
        for(int i = 0; i < targetable.Count; i++) {
            float dist = (this.transform.position - targetable[i].transform.position).magnitude;
            if(dist < minDist) {
                minDist = dist;
                lowestIdx = i;
            }
        }
        SetTarget(targetable[lowestIdx]);
    }
    private void SetManuallyTabbed(List<GameObject> targetable) {
        if(targetable.Count == 0) {
            return;
        }
        // sort targetable by distance
        targetable.Sort((GameObject a, GameObject b) => {
            float aD = (this.transform.position - a.transform.position).magnitude;
            float bD = (this.transform.position - b.transform.position).magnitude;
            if(aD < bD) { return -1; }
            if(aD > bD) { return 1; }
            return 0;
        });

        if(_target == null) {
            SetTarget(targetable[0]);
        } else {
            // Cycles to the next-farther candidate and wraps to the nearest. With distances
            // [1,2,3] and the target at index 2, it wraps to index 0. If the target is not in the
            // list, FindIndex returns -1 and -1+1 selects index 0.
            int foundIdx = targetable.FindIndex((GameObject a) => a == _target);
            if(foundIdx < targetable.Count-1) {
                SetTarget(targetable[foundIdx+1]);
            } else {
                SetTarget(targetable[0]);
            }
        }
    }
    private void SetManuallyArrowkeys(List<GameObject> targetable) {
        if(targetable == null) { return; }
        if(targetable.Count == 0) {
            return;
        }
        // With no current target, pressing any direction simply selects the nearest candidate.
        if(!_target) {
            if(InputManager.GetInstance().GetButtonDown("Target Left")
                || InputManager.GetInstance().GetButtonDown("Target Right")
                || InputManager.GetInstance().GetButtonDown("Target Up")
                || InputManager.GetInstance().GetButtonDown("Target Down")) {
                SetAutomaticallyByDistance(targetable);
            }
            return;
        }
        // Left and Down keep negative offsets and want the one closest to zero, so they start at
        // NegativeInfinity and take the larger value. For example, offsets -3 and -1 give -1.
        // Right and Up do the mirror with PositiveInfinity. Candidates must lie within 45° of the
        // axis, measured from the current target. If several direction buttons go down in one
        // frame, each block runs in turn and starts from the target the previous block chose.
        if(InputManager.GetInstance().GetButtonDown("Target Left")) {
            float minDist = float.NegativeInfinity;
            int targetIdx = -1;
            for(int i = 0; i < targetable.Count; i++) {
                if(!targetable[i]) { continue; }
                if(targetable[i] == _target) { continue; }
                var delta = targetable[i].transform.position - _target.transform.position;
                if(Vector3.Angle(delta, Vector3.left) > 45.0f) { continue; }
                float dist = delta.x;
                if(dist > 0) { continue; }
                if(dist > minDist) {
                    minDist = dist;
                    targetIdx = i;
                }
            }
            if(targetIdx >= 0) {
                SetTarget(targetable[targetIdx]);
            }
        }
        if(InputManager.GetInstance().GetButtonDown("Target Right")) {
            float minDist = float.PositiveInfinity;
            int targetIdx = -1;
            for(int i = 0; i < targetable.Count; i++) {
                if(!targetable[i]) { continue; }
                if(targetable[i] == _target) { continue; }
                var delta = targetable[i].transform.position - _target.transform.position;
                if(Vector3.Angle(delta, Vector3.right) > 45.0f) { continue; }
                float dist = delta.x;
                if(dist < 0) { continue; }
                if(dist < minDist) {
                    minDist = dist;
                    targetIdx = i;
                }
            }
            if(targetIdx >= 0) {
                SetTarget(targetable[targetIdx]);
            }
        }
        if(InputManager.GetInstance().GetButtonDown("Target Up")) {
            float minDist = float.PositiveInfinity;
            int targetIdx = -1;
            for(int i = 0; i < targetable.Count; i++) {
                if(!targetable[i]) { continue; }
                if(targetable[i] == _target) { continue; }
                var delta = targetable[i].transform.position - _target.transform.position;
                if(Vector3.Angle(delta, Vector3.up) > 45.0f) { continue; }
                float dist = delta.y;
                if(dist < 0) { continue; }
                if(dist < minDist) {
                    minDist = dist;
                    targetIdx = i;
                }
            }
            if(targetIdx >= 0) {
                SetTarget(targetable[targetIdx]);
            }
        }
        if(InputManager.GetInstance().GetButtonDown("Target Down")) {
            float minDist = float.NegativeInfinity;
            int targetIdx = -1;
            for(int i = 0; i < targetable.Count; i++) {
                if(!targetable[i]) { continue; }
                if(targetable[i] == _target) { continue; }
                var delta = targetable[i].transform.position - _target.transform.position;
                if(Vector3.Angle(delta, Vector3.down) > 45.0f) { continue; }
                float dist = delta.y;
                if(dist > 0) { continue; }
                if(dist > minDist) {
                    minDist = dist;
                    targetIdx = i;
                }
            }
            if(targetIdx >= 0) {
                SetTarget(targetable[targetIdx]);
            }
        }
    }

    /// <summary>
    /// True when the player was standing still during the last Update.
    /// </summary>
    public bool targetingIsManual { get { return _targetingIsManual; } }


    /// <summary>
    /// Automatic selection uses this tighter radius. Candidates up to maxTargetRange can still be
    /// chosen with tab or arrow input.
    /// </summary>
    public float maxAutoTargetRange = 1.5f;
    public float maxTargetRange = 5;

    private float _lastRefresh = -1.0f;

    private GameObject _target;

    List<GameObject> targetableList = new List<GameObject>();
    /// <summary>
    /// Keys are indices into targetableList, and only Route entries have keys.
    /// </summary>
    Dictionary<int, Route> targetableRouteComs = new Dictionary<int, Route>();
    /// <summary>
    /// Filtered candidate list, reused every frame; it is rebuilt at most every 0.1 s.
    /// </summary>
    List<GameObject> targetable = new List<GameObject>();
    public RectTransform ui_hook_targetIcon;
    private Image _trgIconImg;
    public Text ui_hook_targetText;
    private Route _targetRoute;
    private TargetOffsetter _targetOffsetter;
    private bool _targetingIsManual;
    private AnimationSequencerSys _registeredAniSeqSys;
    private RectTransform rootCanvasRect;

    public void RegisterAniSeqSys(AnimationSequencerSys anisys) {
        _registeredAniSeqSys = anisys;
    }

    void Update () {
        // A target that became inactive or whose route became hidden is dropped before candidates
        // are refreshed, so the selection below starts from a valid state.
        if(_target) {
            if(!_target.activeInHierarchy) {
                SetTarget(null);
            } else if(_targetRoute) {
                if(!_targetRoute.GetVisible()) {
                    SetTarget(null);
                }
            }
        }
        GetTargetableCurrent(targetable);

        if(Movement.GetInstance() && InputManager.GetInstance()) {
            // Any movement switches to automatic selection every frame, which overrides manual
            // picks as soon as the player moves again.
            if(Movement.GetInstance().Speed > 0.0f) {
                _targetingIsManual = false;
                SetAutomaticallyForwardDistance(targetable);
            } else {
                _targetingIsManual = true;
                if(InputManager.GetInstance().GetButtonDown("Targeting")) {
                    SetManuallyTabbed(targetable);
                } else {
                    SetManuallyArrowkeys(targetable);
                }
            }
        }

        // Both UI elements are hidden while any menu is open or a registered animation sequence is
        // playing.
        bool doIHideEverything = MenuStacking.GetInstance().IsMenuOpen(null);
        if(_registeredAniSeqSys) {
            doIHideEverything |= _registeredAniSeqSys.IsPlaying;
        }

        ui_hook_targetText.gameObject.SetActive(_target && !doIHideEverything);
        ui_hook_targetIcon.gameObject.SetActive(_target && !tk.isLevitating && !doIHideEverything);
        if(ui_hook_targetIcon.gameObject.activeSelf && _trgIconImg) {
            // cos(10t) changes sign every π/10 ≈ 0.31 s, so the icon alternates between white and
            // grey about every 0.31 s.
            _trgIconImg.color = (Mathf.Cos(Time.time * 10.0f)>0) ? new Color(1.0f, 1.0f, 1.0f) : new Color(0.75f, 0.75f, 0.75f);
        }
        if(_target) {
            Vector3 natPoint = _target.transform.position;
            if(_targetRoute != null) {
                // Route targets have their marker raised by 0.35 world units.
                natPoint += Vector3.up * 0.35f;
            }
            if(_targetOffsetter != null) {
                natPoint += _targetOffsetter.GetCurrentOffset();
            }
            // Viewport coordinates run from 0 to 1 and are scaled to canvas units from the
            // lower-left corner. For example, (0.5, 0.5) on a 1920×1080 canvas gives (960, 540).
            Vector3 point = Camera.main.WorldToViewportPoint(natPoint);
            // The first Canvas found is cached on first use. If none exists, Update returns and
            // the icon keeps its last position.
            if(!rootCanvasRect) {
                var foundCanvasn = FindObjectOfType<Canvas>();
                if(foundCanvasn) {
                    rootCanvasRect = (RectTransform)foundCanvasn.transform;
                }
            }
            if(!rootCanvasRect) { return; }
            point.x *= rootCanvasRect.rect.width;
            point.y *= rootCanvasRect.rect.height;
            ui_hook_targetIcon.anchoredPosition = point;
        }
    }
}
