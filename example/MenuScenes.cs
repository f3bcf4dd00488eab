// The host's menu scenes, built as the scene files would hold them: 0_Menu (also loaded as Menu),
// LoadingScene and Upgrade (the gun shop). Placeholder art: named empty sprites and clips.
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using static Build;

public static class MenuScenes
{
    /// <summary>The ad service, created once and kept across scenes, and the sounds, which the menu scene holds each time it loads.</summary>
    static void Services(bool menu = false)
    {
        // The ad manager is created only while none exists, so one instance lasts across scenes.
        if (!AdManager.instance) Obj("AdManager").Add<AdManager>();
        // The menu rebuilds the sound manager on every load. Other scenes build one only when none
        // exists.
        if (menu || !Sound_Manager._instance)
        {
            var sounds = Obj("Sound_Manager");
            var manager = sounds.Add<Sound_Manager>();
            // Fill must come first: it creates the AudioSource children the loop reads, each with
            // a 1-second clip.
            Fill(manager, sounds);
            foreach (var music in new[] { manager.Sound_Menu, manager.Sound_PlayBG, manager.Sound_ForestTheme, manager.Sound_DesertTheme, manager.Sound_Snow })
                music.loop = true;
        }
    }

    public static GameObject Canvas()
    {
        // A bare UI root with a GraphicRaycaster, plus an EventSystem as a separate root, which
        // the level scene finds by name.
        var canvas = UI("Canvas", null);
        canvas.Add<GraphicRaycaster>();
        Obj("EventSystem").Add<EventSystem>();
        return canvas;
    }

    static Text Coins(GameObject parent)
    {
        var coins = Label("Text_Coins", parent);
        // The coin text is a child of the canvas given, with UpdateCoinCount attached.
        coins.gameObject.Add<UpdateCoinCount>();
        return coins;
    }

    /// <summary>The store page's two tabs and their panels; the packs panel starts hidden, both faded out.</summary>
    static (GameObject, GameObject, GameObject, GameObject) StoreTabs(GameObject store, Action<string> click)
    {
        // Both tab buttons use the page's click handler.
        var storeTab = Btn("Btn_Store", store, click).gameObject;
        var packsTab = Btn("Btn_Packs", store, click).gameObject;
        var storePanel = Faded("mg_Store", store).gameObject;
        Label("Text_StoreOffer", storePanel, "Coin packs");
        // The packs panel is inactive as well as faded, so it stays off the screen even if its
        // alpha is raised.
        var packs = Faded("mg_Packs", store, false).gameObject;
        Label("Text_PacksOffer", packs, "Weapon packs");
        // The order is store tab, packs tab, store panel, packs panel; both callers deconstruct it
        // in that order.
        return (storeTab, packsTab, storePanel, packs);
    }

