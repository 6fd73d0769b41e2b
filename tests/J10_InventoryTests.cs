/*
 * Exercises the inventory through player input: picking up world items, the fullscreen pickup
 * message, the inventory menu, holstering, combining pairs, using an item in its area, and items
 * with their own use on E or R. Pickup makes a World_Item whose itemToAdd is an item type's name.
 * Cell reads the GridItemData of the container's n-th child, so Cell indices match items only
 * after the UI has been rebuilt, either by RefreshUI or by opening the menu. Most steps follow one
 * pattern: set keys, run frames, clear keys, then assert.
 */
using System;
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

public class J10_InventoryTests : EngineTest
{
    static World_Item Pickup(string type, Vector3 at)
    {
        // The object name and itemToAdd are the same type string, and the tests later expect an
        // inventory object of that type, such as inv_item_1_2_wrench.
        var go = new GameObject(type);
        go.transform.position = at;
        var wi = go.AddComponent<World_Item>();
        wi.itemToAdd = type;
        return wi;
    }

    /// <summary>
    /// Index i counts the inventory container's children, so it only lines up with inventory order
    /// once the UI lists the items.
    /// </summary>
    static GridItemData Cell(int i) { return Inventory.GetInstance().inventoryContainer.transform.GetChild(i).GetComponent<GridItemData>(); }

    [Fact]
    public void J10_an_item_is_picked_up_listed_holstered_and_used_in_its_area()
    {
        World_Item wrench = null;
        // The wrench sits 0.5 units right of the player, so holding D brings it into targeting
        // within the 20-frame limit.
        var p = Game(() => wrench = Pickup("inv_item_1_2_wrench", new Vector3(0.5f, 0)));
        var inv = Inventory.GetInstance();
        Engine.SetKeys(KeyCode.D);
        Engine.RunUntil(() => TargetingMgr.GetInstance().GetCurrentTarget() == wrench.gameObject, 20);
        // E is held for a single frame and then released, so this is one press. The wrench may
        // take up to 100 frames to vanish.
        Engine.SetKeys(KeyCode.E);
        Engine.Frame();
        Engine.SetKeys();
        Assert.True(Engine.RunUntil(() => !wrench.gameObject.activeSelf, 100));
        var item = inv.GetHolsteredItemObject();
        Assert.IsType<inv_item_1_2_wrench>(item);
        // The pickup message shows the name, a blank line, then the description. It is closed by
        // hand so it does not sit open while the later keys are pressed.
        Assert.True(MessageMgr.GetInstance().msgHostFullscreenIcon.gameObject.activeSelf);
        Assert.Equal(item.GetName() + "\n\n" + item.GetDescription(), MessageMgr.GetInstance().msgTextFullscreenIcon.text);
        MessageMgr.GetInstance().msgHostFullscreenIcon.gameObject.SetActive(false);

        Engine.SetKeys(KeyCode.I);
        Engine.Frame();
        Engine.SetKeys();
        Engine.Frame();
        Assert.True(inv.IsMenuOpen());
        Assert.Equal(1, inv.inventoryContainer.transform.childCount);
        Assert.Equal(item.GetName(), inv.inventoryName.text);
        // Interacting with the only cell holsters it, closes the menu and sets HolsteredItem to
        // index 0.
        Cell(0).InteractFromInventory();
        Assert.False(inv.IsMenuOpen());
        Assert.Equal(0, inv.HolsteredItem);

        // The vise accepts only the wrench and spans -2 to 2 around the origin. After ten frames,
        // one E press must mark it used, set hasPlaced and empty the inventory.
        var area = Add<ItemUseArea>("vise");
        area.allowedItem = "inv_item_1_2_wrench";
        area.areas = new[] { new ActivationTrigger.ActTrigger { min = new Vector3(-2, -2), max = new Vector3(2, 2) } };
        var place = area.gameObject.AddComponent<ItemTrigger_PlaceItem>();
        Engine.Frames(10);
        Engine.SetKeys(KeyCode.E);
        Engine.Frame();
        Engine.SetKeys();
        Engine.Frames(2);
        Assert.True(area.used);
        Assert.True(place.hasPlaced);
        Assert.Empty(inv.inventory);
    }

