/*
 * Sets this Image to black once at Start, and disables itself if there is no Image.
 */
using UnityEngine;
using UnityEngine.UI;

public class uiFullFrameBlinker : MonoBehaviour {
    Image img;
    public float changeSpeed = 0.2f;
    
    // Use this for initialization
    void Start () {
        img = GetComponent<Image>();
        if (!img) {
            enabled = false;
            return;
        }

        Tick();
	}

    void Tick() {
        img.color = Color.black;
    }
}
