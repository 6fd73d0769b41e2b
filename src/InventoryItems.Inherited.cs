/*
 * Defines inventory item kinds, each a subclass of Inventory_Item. Each kind supplies a display
 * name and description looked up through LocalizationSys.GetWithKey, an icon file name, and a Use
 * reaction for the owner GameObject. Most Use methods call the inherited GenericUse. Laundry items
 * also remove themselves when that call succeeds, and the loaded gun adds a shot check. A few
 * items instead show a message or ping a music box target. Items that can be merged override
 * CombineWith, which tests the other item's exact runtime type and returns a new result item or
 * null. Socks and panties share their Use and description through two laundry base classes.
 */
using UnityEngine;


/// <summary>
/// Inventory item definitions.
/// </summary>

public class inv_item_Label3 : Inventory_Item {
    public inv_item_Label3(){
    }
    
    
    public override string GetName() {
        // GetWithKey returns the stored text with any [INPUT=...] tags resolved when an
        // InputManager exists, and with the ellipsis character replaced by three dots. An unknown
        // key comes back as "No localization for: " plus the key, so a missing entry shows as text
        // instead of throwing.
        return LocalizationSys.GetWithKey("ID1140");
    }
    
    
    public override string GetIcon() {
        // Returned as a bare file name with no folder part.
        return "label_3.ico";
    }
    
    
    public override string GetDescription() {
        return LocalizationSys.GetWithKey("ID2423");
    }
    
    
    public override void Use(GameObject ownerObj) {
        // The bool that GenericUse returns is ignored here, so using this item does nothing beyond
        // GenericUse itself.
        GenericUse(ownerObj);
    }
}


/// <summary>
/// Base for dark laundry: the blue and red panties and the blue and green socks inherit its
/// description and Use, and override only name and icon.
/// </summary>
public class inv_item_Laundry_Dark : Inventory_Item 
{
	public inv_item_Laundry_Dark()
	{
	}

	public override string GetName()
	{
		return LocalizationSys.GetWithKey("ID1141");
	}

	public override string GetIcon()
    {
        // An empty icon name; every laundry subclass in this file overrides GetIcon with its own
        // file.
        return string.Empty;
	}
	
	
	public override string GetDescription()
	{
		return LocalizationSys.GetWithKey("ID2429");
	}
	
	
	public override void Use(GameObject ownerObj)
	{
		// Removal and the success sound happen only when GenericUse reports true, so a failed use
		// leaves the item in the inventory and plays nothing.
		if(GenericUse(ownerObj))
        {
            // ownerObj must carry an Inventory component. RemoveItem gets this instance, which for
            // a subclass such as a sock is the sock object itself.
            ownerObj.GetComponent<Inventory>().RemoveItem(this);
            AudioMgr.GetInstance().PlaySound("item_use_correct");
        }
    }
}


/// <summary>
/// Base for white laundry, extended by the white panty and white sock. Its Use works like the dark
/// one; only its name and description keys differ.
/// </summary>
public class inv_item_Laundry_White : Inventory_Item
{
    public inv_item_Laundry_White()
    {
    }


    public override string GetName()
    {
        return LocalizationSys.GetWithKey("ID1142");
    }


    public override string GetIcon()
    {
        return string.Empty;
    }


    public override string GetDescription()
    {
        return LocalizationSys.GetWithKey("ID2430");
    }


    public override void Use(GameObject ownerObj)
    {
        // Same consume-on-success rule as inv_item_Laundry_Dark.Use.
        if (GenericUse(ownerObj))
        {
            ownerObj.GetComponent<Inventory>().RemoveItem(this);
            AudioMgr.GetInstance().PlaySound("item_use_correct");
        }
    }
}


public class inv_item_Lightbulb : Inventory_Item {
    public inv_item_Lightbulb(){
    }
    
    
    public override string GetName() {
        return LocalizationSys.GetWithKey("ID1143");
    }
    
    
    public override string GetIcon() {
        return "bulb.ico";
    }
    
    
    public override string GetDescription() {
        return LocalizationSys.GetWithKey("ID0693");
    }
    
    
    public override void Use(GameObject ownerObj) {
        // Uses the three-argument GenericUse overload with an empty string and a localized text.
        // Rock and both water bottles follow the same pattern with their own keys.
        GenericUse(ownerObj, string.Empty, LocalizationSys.GetWithKey("ID2410"));
    }
}


