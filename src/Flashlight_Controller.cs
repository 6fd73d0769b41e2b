/*
 * Keeps two flashlight objects, one for night and one for day, in step with the night manager and
 * the player's input. IsDay treats a missing RTT_NightMgr as day, and ToggleLight and IsLightOn
 * act on whichever object matches the current time of day. Each Update moves a lit light across to
 * the other object when day and night change, and switches the light off during an FMV menu. When
 * no menu is open, it handles the "Use Flashlight" button, which needs an
 * inv_item_ChargedFlashlight in the inventory, and turns both objects to face the movement
 * direction.
 */
using UnityEngine;

public class Flashlight_Controller : MonoBehaviour
{
    public GameObject flashlightObj;
    public GameObject flashlightDayObj;

    private bool IsDay()
    {
        if (RTT_NightMgr.GetInstance())
        {
            // Night means the night manager is enabled.
            return !RTT_NightMgr.GetInstance().IsEnabled;
        }
        return true;
    }

    public void ToggleLight()
    {
        // handle night
        if (!IsDay())
        {
            // The toggle reads activeInHierarchy, so a light whose parent is inactive reads as off
            // and is switched on here.
            flashlightObj.SetActive(!flashlightObj.activeInHierarchy);
        }
        else
        {
            flashlightDayObj.SetActive(!flashlightDayObj.activeInHierarchy);
        }
        // The sound plays on every toggle, including the automatic ones from Update.
        if (AudioMgr.GetInstance())
        {
            AudioMgr.GetInstance().PlaySound("flashlight");
        }
    }

    public bool IsLightOn()
    {
        if (!IsDay())
        {
            return flashlightObj.activeInHierarchy;
        }
        else
        {
            return flashlightDayObj.activeInHierarchy;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // only switch as necessary
        if (IsDay() && flashlightObj.activeInHierarchy)
        {
            // Only a lit light is carried across the day/night change, so a light that is off
            // stays off in both objects.
            flashlightObj.SetActive(false);
            flashlightDayObj.SetActive(true);
        }
        if (!IsDay() && flashlightDayObj.activeInHierarchy)
        {
            flashlightDayObj.SetActive(false);
            flashlightObj.SetActive(true);
        }

        // This runs before the menu early-return below, so a lit light goes off as soon as an FMV
        // menu is open, with the toggle sound.
        if (MenuStacking.GetInstance().IsMenuOpen(MenuStacking.MenuMask.FMV))
        {
            if (IsLightOn())
            {
                ToggleLight();
            }
        }

        // don't toggle when there is a menu
        if (MenuStacking.GetInstance().IsMenuOpen())
        {
            return;
        }
        
        if (InputManager.GetInstance() && InputManager.GetInstance().GetButtonDown("Use Flashlight") && !MenuStacking.GetInstance().IsMenuOpen() && Inventory.GetInstance().HasItem(typeof(inv_item_ChargedFlashlight)))
        {
            ToggleLight();
        }
        // If the charged flashlight leaves the inventory while the night light is lit, ToggleLight
        // turns it off.
        if (flashlightObj.activeSelf && !Inventory.GetInstance().HasItem(typeof(inv_item_ChargedFlashlight)))
        {
            ToggleLight();
        }

        // face control (this is really weird)
        if (Movement.GetInstance())
        {
            if (Movement.GetInstance().movVec.magnitude > 0.1f)
            {
                // Atan2(y, x) in degrees gives the rotation about Z. For example, movVec (0, 1)
                // gives 90 degrees. The 0.1 threshold keeps the last facing while the player
                // stands still.
                flashlightObj.transform.rotation = Quaternion.AngleAxis(Mathf.Atan2(Movement.GetInstance().movVec.y, Movement.GetInstance().movVec.x) * Mathf.Rad2Deg, Vector3.forward);
                flashlightDayObj.transform.rotation = Quaternion.AngleAxis(Mathf.Atan2(Movement.GetInstance().movVec.y, Movement.GetInstance().movVec.x) * Mathf.Rad2Deg, Vector3.forward);
            }
        }
    }
}
