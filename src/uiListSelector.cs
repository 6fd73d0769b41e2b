/*
 * A left/right option picker whose label cycles through selectionLabels with wrap-around. It is
 * driven by the two buttons or by horizontal input while the label has focus, and onSelect fires
 * on each change. Start or InitList must run first, because they fill labelTxt, evSys and inpSys,
 * which Update and the selection methods use.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class uiListSelector : MonoBehaviour {
    public Button left, right;
    public Selectable label;

    EventSystem evSys;
    StandaloneInputModule inpSys;

    public delegate void SelectionDel();
    public event SelectionDel onSelect;
    void OnDestroy() {
        onSelect = null;
    }

    public string[] selectionLabels;
    public int selectionIndex;

    Text labelTxt;

    /// <summary>
    /// With three labels at index 0, stepping left gives -1, which wraps to 2. onSelect runs before
    /// the label text changes.
    /// </summary>
    void Internal_SelLeft() {
        selectionIndex--;
        if (selectionIndex < 0) selectionIndex = selectionLabels.Length - 1;

        if (onSelect != null) onSelect();
        labelTxt.text = selectionLabels[selectionIndex];
    }

    void Internal_SelRight() {
        selectionIndex++;
        if (selectionIndex >= selectionLabels.Length) selectionIndex = 0;

        if (onSelect != null) onSelect();
        labelTxt.text = selectionLabels[selectionIndex];
    }

    /// <summary>
    /// Moves focus to the label first, so later horizontal input is handled in Update.
    /// </summary>
    public void SelectLeft() {
        evSys.SetSelectedGameObject(label.gameObject);
        Internal_SelLeft();
    }

    public void SelectRight() {
        evSys.SetSelectedGameObject(label.gameObject);
        Internal_SelRight();
    }

    /// <summary>
    /// ind is used unchecked, so it must be a valid index. With rundel false, the label updates
    /// without firing onSelect.
    /// </summary>
    public void SetSelectionIndex(int ind, bool rundel = true) {
        selectionIndex = ind;
        if (onSelect != null && rundel) onSelect();
        labelTxt.text = selectionLabels[selectionIndex];
    }

    public void InitList(string[] list, int ind) {
        selectionLabels = list;
        selectionIndex = ind;

        // Only the upper bound is clamped here, so ind must not be negative and list must not be
        // empty.
        if (selectionIndex > selectionLabels.Length - 1) selectionIndex = selectionLabels.Length - 1;
        if (!labelTxt) labelTxt = label.GetComponent<Text>();
        labelTxt.text = selectionLabels[selectionIndex];

        evSys = Object.FindObjectOfType<EventSystem>();
        if (evSys) inpSys = evSys.GetComponent<StandaloneInputModule>();
    }

    void Start () {
        if(!left || !right || !label) {
            enabled = false;
            return;
        }

        // An empty list gets one placeholder label, and the index is clamped into range.
        if(selectionLabels.Length == 0) selectionLabels = new string[] { "No selectables" };
        if (selectionIndex < 0) selectionIndex = 0;
        if (selectionIndex > selectionLabels.Length - 1) selectionIndex = selectionLabels.Length - 1;

        labelTxt = label.GetComponent<Text>();
        labelTxt.text = selectionLabels[selectionIndex];

        evSys = Object.FindObjectOfType<EventSystem>();
        if (evSys) inpSys = evSys.GetComponent<StandaloneInputModule>();
    }

    bool axisLock = false;

    /// <summary>
    /// Update uses evSys and inpSys, which Start and InitList set.
    /// </summary>
    void Update () {
        if(evSys.currentSelectedGameObject == label.gameObject && evSys.sendNavigationEvents) {
            float ax = Input.GetAxisRaw(inpSys.horizontalAxis);
            // Mapped move buttons add to the raw axis unless they are reserved. With an axis of
            // 0.3 and Move Right held, ax is 1.3 and the selection steps right.
            if (InputManager.GetInstance().GetButton("Move Left") && !InputManager.GetInstance().IsReservedButton("Move Left")) ax -= 1;
            if (InputManager.GetInstance().GetButton("Move Right") && !InputManager.GetInstance().IsReservedButton("Move Right")) ax += 1;

            // Any vertical input cancels the step, so diagonal navigation leaves the selection
            // unchanged.
            if (Mathf.Abs(Input.GetAxisRaw(inpSys.verticalAxis)) > 0.1f) ax = 0;
            if (InputManager.GetInstance().GetButton("Move Up") && !InputManager.GetInstance().IsReservedButton("Move Up") ||
                InputManager.GetInstance().GetButton("Move Down") && !InputManager.GetInstance().IsReservedButton("Move Down")) ax = 0;

            // axisLock allows one step per push. It stays set while |ax| > 0.1, so input must
            // return to rest before the next step.
            if (!axisLock)
            {
                if (ax < -0.1f)
                {
                    Internal_SelLeft();
                }

                if (ax > 0.1f)
                {
                    Internal_SelRight();
                }
            }

            float absax = ax;
            if (absax < 0) absax = -absax;
            if(absax > 0.1f) {
                axisLock = true;
            }
            else {
                axisLock = false;
            }
        }			
	}
}
