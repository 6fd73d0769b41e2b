// The game scene's game over screen, health bar, map, sound, music, main camera and day and night, and the credits
// scene, made in code as the scenes hold them (blank placeholders for the art).
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static GameObject WorldPart(string name, Transform parent, params System.Type[] components)
    {
        var go = new GameObject(name, components);
        go.transform.SetParent(parent);
        return go;
    }

    /// <summary>The game over screen: the root with its background and Restart, Load and Exit buttons, and the loading note.</summary>
    public static GameOverMgr AddGameOver(Transform parent)
    {
        var gom = WorldPart("GameOverMgr", parent).AddComponent<GameOverMgr>();
        gom.ui_gameOverRoot = WorldPart("GameOver", gom.transform);
        gom.ui_background = WorldPart("Background", gom.ui_gameOverRoot.transform, typeof(Image)).AddComponent<CanvasGroup>();
        var buttons = WorldPart("Buttons", gom.ui_gameOverRoot.transform).transform;
        var restart = WorldPart("Restart", buttons, typeof(Image)).AddComponent<Button>();
        var load = WorldPart("Load", buttons, typeof(Image)).AddComponent<Button>();
        var exit = WorldPart("Exit", buttons, typeof(Image)).AddComponent<Button>();
        restart.onClick.AddListener(gom.Menu_Restart);
        load.onClick.AddListener(gom.Menu_Load);
        exit.onClick.AddListener(gom.Menu_Exit);
        WorldChain(restart, load, exit);
        gom.ui_hook_selectionTrg = restart.gameObject;
        gom.ui_loadingElm = WorldPart("Loading", gom.ui_gameOverRoot.transform, typeof(Text));
        gom.gameoverMusic = new AudioClip { name = "gameover", length = 60f };
        gom.ui_gameOverRoot.SetActive(false);
        gom.gameObject.AddComponent<SavingInstance_GameOver>().unique_id = "gameover";
        return gom;
    }

    static void WorldChain(params Selectable[] s)
    {
        for (int i = 0; i < s.Length; i++)
            s[i].navigation = new Navigation { mode = Navigation.Mode.Explicit, selectOnUp = s[(i + s.Length - 1) % s.Length], selectOnDown = s[(i + 1) % s.Length] };
    }

    /// <summary>The health bar: its frame, the scaled bar with the normal and purple sprites, and the night counterweight.</summary>
    public static HealthBarSys AddHealthBar(Transform parent)
    {
        var go = WorldPart("HealthBar", parent, typeof(Image));
        var bar = WorldPart("Bar", go.transform, typeof(Image));
        var night = WorldPart("NightBarCounterBalance", parent, typeof(Image));
        var hb = go.AddComponent<HealthBarSys>();
        hb.child = bar.GetComponent<RectTransform>();
        hb.normalBar = new Sprite { name = "bar_normal" };
        hb.purpleBar = new Sprite { name = "bar_purple" };
        hb.nightBarCounterBalance = night;
        return hb;
    }

    /// <summary>The map: a container with one page per floor (each refreshing its room markers), the browsable floors and the navigation hints.</summary>
    public static MapMgr AddMap(Transform parent, ActivationTrigger lobby, string[] floors, string[] browsable, params string[] locking)
    {
        var map = WorldPart("MapMgr", parent).AddComponent<MapMgr>();
        map.mapContainer = WorldPart("Map", map.transform);
        map.floors = new GameObject[floors.Length];
        for (int i = 0; i < floors.Length; i++) map.floors[i] = WorldPart(floors[i], map.mapContainer.transform, typeof(MapHighlightingSys));
        map.floorStringToIndexMap = floors;
        map.floorsForBrowsing = browsable;
        map.floorsThatLockNavigation = locking;
        map.navigationObjList = new[] { WorldPart("NavHint", map.mapContainer.transform, typeof(Text)) };
        map.altNavObjList = new[] { WorldPart("CloseHint", map.mapContainer.transform, typeof(Text)) };
        map.lobbyActivation = lobby;
        return map;
    }

    /// <summary>A pool of sound sets whose volume follows the music or the sound option.</summary>
    public static AudioMgr AddAudio(string name, AudioMgr.VolumeType type, params string[] sets)
    {
        var am = new GameObject(name).AddComponent<AudioMgr>();
        am.type = type;
        am.audioSets = new AudioMgr.AudioSet[sets.Length];
        for (int i = 0; i < sets.Length; i++)
            am.audioSets[i] = new AudioMgr.AudioSet { setName = sets[i], modern = new AudioClip { name = sets[i] + "_modern", length = 1f }, old = new AudioClip { name = sets[i] + "_old", length = 1f } };
        return am;
    }

    /// <summary>The in-game music with its default track.</summary>
    public static InGameMusicSys AddMusic(AudioClip normal)
    {
        var music = new GameObject("InGameMusic").AddComponent<InGameMusicSys>();
        music.type = InGameMusicSys.VolumeType.Music;
        music.normalClip = normal;
        return music;
    }

    /// <summary>The main camera: following its target, zooming along its curve, the colour and blindfold fades, and the night post effect.</summary>
    public static CameraFollowing AddMainCamera(Transform target)
    {
        var go = new GameObject("Main Camera") { tag = "MainCamera" };
        go.AddComponent<Camera>().orthographic = true;
        var cf = go.AddComponent<CameraFollowing>();
        cf.zoomCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
        cf.target = target;
        go.AddComponent<CameraFadeSys>();
        go.AddComponent<BlindfoldFadeSys>();
        go.AddComponent<RTT_NightMgr>();
        return cf;
    }

    /// <summary>Day and night: the state, driving the main camera's night lightmapping with its night mask canvas (the main camera comes first).</summary>
    public static DaynightMgr AddDayNight()
    {
        var dn = new GameObject("DaynightMgr").AddComponent<DaynightMgr>();
        dn.nightLightmappingMgr = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<RTT_NightMgr>();
        dn.nightLightmappingMgr.uiNightmaskCanvas = new GameObject("NightmaskCanvas").AddComponent<Canvas>();
        dn.nightLightmappingMgr.nightLightMat = new Material(Shader.Find("Custom/NightLight"));
        return dn;
    }

    /// <summary>The credits scene: the scrolling names ending in the exit line, the point it must pass, and the pictures shown behind them.</summary>
    public static CreditsMgr Credits()
    {
        var canvas = new GameObject("Canvas", typeof(Canvas));
        var cm = canvas.AddComponent<CreditsMgr>();
        cm.returnLevel = "1_game";
        cm.masterCanvas = canvas.GetComponent<RectTransform>();
        cm.contentPanel = WorldPart("Content", canvas.transform, typeof(Text)).GetComponent<RectTransform>();
        cm.exitElement = WorldPart("End", cm.contentPanel, typeof(Text)).GetComponent<RectTransform>();
        cm.exitElement.localPosition = new Vector3(0f, -2000f, 0f);
        cm.exitCompare = WorldPart("ExitCompare", canvas.transform, typeof(Image)).GetComponent<RectTransform>();
        cm.exitCompare.localPosition = new Vector3(0f, 500f, 0f);
        var bg = WorldPart("Background", canvas.transform).AddComponent<CreditsBgMgr>();
        bg.img1d = WorldPart("Picture1", WorldPart("Back", bg.transform).transform, typeof(Image)).GetComponent<Image>();
        bg.img2d = WorldPart("Picture2", WorldPart("Front", bg.transform).transform, typeof(Image)).GetComponent<Image>();
        bg.img1g = bg.img1d.gameObject.AddComponent<CanvasGroup>();
        bg.img2g = bg.img2d.gameObject.AddComponent<CanvasGroup>();
        bg.sprList = new[] { new Sprite { name = "concept1" }, new Sprite { name = "concept2" }, new Sprite { name = "concept3" } };
        bg.crossFadeSpeed = 1f;
        return cm;
    }
}