    [Fact]
    public void Each_recipe_combines_in_both_orders_and_a_wrong_pair_says_so()
    {
        Game();
        var inv = Inventory.GetInstance();
        // Each row lists two ingredients and the single item they must make.
        var recipes = new (Type a, Type b, Type made)[]
        {
            (typeof(inv_item_Battery), typeof(inv_item_Flashlight), typeof(inv_item_ChargedFlashlight)),
            (typeof(inv_item_Bloodbowl_broken), typeof(inv_item_Superglue), typeof(inv_item_Bloodbowl_red)),
            (typeof(inv_item_Bullets), typeof(inv_item_Gun), typeof(inv_item_LoadedGun)),
            (typeof(inv_item_Camera), typeof(inv_item_Photofilm), typeof(inv_item_ChargedCamera)),
            (typeof(inv_item_DryRag), typeof(inv_item_PaintThinner), typeof(inv_item_WetRag)),
            (typeof(inv_item_Nailgun), typeof(inv_item_Nails), typeof(inv_item_LoadedNailgun)),
            (typeof(inv_item_StrangePoison), typeof(inv_item_Whisky), typeof(inv_item_PoisonedWhisky)),
        };
        foreach (var r in recipes)
            foreach (var (first, second) in new[] { (r.a, r.b), (r.b, r.a) })
            {
                inv.inventory.Clear();
                inv.AddItem(first);
                inv.AddItem(second);
                inv.RefreshUI(true);
                // Selecting one cell, then the other, combines them. The result is the only item
                // left and is holstered at index 0.
                Cell(0).InteractFromInventory();
                Cell(1).InteractFromInventory();
                Assert.Equal(new[] { r.made }, inv.inventory.Select(i => i.GetType()));
                Assert.Equal(0, inv.HolsteredItem);
            }

        // Battery and Gun are not a row in the table, so both items remain, PendingCombine goes
        // back to -1, and the message for key ID0648 is shown.
        inv.inventory.Clear();
        inv.AddItem(typeof(inv_item_Battery));
        inv.AddItem(typeof(inv_item_Gun));
        inv.RefreshUI(true);
        Cell(0).InteractFromInventory();
        Cell(1).InteractFromInventory();
        Assert.Equal(2, inv.inventory.Count);
        Assert.Equal(-1, inv.PendingCombine);
        Assert.Contains(LocalizationSys.GetWithKey("ID0648"), Messages());
    }

    [Fact]
    public void An_item_in_reach_is_taken_at_once_one_further_away_after_a_walk()
    {
        var p = Game();
        // The battery, 0.1 units away, must be gone right after its press. The gun at (-3, 2) must
        // still be present, because it is taken only after the player walks to it.
        var near = Pickup("inv_item_Battery", new Vector3(0.1f, 0));
        var far = Pickup("inv_item_Gun", new Vector3(-3, 2));
        foreach (var wi in new[] { near, far })
        {
            TargetingMgr.GetInstance().SetTarget(wi.gameObject);
            Press(KeyCode.E);
            Assert.Equal(wi == far, wi.gameObject.activeSelf);
            MessageMgr.GetInstance().msgHostFullscreenIcon.gameObject.SetActive(false);
        }
        // Within 200 frames the gun is taken with the player less than 0.3 units from it. The
        // inventory keeps pickup order: battery, then gun.
        Assert.True(Engine.RunUntil(() => !far.gameObject.activeSelf, 200));
        Assert.True((p.transform.position - far.transform.position).magnitude < 0.3f);
        Assert.Equal(new[] { typeof(inv_item_Battery), typeof(inv_item_Gun) }, Inventory.GetInstance().inventory.Select(i => i.GetType()));

        var locked = Pickup("inv_item_Camera", p.transform.position + new Vector3(2, 0));
        // Obj's third argument false gives an inactive required object, so the pickup is refused.
        // The message shows, the camera stays, and the player has not moved after 30 frames of E,
        // though the camera is 2 units away.
        locked.requireGOtoBeActiveForPickup = Obj("key", null, false);
        locked.cantPickupMsg = "ID0003";
        var at = p.transform.position;
        TargetingMgr.GetInstance().SetTarget(locked.gameObject);
        Press(KeyCode.E, 30);
        Assert.Contains(LocalizationSys.GetWithKey("ID0003"), Messages());
        Assert.True(locked.gameObject.activeSelf);
        Assert.Equal(at, p.transform.position);
    }

