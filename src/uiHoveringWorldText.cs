/*
 * Keeps a screen-space label for this object. Each enable spawns a fresh copy of the prefab,
 * points its tracker at this transform, fills in the text and parents it under uiParent, and each
 * disable destroys it. The text is rebuilt whenever the menu applies input settings.
 */
using UnityEngine;
using UnityEngine.UI;

public class uiHoveringWorldText : MonoBehaviour {
    GameObject ui_hook;
    public GameObject uiHoverTextPref;
    public GameObject uiParent;

    Text txt;
    [LocalizationField]
    public string text = "<Text here>";

    void Start () {
        if(MenuMgr.GetInstance()) {
            MenuMgr.GetInstance().OnApplyInputSettings += RefreshLine;
        }
    }

    void OnDestroy () {
        if(MenuMgr.GetInstance()) MenuMgr.GetInstance().OnApplyInputSettings -= RefreshLine;
    }

    /// <summary>
    /// Key-binding variables are set before GenerateLine so the line uses current values. Without a
    /// uiLocLine, the text field is used as a localization key.
    /// </summary>
    void RefreshLine() {
        if(txt) {
            // Check if we have a uiLocLineVariablesFromKeybinds script attached to us 
            uiLocLine ul = GetComponent<uiLocLine>();
            uiLocLineVariablesFromKeybinds ukl = GetComponent<uiLocLineVariablesFromKeybinds>();

            if (ukl) ukl.SetVars();

            if (ul)
            {
                txt.text = ul.GenerateLine();
            }
            else
            {
                txt.text = LocalizationSys.GetWithKey(text);
            }
        }
    }

    void OnEnable () {
        if (ui_hook) Destroy(ui_hook);
        ui_hook = Instantiate(uiHoverTextPref, Vector3.zero, Quaternion.identity);
        HUDtrackingSys hud = ui_hook.GetComponent<HUDtrackingSys>();
        if(hud) {
            hud.parent = transform;
        }

        txt = ui_hook.GetComponent<Text>();
        RefreshLine();

        ui_hook.transform.SetParent(uiParent.transform);
    }
	
	void OnDisable () {
        if (ui_hook) Destroy(ui_hook);
    }
}