/// <summary>
/// Loaded revolver: after GenericUse, Use may fire at the current target when targeting is manual.
/// </summary>
public class inv_item_LoadedGun : Inventory_Item {
    public inv_item_LoadedGun(){
    }
    
    
    public override string GetName() {
        return LocalizationSys.GetWithKey("ID1144");
    }
    
    
    public override string GetIcon() {
        return "revolver_loaded.ico";
    }
    
    
    public override string GetDescription() {
        return LocalizationSys.GetWithKey("ID0715");
    }
    
    
    public override void Use(GameObject ownerObj) {
        // Called first and its result is not checked, so the shot logic below runs whether or not
        // GenericUse succeeded.
        GenericUse(ownerObj);
        // Automagic target shooting.
        if(TargetingMgr.GetInstance().targetingIsManual) {
            // Only reached under manual targeting. With no current target, nothing below happens,
            // including the sound and the game-over flag.
            GameObject currTarget = TargetingMgr.GetInstance().GetCurrentTarget();
            if(currTarget) {
                // The target must carry a Route component; a target without one is skipped
                // entirely.
                Route routeScript = currTarget.GetComponent<Route>();
                if(routeScript) {
                    // ownerObj must carry a Collider2D, since its enabled flag is read right away.
                    Collider2D playerCol = ownerObj.GetComponent<Collider2D>();
                    // The prior state is saved so the collider can be put back as it was, not
                    // forced to enabled.
                    bool playerColWasEnabled = playerCol.enabled;
                    // Don't include the player's bounding box.
                    playerCol.enabled = false;
                    // Linecast reports the first collider along the segment. With the player's own
                    // collider disabled, a line that starts inside it no longer stops on the
                    // player. routeScript sits on currTarget, so the end point is the target's own
                    // position.
                    RaycastHit2D hit = Physics2D.Linecast(ownerObj.transform.position, routeScript.transform.position);
                    // This counts as a hit only if that first collider belongs to the target
                    // itself; a wall or any other body in between blocks it. RaycastHit2D converts
                    // to false when nothing was hit, which keeps hit.collider from being read as
                    // null.
                    if(hit && hit.collider.gameObject == currTarget) {
                        Debug.Log(currTarget.name + " was shot!");
                        // Achievement check.
                        if(AchievementsMgr.GetInstance())
                            AchievementsMgr.GetInstance().AdvanceAchievement("Oops!");
                    }
                    // The collider is restored before the stat, sound and game-over steps below.
                    // Those steps run for any shot at a target with a Route, whether the line
                    // reached it or not.
                    playerCol.enabled = playerColWasEnabled;
                    // Gunshot stats tracking.
                    if(JournalMgr.GetInstance())
                        JournalMgr.GetInstance().stats.AddShooting();
                    // Play the loud blast.
                    if(AudioMgr.GetInstance())
                        AudioMgr.GetInstance().PlaySound("Gunshot");
                    // And prepare the lethality check.
                    if(GameOverMgr.GetInstance())
                        GameOverMgr.GetInstance().gameOverTriggered = true;
                }
            }
        }
    }
}


/// <summary>
/// Result of combining nails with a nailgun. It has the same icon and description key as
/// inv_item_ReadyToUseNailgun.
/// </summary>
public class inv_item_LoadedNailgun : Inventory_Item {
    public inv_item_LoadedNailgun(){
    }
    
    
    public override string GetName() {
        return LocalizationSys.GetWithKey("ID1145");
    }
    
    
    public override string GetIcon() {
        return "nailgun_loaded.ico";
    }
    
    
    public override string GetDescription() {
        return LocalizationSys.GetWithKey("ID0734");
    }
    
    
    public override void Use(GameObject ownerObj) {
        GenericUse(ownerObj);
    }
}


public class inv_item_Matches : Inventory_Item {
    public inv_item_Matches(){
    }
    
    
    public override string GetName() {
        return LocalizationSys.GetWithKey("ID1146");
    }
    
    
    public override string GetIcon() {
        return "matches.ico";
    }
    
    
    public override string GetDescription() {
        return LocalizationSys.GetWithKey("ID0706");
    }
    
    
    public override void Use(GameObject ownerObj) {
        GenericUse(ownerObj);
    }
}


