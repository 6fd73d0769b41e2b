using UnityEngine;
using UnityEngine.UI;

// this script finds a keybind in the inputmanager and shows the string value of it.
public class uiShowKeybind : MonoBehaviour {
    public string keybind = string.Empty;

    private Text txtCom;

    private string oldCode;

    // timer and interval for polling
    private float timeBetweenUpdates = 1f;
    /// <summary>
    /// This starts at zero, so the first Update polls at once and the label is filled without
    /// waiting a second.
    /// </summary>
    private float timer;

    // get the code from the inputmanager
    private void GetKeybind() {
        if (!InputManager.GetInstance()) {
            return;
        }
        CustomButton button = InputManager.GetInstance().GetButtonObject(keybind);
        string code = InputManager.GetButtonNameFromObject(button, InputManager.GetInstance().ActiveInputColumn);
        // The label is only rewritten when the binding's name changes, not on every poll.
        if (oldCode == code) {
            return;
        }
        oldCode = code;
        if (button != null) {
            if (!txtCom) {
                txtCom = GetComponent<Text>();
            }
            txtCom.text = code;
        }
    }

    private void Update() {
        // check timer and do this check every x seconds
        timer -= Time.deltaTime;
        if (timer < 0) {
            GetKeybind();
            // restart counter
            timer = timeBetweenUpdates;
        }
    }
}
