/*
 * Drives the menu scene, with its settings, store, level selection and sign-in, together with the
 * loading screen and the test selection, through the host's commands. Each test checks which pages
 * are shown, the values kept in StaticVariables and prefs, and the requests logged in
 * Ads.mlist_Requests. Engine.Reset inside a test restarts with the same prefs file, so the later
 * part checks what was saved. The helpers read a panel's CanvasGroup alpha, the lock image on a
 * level button, and open the hidden test panel.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    static MenuHandler Menu => MenuHandler._instance;
    static float Alpha(GameObject go) => go.GetComponent<CanvasGroup>().alpha;
    static void OpenTestSelection()
    {
        // GameObject.Find finds only active objects, so the hidden panel is reached by walking the
        // canvas's direct children.
        foreach (Transform panel in Find("Canvas").transform)
            if (panel.name == "TestSelection") panel.gameObject.SetActive(true);
    }
    /// <summary>
    /// A level is locked when the Image on its button's third child is enabled; Find returns null
    /// and this throws if Level_n is not active.
    /// </summary>
    static bool Locked(int level) => Find("Level_" + level).transform.GetChild(2).GetComponent<Image>().enabled;

    [Fact]
    public void SoundToggleIsSavedAndReadBackAfterRestart()
    {
        Load("0_Menu");
        Do("click Btn_Settings");
        Assert.True(Shown("Text_SoundOn"));
        Do("click Btn_Sound");
        Assert.Equal(0f, AudioListener.volume);
        Assert.True(Shown("Text_SoundOff"));

        Engine.Reset();
        Load("0_Menu");
        // After the restart the menu reads the saved sound status 0 and keeps the volume at 0.
        Assert.Equal(0, StaticVariables.iSoundStatus);
        Assert.Equal(0f, AudioListener.volume);
        NoErrors();
    }

    [Fact]
    public void MenuOpensOnMainPageWithMusicAndSavedVolume()
    {
        // The menu is expected to raise the volume to 1 when it opens with sound on.
        AudioListener.volume = 0; // as the loading screen leaves it
        Load("0_Menu", 0.5f);
        Assert.True(Shown("MainPage"));
        Assert.False(Shown("SettingsPage") || Shown("StorePage") || Shown("LevelSelection"));
        Assert.True(Sound_Manager._instance.Sound_Menu.isPlaying);
        Assert.Equal(1f, AudioListener.volume);
        Engine.Run(3);
        Assert.True(Sound_Manager._instance.Sound_Menu.isPlaying);
        Assert.Contains("RunActions Menu level 1 coins 0", Ads.mlist_Requests);

        // Loaded again, the menu's own sound manager leaves the kept one alone.
        Sound_Manager._instance.name = "KeptSounds";
        Load("0_Menu");
        Assert.Null(Find("Sound_Manager"));
        Assert.True(Sound_Manager._instance.Sound_Menu.isPlaying);
        NoErrors();
    }

    [Fact]
    public void SettingsPageAndBackWithSensitivitySavedAfterRestart()
    {
        Load("0_Menu");
        Do("click Btn_Settings");
        Assert.True(Shown("SettingsPage"));
        Assert.False(Shown("MainPage"));
        Do("slide Slider_Sensitivity 3.2");
        // A slider value of 3.2 is expected to store a sensitivity of 4.
        Assert.Equal(4, Checkslidervalue.Sensitivityvalue);
        Do("click Btn_SetBack");
        Assert.True(Shown("MainPage"));
        Assert.False(Shown("SettingsPage"));

        Engine.Reset();
        // The static is set to 5 before loading, so a 4 afterwards must come from the saved prefs
        // and not from the value left over.
        Checkslidervalue.Sensitivityvalue = 5;
        Load("0_Menu");
        Assert.Equal(4, Checkslidervalue.Sensitivityvalue);
        Do("click Btn_Settings");
        Assert.Equal(4f, Find<Slider>("Slider_Sensitivity").value);
        NoErrors();
    }

    [Fact]
    public void StorePageFromLevelSelectionWithStoreAndPacksTabsAndBack()
    {
        Load("0_Menu");
        // The half-second wait lets the store panel fade in to alpha 1.
        Do("click Btn_Play", "click Btn_StoreM", "wait 0.5");
        Assert.True(Shown("StorePage"));
        Assert.False(Shown("LevelSelection"));
        Assert.Equal(1f, Alpha(Menu.mg_Store));

        Do("click Btn_Packs");
        Assert.Equal(1f, Alpha(Find("mg_Packs")));
        Assert.False(Menu.mg_Store.activeSelf);
        // The selected tab's button takes the menu's spr_Sel sprite.
        Assert.Equal(Menu.spr_Sel, Find<Image>("Btn_Packs").sprite);

        Do("click Btn_Store", "wait 0.5");
        Assert.True(Shown("mg_Store"));
        Assert.Equal(1f, Alpha(Menu.mg_Store));

        Do("click Btn_StoreBack");
        Assert.False(Shown("StorePage"));
        Assert.True(Shown("LevelSelection"));
        // Going back leaves the store faded out.
        Assert.Equal(0f, Alpha(Menu.mg_Store));
        NoErrors();
    }

    [Fact]
    public void PlayOpensLevelSelectionWithLocksLabelsAndScrollThenBack()
    {
        StaticVariables.mi_UnlockedLevels = 5;
        Load("0_Menu");
        Do("click Btn_Play");
        Assert.True(Shown("LevelSelection"));
        Assert.False(Locked(5));
        Assert.True(Locked(6));
        // The first child's colour is white on an unlocked level and some other colour on a locked
        // one.
        Assert.Equal(Color.white, Find("Level_5").transform.GetChild(0).GetComponent<Image>().color);
        Assert.NotEqual(Color.white, Find("Level_6").transform.GetChild(0).GetComponent<Image>().color);
        Assert.Equal("LEVEL 12", Find("Level_12").transform.GetChild(1).GetComponent<Text>().text);
        // With five levels unlocked the scrollbar starts at 0.17 (to three places).
        Assert.Equal(0.17f, Find<Scrollbar>("Scrollbar").value, 3);
        Assert.Contains("RunActions LvlSelection level 1 coins 0", Ads.mlist_Requests);

        Do("click Btn_LSBack");
        Assert.False(Shown("LevelSelection"));
        Assert.True(Shown("MainPage"));
        NoErrors();
    }

    [Fact]
    public void UnlockedLevelSetsLevelAndGunThenLoadsUpgradeThroughLoadingScreen()
    {
        StaticVariables.mi_UnlockedLevels = 5;
        Load("0_Menu");
        Do("click Btn_Play", "click Level_4");
        Assert.Equal(4, StaticVariables.mi_CurrentLevel);
        Assert.Equal(2, StaticVariables.mi_Guntype);
        // The loading screen comes first, and after 3 seconds the gun shop's scene, Upgrade, is
        // shown.
        Assert.Equal("LoadingScene", Scene);
        Do("wait 3");
        Assert.Equal("Upgrade", Scene);
        NoErrors();
    }

    [Fact]
    public void LockedLevelAsksTheStoreAndStaysLockedWhenUnpaid()
    {
        StaticVariables.mi_UnlockedLevels = 2;
        Load("0_Menu");
        Do("click Btn_Play");
        Assert.Equal(0f, Find<Scrollbar>("Scrollbar").value); // no scroll with 2 or fewer unlocked
        Do("click Level_3");
        // A locked level asks the store for item 2. No purchase completes, so the unlock count,
        // the current level and the scene stay as they were.
        Assert.Contains("BuyItem 2", Ads.mlist_Requests);
        Assert.Equal(2, StaticVariables.mi_UnlockedLevels);
        Assert.Equal(2, StaticVariables.mi_CurrentLevel);
        Assert.True(Locked(3));
        Assert.Equal("0_Menu", Scene);
        NoErrors();
    }

    [Fact]
    public void LevelDetailsSelectNewestUnlockedThenOthersWithDifficultyColours()
    {
        StaticVariables.mi_UnlockedLevels = 15;
        Load("0_Menu");
        Do("click Btn_Play", "wait 0.1");
        var panel = Find<Image>("MissionPanel");
        var details = Find<LevelDetails>("Details_15");
        // With 15 unlocked, the newest level is selected: mission 15, an assault level, shown with
        // the hard colour red.
        Assert.Equal("Mission 15", Text("Text_LevelNum"));
        Assert.Equal(15, StaticVariables.mi_CurrentLevel);
        Assert.Equal(2, StaticVariables.mi_Guntype);
        Assert.Equal(details.clr_Assault, panel.color);
        Assert.Equal(Color.red, Find<Text>("Text_Difficulty").color);
        Assert.Equal(1f, Alpha(panel.gameObject));
        // Level 16, beyond the unlocked count, shows the locked sprite.
        Assert.Equal(details.spr_Locked, Find<Image>("Level_16").sprite);

        Do("click Details_8");
        Assert.Equal("Mission 8", Text("Text_LevelNum"));
        Assert.Equal("Medium", Text("Text_Difficulty"));
        Assert.Equal(Color.yellow, Find<Text>("Text_Difficulty").color);
        Assert.Equal(8, StaticVariables.mi_CurrentLevel);
        Assert.Equal(1, StaticVariables.mi_Guntype);
        Assert.Equal(details.clr_Sniper, panel.color);
        // Only the selected entry animates; the one selected before stops.
        Assert.True(Find<Animator>("Details_8").enabled);
        Assert.False(details.GetComponent<Animator>().enabled);

        Do("click Details_1");
        Assert.Equal(Color.green, Find<Text>("Text_Difficulty").color);

        Do("click Details_16");
        // A locked entry cannot be selected, so the last selection, mission 1, stays.
        Assert.Equal("Mission 1", Text("Text_LevelNum"));
        Assert.Equal(1, StaticVariables.mi_CurrentLevel);
        NoErrors();
    }

    [Fact]
    public void MoreGamesLeaderboardsAchievementsAndFreeCashReachTheService()
    {
        Load("0_Menu");
        Do("click Btn_MG", "click Btn_LB", "click Btn_Ach", "click Btn_FreeCash");
        Assert.Equal(new[] { "ShowMoreGames", "ShowLeaderBoards", "ShowAchievements", "ShowRewardVideo 1000 Coins" },
            Ads.mlist_Requests.Where(r => !r.StartsWith("RunActions")));
        Assert.Equal(0, StaticVariables.mi_TotalCoins);
        NoErrors();
    }

    [Fact]
    public void NoAdsButtonHidesOncePurchaseIsSaved()
    {
        Load("0_Menu");
        Assert.True(Shown("Btn_NoAds"));
        PlayerPrefs.SetString("NoAds", "true");
        // One frame after NoAds is saved, the button is hidden.
        Engine.Frame();
        Assert.False(Shown("Btn_NoAds"));
        NoErrors();
    }

    [Fact]
    public void SignInButtonSwapsSignInSpritesBothWays()
    {
        Load("0_Menu");
        Do("click Btn_Settings");
        Assert.True(Shown("spr_SignIn"));
        Assert.False(Shown("spr_SignOut"));
        Do("click Btn_SignIn");
        Assert.False(Shown("spr_SignIn"));
        Assert.True(Shown("spr_SignOut"));

        // The state outlives the menu: back from the gun shop, Settings still shows it.
        Do("click Btn_SetBack", "click Btn_Play", "click Level_1", "wait 3", "click Btn_Back", "wait 3", "click Btn_LSBack", "click Btn_Settings");
        Assert.Equal("0_Menu", Scene);
        Assert.False(Shown("spr_SignIn"));
        Assert.True(Shown("spr_SignOut"));
        Do("click Btn_SignIn");
        Assert.True(Shown("spr_SignIn"));
        Assert.False(Shown("spr_SignOut"));
        NoErrors();
    }

    [Fact]
    public void UnlockAllLevelsCallbackUnlocksEveryLevelAndHidesPurchaseButtons()
    {
        Load("0_Menu");
        Do("click Btn_Play");
        Assert.True(Locked(20));
        // The purchase callback is called directly, with no store involved.
        LevelSelectionHandler._instance.UnlockAllLvls();
        Assert.Equal(20, StaticVariables.mi_UnlockedLevels);
        Assert.False(Locked(20));
        Assert.False(Menu.mg_BtnUAlvls[0].activeSelf);
        Assert.False(Menu.mg_BtnNoads.activeSelf);
        // The unlock-all and store unlock-upgrade buttons stay while not every gun is owned.
        Assert.True(LevelSelectionHandler._instance.mg_BtnUnlockAll.activeSelf); // upgrades not owned
        Assert.True(LevelSelectionHandler._instance.mg_BtnStoreUnlockUp.activeSelf);

        // Setting the unlocked-gun strings to their reference strings stands for owning all guns,
        // which hides those buttons.
        StaticVariables.strUnlockedSnipers = StaticVariables.strUnlockedSniperRef;
        StaticVariables.strUnlockedAssaults = StaticVariables.strUnlockedAssaultRef;
        LevelSelectionHandler._instance.Check_InappBtnVis();
        Assert.False(LevelSelectionHandler._instance.mg_BtnUnlockAll.activeSelf);
        Assert.False(LevelSelectionHandler._instance.mg_BtnStoreUnlockUp.activeSelf);
        NoErrors();
    }

    [Fact]
    public void LoadingScreenShowsPercentAndCyclingDotsThenLoadsTheScene()
    {
        StaticVariables._sSceneToLoad = "Upgrade";
        Load("LoadingScene", 0.05f);
        // The loading screen silences audio and shows 0 % once 0.05 seconds have passed.
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal("0 %", Text("txt_Loading1"));
        var dots = new List<string>();
        var percents = new List<string>();
        // Each frame records the percent text, and the dot text whenever it changes, until the
        // scene changes or 5 seconds of game time pass.
        while (Scene == "LoadingScene" && Time.time < 5)
        {
            if (dots.Count == 0 || dots[^1] != Text("txt_Loading")) dots.Add(Text("txt_Loading"));
            percents.Add(Text("txt_Loading1"));
            Engine.Frame();
        }
        // The dots run from none to three and then start again.
        Assert.Equal(new[] { "Loading", "Loading.", "Loading..", "Loading...", "Loading", "Loading." }, dots.Take(6));
        Assert.Contains("40 %", percents);
        Assert.Equal("Upgrade", Scene);
        NoErrors();
    }

    [Fact]
    public void TestSelectionLoadsAssaultForEvenAndSniperForOddLevels()
    {
        Load("0_Menu");
        // The test buttons are hidden until the panel is opened.
        Assert.False(Shown("Test_4"));
        OpenTestSelection();
        // Level 4 is even, so it takes gun type 2 and loads Assault_Forest after the loading
        // screen.
        Do("click Test_4");
        Assert.Equal(4, StaticVariables.mi_CurrentLevel);
        Assert.Equal(2, StaticVariables.mi_Guntype);
        Assert.Equal("LoadingScene", Scene);
        Do("wait 3");
        Assert.Equal("Assault_Forest", Scene);

        Load("0_Menu");
        OpenTestSelection();
        // Level 7 is odd, so it takes gun type 1 and loads Sniper_Forest.
        Do("click Test_7", "wait 3");
        Assert.Equal(7, StaticVariables.mi_CurrentLevel);
        Assert.Equal(1, StaticVariables.mi_Guntype);
        Assert.Equal("Sniper_Forest", Scene);
        NoErrors();
    }
}
