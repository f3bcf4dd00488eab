/*
 * Plays assault levels, and one sniper level, through GameTest's Begin, Do and Until, and checks
 * the HUD, the ammunition counts, the walk between waves, rewards, the damage the dinos do,
 * tutorials, touch look, the joystick and camera shake. Engine.Reset in the middle of a test
 * starts a fresh run but keeps the same prefs file, which is removed only in Dispose, so the later
 * part sees what the earlier part saved. Player and Controller are read again on each use, so they
 * follow the player spawned by the latest Begin.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AssaultLevelTests : GameTest
{
    static GameObject Player => GameManager._instance.mg_PlayerIns;
    /// <summary>
    /// The playercontroller sits on the spawned player's first child; GetChild(0) throws if the
    /// player has no children.
    /// </summary>
    static playercontroller Controller => Player.transform.GetChild(0).GetComponent<playercontroller>();

    /// <summary>Runs frames until the condition holds, at most that many seconds.</summary>
    static void Until(Func<bool> condition, float seconds = 30)
    {
        // Frames are capped at seconds × 60, so the default of 30 gives at most 1800. The
        // condition is tested again after the loop, so the assert fails when the cap runs out
        // before the condition holds.
        for (int i = 0; i < seconds * 60 && !condition(); i++) Engine.Frame();
        Assert.True(condition());
    }

    /// <summary>Level 3 with the sniper: a shot turned away from the dinos alerts them, and they run in to attack.</summary>
    static void SniperMissesAtLevel3()
    {
        Begin(3);
        // The mouse moves 560 pixels right of the screen centre before the tap, so the shot goes
        // off away from the dinos.
        Do("mouse 640 360 1200 360", "down Btn_Fire", "up Btn_Fire");
    }

    [Fact]
    public void BeginAtLevel2SpawnsTheAssaultPlayerWithItsHud()
    {
        Begin(2);
        Assert.NotNull(Find("AssaultPlayer_1"));
        Assert.Null(Find("SniperPlayer_1"));
        Assert.True(Shown("Btn_AssaultReload"));
        Assert.True(Shown("Btn_Zoom"));
        Assert.False(Shown("ZoomSlider"));
        Assert.False(Shown("Joystick"));
        // Clip, then spare rounds: a full clip of 30 with 300 spare.
        Assert.Equal("30 / 300", Text("Text_BulletCount"));
        Assert.Equal("4", Text("Text_TtlTargets"));
        Assert.True(Shown("AssaultTuto"));
        Do("click Btn_AssaultTuto");
        Assert.False(Shown("AssaultTuto"));

        // Level 4 starts on a reset engine with the same prefs file, and its tutorial is expected
        // to stay hidden.
        Engine.Reset();
        Begin(4);
        Assert.NotNull(Find("AssaultPlayer_1"));
        Assert.False(Shown("AssaultTuto"));
        NoErrors();
    }

    [Fact]
    public void ReloadRefillsTheClipFromTheSpareAmmunitionAfterTheReloadClip()
    {
        Begin(2);
        // A reload on a full clip is expected to change nothing.
        Do("click Btn_AssaultReload");
        Assert.Equal("30 / 300", Text("Text_BulletCount"));

        // One tap takes the clip from 30 to 20, and the reload started straight after has not
        // finished when the count is read.
        Do("down Btn_Fire", "up Btn_Fire", "click Btn_AssaultReload");
        Assert.Equal("20 / 300", Text("Text_BulletCount"));
        Do("wait 0.5");
        // Half a second later the 10 spent rounds come out of the spare ammunition: 300 − 10 =
        // 290.
        Assert.Equal("30 / 290", Text("Text_BulletCount"));

        // Held fire empties the clip, which reloads by itself, with no fire meanwhile.
        Do("down Btn_Fire");
        Until(() => Text("Text_BulletCount") == "0 / 290", 3);
        // A further second of held fire still shows an empty clip, so no reload has run while the
        // button is down.
        Engine.Run(1);
        Assert.Equal("0 / 290", Text("Text_BulletCount"));
        Do("up Btn_Fire");
        // Releasing fire lets the reload finish at once: 30 rounds come out of 290, which leaves
        // 260.
        Assert.Equal("30 / 260", Text("Text_BulletCount"));
        NoErrors();
    }

    [Fact]
    public void Level2ClearsWaveOneWalksToWaveTwoAndCompletesWithRewards()
    {
        // With two levels unlocked, clearing level 2 is expected to raise the count to 3.
        StaticVariables.mi_UnlockedLevels = 2;
        int coins = StaticVariables.mi_TotalCoins;
        Begin(2);
        var player = Player.transform;
        Do("down Btn_Fire", "up Btn_Fire");
        Assert.True(Shown("Wave_2"));
        // One tap is expected to clear wave one; two targets remain in wave two.
        Assert.Equal("2", Text("Text_CurrentTargets"));

        Do("wait 4");
        // Four seconds in, the player is partway along the walk from z 0 to z 30, with the play
        // area shrunk to nothing and the controller off.
        Assert.InRange(player.position.z, 0.1f, 29.9f);
        Assert.Equal(Vector3.zero, Find("PlayArea").transform.localScale);
        Assert.False(Controller.isenabled);

        Do("wait 10");
        Assert.Equal(new Vector3(0, 0, 30), player.position);
        // Compared to two decimal places: after the walk the player faces 90 degrees about y.
        Assert.Equal(90f, player.eulerAngles.y, 2);
        Assert.Equal(Vector3.one, Find("PlayArea").transform.localScale);
        Assert.True(Controller.isenabled);

        Do("down Btn_Fire", "up Btn_Fire", "wait 5");
        Assert.True(Shown("LevelComplete"));
        int heads = int.Parse(Text("Text_Headshots"));
        Assert.InRange(heads, 1, 4);
        // The reward is 500 for each headshot plus 200; two headshots, for example, give 2 × 500 +
        // 200 = 1200 coins.
        Assert.Equal(coins + heads * 500 + 200, StaticVariables.mi_TotalCoins);
        Assert.Equal("" + (heads * 500 + 200), Text("Text_LevelRewards"));
        Assert.Equal(3, StaticVariables.mi_UnlockedLevels);
        NoErrors();
    }

    [Fact]
    public void AfterTheWalkTheFirstShotAlertsWaveTwoAndItAttacks()
    {
        StaticVariables.mi_UnlockedLevels = 2;
        Begin(2);
        // The first shot and 14 seconds of waiting (4 + 10 in the test above) bring the player to
        // the end of the walk.
        Do("down Btn_Fire", "up Btn_Fire", "wait 14");
        Assert.Equal(100f, Controller._fCurrentHealth);
        // A 600-pixel touch drag turns the aim away from wave two, so the shot alerts the dinos
        // rather than hitting them.
        Do("touch 640 360 1240 360", "down Btn_Fire", "up Btn_Fire");
        Until(() => Controller._fCurrentHealth < 100, 8);
        NoErrors();
    }

    [Fact]
    public void FromLevel6TheNextWaveIsAnnouncedWhereThePlayerStands()
    {
        Begin(7);
        Do("down Btn_Fire", "up Btn_Fire");
        Assert.True(Shown("Wave_2"));
        Assert.True(Shown("AlertMsg"));
        Do("wait 5");
        Assert.False(Shown("AlertMsg"));
        // From level 6 no walk happens: the player stays at the origin with the controller on.
        Assert.Equal(Vector3.zero, Player.transform.position);
        Assert.True(Controller.isenabled);
        NoErrors();
    }

    [Fact]
    public void MovementTutorialAtLevel6AndWarningAtLevel12PauseUntilContinued()
    {
        Begin(6);
        Do("wait 1");
        Assert.True(Shown("MovementTuto"));
        Assert.Equal(0f, Time.timeScale);
        Do("click Btn_MContinue");
        Assert.False(Shown("MovementTuto"));
        Assert.Equal(1f, Time.timeScale);

        Engine.Reset();
        // A second run of level 6 on the same prefs file expects no tutorial and normal time.
        Begin(6);
        Do("wait 1");
        Assert.False(Shown("MovementTuto"));
        Assert.Equal(1f, Time.timeScale);

        Engine.Reset();
        Begin(12);
        Do("wait 1");
        Assert.True(Shown("WarningPanel"));
        Assert.Equal(0f, Time.timeScale);
        Do("click Btn_WarnContinue");
        Assert.False(Shown("WarningPanel"));
        Assert.Equal(1f, Time.timeScale);
        NoErrors();
    }

    [Fact]
    public void TouchLookTurnsByTheSavedSensitivityButNotFromTheJoystick()
    {
        // The menu is loaded first, and then again before the last Begin, so the sensitivity saved
        // from Settings is read before the level starts.
        Load("0_Menu");
        Begin(7);
        var look = CameraControllesAssaults.myScript;
        Do("touch 640 360 840 360");
        float low = look.rotationX;
        // Every frame's delta counts: 200 pixels over an 8-inch screen at the default sensitivity.
        Assert.Equal(200 / 8f, low, 3);
        // The camera's yaw is expected to lie between half the look angle (12.5) and the whole of
        // it (25).
        Assert.InRange(Camera.main.transform.eulerAngles.y, low / 2, low);
        // A drag that starts at (200, 200) is expected to leave rotationX where it was.
        Do("touch 200 200 400 200");
        Assert.Equal(low, look.rotationX);

        // The joystick finger is the second touch; once the first lifts, it still turns nothing.
        Touches((0, 640, 360, 0, TouchPhase.Began), (1, 200, 200, 0, TouchPhase.Began));
        Touches((0, 640, 360, 0, TouchPhase.Ended), (1, 200, 200, 0, TouchPhase.Stationary));
        float at = look.rotationX;
        Touches((1, 400, 200, 200, TouchPhase.Moved));
        Assert.Equal(at, look.rotationX);

        Load("0_Menu");
        Do("click Btn_Settings", "slide Slider_Sensitivity 10");
        Begin(7);
        Do("touch 640 360 840 360");
        // Sensitivity 10 gives six times the default turn: 6 × 25 = 150 degrees.
        Assert.Equal(6 * low, CameraControllesAssaults.myScript.rotationX, 3);
        NoErrors();
    }

    /// <summary>One frame with these fingers: id, position, delta x and phase.</summary>
    static void Touches(params (int id, float x, float y, float dx, TouchPhase phase)[] fingers)
    {
        // The touches last for exactly one frame and are then cleared, so the next frame sees no
        // fingers. Every delta here lies along x.
        Input.SetTouches(Array.ConvertAll(fingers, f => new Touch { fingerId = f.id, position = new Vector2(f.x, f.y), deltaPosition = new Vector2(f.dx, 0), phase = f.phase }));
        Engine.Frame();
        Input.SetTouches();
    }

    [Fact]
    public void JoystickMovesThePlayerForwardUntilReleased()
    {
        Begin(7);
        var body = Player.transform.GetChild(0);
        // An upward joystick drag is expected to carry the body more than 5 units along z, with x
        // still 0 to one decimal place.
        Do("drag Joystick 0 1");
        Assert.True(body.position.z > 5);
        Assert.Equal(0f, body.position.x, 1);
        var at = body.position;
        Do("up Joystick", "wait 1");
        // After the joystick is released and a second has passed, the body has not moved.
        Assert.Equal(at, body.position);
        NoErrors();
    }

    [Fact]
    public void AttackingDinoContactDrainsTheAssaultPlayersHealthBar()
    {
        Begin(2);
        var assault = Player.transform.GetChild(0).GetComponent<CharcterHandler>();
        // Nothing is shot at level 2, so the dinos reach the player. The bar first drops within 6
        // seconds, and a second later it reads between 0.8 and 0.95.
        Until(() => assault.im_HealthBar.fillAmount < 1, 6);
        Do("wait 1");
        Assert.InRange(assault.im_HealthBar.fillAmount, 0.8f, 0.95f);
        Assert.True(assault.mg_BloodProj.activeSelf);
        Assert.True(assault.mg_BloodPart.activeSelf);

        // Once the attackers are shot, the blood particles stop.
        Do("down Btn_Fire", "up Btn_Fire");
        Assert.False(assault.mg_BloodPart.activeSelf);
        NoErrors();
    }

    [Fact]
    public void DinoAttackEventTakesTenHealthEachSecondUntilLevelFailed()
    {
        SniperMissesAtLevel3();
        Until(() => Controller._fCurrentHealth < 100);
        // The first attack event takes 10 of 100 health, and the bar shows 90 ÷ 100 = 0.9.
        Assert.Equal(90f, Controller._fCurrentHealth);
        Assert.Equal(0.9f, Find<Image>("PlayerHealth").fillAmount, 3);
        Engine.Run(1);
        // One second later a second event takes another 10.
        Assert.Equal(80f, Controller._fCurrentHealth);
        Until(() => Controller._fCurrentHealth == 0, 10);
        // At zero health the RGB camera filter is turned on, and LevelFailed follows within 2.5
        // seconds.
        Assert.True(Camera.main.GetComponent<CameraFilterPack_Color_RGB>().enabled);
        Until(() => Shown("LevelFailed"), 2.5f);
        NoErrors();
    }

    [Fact]
    public void CameraShakeMovesTheTargetAndIgnoresCallsForASecond()
    {
        Begin(2);
        var target = CamShakeEffect.myScript.TargetPlayer.transform;
        float Shake(int count)
        {
            CamShakeEffect.myScript.CallEffect(count);
            float most = 0;
            // The largest offset of the target over 30 frames measures the shake; the target is
            // expected back at zero afterwards.
            for (int i = 0; i < 30; i++) { Engine.Frame(); most = Math.Max(most, target.localPosition.magnitude); }
            return most;
        }
        Assert.True(Shake(1) > 0.1f);
        Assert.Equal(Vector3.zero, target.localPosition);
        // A call made just after the first shake ends is expected to do nothing.
        Assert.Equal(0f, Shake(2));
        Engine.Run(0.5f);
        // After a further half second of play, a call shakes the target again.
        Assert.True(Shake(2) > 0.1f);
        NoErrors();
    }
}