public class inv_item_Meatbox : Inventory_Item {
    public inv_item_Meatbox(){
    }
    
    
    public override string GetName() {
        return LocalizationSys.GetWithKey("ID1147");
    }
    
    
    public override string GetIcon() {
        return "meatbox.ico";
    }
    
    
    public override string GetDescription() {
        return LocalizationSys.GetWithKey("ID2424");
    }
    
    
    public override void Use(GameObject ownerObj) {
        GenericUse(ownerObj);
    }
}


/// <summary>
/// Music box whose Use reports how far the player stands from the scene's MusicBoxTarget and arms
/// that target's TimedDisable.
/// </summary>
public class inv_item_Musicbox : Inventory_Item {
    public inv_item_Musicbox() {
    }
    
    
    public override string GetName() {
        return LocalizationSys.GetWithKey("ID1148");
    }
    
    
    public override string GetIcon() {
        return "musicbox.ico";
    }
    
    
    public override string GetDescription() {
        return LocalizationSys.GetWithKey("ID0755");
    }
    
    
    public override void Use(GameObject ownerObj) {
        // Returns before any scene search when GetUseTriggersOtherThings reports true.
        if(GetUseTriggersOtherThings()) return;
        // Fetched up front because two separate failure checks both show this text.
        string offStr = LocalizationSys.GetWithKey("ID2408");

        // FindObjectOfType returns one active MusicBoxTarget from the scene, or nothing if none
        // exists.
        MusicBoxTarget mbt = Object.FindObjectOfType<MusicBoxTarget>();
        if(!mbt) { ownerObj.GetComponent<Inventory>().ShowMessage(offStr); return; }
        // A target whose currentFloor is inactive in the hierarchy is treated like a missing
        // target, and only the off message is shown.
        if(!mbt.currentFloor.activeInHierarchy) { ownerObj.GetComponent<Inventory>().ShowMessage(offStr); return; }
        // Straight-line distance in 3D with z included; for example, positions (0,0,0) and (3,4,0)
        // give 5.
        float distToPlayer = (ownerObj.transform.position - mbt.transform.position).magnitude;
        // The target must carry a TimedDisable component. It is armed with 5.0f on every use that
        // passes the checks, before the message appears.
        mbt.GetComponent<TimedDisable>().Arm(5.0f);
        // The distance is rounded to a whole number and placed between two localized fragments.
        // For example, 6.4 shows as 6, and Mathf.Round sends exact halves to the even neighbour,
        // so 2.5 shows as 2.
        ownerObj.GetComponent<Inventory>().ShowMessage(LocalizationSys.GetWithKey("ID2409")+Mathf.Round(distToPlayer)+LocalizationSys.GetWithKey("ID1205"));
    }
}


public class inv_item_Nailgun : Inventory_Item {
    public inv_item_Nailgun(){
    }
    
    
    public override string GetName() {
        return LocalizationSys.GetWithKey("ID1149");
    }
    
    
    public override string GetIcon() {
        return "nailgun.ico";
    }
    
    
    public override string GetDescription() {
        return LocalizationSys.GetWithKey("ID0732");
    }
    
    
    /// <summary>
    /// Using the bare nailgun does nothing; it takes effect only through CombineWith.
    /// </summary>
    public override void Use(GameObject ownerObj) {
    }
    
    
    public override Inventory_Item CombineWith(Inventory_Item otherItem) {
        // The exact-type test means a subclass of inv_item_Nails would not match. inv_item_Nails
        // mirrors this check, so the pair yields a loaded nailgun whichever item receives the
        // call.
        if(otherItem.GetType()==typeof(inv_item_Nails)) {
            // A fresh instance is created on every call.
            return new inv_item_LoadedNailgun();
        }
        // null tells the caller that these two items do not combine.
        return null;
    }
}


public class inv_item_Nails : Inventory_Item {
    public inv_item_Nails(){
    }
    
    
    public override string GetName() {
        return LocalizationSys.GetWithKey("ID1150");
    }
    
    
    public override string GetIcon() {
        return "nails.ico";
    }
    
    
    public override string GetDescription() {
        return LocalizationSys.GetWithKey("ID0733");
    }
    
    
    public override void Use(GameObject ownerObj) {
    }
    
    
    public override Inventory_Item CombineWith(Inventory_Item otherItem) {
        // Mirror of inv_item_Nailgun.CombineWith, giving the same result from the other side.
        if(otherItem.GetType()==typeof(inv_item_Nailgun)) {
            return new inv_item_LoadedNailgun();
        }
        return null;
    }
}


