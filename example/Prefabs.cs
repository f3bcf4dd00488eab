// The host's prefabs, registered for Resources.Load as the game's Resources folder would hold
// them: the sniper and assault players (the five-deep child path to the shooter that GameManager
// and AssaultMovement walk), the dinos named by the levels, and the bullet, shell and blood
// effects. Assets: their scripts never run; only their copies live.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.AI;
using static Build;

/// <summary>
/// Builds every prefab once at registration: the blood, projector, shell and bullet assets are made
/// first and passed into the player and dino builders, so every copy of a kind refers to the same
/// asset objects.
/// </summary>
public static class Prefabs
{
    /// <summary>
    /// Indexed by gun - 1, so gun 1 deals 50 and gun 5 deals 100; each table needs five entries for
    /// the loop in Register.
    /// </summary>
    static readonly float[] SniperDamage = { 50, 60, 70, 80, 100 };
    static readonly float[] AssaultDamage = { 25, 30, 35, 40, 50 };

    /// <summary>Shots pass through the dinos' attack colliders, on layer 10.</summary>
    const int ShotMask = ~(1 << 10);

    /// <summary>
    /// Registers thirteen prefabs: a sniper and an assault player for each of guns 1 to 5, then
    /// three dinos; the four shared assets get no prefab name here.
    /// </summary>
    public static void Register()
    {
        var blood = Engine.CreateAsset("BloodSplash");
        blood.Add<ParticleSystem>();
        var projector = Engine.CreateAsset("BloodProjector");
        var shell = Engine.CreateAsset("Shell");
        shell.Add<Rigidbody>();
        var bullet = Bullet();
        // Gun runs 1 to 5 inclusive and names come out as SniperPlayer_1 to SniperPlayer_5; the
        // builders use the same number, minus one, to index their damage, accuracy and magazine
        // tables.
        for (int gun = 1; gun <= 5; gun++)
        {
            Engine.RegisterPrefab("SniperPlayer_" + gun, Sniper(gun, bullet, shell));
            Engine.RegisterPrefab("AssaultPlayer_" + gun, Assault(gun));
        }
        Engine.RegisterPrefab("Raptor", Dino("Raptor", 100, blood, projector));
        Engine.RegisterPrefab("TRex", Dino("TRex", 200, blood, projector, weakPoints: true));
        Engine.RegisterPrefab("Pteranodon", Dino("Pteranodon", 100, blood, projector, flying: true));
    }

    /// <summary>
    /// The bullet is switched off before its components go on; its mesh, trail and blood-hit
    /// children are handed to BulletControl by reference.
    /// </summary>
    static GameObject Bullet()
    {
        var bullet = Engine.CreateAsset("Bullet");
        bullet.SetActive(false);
        var control = bullet.Add<BulletControl>();
        bullet.Add<MeshRenderer>();
        control._bulletMesh = Obj("BulletMesh", bullet).transform;
        control.mg_Particle = Obj("Trail", bullet);
        control.mg_BldParticle = Obj("BloodHit", bullet);
        return bullet;
    }

    /// <summary>
    /// Puts a sphere Collider on a new child of parent; the tag is what Get_ShotZone later reads to
    /// choose the damage zone.
    /// </summary>
    static Collider Sphere(string name, GameObject parent, Vector3 position, float radius, string tag = "Untagged", bool active = true)
    {
        var collider = Obj(name, parent, position, active).Add<Collider>();
        collider.radius = radius;
        collider.tag = tag;
        return collider;
    }

    /// <summary>Root, then the player with its camera, weapon root, weapon and shooter, each the first child of the one before.</summary>
    static (GameObject root, GameObject player, GameObject camera, GameObject weaponRoot, GameObject shooter) Body(string name)
    {
        // The order of the Obj calls keeps each part the first child of its parent; HurtSound,
        // Snow and Rain are added to player after Camera, so Camera stays its first child.
        var root = Engine.CreateAsset(name);
        var player = Obj("Player", root);
        var camera = Obj("Camera", player, new Vector3(0, 1.7f, 0));
        var weaponRoot = Obj("WeaponRoot", camera);
        var shooter = Obj("Shooter", Obj("Weapon", weaponRoot));
        camera.tag = "MainCamera";
        camera.Add<Camera>();
        camera.Add<CameraRenderingScript>();
        // The two colour filters and the bleed effect start switched off.
        camera.Add<CameraFilterPack_Color_RGB>().enabled = false;
        camera.Add<CameraFilterPack_Colors_Adjust_ColorRGB>().enabled = false;
        camera.Add<BleedBehavior>().enabled = false;
        weaponRoot.Add<Animator>();
        player.Add<CharacterController>();
        // The body the dinos' attack triggers touch: the controller is switched off between steps.
        player.Add<Collider>();

        var controller = player.Add<playercontroller>();
        controller.mycamera = camera.transform;
        controller.weaponRoot = weaponRoot.transform;
        controller.myAudioSource = player.Add<AudioSource>();
        controller.Hurtsoundsource = Obj("HurtSound", player).Add<AudioSource>();
        controller.footSounds = new[] { new AudioClip("Step_1", 0.3f), new AudioClip("Step_2", 0.3f) };
        // Snow and Rain are made inactive and each gets a ParticleSystem.
        controller.mg_Particles = new[] { Obj("Snow", player, null, false), Obj("Rain", player, null, false) };
        foreach (var effect in controller.mg_Particles) effect.Add<ParticleSystem>();
        return (root, player, camera, weaponRoot, shooter);
    }

