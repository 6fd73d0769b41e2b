/*
 * Plays the head animation only while combustion is available, allowed and affordable; otherwise
 * it stops the animator and shows the still sprite. The Combustion component is looked up once, at
 * Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class uiEnableHeadAnimatorIfCombustionAvailable : MonoBehaviour {
    public Sprite unanimatedSprite;
    uiSpriteAnimator anim;
    Image img;
    Combustion comb;

    void Start () {
        img = GetComponent<Image>();
        anim = GetComponent<uiSpriteAnimator>();
        if(Movement.GetInstance() != null) comb = Movement.GetInstance().GetComponent<Combustion>();
    }
	
    void Update() {
        if (!anim || !img || !comb) return;

        bool avail = comb.CombustionAvailable;
        if (!comb.allowed || !comb.HasEnoughMana()) avail = false;

        anim.enabled = avail;
        if(!avail) img.sprite = unanimatedSprite;
	}
}
