using UnityEngine;

public class DisableSprRenIfRetroNight : MonoBehaviour
{

    SpriteRenderer sprRen;

    // Use this for initialization
    void Start()
    {
        sprRen = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        // Runs every frame, so the renderer follows the setting at once.
        sprRen.enabled = MenuMgr.GetInstance().RetroNight != 1;
    }
}