    [Fact]
    public void The_tricycle_is_mounted_the_music_box_taken_and_the_ouija_reads_the_riddle()
    {
        Game();
        var jm = JournalMgr.GetInstance();
        // The progress value and the riddle key are set before the scene is built, and the ouija's
        // fullscreen text must later equal that key's localized text.
        jm.choreProgress = 300;
        for (int i = 0; i < jm.killPages.Length; i++) jm.killPages[i].riddle = "ID0003";
        Engine.BeginScene();
        var trike = Add<Tricycle_Item>("tricycle", 0.1f);
        var box = Add<Musicbox_Item>("musicbox", 0.1f);
        var ouija = Add<Ouija_Item>("ouija", 0.1f);
        Engine.EndScene();
        Engine.Frame();
        // Use sets the target directly, so each press acts on the chosen object. With a null
        // target, R still dismounts the tricycle and shows it again.
        void Use(GameObject target, KeyCode key) { TargetingMgr.GetInstance().SetTarget(target); Press(key, 2); }
        Use(trike.gameObject, KeyCode.R);
        Assert.True(Movement.GetInstance().isUsingTricycle);
        Assert.False(trike.gameObject.activeSelf);
        Use(null, KeyCode.R);
        Assert.False(Movement.GetInstance().isUsingTricycle);
        Assert.True(trike.gameObject.activeSelf);

        // E on the music box takes it and holsters an inv_item_Musicbox.
        Use(box.gameObject, KeyCode.E);
        Assert.False(box.gameObject.activeSelf);
        Assert.IsType<inv_item_Musicbox>(Inventory.GetInstance().GetHolsteredItemObject());

        Use(ouija.gameObject, KeyCode.E);
        Assert.Equal(LocalizationSys.GetWithKey("ID0003"), MessageMgr.GetInstance().msgTextFullscreen.text);
    }

    [Fact]
    public void The_holstered_charged_flashlight_and_its_key_switch_the_players_light()
    {
        var p = Game();
        Inventory.GetInstance().AddItem(typeof(inv_item_ChargedFlashlight), true);
        var light = p.GetComponent<Flashlight_Controller>().flashlightObj;
        // E and F each toggle the light on and then off, so each pair of presses leaves it off for
        // the next key.
        foreach (var key in new[] { KeyCode.E, KeyCode.F })
        {
            Press(key, 2);
            Assert.True(light.activeSelf);
            Press(key, 2);
            Assert.False(light.activeSelf);
        }
    }

    [Fact]
    public void The_loaded_gun_hits_the_manual_target_only_along_a_clear_line()
    {
        var p = Game();
        Engine.BeginScene();
        var mark = Npc("mark", new Vector3(2, 0));
        Engine.EndScene();
        Engine.Frame();
        p.GetComponent<TargetingMgr>().SetTarget(mark.gameObject);
        // The mark is at x=2 with nothing between, so the shot is logged and the player's collider
        // is still enabled afterwards.
        new inv_item_LoadedGun().Use(p);
        Assert.Contains("mark was shot!", Logged);
        Assert.True(p.GetComponent<Collider2D>().enabled);

        Logged.Clear();
        // A wall added at 1 stands between the player and the mark at x=2, so the same shot must
        // no longer be logged.
        Add<BoxCollider2D>("wall", 1);
        new inv_item_LoadedGun().Use(p);
        Assert.DoesNotContain("mark was shot!", Logged);
    }
}
