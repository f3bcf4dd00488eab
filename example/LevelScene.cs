// The host's level scene, registered as Forest_19, Snow_19, Sniper_Forest and Assault_Forest:
// GameManager, LevelManager with the twenty levels, the in-game UI wired as the scene would wire
// it, and the level data in its plainest form.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using static Build;
using State = CreateDino.e_InitialState;
using Act = CreateDino.e_MainBehavior;

public static class LevelScene
{
    /// <summary>
    /// Handed to the LevelManager as the objective messages, one string per level in level order,
    /// twenty in all.
    /// </summary>
    public static readonly string[] Objectives =
    {
        "Hunt down the two raptors at the lake before they escape.",
        "Clear both raptor packs rushing the camp.",
        "Stop the raptors in the snow before they reach you.",
        "Hold the rainy ridge against two waves of raptors.",
        "Use the X-Ray scope: hit the raptors' vital organs.",
        "Move out with the joystick and clear the desert packs.",
        "Defend the forest trail from two waves.",
        "The herd breaks out one by one: hunt every raptor.",
        "Clear the dunes of both raptor packs.",
        "Hit the T-Rex weak points to bring them down.",
        "Survive two waves in the frozen valley.",
        "Heavy rain: beware, the pack attacks on sight.",
        "Shoot down the flying hunter and the raptor below.",
        "Take out the roaming raptor and the one standing guard.",
        "Hold the rainy forest against two waves.",
        "A raptor bolts at once: stop it before it escapes.",
        "A T-Rex guards a raptor: take both.",
        "Clear the forest of two waves.",
        "Three raptors in the rain: none may escape.",
        "Final hunt: two waves in the desert.",
    };

    /// <summary>
    /// A dino spawn in its plainest form. It defaults to a Raptor at the origin, idle, whose main
    /// behaviour is to run away. The three organ flags mark it for the X-Ray level.
    /// </summary>
    class Dino
    {
        public string name = "Raptor";
        public float x, z;
        public State state = State.Idle;
        public Act act = Act.RunAway;
        public bool respond, flying, brain, heart, lungs;
    }

    /// <summary>
    /// The usual case in one call: a dino straight ahead at distance z, with x left at 0.
    /// </summary>
    static Dino D(float z, Act act = Act.RunAway, State state = State.Idle, string name = "Raptor", bool respond = false) =>
        new Dino { z = z, act = act, state = state, name = name, respond = respond };

    /// <summary>Sniper levels: the dinos in front of the player, who stands at the origin facing +z.</summary>
    static readonly Dictionary<int, Dino[]> Sniper = new Dictionary<int, Dino[]>
    {
        [1] = new[] { D(40), D(55) },
        [3] = new[] { D(45, Act.AttackPlayer), D(60, Act.AttackPlayer) },
        [5] = new[] { new Dino { z = 30, brain = true }, new Dino { x = 5, z = 30, lungs = true }, new Dino { x = -5, z = 30, heart = true } },
        [8] = new[] { D(45), new Dino { x = -8, z = 55 }, new Dino { x = 8, z = 65 } },
        [10] = new[] { D(50, Act.AttackPlayer, name: "TRex"), D(70, Act.AttackPlayer, name: "TRex") },
        [13] = new[] { new Dino { name = "Pteranodon", z = 40, flying = true }, D(55) },
        [14] = new[] { D(40, state: State.Walk), D(55, Act.AttackPlayer) },
        [16] = new[] { D(45, respond: true) },
        [17] = new[] { D(50, Act.AttackPlayer, name: "TRex"), D(65) },
        [19] = new[] { D(40), D(52), D(64) },
    };

    /// <summary>Assault levels: two waves; the second is met at z 30, facing +x, out of the first one's line.</summary>
    static Dino[][] Waves(int level) => new[]
    {
        new[] { D(25, Act.AttackPlayer, respond: true), D(35, Act.AttackPlayer) },
        new[] { new Dino { x = 25, z = 30, act = Act.AttackPlayer }, new Dino { x = 37, z = 30, act = Act.AttackPlayer, name = level >= 12 ? "TRex" : "Raptor" } },
    };