    public static void Menu()
    {
        // true forces a fresh sound manager each time the menu loads.
        Services(true);
        var canvas = Canvas();
        var menu = canvas.Add<MenuHandler>();
        Action<string> click = menu.OnBtnClick;

        var main = Page("MainPage", canvas);
        var settings = Page("SettingsPage", canvas);
        var store = Page("StorePage", canvas);
        // The pages are held in this order: main, settings, store.
        menu.mg_UIObjs = new[] { main, settings, store };

        foreach (var name in new[] { "Btn_Play", "Btn_Settings", "Btn_MG", "Btn_LB", "Btn_Ach", "Btn_FreeCash", "Btn_Promo" })
            Btn(name, main, click);
        UI("Shine", main).Add<EffectSlide>();
        Label("Text_MGCount", main).gameObject.Add<UpdateMoregamesCount>();
        // NoAds is wired to the menu handler like the other main-page buttons, and is also kept as
        // a field.
        menu.mg_BtnNoads = Btn("Btn_NoAds", main, click).gameObject;

        foreach (var name in new[] { "Btn_Sound", "Btn_SignIn", "Btn_SetBack" })
            Btn(name, settings, click);
        menu.Btn_Rate = Btn("Btn_Rate", settings, click).gameObject;
        // Both sound texts start active; only sign-out starts hidden.
        menu.Text_SoundOn = Label("Text_SoundOn", settings, "Sound On").gameObject;
        menu.Text_SoundOff = Label("Text_SoundOff", settings, "Sound Off").gameObject;
        menu.spr_SignIn = Label("spr_SignIn", settings, "Sign In").gameObject;
        menu.spr_SignOut = Label("spr_SignOut", settings, "Sign Out", false).gameObject;
        var sensitivity = canvas.Add<Checkslidervalue>();
        sensitivity._Slidervalue = Sld("Slider_Sensitivity", settings, 0, 10);
        // The slider's value changes, including Host's slide command, run the sensitivity check.
        sensitivity._Slidervalue.onValueChanged.AddListener(v => sensitivity.CheckSlidervaluefunc());

        (menu.mg_BtnStore, menu.mg_BtnPacks, menu.mg_Store, menu.mg_Packs) = StoreTabs(store, click);
        Btn("Btn_StoreBack", store, click);

        // Level selection starts hidden, with its content, scrollbar and scroll rect under one
        // object.
        var selection = UI("LevelSelection", canvas, false);
        menu.mg_LvlSel = selection;
        var levels = selection.Add<LevelSelectionHandler>();
        Btn("Btn_LSBack", selection, click);
        Btn("Btn_StoreM", selection, click);
        var content = UI("Content", selection);
        levels._content = content.transform;
        levels._contentRect = (RectTransform)content.transform;
        levels._horzBar = UI("Scrollbar", selection).Add<Scrollbar>();
        levels._scrRect = selection.Add<ScrollRect>();
        var mission = Img("MissionPanel", selection);
        // The mission panel is faded out, so Host.Screen skips it and its texts until its alpha
        // rises.
        mission.gameObject.Add<CanvasGroup>().alpha = 0;
        var levelNum = Label("Text_LevelNum", mission.gameObject);
        var fireRate = Label("Text_ReqFireRate", mission.gameObject);
        var difficultyText = Label("Text_Difficulty", mission.gameObject);
        var rewards = Label("Text_Rewards", mission.gameObject);
        // One locked and one unlocked sprite are shared by every level's details.
        Sprite locked = new Sprite("spr_Locked"), unlocked = new Sprite("spr_Unlocked");
        string[] difficulty = { "Basic", "Medium", "Hard" };
        for (int i = 1; i <= StaticVariables.mi_TotalLevels; i++)
        {
            // Copied per pass so each lambda keeps its own level number.
            int level = i;
            var button = Btn("Level_" + level, content.gameObject, _ => levels.Select_Level(level));
            // Children are made in the order Image, Text, Lock, Details, which puts Lock at index
            // 2, where Host.Token looks.
            Img("Image", button.gameObject).color = new Color(0.4f, 0.4f, 0.4f);
            Label("Text", button.gameObject);
            Img("Lock", button.gameObject);
            // Declared before the button so its lambda can refer to it. The variable is read only
            // on click, after the next lines set it.
            LevelDetails details = null;
            var detailsButton = Btn("Details_" + level, button.gameObject, _ => details.SelectLevel());
            details = detailsButton.gameObject.Add<LevelDetails>();
            // Each details button gets a disabled Animator, which is added to the menu handler's
            // list.
            var animator = detailsButton.gameObject.Add<Animator>();
            animator.enabled = false;
            menu.animators.Add(animator);
            details.mi_LevelNum = level;
            details.mg_MissionPanel = mission.gameObject;
            // Fire rate rises by 3 per level: level 1 needs 43, level 20 needs 100. Rewards are
            // 100 coins times the level.
            details.mi_FireRate = 40 + level * 3;
            details.mi_Rewards = 100 * level;
            // Splits the levels into thirds. The index stays between 0 and 2 because level - 1 is
            // below the total. With twenty levels, 1 to 7 are Basic, 8 to 14 Medium and 15 to 20
            // Hard.
            details.ms_Difficulty = difficulty[(level - 1) * 3 / StaticVariables.mi_TotalLevels];
            details.clr_Sniper = new Color(0.2f, 0.4f, 0.8f);
            details.clr_Assault = new Color(0.8f, 0.3f, 0.2f);
            details.Text_LevelNum = levelNum;
            details.Text_ReqFireRate = fireRate;
            details.Text_Difficulty = difficultyText;
            details.Text_Rewards = rewards;
            details.spr_Locked = locked;
            details.spr_Unlocked = unlocked;
        }
        // These store buttons report to the level selection handler, not the menu handler.
        menu.mg_BtnUAlvls = new[] { Btn("Btn_UALevels", store, levels.OnBtnClick).gameObject };
        levels.mg_BtnStoreUnlockUp = Btn("Btn_UAUpgrades", store, levels.OnBtnClick).gameObject;
        levels.mg_BtnUnlockAll = Btn("Btn_UnlockAll", store, levels.OnBtnClick).gameObject;
        menu.mg_UALPopup = UI("mg_UALPopup", canvas, false);
        // Runs after the explicit wiring, so placeholders go only to menu fields still unset.
        Fill(menu, canvas);
        Coins(canvas);

        // A hidden panel with one Test_N button per level, each selecting that level directly.
        var test = UI("TestSelection", canvas, false);
        var selector = test.Add<Test_Selection>();
        for (int i = 1; i <= StaticVariables.mi_TotalLevels; i++)
        {
            int level = i;
            Btn("Test_" + level, test, _ => selector.SelectLevel(level));
        }
    }

