/*
 * Plays a one-shot pop effect. Prime shows a sprite and restarts the timer; Update then grows it
 * from scale 1 to 1.5 while fading it out over 0.5 s, and finally deactivates the object. elapsed
 * is -1 whenever the effect is idle.
 */
using UnityEngine;
using UnityEngine.UI;

public class uiInvOverlayEffect : MonoBehaviour {
    public void Prime(Sprite spr) {
        if (!img) {
            img = GetComponent<Image>();
            rt = (RectTransform)transform;
        }

        img.sprite = spr;
        gameObject.SetActive(true);

        SetScale(1);
        elapsed = 0;
    }

    public bool IsInProgress() {
        // elapsed -1 means idle; Prime sets 0.
        return elapsed >= 0;
    }

    Image img;
    RectTransform rt;
    float elapsed = -1;
    float duration = 0.5f;
    float scaleFactor = 0.5f;

    void SetScale(float s) {
        rt.localScale = new Vector3(s, s, 1);
    }

    void SetAlpha(float a) {
        img.color = new Color(1, 1, 1, a);
    }

    void Update() {
        // At an elapsed time of 0.25, the scale is 1.25 and the alpha is 0.5.
        elapsed += Time.deltaTime;

        SetScale(1 + ((elapsed / duration) * scaleFactor));
        SetAlpha(1 - (elapsed / duration));

        if(elapsed > duration) {
            elapsed = -1;
            gameObject.SetActive(false);
        }
    }
}
