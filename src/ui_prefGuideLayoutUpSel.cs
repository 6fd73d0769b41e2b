using UnityEngine;
using UnityEngine.UI;

public class ui_prefGuideLayoutUpSel : MonoBehaviour {
    // if i press up, this is where it goes
    public Selectable upSelectionTarget;
    /// <summary>
    /// Target when pressing down, the counterpart of upSelectionTarget.
    /// </summary>
    public Selectable downSelectionTarget;
}