public class inv_item_Padlock : Inventory_Item {
    public inv_item_Padlock(){
    }
    
    
    public override string GetName() {
        return LocalizationSys.GetWithKey("ID1151");
    }
    
    
    public override string GetIcon() {
        return "lock.ico";
    }
    
    
    public override string GetDescription() {
        return LocalizationSys.GetWithKey("ID0687");
    }
    
    
    public override void Use(GameObject ownerObj) {
        GenericUse(ownerObj);
    }
}


public class inv_item_PaintThinner : Inventory_Item {
    public inv_item_PaintThinner(){
    }
    
    
    public override string GetName() {
        return LocalizationSys.GetWithKey("ID1152");
    }
    
    
    public override string GetIcon() {
        return "thinner.ico";
    }
    
    
    public override string GetDescription() {
        return LocalizationSys.GetWithKey("ID0722");
    }
    
    
    public override void Use(GameObject ownerObj) {
        GenericUse(ownerObj);
    }
    
    
    public override Inventory_Item CombineWith(Inventory_Item otherItem) {
        // Only an exact inv_item_DryRag turns into a wet rag; any other item, a wet rag included,
        // yields null.
        if(otherItem.GetType()==typeof(inv_item_DryRag)) {
            return new inv_item_WetRag();
        }
        return null;
    }
}


/// <summary>
/// Inherits Use and description from inv_item_Laundry_Dark, so using it removes it from the
/// inventory when GenericUse succeeds.
/// </summary>
public class inv_item_Panty_Blue : inv_item_Laundry_Dark {
    public inv_item_Panty_Blue(){
    }
    
    
    public override string GetName() {
        return LocalizationSys.GetWithKey("ID1153");
    }
    
    
    public override string GetIcon() {
        return "panties_blue.ico";
    }
}


public class inv_item_Panty_Red : inv_item_Laundry_Dark {
    public inv_item_Panty_Red(){
    }
    
    
    public override string GetName() {
        return LocalizationSys.GetWithKey("ID1154");
    }
    
    
    public override string GetIcon() {
        return "panties_red.ico";
    }
}


/// <summary>
/// White counterpart, inheriting Use and description from inv_item_Laundry_White.
/// </summary>
public class inv_item_Panty_White : inv_item_Laundry_White {
    public inv_item_Panty_White(){
    }
    
    
    public override string GetName() {
        return LocalizationSys.GetWithKey("ID1155");
    }
    
    
    public override string GetIcon() {
        return "panties_white.ico";
    }
}


public class inv_item_Pencil : Inventory_Item {
    public inv_item_Pencil(){
    }
    
    
    public override string GetName() {
        return LocalizationSys.GetWithKey("ID1156");
    }
    
    
    public override string GetIcon() {
        return "pen.ico";
    }
    
    
    public override string GetDescription() {
        return LocalizationSys.GetWithKey("ID2428");
    }
    
    
    public override void Use(GameObject ownerObj) {
        GenericUse(ownerObj);
    }
}


public class inv_item_Photofilm : Inventory_Item {
    public inv_item_Photofilm(){
    }
    
    
    public override string GetName() {
        return LocalizationSys.GetWithKey("ID1157");
    }
    
    
    public override string GetIcon() {
        return "photopaperbox.ico";
    }
    
    
    public override string GetDescription() {
        return LocalizationSys.GetWithKey("ID0701");
    }
    
    
    public override void Use(GameObject ownerObj) {
        // Shows a fixed message and never calls GenericUse; the film takes effect only through
        // CombineWith.
        ownerObj.GetComponent<Inventory>().ShowMessage(LocalizationSys.GetWithKey("ID1027"));
    }
    
    
    public override Inventory_Item CombineWith(Inventory_Item otherItem) {
        // Only an exact inv_item_Camera becomes a charged camera; any other type, a charged camera
        // included, yields null.
        if(otherItem.GetType()==typeof(inv_item_Camera)) {
            return new inv_item_ChargedCamera();
        }
        return null;
    }
}