    /// <summary>
    /// Each clip is stored under its own name, the key the shooters later pass to Animation.Play.
    /// </summary>
    static Animation Clips(GameObject shooter, params AnimationClip[] clips)
    {
        var animation = shooter.Add<Animation>();
        foreach (var clip in clips) animation.AddClip(clip, clip.name);
        return animation;
    }

    static GameObject Sniper(int gun, GameObject bullet, GameObject shell)
    {
        var (root, player, camera, weaponRoot, shooter) = Body("SniperPlayer_" + gun);
        var look = camera.Add<CameraController>();
        // Look limits of ±60 on X and ±20 on Y, with a zoom target of 45.
        look._minXAngle = -60; look._maxXAngle = 60;
        look._minYAngle = -20; look._maxYAngle = 20;
        look._targetZoomVal = 45;
        var health = player.Add<HealthChecker>();
        health.im_HealthBar = Img("HealthBar", player);

        var s = shooter.Add<genericShooter>();
        shooter.Add<weaponSway>();
        s.fireAnim = new AnimationClip("Fire", 0.4f);
        s.reloadAnim = new AnimationClip("Reload", 1.5f);
        s.readyAnim = new AnimationClip("Ready", 0.5f);
        Clips(shooter, s.fireAnim, s.reloadAnim, s.readyAnim);
        s.player = player.transform;
        s.weaponRoot = weaponRoot.transform;
        s.myAudioSource = shooter.Add<AudioSource>();
        s.rayfirer = Obj("RayFirer", shooter).transform;
        // The sniper's rays skip layer 10, where the dinos' attack zones sit.
        s.rayfirer.gameObject.Add<raycastfire>().mask = ShotMask;
        s.fireAudioSource = Obj("FireAudio", shooter).Add<AudioSource>();
        s.emptySound = new AudioClip("Empty", 0.2f);
        s.fireSound = new AudioClip("SniperShot", 0.8f);
        s.readySound = new AudioClip("Ready", 0.5f);
        s.reloadSound = new AudioClip("Reload", 1.5f);
        s.muzzle = Obj("Muzzle", shooter, new Vector3(0, 0, 1)).transform;
        Obj("Flash", s.muzzle.gameObject).Add<ParticleSystem>();
        s.shell = shell;
        s.shellPos = Obj("ShellPos", shooter).transform;
        s.clipShell = Obj("ClipShell", shooter).transform;
        s.BulletPosition = Obj("BulletPosition", shooter, new Vector3(0, 0, 0.5f)).transform;
        // Each offset becomes a child named by its index, so the three points are CameraPoint_0 to
        // CameraPoint_2 in that order.
        s.CameraPosition = new[] { new Vector3(1, 0.3f, -1), new Vector3(-1, 0.3f, -1), new Vector3(0, 0.6f, -1.5f) }
            .Select((p, i) => Obj("CameraPoint_" + i, shooter, p).transform).ToArray();
        s.Gun = Obj("Gun", shooter);
        s.Scope = Obj("ScopeMesh", shooter);
        s.Hands = Obj("Hands", shooter);
        s.Hands.Add<SkinnedMeshRenderer>();
        s.GunMesh = new[] { s.Gun };
        s.Gun.Add<MeshRenderer>();
        s.Bullet = bullet;
        s.weaponcamera = Obj("WeaponCamera", camera).Add<Camera>();
        s.Is_ReadyShoot = true;
        s.DelayForShoot = 1.5f;
        s.ZoomMiltiplier = 3;
        s.speed = 2;
        s.shellejectdelay = 0.3f;
        s.damage = SniperDamage[gun - 1];
        // One value goes to all three spread fields; an accuracy of 80 gives (100 - 80) / 40000 =
        // 0.0005.
        s.spreadNormal = s.spreadAim = s.inaccuracy = (100 - MenuScenes.SniperAccuracy[gun - 1]) / 40000f;
        return root;
    }

