// The game scene's player (body and collider, flashlight, movement, animation, footsteps, pathfinder, inventory, targeting) with its HUD parts, and the
// room layout it walks in (StaticRoomBinding, floors, rooms, persistent items).
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>The player tagged "Player" at a position, with the flashlight's night and day lights (blank sprites, off); the
    /// inventory's and the targeting's HUD parts go under hud.</summary>
    public static GameObject Player(Vector3 position, Transform hud)
    {
        // On a layer of its own, so that the obstacle masks (Default) of the pathfinder and the levitation leave it out.
        var p = new GameObject("Player") { tag = "Player", layer = 11 };
        p.transform.position = position;
        p.AddComponent<Rigidbody2D>();
        p.AddComponent<CircleCollider2D>().radius = 0.1f;
        var cloud = new GameObject("chr_cloudface");
        cloud.transform.SetParent(p.transform, false);
        cloud.SetActive(false);
        var sprite = new GameObject("chr_sprite", typeof(SpriteRenderer));
        sprite.transform.SetParent(p.transform, false);
        sprite.AddComponent<AnimationSystem>().animationDB = BlankAnimations("left", "up", "right", "down", "levelup", "tricycle_left", "tricycle_up", "tricycle_right", "tricycle_down");
        p.AddComponent<Telekinesis>();
        var light = p.AddComponent<Flashlight_Controller>();
        light.flashlightObj = Obj("flashlight", p.transform, false);
        light.flashlightDayObj = Obj("flashlight_day", p.transform, false);
        foreach (var l in new[] { light.flashlightObj, light.flashlightDayObj }) l.AddComponent<SpriteRenderer>();
        p.AddComponent<Movement>();
        p.AddComponent<avatarAnimationMgr>();
        p.AddComponent<FootstepSys>();
        p.AddComponent<PlayerPathfinder>();
        Inventory(p, hud);
        var tm = p.AddComponent<TargetingMgr>();
        tm.ui_hook_targetIcon = Ui<Image>("ui_targetIcon", hud).rectTransform;
        tm.ui_hook_targetText = Ui<Text>("ui_targetText", hud);
        return p;
    }

    /// <summary>A clip database whose clips have one blank frame each (the art is missing).</summary>
    public static AnimationDatabase BlankAnimations(params string[] keys)
    {
        var db = ScriptableObject.CreateInstance<AnimationDatabase>();
        foreach (var key in keys)
        {
            var clip = ScriptableObject.CreateInstance<AnimationDBclip>();
            clip.name = key;
            clip.spriteList.Add(new Sprite());
            clip.looping = true;
            db.animationClips.Add(new AnimationDatabase.Entry { key = key, clip = clip });
        }
        return db;
    }

    /// <summary>The player's Inventory with its grid panel, and the HUD's InvUI_hooking that hands it the holster icons.</summary>
    public static Inventory Inventory(GameObject player, Transform hud)
    {
        var inv = player.AddComponent<Inventory>();
        var panel = Ui<Image>("ui_inventory", hud);
        panel.rectTransform.sizeDelta = new Vector2(560, 400);
        inv.inventoryObject = panel.gameObject;
        var grid = Ui<GridLayoutGroup>("grid", panel.transform);
        grid.cellSize = new Vector2(100, 100);
        grid.spacing = new Vector2(20, 20);
        inv.inventoryContainer = grid.gameObject;
        inv.inventoryName = Ui<Text>("name", panel.transform);
        inv.inventoryDescription = Ui<Text>("description", panel.transform);
        inv.inventory_selectorIndicator = Ui<Image>("selector", panel.transform).rectTransform;
        inv.inventory_combineSelectorIndicator = Ui<Image>("combineSelector", panel.transform).rectTransform;
        var prefabs = new GameObject("prefabs");
        prefabs.SetActive(false);
        var cell = Ui<Image>("gridItem", prefabs.transform);
        cell.gameObject.AddComponent<Button>();
        cell.gameObject.AddComponent<GridItemData>();
        inv.inventory_gridItemPref = cell.transform;
        panel.gameObject.SetActive(false);

        var hook = Ui<ScrollRect>("ui_invHud", hud).gameObject.AddComponent<InvUI_hooking>();
        hook.inventoryPanel = panel.rectTransform;
        hook.invMsg = Ui<Text>("invMsg", hook.transform);
        hook.invIconBg = Ui<Image>("invIconBg", hook.transform);
        hook.invIconImg = Ui<Image>("invIconImg", hook.invIconBg.transform);
        hook.invIconOverlay = Ui<Image>("invIconOverlay", hook.transform);
        return inv;
    }

    /// <summary>The room layout: StaticRoomBinding with the floors Floor1, Floor2, Floor3 and Blueprint, each room an
    /// ActivationTrigger rectangle (floor, name, left-bottom, right-top), the persistent items' container with a group per
    /// floor, and the floor layouts it mirrors, under the level's root. Floor1 is the current floor.</summary>
    public static StaticRoomBinding Rooms(Transform player, params (string floor, string name, Vector2 min, Vector2 max)[] rooms)
    {
        if (rooms.Length == 0) rooms = new[] { ("Floor1", "Hall", new Vector2(-5, -5), new Vector2(5, 5)), ("Floor2", "Attic", new Vector2(-5, -5), new Vector2(5, 5)) };
        var level = new GameObject("level").transform;
        var env = new GameObject("env_dynamic");
        var layout = new GameObject("layout");
        layout.transform.SetParent(env.transform, false);
        var items = new GameObject("persistentItems").AddComponent<IndependentActivatorMgr>();
        var srb = new GameObject("StaticRoomBinding").AddComponent<StaticRoomBinding>();
        foreach (var part in new Component[] { env.transform, items, srb }) part.transform.SetParent(level, false);
        srb.activateByObject = player;
        srb.dynamicEnvContainer = env.transform;
        srb.persistentItemsContainer = items;
        srb.roomChange_fadeDuration = new[] { 0.3f, 0f };
        srb.roomChange_stallDuration = new[] { 0.2f, 0f };
        foreach (var f in new[] { "Floor1", "Floor2", "Floor3", "Blueprint" })
        {
            new GameObject(f).transform.SetParent(srb.transform, false);
            new GameObject(f).transform.SetParent(layout.transform, false);
            new GameObject(f).transform.SetParent(items.transform, false);
            new GameObject("items").transform.SetParent(items.transform.Find(f), false);
        }
        foreach (var r in rooms)
        {
            var room = new GameObject(r.name).AddComponent<ActivationTrigger>();
            room.transform.SetParent(srb.transform.Find(r.floor), false);
            room.triggers = new[] { new ActivationTrigger.ActTrigger { min = new Vector3(r.min.x, r.max.y), max = new Vector3(r.max.x, r.min.y) } };
            new GameObject(r.name).transform.SetParent(layout.transform.Find(r.floor), false);
        }
        for (int i = 1; i < srb.transform.childCount; i++) srb.transform.GetChild(i).gameObject.SetActive(false);
        srb.SetCurrentFloor("Floor1");
        srb.RefreshActivationTriggers();
        return srb;
    }
}