    public static void Loading()
    {
        var canvas = Canvas();
        var page = canvas.Add<LoadingPage>();
        // Fill creates txt_Loading as a UI child with a Text, since Text is a UnityEngine graphic.
        // The next line depends on that.
        Fill(page, canvas);
        page.txt_Loading.text = "Loading";
    }

    /// <summary>
    /// Five names and stats per gun type; index i in every array is gun i + 1.
    /// </summary>
    static readonly string[] SniperNames = { "Hunter", "Ranger", "Predator", "Sentinel", "Apex" };
    static readonly string[] AssaultNames = { "Striker", "Raider", "Vanguard", "Warden", "Titan" };
    public static readonly float[] SniperAccuracy = { 60, 70, 80, 88, 95 };
    public static readonly float[] AssaultAccuracy = { 55, 65, 75, 85, 92 };
    public static readonly float[] AssaultMagazine = { 30, 35, 40, 45, 50 };

    public static void Upgrade()
    {
        // No argument, so an existing sound manager from the menu is kept.
        Services();
        var canvas = Canvas();
        var shop = canvas.Add<UpgradeManager>();
        Action<string> click = shop.OnBtnClick;
        var sniper = Page("SniperPage", canvas);
        var assault = Page("AssaultPage", canvas);
        var store = Page("StorePage", canvas);
        shop.mg_UIObjs = new[] { sniper, assault, store };

        var guns = Obj("Guns");
        // Five inactive guns of each type, Sniper_1 to Sniper_5 and Assault_1 to Assault_5, under
        // one root.
        shop.mg_SniperGuns = new GameObject[5];
        shop.mg_AssaultGuns = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            shop.mg_SniperGuns[i] = Obj("Sniper_" + (i + 1), guns, null, false);
            shop.mg_AssaultGuns[i] = Obj("Assault_" + (i + 1), guns, null, false);
        }
        shop.ms_SniperGunNames = SniperNames;
        shop.mf_SniperAccuracy = SniperAccuracy;
        shop.mf_SniperFireRate = new float[] { 40, 50, 60, 70, 80 };
        shop.mf_SniperReloadTime = new float[] { 4, 3.5f, 3, 2.5f, 2 };
        shop.mf_SniperMagazine = new float[] { 5, 5, 6, 8, 10 };
        // The first gun of each type costs 0.
        shop.mi_SniperCost = new[] { 0, 1000, 2500, 5000, 8000 };
        shop.ms_Assault_GunNames = AssaultNames;
        shop.mf_AssaultAccuracy = AssaultAccuracy;
        shop.mf_AssaultFireRate = new float[] { 60, 70, 78, 85, 95 };
        shop.mf_AssaultReloadTime = new float[] { 3, 2.8f, 2.5f, 2.2f, 2 };
        shop.mf_AssaultMagazine = AssaultMagazine;
        shop.mi_AssaultCost = new[] { 0, 1500, 3000, 6000, 9000 };

