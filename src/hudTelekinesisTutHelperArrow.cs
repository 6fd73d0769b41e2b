/*
 * Blinks the sprite every 0.1 seconds while the assigned levitation target has a master, and hides
 * it otherwise. trg must be assigned.
 */
using UnityEngine;

public class hudTelekinesisTutHelperArrow : MonoBehaviour
{
    public Tel_Target_Levitate trg;
    SpriteRenderer ren;

    void Start()
    {
        ren = GetComponent<SpriteRenderer>();
    }

    float duration = 0.1f, timer = 0f;
    bool cState = true;

    void Update()
    {
        timer -= Time.deltaTime;
        if (timer < 0f)
        {
            timer = duration;
            cState = !cState;
        }

        if (trg.HasMaster) ren.enabled = cState;
        else ren.enabled = false;
    }
}