public class inv_item_PoisonedWhisky : Inventory_Item {
    public inv_item_PoisonedWhisky(){
    }
    
    
    public override string GetName() {
        return LocalizationSys.GetWithKey("ID1158");
    }
    
    
    public override string GetIcon() {
        return "tomsbottle_poisoned.ico";
    }
    
    
    public override string GetDescription() {
        return LocalizationSys.GetWithKey("ID0705");
    }
    
    
    public override void Use(GameObject ownerObj) {
        GenericUse(ownerObj);
    }
}


public class inv_item_Ratpoison : Inventory_Item {
    public inv_item_Ratpoison(){
    }
    
    
    public override string GetName() {
        return LocalizationSys.GetWithKey("ID1159");
    }
    
    
    public override string GetIcon() {
        return "ratpoison.ico";
    }
    
    
    public override string GetDescription() {
        return LocalizationSys.GetWithKey("ID0695");
    }
    
    
    public override void Use(GameObject ownerObj) {
        GenericUse(ownerObj);
    }
}


public class inv_item_ReadyToUseNailgun : Inventory_Item {
    public inv_item_ReadyToUseNailgun(){
    }
    
    
    public override string GetName() {
        return LocalizationSys.GetWithKey("ID1160");
    }
    
    
    public override string GetIcon() {
        // Shares its icon file and description key with inv_item_LoadedNailgun but has its own
        // name key.
        return "nailgun_loaded.ico";
    }
    
    
    public override string GetDescription() {
        return LocalizationSys.GetWithKey("ID0734");
    }
    
    
    public override void Use(GameObject ownerObj) {
        GenericUse(ownerObj);
    }
}


public class inv_item_Rock : Inventory_Item {
    public inv_item_Rock(){
    }
    
    
    public override string GetName() {
        return LocalizationSys.GetWithKey("ID1161");
    }
    
    
    public override string GetIcon() {
        return "largestone03.ico";
    }
    
    
    public override string GetDescription() {
        return LocalizationSys.GetWithKey("ID0754");
    }
    
    
    public override void Use(GameObject ownerObj) {
        GenericUse(ownerObj, string.Empty, LocalizationSys.GetWithKey("ID2411"));
    }
}


public class inv_item_SafeCombination : Inventory_Item {
    /// <summary>
    /// Read-only text appended as is to the description, without passing through localization.
    /// </summary>
    private readonly string code = @"06-06-19-66";
    
    
    public inv_item_SafeCombination() {
    }
    
    
    public override string GetName() {
        return LocalizationSys.GetWithKey("ID1162");
    }
    
    
    public override string GetIcon() {
        return "safe_combination.ico";
    }
    
    
    public override string GetDescription() {
        // The two newlines leave one blank line between the localized text and the code.
        return LocalizationSys.GetWithKey("ID2426")+"\n\n"+code;
    }
    
    
    /// <summary>
    /// Using it does nothing; the code is only shown through GetDescription.
    /// </summary>
    public override void Use(GameObject ownerObj) {
    }
}


public class inv_item_Screwdriver : Inventory_Item {
    public inv_item_Screwdriver(){
    }
    
    
    public override string GetName() {
        return LocalizationSys.GetWithKey("ID1163");
    }
    
    
    public override string GetIcon() {
        return "screwdriver.ico";
    }
    
    
    public override string GetDescription() {
        return LocalizationSys.GetWithKey("ID0747");
    }
    
    
    public override void Use(GameObject ownerObj) {
        GenericUse(ownerObj);
    }
}


public class inv_item_SexPhoto : Inventory_Item {
    public inv_item_SexPhoto(){
    }
    
    
    public override string GetName() {
        return LocalizationSys.GetWithKey("ID1164");
    }
    
    
    public override string GetIcon() {
        return "photo.ico";
    }
    
    
    public override string GetDescription() {
        return LocalizationSys.GetWithKey("ID0742");
    }
    
    
    public override void Use(GameObject ownerObj) {
        GenericUse(ownerObj);
    }
}