        // Builds the same controls on both gun pages. The controls reach UpgradeManager fields
        // whose names are formed from the gun type.
        foreach (var (page, kind) in new[] { (sniper, "Sniper"), (assault, "Assault") })
        {
            foreach (var name in new[] { "Btn_Play", "Btn_Back", "Btn_StoreM" }) Btn(name, page, click);
            var next = Btn("Btn_NextUpgrade", page, click).gameObject;
            var prev = Btn("Btn_PrevUpgrade", page, click).gameObject;
            var buy = Btn("Btn_Buy", page, click).gameObject;
            var youtube = Btn("Btn_Youtube", page, click).gameObject;
            var fields = typeof(UpgradeManager);
            foreach (var stat in new[] { "GunName", "Accuracy", "FireRate", "ReloadTime", "Magazine", "Cost" })
                fields.GetField("Text_" + kind + stat).SetValue(shop, Label("Text_" + kind + stat, stat == "Cost" ? buy : page));
            foreach (var stat in new[] { "Accuracy", "FireRate", "ReloadTime", "Magazine" })
                fields.GetField("im_" + kind + stat).SetValue(shop, Img("im_" + kind + stat, page));
            // Button fields use a one-letter suffix: mg_BtnNextS for sniper, mg_BtnNextA for
            // assault.
            string s = kind == "Sniper" ? "S" : "A";
            fields.GetField("mg_BtnNext" + s).SetValue(shop, next);
            fields.GetField("mg_BtnPrev" + s).SetValue(shop, prev);
            fields.GetField("mg_BtnBuy_" + s).SetValue(shop, buy);
            fields.GetField("mg_BtnYoutube_" + s).SetValue(shop, youtube);
        }
        shop.mg_XRay = Label("mg_XRay", sniper, "X-Ray scope").gameObject;
        shop.mg_WarnPanel = UI("mg_WarnPanel", canvas, false);
        shop.Text_Warnmsg = Label("Text_Warnmsg", shop.mg_WarnPanel);

        (shop.mg_BtnStore, shop.mg_BtnPacks, shop.mg_Store, shop.mg_Packs) = StoreTabs(store, click);
        Btn("Btn_BackStore", store, click);
        // The two unlock-all-upgrades buttons are held sniper first, then assault.
        shop.mg_BtnUnlockAllUpgrades = new[] { Btn("Btn_UASnipers", store, click).gameObject, Btn("Btn_UAAssaults", store, click).gameObject };
        shop.mg_BtnStoreUnlockUp = Btn("Btn_UAUpgrades", store, click).gameObject;
        shop.mg_BtnUnlockAll = Btn("Btn_UnlockAll", store, click).gameObject;
        shop.mg_BtnStoreUnlockLvl = Btn("Btn_UALevels", store, click).gameObject;
        // NoAds sits directly on the canvas, outside every page.
        shop.mg_BtnNoads = Btn("Btn_NoAds", canvas, click).gameObject;
        // Runs last among the wiring, so only shop fields still unset get placeholder children.
        Fill(shop, canvas);
        Coins(canvas);
    }
}
