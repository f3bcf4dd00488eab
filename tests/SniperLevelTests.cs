/*
 * Plays sniper levels end to end: Begin(level) spawns the player and dinos, Do sends clicks,
 * presses, drags and waits, and asserts read the level's dino list, HUD text and StaticVariables.
 * Shots travel through a bullet camera, so damage is checked only after a wait. Coin totals start
 * from zero in each test, so a failed level shows 50 and a completed one shows its full reward.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SniperLevelTests : GameTest
{
    /// <summary>
    /// The current level's dinos in the order the asserts index them.
    /// </summary>
    static List<DinoBehaviourHandler> Dinos => GameManager._instance.scr_LevelInfo.SniperInfo.mlist_Dinos;

    /// <summary>
    /// A full press and release. A press alone already hides the sniper tutorial.
    /// </summary>
    static void Fire() => Do("down Btn_Fire", "up Btn_Fire");

    [Fact]
    public void ObjectiveScreenShowsTextAndEnvironmentPerLevel()
    {
        StaticVariables.mi_CurrentLevel = 1;
        Load("Forest_19");
        Assert.True(Shown("ObjectivePanel"));
        // Objectives are indexed by level minus one: level 1 reads [0] and level 19 reads [18].
        Assert.Equal(LevelScene.Objectives[0], Text("Text_Objective"));
        Assert.Equal("mat_Forest", RenderSettings.skybox.name);
        Assert.True(Shown("ForestDay"));
        Assert.False(Shown("ForestRain"));

        StaticVariables.mi_CurrentLevel = 19;
        // Level 19 switches the same scene to rain, and level 2 switches it to desert.
        Load("Forest_19");
        Assert.Equal(LevelScene.Objectives[18], Text("Text_Objective"));
        Assert.Equal("mat_Rainy", RenderSettings.skybox.name);
        Assert.True(Shown("ForestRain"));

        StaticVariables.mi_CurrentLevel = 2;
        Load("Forest_19");
        Assert.Equal("mat_Desert", RenderSettings.skybox.name);
        Assert.True(Shown("Desert"));
        Assert.False(Shown("Forest"));

        // Level 3 goes to Snow_19 and turns on the player's first particle object.
        Begin(3);
        Assert.Equal("Snow_19", Scene);
        Assert.True(Find<playercontroller>("Player").mg_Particles[0].activeSelf);
        NoErrors();
    }

    [Fact]
    public void BeginSpawnsSniperWithHudTargetsAndTutorial()
    {
        Begin(1);
        Assert.NotNull(Find("SniperPlayer_1"));
        Assert.False(Shown("ObjectivePanel"));
        Assert.True(Shown("ZoomSlider"));
        Assert.False(Shown("Btn_Zoom"));
        Assert.False(Shown("Btn_AssaultReload"));
        // Level 1 has two targets, which is why two kills complete it.
        Assert.Equal("2", Text("Text_TtlTargets"));
        Assert.True(Shown("SniperTuto"));

        Do("down Btn_Fire");
        Assert.False(Shown("SniperTuto"));
        NoErrors();
    }

    [Fact]
    public void HeadShotsThroughBulletCameraCompleteLevelWithRewards()
    {
        Begin(1);
        var first = Dinos[0];
        Fire();
        Assert.True(Find<Camera>("BulletCamera").enabled);
        // Health is still 100 right after the shot while the bullet camera follows the bullet. The
        // kill lands within the 4-second wait.
        Assert.Equal(100f, first.mf_HealthVal);
        Do("wait 4");
        Assert.Equal(0f, first.mf_HealthVal);
        Assert.Equal("1", Text("Text_CurrentTargets"));
        Assert.False(Shown("LevelComplete"));

        // The second kill completes the level, paying 1100 coins from a zero balance and unlocking
        // level 2.
        Fire();
        Do("wait 8");
        Assert.Equal("2", InGameUIHandler._instance.Text_CurrentTargets.text);
        Assert.True(Shown("LevelComplete"));
        Assert.Equal(GameManager.e_GameState.LC, GameManager._instance.m_GameState);
        Assert.Equal(1100, StaticVariables.mi_TotalCoins);
        Assert.Equal(2, StaticVariables.mi_UnlockedLevels);
        NoErrors();
    }

    [Fact]
    public void DinoAttackingOthersStopsAtItsAttackDistance()
    {
        Begin(1);
        var dino = Dinos[0];
        dino.m_DinoBihaviour = DinoBehaviourHandler.e_DinoBihaviour.AttackOthers;
        dino.AttackOthersObj = new GameObject("Prey");
        dino.AttackOthersObj.transform.position = new Vector3(0, 0, 20);
        GameManager._instance.scr_LevelInfo.Make_AllDinoAlert();
        // The loop is capped at 600 frames so a dino that never attacks fails the assert instead
        // of hanging.
        for (int i = 0; i < 600 && dino.m_DinoState != DinoBehaviourHandler.e_DinoState.Attack; i++) Engine.Frame();
        Engine.Run(1);
        Assert.Equal(DinoBehaviourHandler.e_DinoState.Attack, dino.m_DinoState);
        // It halts 2 to 3 units short of the prey.
        Assert.InRange(dino.m_Agent.remainingDistance, 2f, 3f);
        NoErrors();
    }

    [Fact]
    public void DinoThatRunsAwayFailsLevelAndFailPays50()
    {
        Begin(1);
        Fire();
        // With no follow-up shot for 25 s, a target escapes and the failure pays 50.
        Do("wait 25");
        Assert.True(Shown("LevelFailed"));
        Assert.Equal("Target RanAway", Text("Text_LFReason"));
        Assert.Equal("50", Text("Text_LFRewards"));
        Assert.Equal(50, StaticVariables.mi_TotalCoins);
        NoErrors();
    }

    [Fact]
    public void PauseResumeAndRetryFromPause()
    {
        Begin(1);
        Do("click Btn_Pause");
        // Pause sets timeScale to 0, and Resume restores it to 1.
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Shown("PausePanel"));
        Do("click Btn_Resume");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Shown("PausePanel"));
        Assert.Equal(GameManager.e_GameState.GamePlay, GameManager._instance.m_GameState);

        // Retrying from pause counts as a failure and pays the same 50 coins.
        Do("click Btn_Pause", "click Btn_PauseRetry");
        Assert.False(Shown("PausePanel"));
        Assert.True(Shown("LevelFailed"));
        Assert.Equal(50, StaticVariables.mi_TotalCoins);
        NoErrors();
    }

    [Fact]
    public void XRayTogglesOrgansWhileMeterIsAboveHalf()
    {
        // Level 5 with gun type 2 shows the X-ray button and its tutorial.
        Begin(5, gun: 2);
        Assert.True(Shown("Btn_XRay"));
        Assert.True(Shown("XRayTuto"));
        var fill = Find<Image>("XRayFill");
        var brain = Dinos[0].mg_Brain;
        Do("click Btn_XRay");
        Assert.True(GameManager._instance.mb_XRayOn);
        Assert.True(brain.activeSelf);
        Assert.False(Shown("XRayTuto"));
        Assert.True(Camera.main.GetComponent<CameraFilterPack_Colors_Adjust_ColorRGB>().enabled);
        // Turning x-ray on shows the organs, enables the colour filter and starts draining the
        // meter from full.
        Assert.InRange(fill.fillAmount, 0.9f, 0.99f);

        Do("click Btn_XRay");
        Assert.False(GameManager._instance.mb_XRayOn);
        Assert.False(brain.activeSelf);
        float kept = fill.fillAmount;
        Do("wait 2");
        // While x-ray is off, the meter neither drains nor refills.
        Assert.Equal(kept, fill.fillAmount);

        Do("click Btn_XRay", "wait 12");
        // Twelve seconds on drains the meter below half. A click after that is expected to leave
        // x-ray on with the organs shown.
        Assert.True(fill.fillAmount < 0.5f);
        Do("click Btn_XRay");
        Assert.True(GameManager._instance.mb_XRayOn);
        Assert.True(brain.activeSelf);

        // The lung raptor stands to its right and the heart raptor to its left: look at each in turn.
        var dino = Dinos[0];
        Fire();
        Do("mouse 640 360 690 360", "wait 1.3");
        Assert.Equal(0f, dino.mf_HealthVal);
        Assert.Equal(1, raycastfire._instance.mi_BrainShots);
        Fire();
        Do("mouse 640 360 557 360", "wait 1.3");
        Assert.Equal(1, raycastfire._instance.mi_LungShots);
        Fire();
        Do("wait 2");
        Assert.Equal(1, raycastfire._instance.mi_HeartShots);
        NoErrors();
    }

    [Fact]
    public void SlowMotionSpendsChargeThenAsksForVideo()
    {
        Load("0_Menu");
        Begin(1);
        // One slow-motion charge is available at the start. Spending it halves every dino's
        // animator speed and starts draining the fill.
        Assert.Equal(1, StaticVariables._iSlowMotionCount);
        Do("click Btn_SlowMotion");
        Assert.Equal(0, StaticVariables._iSlowMotionCount);
        Assert.False(Find<Button>("Btn_SlowMotion").interactable);
        Assert.All(Dinos, d => Assert.Equal(0.5f, d.m_Animator.speed));
        Assert.InRange(Find<Image>("SlowMotionFill").fillAmount, 0.85f, 0.95f);
        Do("wait 10");
        // After 10 s the effect ends, speeds return to 1 and the prompt for more charges shows.
        Assert.True(Find<Button>("Btn_SlowMotion").interactable);
        Assert.All(Dinos, d => Assert.Equal(1f, d.m_Animator.speed));
        Assert.True(Shown("GetSlowMotion"));

        Do("click Btn_SlowMotion");
        // With no charge left, the button requests a rewarded video and the count stays 0.
        Assert.Contains("ShowRewardVideoWithCallback", Ads.mlist_Requests);
        Assert.Equal(0, StaticVariables._iSlowMotionCount);

        // SlowMotionSuccess is the video callback: it adds the charge back, refills the meter and
        // hides the prompt.
        InGameUIHandler._instance.SlowMotionSuccess();
        Assert.Equal(1, StaticVariables._iSlowMotionCount);
        Assert.Equal(1f, Find<Image>("SlowMotionFill").fillAmount);
        Assert.False(Shown("GetSlowMotion"));
        NoErrors();
    }

    [Fact]
    public void WeakPointShowsOnePerDinoOnAlertAndTwoHeadShotsOnItKillTheTRex()
    {
        Begin(10);
        // Weak points stay hidden until the dinos are alerted. The first shot alerts them, and
        // each dino then shows exactly one.
        Assert.All(Dinos, d => Assert.DoesNotContain(d.mg_Wkpts, w => w.activeSelf));
        Fire();
        Assert.True(GameManager._instance.scr_LevelInfo.mb_DinosAlert);
        Assert.All(Dinos, d => Assert.Single(d.mg_Wkpts, w => w.activeSelf));
        var first = Dinos[0];
        Fire();
        Do("wait 4");
        // The next hit leaves 99 health, and one more brings it to 0 and counts as a target.
        Assert.Equal(99f, first.mf_HealthVal);
        Fire();
        Do("wait 4");
        Assert.Equal(0f, first.mf_HealthVal);
        Assert.Equal("1", Text("Text_CurrentTargets"));
        NoErrors();
    }

    [Fact]
    public void WaveBasedLevelReleasesFrozenDinosOneByOne()
    {
        Begin(8);
        // Level 8 holds three dinos. The first is released by 2 s, the second by 5.5 s and the
        // third by 10 s.
        var dinos = Dinos.ToArray();
        Do("wait 2");
        Assert.Equal(new[] { true, false, false }, System.Array.ConvertAll(dinos, d => d.mb_CanMove));
        Do("wait 3.5");
        Assert.Equal(new[] { true, true, false }, System.Array.ConvertAll(dinos, d => d.mb_CanMove));
        Do("wait 4.5");
        Assert.All(dinos, d => Assert.True(d.mb_CanMove));
        NoErrors();
    }

    [Fact]
    public void MouseLookZoomSliderAndZKey()
    {
        Begin(1);
        var look = Find<CameraController>("Camera");
        Do("mouse 640 360 1000 360");
        // Dragging 360 pixels right turns rotationX past 30 degrees.
        Assert.True(look.rotationX > 30f);
        Assert.True(look.transform.localEulerAngles.y > 20f);

        var shooter = genericShooter.myScript;
        Do("down ZoomSlider", "slide ZoomSlider 10", "up ZoomSlider");
        // Sliding to 10 lowers aimFOV from 45 by ten ZoomMiltiplier steps and enters zoom mode
        // with the scope shown.
        Assert.Equal(45f - 10 * shooter.ZoomMiltiplier, shooter.aimFOV);
        Assert.True(shooter.Is_ZoomMode);
        Assert.True(Shown("Scope"));

        Do("key Z");
        // Z toggles the target field of view between _targetZoomVal minus ZoomValue and 40.
        Assert.Equal(look._targetZoomVal - ZoomScript.myScript.ZoomValue, CameraController._targetFieldOfView);
        Do("key Z");
        Assert.Equal(40f, CameraController._targetFieldOfView);

        // Tilt control turns the camera too.
        GameVar.GameControlles = 2;
        Input.acceleration = new Vector3(1, -0.35f, 0);
        float yaw = look.transform.localEulerAngles.y;
        Do("wait 1");
        // With the control value at 2, an acceleration along x turns the yaw by more than 5
        // degrees in a second.
        Assert.True(look.transform.localEulerAngles.y > yaw + 5);
        NoErrors();
    }

    [Fact]
    public void HeldFireStopsWhileRunningAndItsReleaseCounts()
    {
        Begin(8);
        var shooter = genericShooter.myScript;
        Do("mouse 640 360 1260 360", "down Btn_Fire");
        // The view is turned far right before fire is held, and ammo is sampled after the press,
        // so only later shots could change it.
        int ammo = shooter.currentammo;
        Do("drag Joystick 0 1", "wait 2");
        Assert.True(Find<playercontroller>("Player").running);
        // Running is expected to stop held fire, and releasing the button while running fires
        // nothing either.
        Assert.Equal(ammo, shooter.currentammo);
        Do("up Btn_Fire", "up Joystick", "wait 3");
        Assert.Equal(ammo, shooter.currentammo);
        NoErrors();
    }

    [Fact]
    public void FlyingDinoFollowsPathAndFallsWhenShot()
    {
        Load("0_Menu");
        Begin(13);
        var bird = Dinos[0];
        Assert.True(bird.Is_FlyingDino);
        // Level 13's first dino is a flyer starting near x -5, z 40, compared to one decimal.
        Assert.Equal(-5f, bird.transform.position.x, 1);
        Assert.Equal(40f, bird.transform.position.z, 1);
        Do("click Btn_SlowMotion");
        Assert.Equal(0.5f, bird.m_Animator.speed);
        Fire();
        // Up to 600 frames are allowed for the shot to land and add a Rigidbody.
        for (int i = 0; i < 600 && !bird.GetComponent<Rigidbody>(); i++) Engine.Frame();
        Assert.NotNull(bird.GetComponent<Rigidbody>());
        float y = bird.transform.position.y, x = bird.transform.position.x;
        Engine.Run(1);
        Assert.True(bird.transform.position.y < y - 1);
        // A drop of more than 1 unit with x unchanged is a straight fall.
        Assert.Equal(x, bird.transform.position.x, 1);
        NoErrors();
    }

    [Fact]
    public void DoubleRewardIsAskedAndPaidByTheServiceCallback()
    {
        Load("0_Menu");
        Begin(16);
        Fire();
        Do("wait 8");
        Assert.True(Shown("LevelComplete"));
        // One shot completes level 16 for 2100 coins.
        Assert.Equal(2100, StaticVariables.mi_TotalCoins);
        Do("click Btn_DbleReward");
        // The button only requests a video with the amount and reason. Coins change only when
        // Call_DbleRewardSuccess(2100) adds the same amount, giving 4200 and hiding the button.
        Assert.Contains("ShowRewardVideo 2100 DoubleCoins", Ads.mlist_Requests);
        Assert.Equal(2100, StaticVariables.mi_TotalCoins);

        InGameUIHandler._instance.Call_DbleRewardSuccess(2100);
        Do("wait 2");
        Assert.Equal(4200, StaticVariables.mi_TotalCoins);
        Assert.False(Shown("Btn_DbleReward"));
        Assert.Equal("4200", Text("Text_LevelRewards"));
        NoErrors();
    }
}