    /// <summary>
    /// Builds the level scene. The canvas and EventSystem come first; then the GameManager object,
    /// the environment, every UI panel and the level roots. Unset fields are filled with
    /// placeholders last.
    /// </summary>
    public static void Build()
    {
        // The EventSystem is created by this call, and the GameObject.Find for it below depends on
        // that.
        var canvas = MenuScenes.Canvas();
        var ui = canvas.Add<InGameUIHandler>();
        // Each button passes its own name to the in-game handler, which tells the buttons apart by
        // that name.
        Action<string> click = ui.OnBtnClick;
        // GameManager, LevelManager, GameVar, QualitySettingsInGame and later ZoomSlider and
        // ZoomScript all sit on this one object.
        var manager = Obj("GameManager");
        var gm = manager.Add<GameManager>();
        var lm = manager.Add<LevelManager>();
        manager.Add<GameVar>();
        manager.Add<QualitySettingsInGame>();
        Obj("AssaultMovement").Add<AssaultMovement>();

        // Only the Forest branch starts active. Day, rain and desert start inactive for the game
        // to switch on.
        gm.mg_Environment = Obj("Environment");
        gm.mg_Forest = Obj("Forest", gm.mg_Environment);
        Obj("ForestDay", gm.mg_Forest, null, false);
        Obj("ForestRain", gm.mg_Forest, null, false);
        gm.mg_Desrt = Obj("Desert", gm.mg_Environment, null, false);
        // Snow is active only when the scene active during the build is Snow_19, so the four scene
        // names differ in nothing else.
        Obj("Snow", gm.mg_Environment, null, SceneManager.GetActiveScene().name == "Snow_19");
        gm.clr_ForestFog = new Color(0.5f, 0.6f, 0.5f);
        gm.clr_DesertFog = new Color(0.8f, 0.7f, 0.5f);
        gm._Raycaster = canvas.GetComponent<GraphicRaycaster>();
        // Find sees only active objects, so the EventSystem must be active at this point.
        gm._Eventsystemref = GameObject.Find("EventSystem").GetComponent<EventSystem>();
        gm.mg_CanvasInGame = canvas;

        // Objective screen
        var objective = Page("ObjectivePanel", canvas);
        ui.mg_Objective = objective.GetComponent<PageAnimHandler>();
        ui.Text_Objective = Label("Text_Objective", objective);
        Btn("Btn_Begin", objective, click);
        // The arrow turns at 90 in the component's own units.
        UI("Arrow", objective).Add<RotateObject>().RoteationSpeed = 90;

        // Play area
        var play = Page("PlayArea", canvas);
        ui.mg_PlayArea = play.GetComponent<PageAnimHandler>();
        // The fire button has no click listener. Pressing and releasing it reach CheckFire as true
        // and false through PointerRelay.
        var fire = Btn("Btn_Fire", play, null).gameObject;
        // The lambda reads GameManager._instance when pressed, not at build time.
        OnPress(fire, p => GameManager._instance.CheckFire(p));
        Btn("Btn_Pause", play, click);
        gm.mg_BtnReload = Btn("Btn_AssaultReload", play, click).gameObject;
        gm.mg_BtnXRay = Btn("Btn_XRay", play, click).gameObject;
        ui.im_XRayFill = Img("XRayFill", gm.mg_BtnXRay);
        ui.mg_BtnSlowMo = Btn("Btn_SlowMotion", play, click).gameObject;
        ui.im_SlowMotion = Img("SlowMotionFill", ui.mg_BtnSlowMo);
        ui.mg_GetSlowmotion = Label("GetSlowMotion", play, "Watch a video for slow motion").gameObject;
        // The zoom slider runs from 0 to 10.
        var slider = Sld("ZoomSlider", play, 0, 10);
        ui.mg_Slider = slider.gameObject;
        var zoom = manager.Add<ZoomSlider>();
        zoom.MySlider = ui.mg_Slider;
        // ZoomSlider hears press and release on the slider; ZoomScript is given the same slider
        // object.
        OnPress(ui.mg_Slider, zoom.SliderState);
        var zoomScript = manager.Add<ZoomScript>();
        zoomScript.SliderObj = ui.mg_Slider;
        zoomScript.Height_Min = 0.2f;
        zoomScript.Height_Max = 0.8f;
        // The zoom button ignores the name passed by Btn and calls the zoom toggle directly.
        ui.mg_BtnZoom = Btn("Btn_Zoom", play, _ => zoom.Btn_Zoom()).gameObject;
        ui.Text_BulletCount = Label("Text_BulletCount", play);
        ui.Text_DisplayName = Label("Text_DisplayName", play);
        ui.mg_TargetPanel = UI("TargetPanel", play);
        ui.Text_TtlTargets = Label("Text_TtlTargets", ui.mg_TargetPanel);
        // Starts at "0"; the total target count starts empty and so is not shown.
        ui.Text_CurrentTargets = Label("Text_CurrentTargets", ui.mg_TargetPanel, "0");
        ui.im_PlayerHealthBar = Img("PlayerHealth", play);
        // The scope overlay starts hidden, with five scope sprites ready for it.
        ui.mg_Scope = UI("Scope", play, false);
        Img("ScopeImage", ui.mg_Scope);
        ui.spr_Scopes = Sprites("Scope", 5);
        ui.mg_Joystick = UI("Joystick", play, false);
        // Placed at (200, 200) and sized 240 by 240, so a Host drag of 1, 0 on it lands 120 units
        // right of centre.
        ui.mg_Joystick.transform.localPosition = new Vector3(200, 200, 0);
        ((RectTransform)ui.mg_Joystick.transform).sizeDelta = new Vector2(240, 240);
        ui.mg_Joystick.Add<Image>();
        gm.scr_Joystick = ui.mg_Joystick.Add<Virtualjoystick>();
        var handle = Img("Handle", ui.mg_Joystick);
        ((RectTransform)handle.transform).sizeDelta = new Vector2(60, 60);
        ui.mg_AlertMsg = Label("AlertMsg", play, "Next wave incoming!", false).gameObject;
        // Index 0 is the sniper tutorial and index 1 the assault tutorial. Each is an inactive
        // panel with a text and a continue button.
        ui.mg_Tuto = new[] { Tutorial("SniperTuto", "Hold Fire to shoot; slide to zoom", "Btn_SniperTuto"), Tutorial("AssaultTuto", "Hold Fire to shoot; Reload when empty", "Btn_AssaultTuto") };
        ui.mg_XRayTuto = Label("XRayTuto", play, "Tap X-Ray to see the organs", false).gameObject;
        GameObject Tutorial(string name, string text, string button)
        {
            var panel = UI(name, play, false);
            Label("Text_" + name, panel, text);
            Btn(button, panel, click);
            return panel;
        }

        // End screens, pause and pop-ups
        var complete = Page("LevelComplete", canvas);
        ui.mg_LC = complete.GetComponent<PageAnimHandler>();
        // Each label's object name must equal a public field of InGameUIHandler, since the field
        // is looked up by that name.
        foreach (var name in new[] { "Text_Headshots", "Text_Brainshots", "Text_Lungshots", "Text_HeartShots", "Text_LevelRewards", "Text_TotalRewards" })
            typeof(InGameUIHandler).GetField(name).SetValue(ui, Label(name, complete));
        ui.mg_BtnDbleReward = Btn("Btn_DbleReward", complete, click).gameObject;
        ui.mg_BtnUAL = Btn("Btn_UALevels", complete, click).gameObject;
        ui.mg_BtnUAUp = Btn("Btn_UAUpgrades", complete, click).gameObject;
        // Btn_Menu is also built on the failed and pause panels. A host click picks whichever
        // active one Find returns.
        foreach (var name in new[] { "Btn_NextLevel", "Btn_Menu", "Btn_FShare" }) Btn(name, complete, click);
        var failed = Page("LevelFailed", canvas);
        ui.mg_LF = failed.GetComponent<PageAnimHandler>();
        ui.Text_LFRewards = Label("Text_LFRewards", failed);
        ui.Text_LFReason = Label("Text_LFReason", failed, "Level Failed");
        foreach (var name in new[] { "Btn_LFRetry", "Btn_Menu", "Btn_FreeCash", "Btn_MG" }) Btn(name, failed, click);
        // The revive page gets no children here; Fill does not look inside it.
        ui.mg_Revive = Page("Revive", canvas).GetComponent<PageAnimHandler>();
        ui.mg_Pause = UI("PausePanel", canvas, false);
        foreach (var name in new[] { "Btn_Resume", "Btn_PauseRetry", "Btn_Menu" }) Btn(name, ui.mg_Pause, click);
        ui.mg_MovementUI = UI("MovementTuto", canvas, false);
        Label("Text_MovementTuto", ui.mg_MovementUI, "Drag the joystick to move");
        Btn("Btn_MContinue", ui.mg_MovementUI, click);
        ui.mg_WaringObj = UI("WarningPanel", canvas, false);
        Label("Text_Warning", ui.mg_WaringObj, "Warning: the pack attacks on sight");
        Btn("Btn_WarnContinue", ui.mg_WaringObj, click);
        ui.Text_ShotName = Label("Text_ShotName", canvas);
        ui.im_BloodEffect = Img("BloodEffect", canvas);
        ui.im_FadeObj = Img("FadeObj", canvas);
        // Both overlays start as fully transparent white, so nothing shows until FadeInOut changes
        // their colour.
        foreach (var image in new[] { ui.im_BloodEffect, ui.im_FadeObj })
        {
            image.color = new Color(1, 1, 1, 0);
            image.gameObject.Add<FadeInOut>();
        }
        ui.im_Scratch = Img("Scratch", canvas);
        // A fill of 0 keeps the scratch hidden from the screen listing until something fills it.
        ui.im_Scratch.fillAmount = 0;
        ui.spr_scratches = Sprites("Scratch", 3);
        // The effect is an inactive scene root, not a canvas child, holding a particle system.
        ui.DinoDieEffect = Obj("DinoDieEffect", null, null, false);
        ui.DinoDieEffect.Add<ParticleSystem>();
        // Runs after all explicit wiring, so it only adds placeholder children for handler fields
        // still left unset.
        Fill(ui, canvas);

        var minimap = Obj("MiniMap", null, null, false);
        minimap.Add<MapCanvasController>();
        gm.mg_MiniMap = minimap;
        // The bullet camera starts disabled; the shake effect is pointed at it as its target.
        var follow = Obj("BulletCamera");
        follow.Add<Camera>().enabled = false;
        follow.Add<CameraSmoothFollow>();
        Obj("CamShake").Add<CamShakeEffect>().TargetPlayer = follow;
        // The two named fields are kept out of Fill and stay unset.
        Fill(gm, manager, "mg_PlayerIns", "mg_Shooter");

        // The twenty levels
        lm.ms_LvlObjmsgs = Objectives;
        // Level arrays are sized from the total level count, so each level number N uses index N -
        // 1.
        lm.mi_LevelTimes = new int[StaticVariables.mi_TotalLevels];
        lm.mg_Levels = new GameObject[StaticVariables.mi_TotalLevels];
        gm.mt_LevelPos = new List<Transform>();
        gm.mlist_LevelObjectives = new List<GameObject>();
        var levels = Obj("Levels");
        // For each level: a start-position marker, an inactive objective view with its own camera,
        // and the level root.
        for (int level = 1; level <= StaticVariables.mi_TotalLevels; level++)
        {
            gm.mt_LevelPos.Add(Obj("LevelPos_" + level, levels).transform);
            var view = Obj("Objective_" + level, null, null, false);
            var camera = Obj("ObjectiveCamera", view, new Vector3(0, 2, 0));
            // The objective camera is tagged MainCamera, 2 units above its view's origin.
            camera.tag = "MainCamera";
            camera.Add<Camera>();
            gm.mlist_LevelObjectives.Add(view);
            lm.mg_Levels[level - 1] = Level(level, levels, view);
        }
    }

