/*
 * Pulses the Image's alpha along a sine, rounded to 1/chopper steps: with chopper 4, 0.6 becomes
 * round(2.4)/4 = 0.5.
 */
using UnityEngine;
using UnityEngine.UI;

public class uiImageBlinker : MonoBehaviour {
    Image img;
    public float pulseSpeed = 2f;
    public int chopper = 4;

    void Start () {
        img = GetComponent<Image>();
	}
	
	void Update () {
        if (!img) return;
        float a = Mathf.Sin(Time.time * pulseSpeed) * 0.5f + 0.5f;
        a = Mathf.Round(a * chopper) / chopper;
        img.color = new Color(1, 1, 1, a);
    }
}
