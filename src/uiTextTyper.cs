using UnityEngine;
using UnityEngine.UI;
public class uiTextTyper : MonoBehaviour {
    // display text when this is optained
    private Text textObj;
    private string stringToType;

    // delay
    public float letterDuration = 0.2f;
    private float timeToNext;
    public float initialDelay = 2f;
	
	void Start () {
        // obtain text component that should be on the game object
	    textObj = GetComponent<Text>();
        if (!textObj) {
            this.enabled = false;
            return;
        }
        // obtain text TYPE
        this.stringToType = textObj.text;
        // clear text
        textObj.text = string.Empty;
        timeToNext = Time.time + initialDelay;
	}
	
	void Update () {
        // compare the time and length of text
        if (Time.time >= timeToNext && textObj.text.Length < stringToType.Length) {
            // type the next letter of text
            textObj.text += stringToType[textObj.text.Length];
            // calculate time for next letter to type
            timeToNext = Time.time + letterDuration;
        }
	}
}