    static GameObject Assault(int gun)
    {
        var (root, player, camera, weaponRoot, shooter) = Body("AssaultPlayer_" + gun);
        var look = camera.Add<CameraControllesAssaults>();
        look._minYAngle = -20; look._maxYAngle = 20;
        look._targetZoomVal = 45;
        // The assault player's body gets its own Animator, besides the weapon root's.
        player.Add<Animator>();
        var health = player.Add<CharcterHandler>();
        health.im_HealthBar = Img("HealthBar", player);
        // BloodProj starts inactive; BloodPart stays active and carries the particles.
        health.mg_BloodProj = Obj("BloodProj", player, null, false);
        health.mg_BloodPart = Obj("BloodPart", player);
        health.mg_BloodPart.Add<ParticleSystem>();

        var s = shooter.Add<GenericShooter_Assault>();
        s.fireAnim = new AnimationClip("Fire", 0.08f);
        s.reloadAnim = new AnimationClip("Reload", 1.2f);
        Clips(shooter, s.fireAnim, s.reloadAnim);
        s.rayfirer = Obj("RayFirer", shooter).transform;
        // RayCastFire_Assault gets inaccuracy, damage and the rest from the shooter in its Start,
        // so these fields must be set on s here, not on the ray script.
        s.rayfirer.gameObject.Add<RayCastFire_Assault>().mask = ShotMask;
        s.muzzle = Obj("Muzzle", shooter, new Vector3(0, 0, 1)).transform;
        Obj("Flash", s.muzzle.gameObject).Add<ParticleSystem>();
        s.fireAudioSource = shooter.Add<AudioSource>();
        s.fireSound = new AudioClip("RifleShot", 0.1f);
        s.reloadSound = new AudioClip("Reload", 1.2f);
        s.ZoomMiltiplier = 2;
        s.damage = AssaultDamage[gun - 1];
        // Clip size and loaded rounds start equal, so the clip begins full; the int cast
        // truncates, so 30.0 becomes 30.
        s.clipSize = s.currentammo = (int)MenuScenes.AssaultMagazine[gun - 1];
        // The divisor is eight times smaller than the sniper's, so the same accuracy of 80 gives
        // 20 / 5000 = 0.004, eight times the spread.
        s.inaccuracy = (100 - MenuScenes.AssaultAccuracy[gun - 1]) / 5000f;
        return root;
    }

    static GameObject Dino(string name, float health, GameObject blood, GameObject projector, bool weakPoints = false, bool flying = false)
    {
        var dino = Engine.CreateAsset(name);
        var d = dino.Add<DinoBehaviourHandler>();
        var animator = dino.Add<Animator>();
        // Links the AnimCount parameter at the Attack state's number to the DamagetoPlayer method,
        // with a one-second interval.
        animator.events.Add(new AnimatorEvent { parameter = "AnimCount", value = (int)DinoBehaviourHandler.e_DinoState.Attack, interval = 1f, method = "DamagetoPlayer" });
        dino.Add<MapMarker>().markerSprite = new Sprite(name + "Marker");
        Obj("Mesh", dino).Add<SkinnedMeshRenderer>();
        d.Is_FlyingDino = flying;
        // Flying dinos follow a waypoint path through hoMove; the others get a NavMeshAgent.
        if (flying) dino.Add<hoMove>();
        else dino.Add<NavMeshAgent>();
        // The zones sit on the dino's upright axis, at the height of the player's eye, so a level shot
        // finds them from any side.
        float y = flying ? 0 : 1.7f;
        // Only ground dinos get a body sphere; its tag stays Untagged, so Get_ShotZone finds no
        // zone name in it and returns 4.
        if (!flying) Sphere("Body", dino, new Vector3(0, 0.8f, 0), 0.8f);
        // The head is the only zone active from the start; its tag, such as Raptor_Head, gives
        // zone 0.
        Sphere("Head", dino, new Vector3(0, y, 0), 0.4f, name + "_Head");
        // Brain, heart and lungs start inactive; for a ground dino the brain sits at 1.7 and the
        // heart and lungs at 1.45.
        d.mg_Brain = Sphere("Brain", dino, new Vector3(0, y, 0), 0.35f, name + "_Brain", false).gameObject;
        d.mg_Heart = Sphere("Heart", dino, new Vector3(0, y - 0.25f, 0), 0.35f, name + "_Heart", false).gameObject;
        d.mg_Lungs = Sphere("Lungs", dino, new Vector3(0, y - 0.25f, 0), 0.35f, name + "_Lungs", false).gameObject;
        // Attack trigger sphere of radius 2.5, centred one unit ahead.
        var attack = Sphere("AttackZone", dino, new Vector3(0, 1, 1), 2.5f);
        attack.isTrigger = true;
        // Layer 10 is the layer ShotMask leaves out, so shots go through this large sphere to the
        // zones inside it.
        attack.gameObject.layer = 10;
        // The list is always created, so code that walks it finds it empty rather than null when
        // weakPoints is false.
        d.mg_Wkpts = new System.Collections.Generic.List<GameObject>();
        if (weakPoints)
            for (int i = 1; i <= 2; i++)
                d.mg_Wkpts.Add(Sphere("WeakPoint_" + i, dino, new Vector3(0, y + 0.2f - i * 0.2f, 0), 0.35f, name + "_Wkpt_Head", false).gameObject);
        // Health comes from the caller: 100 for Raptor and Pteranodon, 200 for TRex.
        d.mf_HealthVal = health;
        d.mf_WalkSpeed = 2;
        d.mf_RunSpeed = 6;
        d.mf_DistoAttack = 3;
        d.BloodPart = blood;
        d.obj_HitBloodProjector = projector;
        // Each dino gets a normal skin material and an x-ray one, both named after the dino.
        d.mat_Normal = new Material(name + "Skin");
        d.mat_Transparancy = new Material(name + "XRay");
        return dino;
    }
}
