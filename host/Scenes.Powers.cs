// The game scene's power parts: the four powers on the player with the fireball prefab, the mana manager, the HUD
// icon spawner with its icon prefabs, and the HUD icons of the powers and the mana.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>Puts the four powers on the player (Telekinesis may already be there, for Movement); prefabs is an inactive
    /// holder for the fireball template; the mind control target icon goes on the canvas.</summary>
    public static void AddPowers(GameObject player, Transform prefabs, Transform canvas)
    {
        if (!player.GetComponent<Telekinesis>()) player.AddComponent<Telekinesis>();
        var mc = player.AddComponent<MindControl>();
        var icon = new GameObject("mindControlTargetIcon");
        icon.transform.SetParent(canvas, false);
        mc.ui_hook_targetIcon = icon.AddComponent<RectTransform>();
        icon.AddComponent<Image>();
        player.AddComponent<Confusion>();
        var fb = new GameObject("Fireball");
        fb.transform.SetParent(prefabs, false);
        fb.AddComponent<SpriteRenderer>();
        fb.AddComponent<AnimationSystem>();
        fb.AddComponent<FireballSys>();
        player.AddComponent<Combustion>().fireballPrefab = fb.transform;
    }

    public static PowerMgr AddPowerMgr() { return new GameObject("PowerMgr").AddComponent<PowerMgr>(); }

    /// <summary>The HUD icon spawner on the canvas, with one icon prefab (Image and HUDtrackingSys) per SpawnType;
    /// the power-use icons remove themselves (TimedDestroy).</summary>
    public static hudIconSpawner AddHudIconSpawner(Transform canvas, Transform prefabs)
    {
        var s = new GameObject("hudIconSpawner");
        s.transform.SetParent(canvas, false);
        var spawner = s.AddComponent<hudIconSpawner>();
        var names = System.Enum.GetNames(typeof(hudIconSpawner.SpawnType));
        spawner.iconPrefabs = new GameObject[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            var p = new GameObject("icon_" + names[i]);
            p.transform.SetParent(prefabs, false);
            p.AddComponent<RectTransform>();
            p.AddComponent<Image>();
            p.AddComponent<HUDtrackingSys>();
            if (names[i].StartsWith("Power")) p.AddComponent<TimedDestroy>();
            spawner.iconPrefabs[i] = p;
        }
        return spawner;
    }

    /// <summary>The HUD's power icons (one per power component, with its four sprites) and the mana gauge, empty at start.</summary>
    public static void AddPowerHud(Transform canvas)
    {
        foreach (var power in new[] { "Telekinesis", "MindControl", "Confusion", "Combustion" })
        {
            var go = new GameObject("icon" + power);
            go.transform.SetParent(canvas, false);
            go.AddComponent<Image>();
            var ic = go.AddComponent<PowerIndicatorIcon>();
            ic.powerComponent = power;
            ic.power_normal = new Sprite { name = "normal" };
            ic.power_active = new Sprite { name = "active" };
            ic.power_disabled = new Sprite { name = "disabled" };
            ic.power_empty = new Sprite { name = "empty" };
        }
        var mana = new GameObject("manaGauge");
        mana.transform.SetParent(canvas, false);
        mana.AddComponent<Image>().fillAmount = 0f;
        mana.AddComponent<ManaIndicatorIcon>();
    }
}
