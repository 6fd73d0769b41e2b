/*
 * Blinks a Text by flipping its enabled flag every 0.25 seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class uiTextBlinker : MonoBehaviour {
    private Text txt;

    private float lastChange;

    private float duration = 0.25f;

    private void Start() {
        txt = GetComponent<Text>();
        if (txt.enabled) {
            lastChange = Time.time;
        }
    }

    private void Update() {
        // If the text starts disabled, lastChange stays 0, so the first toggle can come
        // immediately.
        if (Time.time > lastChange + duration) {
            lastChange = Time.time;
            txt.enabled = !txt.enabled;
        }
    }
}
