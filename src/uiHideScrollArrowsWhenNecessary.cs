/*
 * Shows the up arrow unless the view is at the top and the down arrow unless it is at the bottom,
 * with a 0.01 margin at each end.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class uiHideScrollArrowsWhenNecessary : MonoBehaviour {
    public ScrollRect scrollableContent;
    public Image upArrow, downArrow;

    private EventSystem evSys;

    void Start () {
        evSys = Object.FindObjectOfType<EventSystem>();
    }
	
	void Update () {
        upArrow.enabled = scrollableContent.normalizedPosition.y < 0.99;
        downArrow.enabled = scrollableContent.normalizedPosition.y > 0.01;

        // Make sure we don't keep a hidden arrow selected
        if (!upArrow.enabled && evSys.currentSelectedGameObject == upArrow.gameObject)
        {
            evSys.SetSelectedGameObject(downArrow.gameObject);
        }
        else if(!downArrow.enabled && evSys.currentSelectedGameObject == downArrow.gameObject)
        {
            evSys.SetSelectedGameObject(upArrow.gameObject);
        }
    }
}