    static GameObject Level(int level, GameObject parent, GameObject objectiveView)
    {
        // The level root starts inactive; the LevelManager holds it in mg_Levels.
        var root = Obj("Level_" + level, parent, null, false);
        // The root's DestroyGameObject lists its own objective view, tying each view to its level.
        root.Add<DestroyGameObject>().DelObj = new[] { objectiveView };
        var info = root.Add<LevelInfo>();
        // Both infos are always created. Sniper levels get an empty wave array rather than null,
        // and assault levels keep a blank sniper info.
        info.SniperInfo = new LevelInfo.SniperLevelInfo();
        info.AssaultInfo = new LevelInfo.AssaultLevelInfo { m_Waves = new LevelInfo.Waves[0] };
        if (Sniper.TryGetValue(level, out var dinos))
        {
            // Level 5 is the X-Ray level, 8 the wave-based sniper level and 10 the weak-point
            // level; all other sniper levels leave these flags false.
            info.SniperInfo.mb_XRayMode = level == 5;
            info.SniperInfo.mb_WaveBased = level == 8;
            info.SniperInfo.mb_WeakpointDino = level == 10;
            info.SniperInfo.mg_DinoObj = Spawns("Dinos", root, dinos);
        }
        else
        {
            // Levels missing from the Sniper table become assault levels: 2, 4, 6, 7, 9, 11, 12,
            // 15, 18 and 20.
            var waves = Waves(level);
            info.AssaultInfo.m_Waves = new LevelInfo.Waves[waves.Length];
            for (int w = 0; w < waves.Length; w++)
            {
                // Waves start inactive under the level root, each holding its own dinos and player
                // position.
                var wave = Obj("Wave_" + (w + 1), root, null, false);
                info.AssaultInfo.m_Waves[w] = new LevelInfo.Waves
                {
                    mg_WaveObj = wave,
                    mg_DinoObj = Spawns("Dinos", wave, waves[w]),
                    mt_PlayerPos = Obj("PlayerPos", wave, new Vector3(0, 0, 30 * w)).transform,
                };
                // Wave 1 stands at the origin facing +z. Wave 2 stands at z 30, turned 90 degrees,
                // facing +x toward dinos at x 25 and 37.
                info.AssaultInfo.m_Waves[w].mt_PlayerPos.rotation = Quaternion.Euler(0, 90 * w, 0);
            }
        }
        return root;
    }