/// <summary>
/// Dark laundry like the blue panty; only name and icon differ.
/// </summary>
public class inv_item_Sock_Blue : inv_item_Laundry_Dark {
    public inv_item_Sock_Blue(){
    }
    
    
    public override string GetName() {
        return LocalizationSys.GetWithKey("ID1165");
    }
    
    
    public override string GetIcon() {
        return "sock_blue.ico";
    }
}


public class inv_item_Sock_Green : inv_item_Laundry_Dark {
    public inv_item_Sock_Green(){
    }
    
    
    public override string GetName() {
        return LocalizationSys.GetWithKey("ID1166");
    }
    
    
    public override string GetIcon() {
        return "sock_green.ico";
    }
}


/// <summary>
/// White laundry; it inherits the consume-on-success Use from inv_item_Laundry_White.
/// </summary>
public class inv_item_Sock_White : inv_item_Laundry_White {
    public inv_item_Sock_White(){
    }
    
    
    public override string GetName() {
        return LocalizationSys.GetWithKey("ID1167");
    }
    
    
    public override string GetIcon() {
        return "sock_white.ico";
    }
}


public class inv_item_StorageCageKey : Inventory_Item {
    public inv_item_StorageCageKey() {
    }
    
    
    public override string GetName() {
        return LocalizationSys.GetWithKey("ID1168");
    }
    
    
    public override string GetIcon() {
        return "storagecellkeystring.ico";
    }
    
    
    public override string GetDescription() {
        return LocalizationSys.GetWithKey("ID0725");
    }
    
    
    public override void Use(GameObject ownerObj) {
        GenericUse(ownerObj);
    }
}


public class inv_item_StrangePoison : Inventory_Item {
    public inv_item_StrangePoison(){
    }
    
    
    public override string GetName() {
        return LocalizationSys.GetWithKey("ID1169");
    }
    
    
    public override string GetIcon() {
        return "pillbottle.ico";
    }
    
    
    public override string GetDescription() {
        return LocalizationSys.GetWithKey("ID0704");
    }
    
    
    public override void Use(GameObject ownerObj) {
        // Shows the same localized text as GetName instead of calling GenericUse.
        ownerObj.GetComponent<Inventory>().ShowMessage(LocalizationSys.GetWithKey("ID1169"));
    }
    
    
    public override Inventory_Item CombineWith(Inventory_Item otherItem) {
        // Mirrors inv_item_Whisky.CombineWith, so poison and whisky give poisoned whisky in either
        // order.
        if(otherItem.GetType()==typeof(inv_item_Whisky)) {
            return new inv_item_PoisonedWhisky();
        }
        return null;
    }
}


public class inv_item_Straps : Inventory_Item {
    public inv_item_Straps(){
    }
    
    
    public override string GetName() {
        return LocalizationSys.GetWithKey("ID1170");
    }
    
    
    public override string GetIcon() {
        return "sacri_strap.ico";
    }
    
    
    public override string GetDescription() {
        return LocalizationSys.GetWithKey("ID0713");
    }
    
    
    public override void Use(GameObject ownerObj) {
        GenericUse(ownerObj);
    }
}


public class inv_item_Superglue : Inventory_Item {
    public inv_item_Superglue(){
    }
    
    
    public override string GetName() {
        return LocalizationSys.GetWithKey("ID1171");
    }
    
    
    public override string GetIcon() {
        return "glue.ico";
    }
    
    
    public override string GetDescription() {
        return LocalizationSys.GetWithKey("ID0712");
    }
    
    
    public override void Use(GameObject ownerObj) {
        GenericUse(ownerObj);
    }
    
    
    public override Inventory_Item CombineWith(Inventory_Item otherItem) {
        // Only the broken blood bowl becomes the red one; anything else yields null.
        if(otherItem.GetType()==typeof(inv_item_Bloodbowl_broken)) {
            return new inv_item_Bloodbowl_red();
        }
        return null;
    }
}


public class inv_item_TireIron : Inventory_Item {
    public inv_item_TireIron(){
    }
    
    
    public override string GetName() {
        return LocalizationSys.GetWithKey("ID1172");
    }
    
    
    public override string GetIcon() {
        return "tireiron.ico";
    }
    
    
    public override string GetDescription() {
        return LocalizationSys.GetWithKey("ID0724");
    }
    
    
    public override void Use(GameObject ownerObj) {
        GenericUse(ownerObj);
    }
}


