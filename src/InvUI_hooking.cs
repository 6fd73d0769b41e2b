/*
 * On Awake, hands this panel's UI references and its own ScrollRect to the Inventory singleton,
 * which holds them in non-serialized fields. Nothing is handed over if no Inventory instance
 * exists at that moment.
 */
using UnityEngine;
using UnityEngine.UI;

public class InvUI_hooking : MonoBehaviour
{
	// Use this for initialization
	void Awake ()
    {
        Inventory i = Inventory.GetInstance();
        if(i)
        {
            i.inventoryPanel = inventoryPanel;
            i.inventoryScrollRect = GetComponent<ScrollRect>();
            i.invMsg = invMsg;
            i.invIconImg = invIconImg;
            i.invIconBg = invIconBg;
            i.invIconOverlay = invIconOverlay;
        }
	}

    public RectTransform inventoryPanel;
    public Text invMsg;
    public Image invIconImg;
    public Image invIconBg;
    public Image invIconOverlay;
}
