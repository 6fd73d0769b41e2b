/*
 * Blinks this sprite while the player's MindControl component reports it is waiting for a
 * destination, and hides it otherwise. The first child stays steadily visible during that wait.
 */
using UnityEngine;

public class hudMindControlTutHelperArrow : MonoBehaviour {
    SpriteRenderer sren;
    GameObject child;
    MindControl mc;
    void SetActive(bool a) {
        if(sren) sren.enabled = a;
        if(child) child.SetActive(a);
    }

    void Start () {
        sren = GetComponent<SpriteRenderer>();
        if(transform.childCount > 0) child = transform.GetChild(0).gameObject;
        mc = Movement.GetInstance().GetComponent<MindControl>();
    }
    
    float duration = 0.1f, timer = 0f;
    bool cState = true;

    void Update () {
        if(!mc) return;

        timer -= Time.deltaTime;
        if(timer < 0f) {
            timer = duration;
            cState = !cState;
        }

        if(mc.IsPendingForDest()) {
            SetActive(true);
            // SetActive(true) has just enabled the sprite, so this overwrites it with the current
            // blink phase.
            if(sren) sren.enabled = cState;
        }
        else {
            SetActive(false);
        }
    }
}