public class inv_item_Toothbrush : Inventory_Item {
    public inv_item_Toothbrush(){
    }
    
    
    public override string GetName() {
        return LocalizationSys.GetWithKey("ID1173");
    }
    
    
    public override string GetIcon() {
        return "toothbrush.ico";
    }
    
    
    public override string GetDescription() {
        return LocalizationSys.GetWithKey("ID0756");
    }
    
    
    public override void Use(GameObject ownerObj) {
        GenericUse(ownerObj);
    }
}


public class inv_item_Trashbag : Inventory_Item {
    public inv_item_Trashbag(){
    }
    
    
    public override string GetName() {
        return LocalizationSys.GetWithKey("ID1174");
    }
    
    
    public override string GetIcon() {
        return "trashbag.ico";
    }
    
    
    public override string GetDescription() {
        return LocalizationSys.GetWithKey("ID2427");
    }
    
    
    public override void Use(GameObject ownerObj) {
        GenericUse(ownerObj);
    }
}


public class inv_item_Waterbottle : Inventory_Item {
    public inv_item_Waterbottle(){
    }
    
    
    public override string GetName() {
        return LocalizationSys.GetWithKey("ID1175");
    }
    
    
    public override string GetIcon() {
        return "drinkingbottle.ico";
    }
    
    
    public override string GetDescription() {
        return LocalizationSys.GetWithKey("ID0751");
    }
    
    
    public override void Use(GameObject ownerObj) {
        // Same three-argument GenericUse pattern as the lightbulb and rock, with its own text key.
        GenericUse(ownerObj, string.Empty, LocalizationSys.GetWithKey("ID2412"));
    }
}


public class inv_item_Waterbottle_Filled : Inventory_Item {
    public inv_item_Waterbottle_Filled(){
    }
    
    
    public override string GetName() {
        return LocalizationSys.GetWithKey("ID1176");
    }
    
    
    public override string GetIcon() {
        return "drinkingbottle_filled.ico";
    }
    
    
    public override string GetDescription() {
        return LocalizationSys.GetWithKey("ID0752");
    }
    
    
    public override void Use(GameObject ownerObj) {
        // The filled bottle passes a different text key than the empty one, using the same
        // overload.
        GenericUse(ownerObj, string.Empty, LocalizationSys.GetWithKey("ID2413"));
    }
}


public class inv_item_WetRag : Inventory_Item {
    public inv_item_WetRag(){
    }
    
    
    public override string GetName() {
        return LocalizationSys.GetWithKey("ID1177");
    }
    
    
    public override string GetIcon() {
        return "rag.ico";
    }
    
    
    public override string GetDescription() {
        return LocalizationSys.GetWithKey("ID0723");
    }
    
    
    public override void Use(GameObject ownerObj) {
        GenericUse(ownerObj);
    }
}


public class inv_item_Whisky : Inventory_Item {
    public inv_item_Whisky(){
    }
    
    
    public override string GetName() {
        return LocalizationSys.GetWithKey("ID1178");
    }
    
    
    public override string GetIcon() {
        return "tomsbottle.ico";
    }
    
    
    public override string GetDescription() {
        return LocalizationSys.GetWithKey("ID0703");
    }
    
    
    public override void Use(GameObject ownerObj) {
        // Like the poison, it shows its own name text as a message and skips GenericUse.
        ownerObj.GetComponent<Inventory>().ShowMessage(LocalizationSys.GetWithKey("ID1178"));
    }
    
    
    public override Inventory_Item CombineWith(Inventory_Item otherItem) {
        // Whisky side of the poisoned-whisky pair; the receiving item does not change the result.
        if(otherItem.GetType()==typeof(inv_item_StrangePoison)) {
            return new inv_item_PoisonedWhisky();
        }
        return null;
    }
}


public class inv_item_Winebottle : Inventory_Item {
    public inv_item_Winebottle(){
    }
    
    
    public override string GetName() {
        return LocalizationSys.GetWithKey("ID1179");
    }
    
    
    public override string GetIcon() {
        return "winebottle.ico";
    }
    
    
    public override string GetDescription() {
        return LocalizationSys.GetWithKey("ID0735");
    }
    
    
    public override void Use(GameObject ownerObj) {
        // Plain GenericUse call; this class defines no CombineWith of its own.
        GenericUse(ownerObj);
    }
}
