// The game scene's dialog box, HUD messages, journal and achievements, made in code as the scene holds them (blank
// placeholders for the art). Prefabs are kept under an inactive holder so they do not run.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static Transform prefabHolder;
    static Transform Prefabs()
    {
        if (!prefabHolder) { prefabHolder = new GameObject("prefabs").transform; prefabHolder.gameObject.SetActive(false); }
        return prefabHolder;
    }

    /// <summary>The dialog box (speaker name, line, avatar, thought-bubble look) and the speech icon prefab, under parent.</summary>
    public static DialogMgr AddDialogMgr(Transform parent)
    {
        var dm = Ui<RectTransform>("DialogMgr", parent).gameObject.AddComponent<DialogMgr>();
        var box = Ui<Image>("ui_dialogBox", dm.transform);
        dm.dialogBox = box.gameObject;
        dm.nameText = Ui<Text>("name", box.transform);
        dm.lineText = Ui<Text>("line", box.transform);
        dm.avatarImage = Ui<Image>("avatar", box.transform);
        dm.avatarSprites = new[] { new Sprite { name = "avatar_Lucius" }, new Sprite { name = "avatar_Lucifer" } };
        dm.thoughtBubbleLook = Ui<Image>("thoughtBubble", box.transform).gameObject;
        var icon = Ui<Image>("speechIcon", Prefabs());
        icon.gameObject.AddComponent<HUDtrackingSys>();
        dm.speechIconPref = icon.gameObject;
        return dm;
    }

    /// <summary>MessageMgr with its message list (MessagePanelMgr), the message prefab, and the fullscreen and icon captions.</summary>
    public static MessageMgr AddMessageMgr(Transform parent)
    {
        var mm = Ui<RectTransform>("MessageMgr", parent).gameObject.AddComponent<MessageMgr>();
        mm.msgHost = Ui<RectTransform>("ui_messages", mm.transform);
        mm.msgHost.gameObject.AddComponent<MessagePanelMgr>();
        var msg = Ui<RectTransform>("msg", Prefabs());
        msg.gameObject.AddComponent<MsgTimedDestroy>();
        Ui<Text>("text", msg);
        mm.msgPrefab = msg;
        mm.msgHostFullscreen = Caption("ui_fullscreen", mm.transform, out mm.msgTextFullscreen);
        mm.msgHostFullscreenIcon = Caption("ui_fullscreenIcon", mm.transform, out mm.msgTextFullscreenIcon);
        mm.msgIconFullscreenIcon = Ui<Image>("icon", mm.msgHostFullscreenIcon);
        return mm;
    }

    static Transform Caption(string name, Transform parent, out Text text)
    {
        var host = Ui<Image>(name, parent);
        host.gameObject.AddComponent<TimedDisable>().disableTrg = new Component[0];
        host.gameObject.AddComponent<DisableByMsgTerminate>();
        text = Ui<Text>("text", host.transform);
        text.gameObject.AddComponent<uiFSTextTyper>();
        return host.transform;
    }

    /// <summary>The journal with its pages: the main page (chapter, date, chores with their ticks, behaviour band, speech
    /// log) and the kill page (hints, riddle), a tab per kill page, and the HUD notification icon. Pages and chores are
    /// the level's.</summary>
    public static JournalMgr AddJournal(Transform parent, JournalMgr.KillPage[] pages, JournalMgr.Chore[] chores)
    {
        var jm = Ui<RectTransform>("JournalMgr", parent).gameObject.AddComponent<JournalMgr>();
        jm.killPages = pages;
        jm.chores = chores;
        var h = jm.hook;
        h.journalUI = Ui<Image>("ui_journal", jm.transform).gameObject;
        h.mainPage = Ui<Image>("mainPage", h.journalUI.transform).gameObject;
        h.killPage = Ui<Image>("killPage", h.journalUI.transform).gameObject;
        h.oldLines = Ui<Text>("speechLog", h.mainPage.transform);
        h.speechLogObject = h.oldLines.gameObject.AddComponent<Selectable>();
        h.chapterIndex = LocLine("chapter", h.mainPage.transform, Var());
        h.behaviorPercent = LocLine("behaviour", h.mainPage.transform, Var(), new uiLocLine.Element { type = uiLocLine.Element.ElmType.Direct, value = "%" });
        h.date = Ui<Text>("date", h.mainPage.transform);
        h.chapterName = Ui<Text>("chapterName", h.mainPage.transform);
        h.behStatus = Ui<Text>("behStatus", h.mainPage.transform);
        h.behPcent = Ui<Text>("behPcent", h.mainPage.transform);
        h.choreTexts = new Text[chores.Length];
        h.choreCompleteIcons = new Image[chores.Length];
        for (int i = 0; i < chores.Length; i++)
        {
            h.choreTexts[i] = Ui<Text>("chore" + i, h.mainPage.transform);
            h.choreTexts[i].text = chores[i].choreName;
            h.choreCompleteIcons[i] = Ui<Image>("tick", h.choreTexts[i].transform);
        }
        h.killPageLinks = new Button[pages.Length];
        for (int i = 0; i < pages.Length; i++)
        {
            var tab = Ui<Image>("tab" + i, h.journalUI.transform);
            h.killPageLinks[i] = tab.gameObject.AddComponent<Button>();
            h.killPageLinks[i].targetGraphic = tab;
            int page = i;
            h.killPageLinks[i].onClick.AddListener(() => jm.SetCurrentPage(page));
        }
        h.killHints = new Text[5];
        for (int i = 0; i < h.killHints.Length; i++) h.killHints[i] = Ui<Text>("hint" + i, h.killPage.transform);
        h.riddleText = Ui<Text>("riddle", h.killPage.transform);
        h.killPageCloseBtn = Ui<Image>("close", h.killPage.transform).gameObject.AddComponent<Button>();
        h.killPageCloseBtn.onClick.AddListener(() => jm.SetCurrentPage(-1));
        jm.genBlankSlateTabGraphic = new Sprite { name = "tab" };
        jm.targetingImage = Ui<Image>("tabMarker", h.journalUI.transform);
        h.notificationIcon = Ui<Image>("ui_journalNotification", parent);
        h.journalUI.SetActive(false);
        return jm;
    }

    static uiLocLine.Element Var() { return new uiLocLine.Element { type = uiLocLine.Element.ElmType.Var }; }
    static uiLocLine LocLine(string name, Transform parent, params uiLocLine.Element[] elements)
    {
        var l = Ui<Text>(name, parent).gameObject.AddComponent<uiLocLine>();
        l.elements = elements;
        return l;
    }

    /// <summary>The achievements object: AchievementsMgr with its popup (text under a TimedDisable), the local statistics
    /// store and the achievements' saving instance.</summary>
    public static AchievementsMgr AddAchievements(Transform parent)
    {
        var go = Ui<RectTransform>("AchievementsMgr", parent).gameObject;
        var am = go.AddComponent<AchievementsMgr>();
        var popup = Ui<Image>("ui_achievement", go.transform);
        popup.gameObject.AddComponent<TimedDisable>().disableTrg = new Component[0];
        am.achTxt = Ui<Text>("text", popup.transform);
        go.AddComponent<AchievementLocalStorageSys>();
        go.AddComponent<SavingInstance_Achievements>().unique_id = "achievements";
        return am;
    }
}