    static GameObject Spawns(string name, GameObject parent, Dino[] dinos)
    {
        // The group sits at its parent's origin, so spawn positions are effectively in the
        // parent's space.
        var group = Obj(name, parent);
        for (int i = 0; i < dinos.Length; i++)
        {
            var d = dinos[i];
            // Spawn_N is numbered from 1 and placed at the dino's x and z.
            var spawn = Obj("Spawn_" + (i + 1), group, new Vector3(d.x, 0, d.z)).Add<CreateDino>();
            spawn._sDinoName = d.name;
            spawn.m_InitialState = d.state;
            spawn.m_MainBehavior = d.act;
            spawn._isRespondinStart = d.respond;
            spawn._isBrain = d.brain;
            spawn._isHeart = d.heart;
            spawn._isLungs = d.lungs;
            // The run-away point is 120 units straight past the dino and sits beside the group
            // rather than inside it. Level 1's dino at z 40 runs toward z 160.
            spawn._tRunawayPos = Obj("RunawayPos_" + (i + 1), parent, new Vector3(d.x, 0, d.z + 120)).transform;
            if (d.flying)
            {
                spawn._isFlyingDino = true;
                // A flying dino starts 10 units left at height 1.7, whatever its x.
                spawn.transform.localPosition = new Vector3(-10, 1.7f, d.z);
                spawn._gFlyingPath = Obj("FlyingPath", parent);
                spawn._gFlyingPath.Add<PathManager>();
                // A 20 by 20 loop from the spawn: right, forward 20, left, and back to the start.
                // Level 13's pteranodon at z 40 circles between z 40 and 60.
                foreach (var point in new[] { new Vector3(10, 1.7f, d.z), new Vector3(10, 1.7f, d.z + 20), new Vector3(-10, 1.7f, d.z + 20), new Vector3(-10, 1.7f, d.z) })
                    Obj("Waypoint", spawn._gFlyingPath, point);
            }
        }
        return group;
    }
}
