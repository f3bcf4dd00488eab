/*
 * Checks the gun shop scene: Shop sets the current level and gun type and loads Upgrade, then
 * next, previous, buy, play, store and back are checked against page visibility, gun texts, coins
 * and the saved unlock strings. Each unlock string holds one character per gun, so buying gun 2
 * turns "100000000000000" into "110000000000000". Play and Back leave through LoadingScene, which
 * reaches the target scene a few seconds later.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UpgradeTests : GameTest
{
    /// <summary>Opens the gun shop as level selection leaves it: current level and its gun type.</summary>
    static void Shop(int level, int gunType)
    {
        // Both statics are set before Load because the shop reads them when the scene opens.
        StaticVariables.mi_CurrentLevel = level;
        StaticVariables.mi_Guntype = gunType;
        Load("Upgrade");
    }

    [Fact]
    public void OpensOnTheGunTypePageWithTheSavedGunAndItsStats()
    {
        // Level 4 opens the assault page on the saved gun 3, whose price is 3000.
        StaticVariables.mi_Selected_Assault = 3;
        Shop(4, 2);
        Assert.True(Shown("AssaultPage"));
        Assert.False(Shown("SniperPage"));
        Assert.True(Shown("Assault_3"));
        Assert.Equal("Vanguard", Text("Text_AssaultGunName"));
        // 75 % accuracy fills its bar to 0.75, and a 2.5 s reload fills its bar to 0.5.
        Assert.Equal("75 %", Text("Text_AssaultAccuracy"));
        Assert.Equal("2.5s", Text("Text_AssaultReloadTime"));
        Assert.Equal(0.75f, Find<Image>("im_AssaultAccuracy").fillAmount, 3);
        Assert.Equal(0.5f, Find<Image>("im_AssaultReloadTime").fillAmount, 3);
        Assert.Equal("3000", Text("Text_AssaultCost"));
        Assert.Contains("RunActions Upgrade level 1 coins 0", Ads.mlist_Requests);
        NoErrors();
    }

    [Fact]
    public void Level5OpensOnSniper2WhateverIsSaved()
    {
        StaticVariables.mi_Selected_Sniper = 4;
        Shop(5, 1);
        // Level 5 forces sniper 2, Ranger with the X-ray mark, over a saved 4. Level 3 then shows
        // the saved gun 4, Sentinel.
        Assert.Equal("Ranger", Text("Text_SniperGunName"));
        Assert.True(Shown("mg_XRay"));
        Shop(3, 1);
        Assert.Equal("Sentinel", Text("Text_SniperGunName"));
        NoErrors();
    }

    [Fact]
    public void NextAndPrevBrowseAndHideAtTheEnds()
    {
        Shop(1, 1);
        Assert.False(Shown("Btn_PrevUpgrade"));
        Assert.False(Shown("mg_XRay"));
        // Four Nexts from gun 1 reach gun 5, Apex, the last one, so Next hides. One Prev returns
        // to gun 4, Sentinel.
        Do("click Btn_NextUpgrade", "click Btn_NextUpgrade", "click Btn_NextUpgrade", "click Btn_NextUpgrade");
        Assert.Equal("Apex", Text("Text_SniperGunName"));
        Assert.False(Shown("Btn_NextUpgrade"));
        Do("click Btn_PrevUpgrade");
        Assert.Equal("Sentinel", Text("Text_SniperGunName"));
        Assert.True(Shown("Btn_NextUpgrade") && Shown("Btn_PrevUpgrade"));

        // Two quick taps from gun 2 stop at gun 1.
        Do("click Btn_PrevUpgrade", "click Btn_PrevUpgrade");
        var prev = Find<Button>("Btn_PrevUpgrade");
        // Invoking onClick directly runs both handlers back to back with no frame between them.
        // After a second the shop still rests on gun 1, Hunter.
        prev.onClick.Invoke();
        prev.onClick.Invoke();
        Engine.Run(1);
        Assert.Equal("Hunter", Text("Text_SniperGunName"));
        Assert.False(Shown("Btn_PrevUpgrade"));
        NoErrors();
    }

    [Fact]
    public void BuyWithABalanceEqualToTheCostUnlocksAndSaves()
    {
        StaticVariables.mi_UnlockedLevels = 5;
        StaticVariables.mi_TotalCoins = 1000;
        Shop(5, 1);
        Assert.True(Shown("mg_WarnPanel"));
        Assert.Equal("1000", Text("Text_Coins"));
        Assert.Equal("1000", Text("Text_SniperCost"));
        // A balance equal to the 1000 price is enough. The buy button, price and warning then
        // hide.
        Do("click Btn_Buy");
        Assert.False(Shown("Btn_Buy"));
        Assert.False(Shown("Text_SniperCost"));
        Assert.False(Shown("mg_WarnPanel"));
        Assert.Equal("0", Text("Text_Coins"));
        // The coins and unlock string keep their new values after Engine.Reset, so the purchase
        // was saved.
        Engine.Reset();
        Assert.Equal(0, StaticVariables.mi_TotalCoins);
        Assert.Equal("110000000000000", StaticVariables.strUnlockedSnipers);
        NoErrors();
    }

    [Fact]
    public void BuyWithoutEnoughCoinsAsksTheStoreAndChangesNothing()
    {
        StaticVariables.mi_TotalCoins = 1499;
        Shop(4, 2);
        // 1499 is short of assault gun 2's price, so Buy sends "BuyItem 1" and leaves coins,
        // unlocks and the button unchanged.
        Do("click Btn_NextUpgrade", "click Btn_Buy");
        Assert.Contains("BuyItem 1", Ads.mlist_Requests);
        Assert.Equal(1499, StaticVariables.mi_TotalCoins);
        Assert.Equal("100000000000000", StaticVariables.strUnlockedAssaults);
        Assert.True(Shown("Btn_Buy"));
        NoErrors();
    }

    [Fact]
    public void PlayWithAnUnlockedGunSavesItAndLoadsTheLevelSceneByTheme()
    {
        StaticVariables.strUnlockedAssaults = "110000000000000";
        Shop(4, 2);
        // Assault gun 2 is already unlocked, so Play saves it as the selection and loads the level
        // through LoadingScene.
        Do("click Btn_NextUpgrade", "click Btn_Play");
        Assert.Equal("LoadingScene", Scene);
        Assert.Equal(2, StaticVariables.mi_Selected_Assault);
        Do("wait 4");
        Assert.Equal("Forest_19", Scene);

        // Level 13 plays in Forest_19 and level 3 in Snow_19.
        Shop(13, 1); // desert
        Do("click Btn_Play");
        Assert.Equal("Forest_19", StaticVariables._sSceneToLoad);
        Shop(3, 1); // snow
        Do("click Btn_Play");
        Assert.Equal("Snow_19", StaticVariables._sSceneToLoad);
        Do("wait 4");
        Assert.Equal("Snow_19", Scene);
        NoErrors();
    }

    [Fact]
    public void PlayWithALockedSniperGoesToBuying()
    {
        StaticVariables.mi_TotalCoins = 2500;
        Shop(1, 1);
        // Play on locked sniper 3 buys it instead: 2500 coins are spent, the third character turns
        // to 1, the scene stays Upgrade and the saved selection stays 1.
        Do("click Btn_NextUpgrade", "click Btn_NextUpgrade", "click Btn_Play");
        Assert.Equal("Upgrade", Scene);
        Assert.Equal(0, StaticVariables.mi_TotalCoins);
        Assert.Equal("101000000000000", StaticVariables.strUnlockedSnipers);
        Assert.Equal(1, StaticVariables.mi_Selected_Sniper);
        NoErrors();
    }

    [Fact]
    public void PlayWithLockedAssault2UnlocksItThroughYouTubeAfterASecond()
    {
        StaticVariables.mi_TotalCoins = 5000;
        Shop(4, 2);
        Do("click Btn_NextUpgrade");
        Find<Button>("Btn_Play").onClick.Invoke();
        // Assault 2 unlocks between 0.9 and 1.1 s, with no coins spent and no store request.
        Engine.Run(0.9f);
        Assert.Equal("100000000000000", StaticVariables.strUnlockedAssaults);
        Engine.Run(0.2f);
        Assert.Equal("110000000000000", StaticVariables.strUnlockedAssaults);
        Assert.Equal(5000, StaticVariables.mi_TotalCoins);
        Assert.False(Shown("Btn_Buy"));
        Assert.Equal("Upgrade", Scene);
        Assert.DoesNotContain("BuyItem 1", Ads.mlist_Requests);

        // Gun 3 has no such path and is bought for 3000 of the 5000 coins.
        Do("click Btn_NextUpgrade", "click Btn_Play"); // locked gun 3 goes to buying
        Assert.Equal(2000, StaticVariables.mi_TotalCoins);
        Assert.Equal("111000000000000", StaticVariables.strUnlockedAssaults);
        NoErrors();
    }

    [Fact]
    public void WarningPanelRecommendsTheUpgradeUnlessAHigherGunIsUnlocked()
    {
        const string none = "100000000000000";
        // Each row holds unlocked levels, current level, gun type, both unlock strings, and the
        // expected warning or null for none. Unlocking a higher gun hides the warning: level 10
        // warns for snipers until gun 5 is unlocked, and level 9 warns for assaults until gun 3
        // is.
        var cases = new (int unlocked, int level, int gun, string snipers, string assaults, string warning)[]
        {
            (20, 5, 1, none, none, "Upgrade you'r Gun, X-Ray Scope recommended"),
            (5, 5, 1, "100100000000000", none, null),
            (5, 2, 2, none, none, null),
            (10, 10, 1, none, none, "Sniper Gun Upgrade recommended"),
            (10, 10, 1, "100010000000000", none, null),
            (9, 9, 2, none, none, "Assault Gun Upgrade recommended."),
            (9, 9, 2, none, "101000000000000", null),
            (15, 15, 2, none, none, "Assault Gun Upgrade recommended."),
            (15, 15, 2, none, "100010000000000", null),
            (12, 12, 2, none, none, null),
        };
        foreach (var c in cases)
        {
            StaticVariables.mi_UnlockedLevels = c.unlocked;
            StaticVariables.strUnlockedSnipers = c.snipers;
            StaticVariables.strUnlockedAssaults = c.assaults;
            Shop(c.level, c.gun);
            Assert.Equal(c.warning != null, Shown("mg_WarnPanel"));
            if (c.warning != null) Assert.Equal(c.warning, Text("Text_Warnmsg"));
        }
        NoErrors();
    }

    [Fact]
    public void StoreTabShowsTheStorePanelAgainAfterPacks()
    {
        Shop(1, 1);
        Do("click Btn_StoreM");
        Assert.True(Shown("StorePage"));
        Assert.False(Shown("SniperPage") || Shown("Sniper_1"));
        Assert.Equal(1f, Find<CanvasGroup>("mg_Store").alpha);
        // Packs hides the store panel, and Store brings it back at full alpha.
        Do("click Btn_Packs");
        Assert.False(Shown("mg_Store"));
        Assert.Equal(1f, Find<CanvasGroup>("mg_Packs").alpha);
        Do("click Btn_Store");
        Assert.True(Shown("mg_Store"));
        Assert.Equal(1f, Find<CanvasGroup>("mg_Store").alpha);
        NoErrors();
    }

    [Fact]
    public void BackFromTheStoreRestoresTheSavedGun()
    {
        Shop(1, 1);
        // After browsing to gun 2, leaving through the store shows gun 1 again.
        Do("click Btn_NextUpgrade", "click Btn_StoreM", "click Btn_BackStore");
        Assert.True(Shown("SniperPage"));
        Assert.False(Shown("StorePage"));
        Assert.True(Shown("Sniper_1"));
        Assert.Equal("Hunter", Text("Text_SniperGunName"));
        NoErrors();
    }

    [Fact]
    public void BackGoesToLevelSelectionThroughLoading()
    {
        Shop(1, 1);
        // Back sets mb_ShowLevelsel so the menu opens straight on level selection.
        Do("click Btn_Back");
        Assert.Equal("LoadingScene", Scene);
        Assert.True(StaticVariables.mb_ShowLevelsel);
        Do("wait 4");
        Assert.Equal("0_Menu", Scene);
        Assert.True(Shown("LevelSelection"));
        NoErrors();
    }

    [Fact]
    public void UnlockAllUpgradesUnlocksEveryGunAndHidesTheUnlockButtons()
    {
        Shop(5, 1);
        Assert.True(Shown("Btn_Buy") && Shown("Btn_NoAds"));
        // Within half a second both strings equal their Ref values and Buy and NoAds hide. In the
        // store only the levels unlock button stays.
        UpgradeManager._instance.UnlockAllUpgrades();
        Engine.Run(0.5f);
        Assert.Equal(StaticVariables.strUnlockedSniperRef, StaticVariables.strUnlockedSnipers);
        Assert.Equal(StaticVariables.strUnlockedAssaultRef, StaticVariables.strUnlockedAssaults);
        Assert.False(Shown("Btn_Buy") || Shown("Btn_NoAds"));
        Do("click Btn_StoreM");
        Assert.False(Shown("Btn_UASnipers") || Shown("Btn_UAAssaults") || Shown("Btn_UAUpgrades"));
        Assert.True(Shown("Btn_UALevels"));
        NoErrors();
    }
}
