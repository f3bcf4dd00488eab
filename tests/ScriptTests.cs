/*
 * Exercises scene behaviours, old-style dino logic and the external interface handler through
 * GameTest: each test loads or begins a level, advances simulated time with Engine, then checks
 * scene objects, static state and UI text. GameManager._instance and StaticVariables carry state
 * across scene loads, so several tests set statics before Load or Begin. OldDino needs Begin(1)
 * first, because it parents the dino to Level_1 and aims it at the spawned player.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Old = DinoBehaviourHandlerOld;
using Call = eBUTTON_CALL_STATE;

public class ScriptTests : GameTest
{
    /// <summary>
    /// Read live each time, so each assert sees the state reached after the last Engine step.
    /// </summary>
    static GameManager.e_GameState State => GameManager._instance.m_GameState;

    [Fact]
    public void ObjectiveArrowTurnsAtItsSpeed()
    {
        StaticVariables.mi_CurrentLevel = 1;
        Load("Forest_19");
        float before = Find("Arrow").transform.eulerAngles.y;
        Engine.Run(0.5f);
        // The +360 and modulo keep the turn positive across the 0/360 wrap: from 350 to 35 degrees
        // gives (35 - 350 + 360) % 360 = 45. Turning 43 to 47 degrees in half a second is a rate
        // of about 90 degrees per second.
        Assert.InRange((Find("Arrow").transform.eulerAngles.y - before + 360f) % 360f, 43f, 47f);
        NoErrors();
    }

    [Fact]
    public void MenuShineSlidesUpAndLoops()
    {
        Load("0_Menu", 2.5f);
        // The three windows trace one cycle: partway up, then near the top, then low again a
        // second later, so the shine wrapped rather than stopping.
        Assert.InRange(Find("Shine").transform.localPosition.y, 65f, 85f);
        Engine.Run(2.4f);
        Assert.InRange(Find("Shine").transform.localPosition.y, 140f, 150f);
        Engine.Run(1f);
        Assert.InRange(Find("Shine").transform.localPosition.y, 15f, 40f);
        NoErrors();
    }

    [Fact]
    public void BeginDestroysOnlyTheLevelsObjectiveView()
    {
        Begin(1);
        // Only index 0, the entry for level 1, is expected gone while index 1 survives, so Begin
        // removes the current level's view rather than the whole list. == null also matches
        // objects Unity has destroyed.
        Assert.True(GameManager._instance.mlist_LevelObjectives[0] == null);
        Assert.False(GameManager._instance.mlist_LevelObjectives[1] == null);
        NoErrors();
    }

    [Fact]
    public void PlayerCameraCullsLayerNineAtSeventy()
    {
        Begin(1);
        var distances = Camera.main.layerCullDistances;
        // In Unity a cull distance of 0 falls back to the camera's far clip plane, so only index 9
        // gets its own limit.
        Assert.Equal(70f, distances[9]);
        Assert.Equal(0f, distances[8]);
        NoErrors();
    }

    [Fact]
    public void QualityLevelFollowsGraphicsMemory()
    {
        try
        {
            // Pairs are (graphics memory, expected quality level). 513 and 1025 probe just above
            // 512 and 1024, so up to 512 gives 0, 513 to 1024 gives 2 and above 1024 gives 3. The
            // scene is reloaded for each value so the choice is made again.
            foreach (var (memory, level) in new[] { (512, 0), (1024, 2), (1025, 3), (513, 2) })
            {
                SystemInfo.graphicsMemorySize = memory;
                Load("Forest_19");
                Assert.Equal(level, QualitySettings.GetQualityLevel());
            }
        }
        finally { SystemInfo.graphicsMemorySize = 1024; }
        NoErrors();
    }

    [Fact]
    public void MoreGamesBadgeIsRefreshedOnEachEnable()
    {
        Load("0_Menu");
        var badge = Find<Text>("Text_MGCount");
        // The 1 to 4 range is the same one getStringForPopUps(MoreGames) draws from.
        Assert.InRange(int.Parse(badge.text), 1, 4);
        Do("click Btn_Settings");
        badge.text = "";  // cleared while hidden, so only a fresh OnEnable can fill it again
        Do("click Btn_SetBack");
        Assert.InRange(int.Parse(badge.text), 1, 4);
        NoErrors();
    }

    [Fact]
    public void ControlModeIsMouseOnDesktopAndTouchUnderTest()
    {
        // Starting from 0 proves that the 1 seen after Load was set by the scene.
        GameVar.GameControlles = 0;
        Load("Forest_19");
        Assert.Equal(1, GameVar.GameControlles);

        // The scene is loaded directly and run for one frame so that Is_Test can be set on the new
        // GameVar.myScript before the following second runs. The value then changes from 1 to 3.
        SceneManager.LoadScene("Forest_19");
        Engine.Frame();
        GameVar.myScript.Is_Test = true;
        Engine.Run(1f);
        Assert.Equal(3, GameVar.GameControlles);
        NoErrors();
    }

    [Fact]
    public void LevelManagerTestOverridePlaysTheSelectedLevel()
    {
        // The current level starts at 1, so the 3 seen later can only come from mi_SelectedLevel
        // under the Is_Test override.
        StaticVariables.mi_CurrentLevel = 1;
        SceneManager.LoadScene("Forest_19");
        Engine.Frame();
        LevelManager._instance.Is_Test = true;
        LevelManager._instance.mi_SelectedLevel = 3;
        Engine.Run(1f);
        Assert.Equal(3, StaticVariables.mi_CurrentLevel);
        Do("click Btn_Begin");
        Assert.True(Shown("Level_3"));
        Assert.False(Shown("Level_1"));
        NoErrors();
    }

    /// <summary>An older-style dino placed in the begun level, as a scene would hold one.</summary>
    static Old OldDino(float z, Old.e_DinoBihaviour act, bool respond = true, bool flying = false)
    {
        // Parented under Level_1 without keeping world position, then placed at z on the axis the
        // tests measure along.
        var go = new GameObject("OldDino");
        go.transform.SetParent(Find("Level_1").transform, false);
        go.transform.position = new Vector3(0, 0, z);
        go.AddComponent<Animator>();
        // The Head collider is child 0. The zone test reads it back with GetChild(0) to check that
        // it is disabled after a head kill.
        new GameObject("Head").AddComponent<Collider>().transform.SetParent(go.transform, false);
        var d = go.AddComponent<Old>();
        d.m_DinoBehaviour = act;
        d.mb_RespondinStart = respond;
        d.Is_FlyingDino = flying;
        d.mg_Player = GameManager._instance.mg_PlayerIns;
        d.mf_HealthVal = 100;
        // Walk speed 2 and run speed 6 give the positions in the run-away test: from z 20, walking
        // 1 s ends near 22, and running 1 s more ends near 28.
        d.mf_WalkSpeed = 2;
        d.mf_RunSpeed = 6;
        d.mf_DistoAttack = 3;
        d.mt_TargetPos = new GameObject("Target").transform;
        // The target sits 12 units ahead, so a run-away dino placed at z 20 stops at 32.
        d.mt_TargetPos.position = new Vector3(0, 0, z + 12);
        d.mt_FlyPos = new GameObject("FlyPos").transform;
        d.mt_FlyPos.position = new Vector3(10, 5, z);
        return d;
    }

    [Fact]
    public void OldDinoChasingThePlayerFailsTheLevel()
    {
        Begin(1);
        var d = OldDino(15, Old.e_DinoBihaviour.AttacktoPlayer);
        Engine.Run(1f);
        // From z 15 it must close in by one second, and the 8.5 to 14 window allows for either
        // speed.
        Assert.InRange(d.transform.position.z, 8.5f, 14f);
        Assert.Equal(GameManager.e_GameState.GamePlay, State);
        Engine.Run(4f);
        Assert.Equal(Old.e_DinoState.Attack, d.m_DinoState);
        Assert.True(Camera.main.GetComponent<CameraFilterPack_Color_RGB>().enabled);
        Assert.Equal(GameManager.e_GameState.LF, State);
        Assert.True(Shown("LevelFailed"));
        NoErrors();
    }

    [Fact]
    public void OldDinoWalksRunsWhenAlertedAndFailsTheLevelOnEscape()
    {
        Begin(1);
        var d = OldDino(20, Old.e_DinoBihaviour.RunAway, respond: false);
        d.m_DinoState = Old.e_DinoState.Walk;
        Engine.Run(1f);
        // respond false with the state forced to Walk keeps it at walk speed until the alert.
        Assert.InRange(d.transform.position.z, 21.5f, 22.2f);
        GameManager._instance.scr_LevelInfo.Make_AllDinoAlert();
        Engine.Run(1f);
        Assert.InRange(d.transform.position.z, 27.5f, 28.2f);
        // Three more seconds at 6 would pass 32, but it stops at the target, turns Idle and fails
        // the level with the run-away reason.
        Engine.Run(3f);
        Assert.InRange(d.transform.position.z, 31.89f, 32f);
        Assert.Equal(Old.e_DinoState.Idle, d.m_DinoState);
        Assert.Equal(GameManager.e_GameState.LF, State);
        Assert.Equal("Level Failed,Due to Target RanAway...", Text("Text_LFReason"));
        NoErrors();
    }

    [Fact]
    public void OldFlyingDinoFailsTheLevelOnItsThirdAttack()
    {
        Begin(1);
        var d = OldDino(20, Old.e_DinoBihaviour.AttacktoPlayer, flying: true);
        // One frame lets Start run on the new components before the flying routine begins.
        Engine.Frame();
        d.StartCoroutine(d.Check_FlyingBehavior(2));
        Engine.Frame();
        Assert.Equal(Old.e_DinoState.Attack, d.m_DinoState);
        // Within 2.5 s the strike lands, turning on BleedBehavior, and the dino returns to Idle.
        // It attacks again 13 s later with play still going, and the level fails within the next
        // second.
        Engine.Run(2.5f);
        Assert.True(Camera.main.GetComponent<BleedBehavior>().enabled);
        Assert.Equal(Old.e_DinoState.Idle, d.m_DinoState);
        Engine.Run(13f);
        Assert.Equal(Old.e_DinoState.Attack, d.m_DinoState);
        Assert.Equal(GameManager.e_GameState.GamePlay, State);
        Engine.Run(1f);
        Assert.Equal(GameManager.e_GameState.LF, State);
        var at = d.transform.position;
        Engine.Run(3f);
        // Once the level has failed, the dino stays where it is.
        Assert.Equal(at, d.transform.position);

        // A head shot while it waits to strike ends the routine.
        Engine.Reset();
        Begin(1);
        d = OldDino(20, Old.e_DinoBihaviour.AttacktoPlayer, flying: true);
        Engine.Frame();
        d.StartCoroutine(d.Check_FlyingBehavior(2));
        Engine.Run(1f);
        // A damage of 100 in zone 0 kills by head shot one second in, before the strike.
        d.Apply_Damage(100, 0);
        Engine.Run(2f);
        Assert.Equal(Old.e_DinoState.Died_H, d.m_DinoState);
        // Bleed never turns on, so the pending strike does not land after death.
        Assert.False(Camera.main.GetComponent<BleedBehavior>().enabled);
        NoErrors();
    }

    [Fact]
    public void OldDinoDiesByZoneAndCountsTowardTheTarget()
    {
        Begin(1);
        Old head = OldDino(30, Old.e_DinoBihaviour.RunAway, false), heart = OldDino(35, Old.e_DinoBihaviour.RunAway, false),
            late = OldDino(40, Old.e_DinoBihaviour.RunAway, false);
        Engine.Frame();
        // Zone 0 at 40 damage leaves 60 health and no kill, so the counter stays at 0.
        head.Apply_Damage(40, 0);
        Assert.Equal(60f, head.mf_HealthVal);
        Assert.Equal("0", Text("Text_CurrentTargets"));
        // 60 - 100 would be -40, but health is expected at exactly 0, and a zone-0 kill is a head
        // shot counted as target 1.
        head.Apply_Damage(100, 0);
        Assert.Equal(Old.e_DinoState.Died_H, head.m_DinoState);
        Assert.Equal(0f, head.mf_HealthVal);
        Assert.Equal("Head Shot", Text("Text_ShotName"));
        Assert.Equal("1", Text("Text_CurrentTargets"));
        Engine.Frame();
        Assert.False(head.transform.GetChild(0).GetComponent<Collider>().enabled);

        // Zone 2 kills as Died_N. With both of level 1's two targets down, the state moves to LC.
        heart.Apply_Damage(100, 2);
        Assert.Equal(Old.e_DinoState.Died_N, heart.m_DinoState);
        Assert.Equal(GameManager.e_GameState.LC, State);
        // After completion, a hit in zone 4 is expected to leave health untouched.
        late.Apply_Damage(100, 4);
        Assert.Equal(100f, late.mf_HealthVal);
        Engine.Run(4f);
        Assert.True(head == null);
        NoErrors();
    }

    [Fact]
    public void InterfaceCallbacksFireOnceImmediatelyOrOnReturn()
    {
        var eih = ExternalInterfaceHandler.Instance;
        var got = new List<Call>();
        ExternalInterfaceHandler.ExternalInterfaceCallBack cb = got.Add;

        // With a callback, AdsState is reported only on OnReturn. The later call without a
        // callback does not drop it, and the second OnReturn does not repeat it.
        eih.OnAdsRelatedCalls(eADS_STATE.Pause, 3, cb);
        eih.OnAdsRelatedCalls(eADS_STATE.Menu, 3);
        Assert.Empty(got);
        eih.OnReturn();
        eih.OnReturn();
        Assert.Equal(new[] { Call.AdsState }, got);

        got.Clear();
        // NoAds and Rate answer at once, while CoinVideoAds waits for OnReturn and is reported
        // once.
        eih.OnExternalCallFromGame(Call.NoAds, cb);
        eih.OnExternalCallFromGame(Call.Rate, cb);
        eih.OnExternalCallFromGame(Call.CoinVideoAds, cb);
        Assert.Equal(new[] { Call.NoAds, Call.Rate }, got);
        eih.OnReturn();
        eih.OnReturn();
        Assert.Equal(new[] { Call.NoAds, Call.Rate, Call.CoinVideoAds }, got);

        got.Clear();
        // A recorded video success decides the answer: InstantCoin yields nothing, while
        // ResumeGame yields ResumeVideoAds even though GiftBox was requested.
        eih.OnExternalCallFromGame(Call.CoinVideoAds, cb);
        eih.OnVideoAdsViewSuccess(eVIDEO_ADS_STATE.InstantCoin);
        eih.OnReturn();
        Assert.Empty(got);
        eih.OnExternalCallFromGame(Call.GiftBox, cb);
        eih.OnVideoAdsViewSuccess(eVIDEO_ADS_STATE.ResumeGame);
        eih.OnReturn();
        Assert.Equal(new[] { Call.ResumeVideoAds }, got);
        NoErrors();
    }

    [Fact]
    public void PopUpStringsAndSocialRateShareStatus()
    {
        var eih = ExternalInterfaceHandler.Instance;
        string game = Application.productName;
        Assert.Equal("Like Playing" + game + " Please Rate Us!!", eih.getStringForPopUps(Call.Rate));
        Assert.Equal("Like Playing" + game + " Please Share your happiness!!", eih.getStringForPopUps(Call.FBShare));
        Assert.Equal("Get Special Discount of 50% OFF!!", eih.getStringForPopUps(Call.Discount));
        Assert.Equal("Buy", eih.getStringForPopUps(Call.NoAds));
        var counts = new SortedSet<string>();
        // Two hundred draws collect every value, and the sorted set must hold exactly "1" to "4".
        for (int i = 0; i < 200; i++) counts.Add(eih.getStringForPopUps(Call.MoreGames));
        Assert.Equal(new[] { "1", "2", "3", "4" }, counts);

        Assert.True(eih.getSocialButtonStatus(Call.SignIn));
        foreach (var state in new[] { Call.Discount, Call.Rate, Call.FBShare, Call.MoreGames })
            Assert.False(eih.getSocialButtonStatus(state));

        // Rate is allowed at 2 but not at 5, FBShare at 5 but not at 2, and Discount at neither.
        Assert.True(eih.getRateShareStatus(Call.Rate, 2));
        Assert.True(eih.getRateShareStatus(Call.FBShare, 5));
        Assert.False(eih.getRateShareStatus(Call.Rate, 5));
        Assert.False(eih.getRateShareStatus(Call.FBShare, 2));
        Assert.False(eih.getRateShareStatus(Call.Discount, 2));
        NoErrors();
    }
}
