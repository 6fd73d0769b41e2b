// The game scene's dialog box, HUD messages, journal and achievements, made in code as the scene holds them (blank
// placeholders for the art). Prefabs are kept under an inactive holder so they do not run.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static T DlgUi<T>(string name, Transform parent) where T : Component
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    static Transform prefabHolder;
    static Transform Prefabs()
    {
        if (!prefabHolder) { prefabHolder = new GameObject("prefabs").transform; prefabHolder.gameObject.SetActive(false); }
        return prefabHolder;
    }

    /// <summary>The dialog box (speaker name, line, avatar, thought-bubble look) and the speech icon prefab, under parent.</summary>
    public static DialogMgr AddDialogMgr(Transform parent)
    {
        var dm = DlgUi<RectTransform>("DialogMgr", parent).gameObject.AddComponent<DialogMgr>();
        var box = DlgUi<Image>("ui_dialogBox", dm.transform);
        dm.dialogBox = box.gameObject;
        dm.nameText = DlgUi<Text>("name", box.transform);
        dm.lineText = DlgUi<Text>("line", box.transform);
        dm.avatarImage = DlgUi<Image>("avatar", box.transform);
        dm.avatarSprites = new[] { new Sprite { name = "avatar_Lucius" }, new Sprite { name = "avatar_Lucifer" } };
        dm.thoughtBubbleLook = DlgUi<Image>("thoughtBubble", box.transform).gameObject;
        var icon = DlgUi<Image>("speechIcon", Prefabs());
        icon.gameObject.AddComponent<HUDtrackingSys>();
        dm.speechIconPref = icon.gameObject;
        return dm;
    }

    /// <summary>MessageMgr with its message list (MessagePanelMgr), the message prefab, and the fullscreen and icon captions.</summary>
    public static MessageMgr AddMessageMgr(Transform parent)
    {
        var mm = DlgUi<RectTransform>("MessageMgr", parent).gameObject.AddComponent<MessageMgr>();
        mm.msgHost = DlgUi<RectTransform>("ui_messages", mm.transform);
        mm.msgHost.gameObject.AddComponent<MessagePanelMgr>();
        var msg = DlgUi<RectTransform>("msg", Prefabs());
        msg.gameObject.AddComponent<MsgTimedDestroy>();
        DlgUi<Text>("text", msg);
        mm.msgPrefab = msg;
        mm.msgHostFullscreen = Caption("ui_fullscreen", mm.transform, out mm.msgTextFullscreen);
        mm.msgHostFullscreenIcon = Caption("ui_fullscreenIcon", mm.transform, out mm.msgTextFullscreenIcon);
        mm.msgIconFullscreenIcon = DlgUi<Image>("icon", mm.msgHostFullscreenIcon);
        return mm;
    }

    static Transform Caption(string name, Transform parent, out Text text)
    {
        var host = DlgUi<Image>(name, parent);
        host.gameObject.AddComponent<TimedDisable>().disableTrg = new Component[0];
        host.gameObject.AddComponent<DisableByMsgTerminate>();
        text = DlgUi<Text>("text", host.transform);
        text.gameObject.AddComponent<uiFSTextTyper>();
        return host.transform;
    }

    /// <summary>The journal with its pages: the main page (chapter, date, chores with their ticks, behaviour band, speech
    /// log) and the kill page (hints, riddle), a tab per kill page, and the HUD notification icon. Pages and chores are
    /// the level's.</summary>
    public static JournalMgr AddJournal(Transform parent, JournalMgr.KillPage[] pages, JournalMgr.Chore[] chores)
    {
        var jm = DlgUi<RectTransform>("JournalMgr", parent).gameObject.AddComponent<JournalMgr>();
        jm.killPages = pages;
        jm.chores = chores;
        var h = jm.hook;
        h.journalUI = DlgUi<Image>("ui_journal", jm.transform).gameObject;
        h.mainPage = DlgUi<Image>("mainPage", h.journalUI.transform).gameObject;
        h.killPage = DlgUi<Image>("killPage", h.journalUI.transform).gameObject;
        h.oldLines = DlgUi<Text>("speechLog", h.mainPage.transform);
        h.speechLogObject = h.oldLines.gameObject.AddComponent<Selectable>();
        h.chapterIndex = LocLine("chapter", h.mainPage.transform, Var());
        h.behaviorPercent = LocLine("behaviour", h.mainPage.transform, Var(), new uiLocLine.Element { type = uiLocLine.Element.ElmType.Direct, value = "%" });
        h.date = DlgUi<Text>("date", h.mainPage.transform);
        h.chapterName = DlgUi<Text>("chapterName", h.mainPage.transform);
        h.behStatus = DlgUi<Text>("behStatus", h.mainPage.transform);
        h.behPcent = DlgUi<Text>("behPcent", h.mainPage.transform);
        h.choreTexts = new Text[chores.Length];
        h.choreCompleteIcons = new Image[chores.Length];
        for (int i = 0; i < chores.Length; i++)
        {
            h.choreTexts[i] = DlgUi<Text>("chore" + i, h.mainPage.transform);
            h.choreTexts[i].text = chores[i].choreName;
            h.choreCompleteIcons[i] = DlgUi<Image>("tick", h.choreTexts[i].transform);
        }
        h.killPageLinks = new Button[pages.Length];
        for (int i = 0; i < pages.Length; i++)
        {
            var tab = DlgUi<Image>("tab" + i, h.journalUI.transform);
            h.killPageLinks[i] = tab.gameObject.AddComponent<Button>();
            h.killPageLinks[i].targetGraphic = tab;
            int page = i;
            h.killPageLinks[i].onClick.AddListener(() => jm.SetCurrentPage(page));
        }
        h.killHints = new Text[5];
        for (int i = 0; i < h.killHints.Length; i++) h.killHints[i] = DlgUi<Text>("hint" + i, h.killPage.transform);
        h.riddleText = DlgUi<Text>("riddle", h.killPage.transform);
        h.killPageCloseBtn = DlgUi<Image>("close", h.killPage.transform).gameObject.AddComponent<Button>();
        h.killPageCloseBtn.onClick.AddListener(() => jm.SetCurrentPage(-1));
        jm.genBlankSlateTabGraphic = new Sprite { name = "tab" };
        jm.targetingImage = DlgUi<Image>("tabMarker", h.journalUI.transform);
        h.notificationIcon = DlgUi<Image>("ui_journalNotification", parent);
        h.journalUI.SetActive(false);
        return jm;
    }

    static uiLocLine.Element Var() { return new uiLocLine.Element { type = uiLocLine.Element.ElmType.Var }; }
    static uiLocLine LocLine(string name, Transform parent, params uiLocLine.Element[] elements)
    {
        var l = DlgUi<Text>(name, parent).gameObject.AddComponent<uiLocLine>();
        l.elements = elements;
        return l;
    }

    /// <summary>The achievements object: AchievementsMgr with its popup (text under a TimedDisable), the local statistics
    /// store and the achievements' saving instance.</summary>
    public static AchievementsMgr AddAchievements(Transform parent)
    {
        var go = DlgUi<RectTransform>("AchievementsMgr", parent).gameObject;
        var am = go.AddComponent<AchievementsMgr>();
        var popup = DlgUi<Image>("ui_achievement", go.transform);
        popup.gameObject.AddComponent<TimedDisable>().disableTrg = new Component[0];
        am.achTxt = DlgUi<Text>("text", popup.transform);
        go.AddComponent<AchievementLocalStorageSys>();
        go.AddComponent<SavingInstance_Achievements>().unique_id = "achievements";
        return am;
    }
}
