// Jobs 16-19: the hero on foot, zombies, traffic cars on splines, the AI driver of a car.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

/// <summary>
/// Each test opens with Host.Reset, builds its scene from plain GameObjects through the helpers
/// below, moves time with Host.Step or Host.RunFor, and closes by asserting that Host.Exceptions is
/// empty.
/// </summary>
public class ActorTests
{
    /// <summary>
    /// The object is parented before its position is set, so pos is a world position whatever the
    /// parent's place; layer and trigger let the same helper make solid bodies and trigger volumes
    /// on whatever layer a test needs.
    /// </summary>
    static GameObject Box(string name, Vector3 pos, Vector3 size, int layer = 0, bool trigger = false, Transform parent = null)
    {
        var g = new GameObject(name);
        g.layer = layer;
        if (parent != null) g.transform.SetParent(parent, false);
        g.transform.position = pos;
        var b = g.AddComponent<BoxCollider>();
        b.size = size;
        b.isTrigger = trigger;
        return g;
    }

    // Top face at y = 0.
    static GameObject Ground() { return Box("Ground", new Vector3(0, -0.5f, 0), new Vector3(400, 1, 400)); }

    /// <summary>
    /// A bare transform at height 0, used as a target, a path point or a zombie-area point; with a
    /// parent it still lands at world (x, 0, z), because the position is set after parenting.
    /// </summary>
    static Transform Point(float x, float z, Transform parent = null)
    {
        var t = new GameObject("Point").transform;
        if (parent != null) t.SetParent(parent);
        t.position = new Vector3(x, 0, z);
        return t;
    }

    /// <summary>
    /// Horizontal distance only: y is zeroed on both copies, so (0, 5, 0) to (3, 0, 4) gives 5
    /// rather than about 7.07.
    /// </summary>
    static float Flat(Vector3 a, Vector3 b) { a.y = b.y = 0; return Vector3.Distance(a, b); }

    // ---- the hero ----

    static HeroPlayer Hero(Vector3 pos, out Animator anim)
    {
        var go = new GameObject("Hero");
        go.transform.position = pos;
        // Centre raised by one unit; the tests then expect the transform itself to rest at y = 0
        // on the ground's top face.
        go.AddComponent<CharacterController>().center = Vector3.up;
        anim = go.AddComponent<Animator>();
        return go.AddComponent<HeroPlayer>();
    }

    [Fact]
    public void Hero_walks_jumps_punches_and_is_knocked_back()
    {
        Host.Reset();
        Ground();
        // A bare transform named "Hero 1" at (3, 0, 10) serves as the foe; after the punch the
        // hero must stand 0.75 to 0.85 from it and face it within 5 degrees.
        var foe = Point(3, 10).gameObject;
        foe.name = "Hero 1";
        Animator anim;
        // Starts half a unit above the ground; 30 steps must be enough to land, set IsGround and
        // leave y between 0 and 0.01.
        var hero = Hero(new Vector3(0, 0.5f, 0), out anim);
        var t = hero.transform;
        Host.Step(30);
        Assert.True(anim.GetBool("IsGround"));
        Assert.InRange(t.position.y, 0f, 0.01f);

        // Full forward input for one second: Speed must read exactly 6 and z must reach 5.7 to
        // 6.1, close to 6 units per second over 1 s.
        CrossPlatformInputManager.SetAxis("Vertical", 1);
        Host.RunFor(1);
        CrossPlatformInputManager.SetAxis("Vertical", 0);
        Assert.Equal(6f, anim.GetFloat("Speed"));
        Assert.InRange(t.position.z, 5.7f, 6.1f);

        CrossPlatformInputManager.SetButtonDown("Jump");
        // Jump is held for 40 steps while the highest y is recorded; the peak must be 0.4 to 0.7
        // and the hero must be back on the ground by the end.
        float top = 0;
        for (int i = 0; i < 40; i++) { Host.Step(); top = Mathf.Max(top, t.position.y); }
        CrossPlatformInputManager.SetButtonUp("Jump");
        Assert.True(anim.GetBool("Jump"));
        Assert.InRange(top, 0.4f, 0.7f);
        Assert.InRange(t.position.y, 0f, 0.01f);

        // Q is held for a single step and then released, so the punch must start from that one
        // press.
        Host.SetKey(KeyCode.Q, true);
        Host.Step();
        Host.SetKey(KeyCode.Q, false);
        Host.RunFor(0.6f);
        Assert.True(anim.GetBool("Punch"));
        Assert.InRange(Vector3.Distance(t.position, foe.transform.position), 0.75f, 0.85f);
        Assert.True(Vector3.Angle(t.forward, foe.transform.position - t.position) < 5);

        // The backward direction is taken before the hit; Punched with "Small" must push the hero
        // 0.08 to 0.12 along it, set Hited and play Hurted_Man.
        Vector3 before = t.position, back = -t.forward;
        hero.SendMessage("Punched", "Small");
        Host.RunFor(0.5f);
        Assert.True(anim.GetBool("Hited"));
        Assert.InRange(Vector3.Dot(t.position - before, back), 0.08f, 0.12f);
        Assert.Contains("Hurted_Man", MasterAudio.PlayedSounds);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void Hero_ignores_jump_in_air_backs_slowly_with_mirrored_turn_and_rides_moving_ground()
    {
        Host.Reset();
        var ground = Ground();
        Animator anim;
        // Starts 3 units up, so the hero is still falling when Jump is pressed one step later, and
        // Jump must stay false.
        var t = Hero(new Vector3(0, 3, 0), out anim).transform;
        Host.Step();
        CrossPlatformInputManager.SetButtonDown("Jump");
        Host.Step();
        Assert.False(anim.GetBool("Jump"));
        // Sixty more steps let it land before the movement checks.
        Host.Step(60);

        // Backing with right held: Speed reads -1 and the yaw ends at 255 to 265 degrees, so
        // forward is about (-0.98, 0, -0.17), facing roughly -x.
        CrossPlatformInputManager.SetAxis("Vertical", -1);
        CrossPlatformInputManager.SetAxis("Horizontal", 1);
        Host.RunFor(1);
        CrossPlatformInputManager.SetAxis("Vertical", 0);
        CrossPlatformInputManager.SetAxis("Horizontal", 0);
        Assert.Equal(-1f, anim.GetFloat("Speed"));
        Assert.InRange(t.eulerAngles.y, 255f, 265f);

        Vector3 start = t.position;
        // The ground slides 0.05 in x per step for 20 steps, 1 unit in all; the hero must be
        // carried 0.9 to 1.01 of it.
        for (int i = 0; i < 20; i++) { ground.transform.position += new Vector3(0.05f, 0, 0); Host.Step(); }
        Assert.InRange(t.position.x - start.x, 0.9f, 1.01f);
        Assert.Empty(Host.Exceptions);
    }

    // ---- zombies ----

    static ZombieControl Zombie(params string[] clips)
    {
        var go = new GameObject("Zombie");
        // Kept inactive while the fields below are filled; SceneZombie activates it, and
        // ZombieWorld registers it as the spawn prefab.
        go.SetActive(false);
        go.layer = 11;
        var body = go.AddComponent<BoxCollider>();
        // A 0.6 x 2 x 0.6 box centred one unit up, so it spans y = 0 to 2 from the transform's
        // origin.
        body.center = Vector3.up;
        body.size = new Vector3(0.6f, 2, 0.6f);
        var mesh = new GameObject("Mesh");
        mesh.transform.SetParent(go.transform, false);
        var hurt = new GameObject("Hurt");
        hurt.transform.SetParent(go.transform, false);
        var z = go.AddComponent<ZombieControl>();
        z.zombieRigidBody = go.AddComponent<Rigidbody>();
        z.meshAnimator = mesh.AddComponent<MeshAnimator>();
        // Each clip name becomes a MeshAnimation of length 1 on the child's animator; the zombie
        // tests check these names, such as FallBack01 on death.
        z.meshAnimator.animations = clips.Select(c => new MeshAnimation { name = c, length = 1 }).ToArray();
        z.growlAudioSource = go.AddComponent<AudioSource>();
        // The hurt source sits on its own child, apart from the growl source on the root.
        z.hurtAudioSource = hurt.AddComponent<AudioSource>();
        z.groundLayer = 1;
        return z;
    }

    /// <summary>
    /// Adds one more speed entry to the centre for one clip; an earlier entry is never removed, so
    /// the clip test registers Run01 with 3 and then 4 and expects the zombie to move at 4.
    /// </summary>
    static ZombieMoveSpeedConfigure Speed(ZombieCenter center, string clip, float value)
    {
        var s = center.gameObject.AddComponent<ZombieMoveSpeedConfigure>();
        s.speedValue = value;
        s.clipNameList.Add(clip);
        center.zombieWalkSpeed.Add(s);
        return s;
    }

    // A zombie centre with its loader and one area at (50,0,0) with points around it.
    static ZombieArea ZombieWorld(Transform player, int points = 4)
    {
        Ground();
        var center = new GameObject("ZombieCenter").AddComponent<ZombieCenter>();
        center.playerTransform = player;
        center.zombieGrowlAudioClips.Add(AudioClip.Create("growl", 1, 1, 1, false));
        center.zombieHurtAudioClips.Add(AudioClip.Create("hurt", 1, 1, 1, false));
        // Walk01 moves at 2 and Idle01 at 0; the first zombie test expects speed 2 once a zombie
        // walks to a point.
        Speed(center, "Walk01", 2);
        Speed(center, "Idle01", 0);
        var prefab = Zombie("Walk01", "Idle01", "FallBack01");
        Host.RegisterPrefab("Zombie", prefab.gameObject);
        var loader = center.gameObject.AddComponent<ZombieLoader>();
        loader.zombiePrefabs.Add(prefab);
        loader.zombieTypes.Add(ZombieTypes.AimlessWalk);
        var area = new GameObject("Area").AddComponent<ZombieArea>();
        area.transform.position = new Vector3(50, 0, 0);
        area.createdZombiePointProbability = 1;
        // Five candidate places around (50, 0, 0); only the first points entries are used, so
        // points may be at most 5, and the default 4 gives the corners at x 48 or 52 and z -2 or
        // 2.
        float[][] at = { new[] { 48f, -2 }, new[] { 48f, 2 }, new[] { 52f, -2 }, new[] { 52f, 2 }, new[] { 50f, 4 } };
        for (int i = 0; i < points; i++)
            area.createPointList.Add(Point(at[i][0], at[i][1], area.transform).gameObject.AddComponent<ZombieTargetPoint>());
        return area;
    }

    [Fact]
    public void Zombies_fill_near_player_walk_hide_attack_and_die_on_a_vehicle()
    {
        Host.Reset();
        // A fixed seed makes the zombies' random choices repeat on every run.
        Random.InitState(3);
        var player = Point(0, 0);
        var area = ZombieWorld(player);
        // The player at the origin is 50 from the area, and ten steps must spawn nothing.
        Host.Step(10);
        Assert.Empty(area.zombieList);

        // At x = 40 the player is 10 from the area; one step must put it in range and fill 2 of
        // the 4 points, the first zombie holding point 0.
        player.position = new Vector3(40, 0, 0);
        Host.Step();
        Assert.True(area.isInRange);
        Assert.Equal(2, area.zombieList.Count);
        var z = area.zombieList[0];
        Assert.Same(z, area.createPointList[0].currentZombie);
        // Two steps later the zombie walks at Walk01's speed of 2; after 5 s it must hold a
        // different point and be idle within 0.3 of its walk point.
        Host.Step(2);
        Assert.Equal(ZombieTypes.TargetWalk, z.actionType);
        Assert.Equal(2f, z.zombieSpeed);
        Host.RunFor(5);
        Assert.NotSame(area.createPointList[0], z.zombieTargetPoint);
        Assert.Same(z, z.zombieTargetPoint.currentZombie);
        Assert.Equal(ZombieTypes.Idle, z.actionType);
        Assert.True(Flat(z.transform.position, z.walkPoint.position) < 0.3f);

        // Leaving range deactivates the zombies but keeps them listed; coming back reactivates
        // them with the count still 2.
        player.position = Vector3.zero;
        Host.Step();
        Assert.False(area.isInRange);
        Assert.All(area.zombieList, x => Assert.False(x.gameObject.activeSelf));
        player.position = new Vector3(40, 0, 0);
        Host.Step();
        Assert.Equal(2, area.zombieList.Count);
        Assert.All(area.zombieList, x => Assert.True(x.gameObject.activeSelf));

        // With the player at the area centre the zombie takes it as attack target and must get
        // within 0.5 of it, flat, within 3 s.
        player.position = new Vector3(50, 0, 0);
        Host.Step();
        Assert.Same(player, z.attackTarget);
        Host.RunFor(3);
        Assert.True(Flat(z.transform.position, player.position) < 0.5f);

        // A layer-8 box dropped on the zombie must kill it at once: Death type, FallBack01
        // playing, removal from the area list and the hurt sound on.
        Box("Bus", z.transform.position, Vector3.one, 8);
        Host.Step();
        var mesh = z.meshAnimator;
        Assert.Equal(ZombieTypes.Death, z.actionType);
        Assert.Equal("FallBack01", mesh.currentAnimation.name);
        Assert.DoesNotContain(z, area.zombieList);
        Assert.True(z.hurtAudioSource.isPlaying);
        // Once the hurt clip has ended, a second vehicle touching the body does not run the death again.
        z.hurtAudioSource.Stop();
        Box("Bus2", z.transform.position, Vector3.one, 8);
        Host.Step();
        Assert.False(z.hurtAudioSource.isPlaying);
        // After 2.1 s the zombie object is gone (z == null) while its mesh lives on under
        // ZombieCenter; 5 s later the mesh is gone too.
        Host.RunFor(2.1f);
        Assert.True(z == null);
        Assert.True(mesh != null && mesh.transform.parent.name == "ZombieCenter");
        Host.RunFor(5);
        Assert.True(mesh == null);
        Assert.Empty(Host.Exceptions);
    }

    // A zombie placed in the scene near the area, far from the player.
    static ZombieControl SceneZombie(ZombieArea area, params string[] clips)
    {
        var z = Zombie(clips);
        // Placed at the area centre with its area assigned, and activated only after both are set.
        z.transform.position = area.transform.position;
        z.zombieArea = area;
        z.gameObject.SetActive(true);
        return z;
    }

    [Fact]
    public void Zombie_clip_rules_walk_speeds_clip_sequence_final_death_and_lost_attack_target()
    {
        Host.Reset();
        var player = Point(0, 0);
        var area = ZombieWorld(player);
        var z = SceneZombie(area, "Walk01", "Idle01", "Run01", "craw01", "craw_eat", "craw_jump", "FallBack01");
        var center = ZombieCenter.Sington();
        // Run01 is registered twice, first at 3 and then at 4; the later assertions expect 4.
        Speed(center, "Run01", 3);
        Speed(center, "Run01", 4);
        // The entry names walk01 in lower case while the clip is Walk01, with Run01 as the next
        // clip; the test still expects Run01 to follow Walk01.
        var info = z.gameObject.AddComponent<ZombieAnimationClipInfo>();
        info.currentClipName = "walk01";
        info.nextClipName = "Run01";
        z.clipSequenceList.Add(info);
        Host.Step();

        // Six tries: each Craw start must choose craw01, never craw_eat or craw_jump, though all
        // three begin with craw.
        for (int i = 0; i < 6; i++)
        {
            z.InitMeshAnimation(ZombieTypes.Craw);
            Assert.Equal("craw01", z.meshAnimator.currentAnimation.name);
        }

        // Walking to a point 100 away starts on Walk01 at speed 2; after 1.2 s, longer than the
        // clip length of 1, Run01 plays and the speed is 4.
        z.WalkToTarget(Point(50, 100), false);
        Assert.Equal(2f, z.zombieSpeed);
        Host.RunFor(1.2f);
        Assert.Equal("Run01", z.meshAnimator.currentAnimation.name);
        Assert.Equal(4f, z.zombieSpeed);

        // The player at the origin is about 50 from the zombie; asked to attack it, the zombie
        // keeps no target, goes idle and waits 1.9 to 5 before its next action.
        z.WalkToTarget(player, true);
        Host.Step();
        Assert.Null(z.attackTarget);
        Assert.Equal(ZombieTypes.Idle, z.actionType);
        Assert.InRange(z.nextActionLeftTime, 1.9f, 5f);
        // With no point yet, its own timer sends it to a free point.
        Host.RunFor(5);
        Assert.Same(z, z.zombieTargetPoint.currentZombie);

        // Death is final: a TargetWalk requested afterwards leaves the type at Death with
        // FallBack01 playing.
        z.InitMeshAnimation(ZombieTypes.Death);
        z.InitMeshAnimation(ZombieTypes.TargetWalk);
        Assert.Equal(ZombieTypes.Death, z.actionType);
        Assert.Equal("FallBack01", z.meshAnimator.currentAnimation.name);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void Zombie_bangs_a_vehicle_door_until_it_leaves_and_freezes_while_touching_zombies()
    {
        Host.Reset();
        var area = ZombieWorld(Point(0, 0));
        var z = SceneZombie(area, "Walk01", "Idle01", "DoorBang01");
        // A 4 x 2 x 4 trigger on layer 11, child of the zombie at x = 50, spans x 48 to 52; the
        // car box at x = 51.5 falls inside it.
        Box("Sense", z.transform.position, new Vector3(4, 2, 4), 11, true, z.transform);
        // DoorBang01 is given speed 0 for this test.
        Speed(ZombieCenter.Sington(), "DoorBang01", 0);
        Host.Step();
        z.WalkToTarget(Point(50, 100), false);
        var car = Box("Car", new Vector3(51.5f, 0, 0), Vector3.one, 8);
        Host.Step();
        Assert.Equal(ZombieTypes.DoorBang, z.actionType);
        Assert.Equal("DoorBang01", z.meshAnimator.currentAnimation.name);
        // Moving the car 50 away must end the banging within one step and resume the walk.
        car.transform.position = new Vector3(0, 0, -50);
        Host.Step();
        Assert.Equal(ZombieTypes.TargetWalk, z.actionType);

        // A solid layer-11 box one unit up touches the zombie: the constraints become 14 | 16 | 64
        // = 94, position plus X and Z rotation, and return to FreezeRotation (112) once it leaves.
        var other = Box("Other", z.transform.position + Vector3.up, Vector3.one, 11);
        Host.Step();
        Assert.Equal(RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ, z.zombieRigidBody.constraints);
        other.transform.position = new Vector3(0, 0, -80);
        Host.Step();
        Assert.Equal(RigidbodyConstraints.FreezeRotation, z.zombieRigidBody.constraints);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void Zombie_area_caps_at_half_its_points_waits_with_no_free_point_frees_the_old_point_and_sets_growl_sound()
    {
        Host.Reset();
        // Mixer volume 0 must mute both audio sources, as checked on the first zombie below.
        PersistentAudioSettings.MixerVolume = 0;
        var player = Point(40, 0);
        // Five points give 2 zombies, half of 5 rounded down.
        var area = ZombieWorld(player, 5);
        ZombieCenter.Sington().zombieGrowlVolumeDistance = new Vector2(2, 10);
        // Steps at most 20 times, stopping at the first spawn.
        for (int i = 0; i < 20 && area.zombieList.Count == 0; i++) Host.Step();
        Assert.Equal(2, area.zombieList.Count);
        ZombieControl a = area.zombieList[0], b = area.zombieList[1];
        // Points 2 to 4 are marked as taken by b; with the spawned zombies holding the others, a
        // finds none free, so its walk point is null and it waits 1.9 to 5.
        for (int i = 2; i < 5; i++) area.createPointList[i].currentZombie = b;
        Host.Step();
        Assert.Null(a.walkPoint);
        Assert.InRange(a.nextActionLeftTime, 1.9f, 5f);
        Assert.True(a.growlAudioSource.mute && a.hurtAudioSource.mute);
        // Volume falls linearly from 1 at 2 units to 0 at 10, that is (10 - d) / 8, so a zombie 8
        // from the player gets 0.25; compared to 3 decimals.
        Assert.Equal((10 - Flat(player.position, a.transform.position)) / 8, a.growlAudioSource.volume, 3);
        // A zombie that takes a free point gives up the one it had.
        ZombieTargetPoint oldPoint = a.zombieTargetPoint;
        // Point 2 is freed by hand before the call, so it is the one a must take, releasing its
        // old point.
        area.createPointList[2].currentZombie = null;
        area.GetEmptyZombieTargetPoint(a);
        Assert.False(oldPoint.isOccupied);
        Assert.Same(a, area.createPointList[2].currentZombie);
        Assert.Empty(Host.Exceptions);
    }

    // ---- traffic cars ----

    static CurvySpline Spline(string name, params Vector3[] points)
    {
        // Each position becomes a child control point in the order given.
        var s = new GameObject(name).AddComponent<CurvySpline>();
        foreach (Vector3 p in points)
        {
            var cp = new GameObject("CP");
            cp.transform.SetParent(s.transform);
            cp.transform.position = p;
            cp.AddComponent<CurvySplineSegment>();
        }
        return s;
    }

    static AICar TrafficCar(CurvySpline path, Transform parent = null)
    {
        var go = new GameObject("car");
        go.layer = 8;
        if (parent != null) go.transform.SetParent(parent);
        var col = go.AddComponent<BoxCollider>();
        // A 2 x 1.5 x 4 box centred 0.75 up, so it spans y = 0 to 1.5 from the car's origin.
        col.center = new Vector3(0, 0.75f, 0);
        col.size = new Vector3(2, 1.5f, 4);
        var rb = go.AddComponent<Rigidbody>();
        // Kinematic, so Rigidbody.Step returns at once and neither gravity nor the drag of 5 acts
        // through it; the car's motion comes from elsewhere.
        rb.isKinematic = true;
        rb.drag = 5;
        var car = go.AddComponent<AICar>();
        car.path = path;
        car.speed = 5;
        car.groundLayer = 1;
        // No wheels, and a bare child model that the ghost check below expects to be hidden.
        car.wheels = new Transform[0];
        car.carModel = new GameObject("Model");
        car.carModel.transform.SetParent(go.transform);
        return car;
    }

    [Fact]
    public void Traffic_car_drives_its_spline_onto_the_next_stops_for_a_walker_and_ghosts_far_from_the_player()
    {
        Host.Reset();
        Ground();
        // A runs 30 along +z; B starts where A ends and runs diagonally to (30, 0, 60).
        var a = Spline("A", Vector3.zero, new Vector3(0, 0, 30));
        var b = Spline("B", new Vector3(0, 0, 30), new Vector3(30, 0, 60));
        // The last control point of A names B as its only next path.
        a.LastVisibleControlPoint.gameObject.AddComponent<TrafficPointInfo>().nextPaths = new[] { b };
        var ctrl = new GameObject("Traffic").AddComponent<TrafficCtrlCenter>();
        ctrl.playerTarget = Point(0, 0);
        var car = TrafficCar(a, ctrl.transform);
        // A 6-wide trigger on layer 9 across the road at z = 15.
        var walker = Box("Walker", new Vector3(0, 1, 15), new Vector3(6, 2, 1), 9, true);

        // The car must stop short of it, at z 12 to 14, and creep less than 0.6 in the next
        // second.
        Host.RunFor(3);
        Assert.False(car.isRun);
        float z = car.transform.position.z;
        Assert.InRange(z, 12f, 14f);
        Host.RunFor(1);
        Assert.InRange(car.transform.position.z - z, 0f, 0.6f);
        // Once the walker is moved away, the car must be running again within 4.1 s.
        walker.transform.position = new Vector3(100, 1, 0);
        Host.RunFor(4.1f);
        Assert.True(car.isRun);

        // Six seconds later it is on B: x above 1 and x within 1.5 of z - 30, as on the line from
        // (0, 0, 30) to (30, 0, 60).
        Host.RunFor(6);
        Assert.Same(b, car.path);
        Vector3 p = car.transform.position;
        Assert.True(p.x > 1 && Mathf.Abs(p.x - (p.z - 30)) < 1.5f);

        // With the player 1000 away the car turns ghost, hiding its model and disabling its
        // collider, yet nowDistance still grows at its speed: 5 × 2 s = 10, accepted from 9.8 to
        // 10.2.
        ctrl.playerTarget.position = new Vector3(1000, 0, 0);
        Host.Step();
        Assert.True(car.isGhost);
        Assert.False(car.carModel.activeSelf);
        Assert.False(car.aiCollider.enabled);
        float ghostFrom = car.nowDistance;
        Host.RunFor(2);
        float ghostTo = car.nowDistance;
        Assert.InRange(ghostTo - ghostFrom, 9.8f, 10.2f);
        // Back near the player, the car must sit on B at nowDistance from B's start along the
        // diagonal; a nowDistance of 14.14 gives (10, 0, 40).
        ctrl.playerTarget.position = new Vector3(0, 0, 30);
        Host.Step();
        Assert.False(car.isGhost);
        Assert.True(car.carModel.activeSelf && car.aiCollider.enabled && car.isRun);
        Assert.True(Vector3.Distance(car.transform.position, new Vector3(0, 0, 30) + new Vector3(1, 0, 1).normalized * ghostTo) < 0.5f);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void Traffic_car_stops_only_for_matching_triggers_until_all_leave_and_a_vehicle_hit_without_ground_keeps_it_stopped()
    {
        Host.Reset();
        Ground();
        var car = TrafficCar(Spline("A", Vector3.zero, new Vector3(0, 0, 200)));
        // A layer-8 trigger named sensor at z = 10 must not stop the car: after 3 s it runs past z
        // = 12.
        Box("sensor", new Vector3(0, 1, 10), new Vector3(6, 2, 1), 8, true);
        // Both triggers sit at z = 25; the car stops there, stays stopped 4.1 s after car_front
        // leaves while the dog remains, and runs only 4.1 s after the dog leaves too.
        var carTrigger = Box("car_front", new Vector3(0, 1, 25), new Vector3(6, 2, 1), 8, true);
        var dog = Box("Dog", new Vector3(0, 1, 25), new Vector3(6, 2, 1), 10, true);
        Host.RunFor(3);
        Assert.True(car.isRun);
        Assert.True(car.transform.position.z > 12);
        Host.RunFor(3);
        Assert.False(car.isRun);
        carTrigger.transform.position = new Vector3(100, 1, 0);
        Host.RunFor(4.1f);
        Assert.False(car.isRun);
        dog.transform.position = new Vector3(-100, 1, 0);
        Host.RunFor(4.1f);
        Assert.True(car.isRun);

        // With groundLayer 0, a solid box 8 ahead under a layer-8 parent stops the car, and unlike
        // the triggers it is still stopped 4.1 s later.
        car.groundLayer = 0;
        var parked = new GameObject("Parked");
        parked.layer = 8;
        Box("Body", car.transform.position + new Vector3(0, 0.5f, 8), Vector3.one, 0, false, parked.transform);
        Host.RunFor(2);
        Assert.False(car.isRun);
        Host.RunFor(4.1f);
        Assert.False(car.isRun);
        Assert.Empty(Host.Exceptions);
    }

    // ---- AI driving ----

    static RCCCarControllerV2 AiCar(Vector3 pos, out VehiclePositionAiControl ai)
    {
        var go = new GameObject("AiCar");
        go.layer = 8;
        go.transform.position = pos;
        var col = go.AddComponent<BoxCollider>();
        col.center = new Vector3(0, 0.75f, 0);
        col.size = new Vector3(2, 1.5f, 4);
        // Not kinematic, unlike the traffic car, so Rigidbody.Step applies gravity and stops the
        // fall on the ground's top.
        go.AddComponent<Rigidbody>();
        var rcc = go.AddComponent<RCCCarControllerV2>();
        ai = go.AddComponent<VehiclePositionAiControl>();
        ai.carTarget = rcc;
        // The car's own transform is its anchor.
        ai.anchorPosition = go.transform;
        // A fresh condition with default fields; the reversing test turns off backwardEnable on
        // one of them.
        ai.pointCondition = new AiPointCondition();
        return rcc;
    }

    [Fact]
    public void Ai_path_drives_the_car_through_its_points_and_hands_it_back_at_the_final_one()
    {
        Host.Reset();
        Ground();
        VehiclePositionAiControl ai;
        var rcc = AiCar(Vector3.zero, out ai);
        var path = rcc.gameObject.AddComponent<VehiclePositionAiPathControl>();
        path.aiControl = ai;
        // Middle points limit motor input to 0.5 with braking off; the final point keeps only the
        // 0.5 limit over default fields.
        path.middlePointCondition = new AiPointCondition { maxMotorInput = 0.5f, brakeEnable = false, speedDownDistacne = 4, stopMaxDistance = 3, stopMaxSpeed = 100 };
        path.finalPointCondition = new AiPointCondition { maxMotorInput = 0.5f };
        // A point listed twice is passed at each of its places.
        Transform twice = Point(15, 45);
        path.pathPoint = new List<Transform> { Point(0, 25), twice, twice, Point(15, 75) };
        Host.Step();
        // Beginning path control takes the car from the player: canControl goes false and
        // AIController true.
        path.BeginAiPathControl();
        Assert.False(rcc.canControl);
        Assert.True(rcc.AIController);

        var seen = new HashSet<int>();
        // Index 4, one past the last of the four entries, ends the loop; every index from 0 to 4
        // must show up within 2000 steps, so the repeated point is counted at both places.
        for (int i = 0; i < 2000 && path.currentPointIndex < 4; i++) { Host.Step(); seen.Add(path.currentPointIndex); }
        Assert.Equal(new[] { 0, 1, 2, 3, 4 }, seen.OrderBy(x => x));
        // At the final point the AI lets go: no action state, the AI component disabled, player
        // control back, within 2 of the last point and velocity exactly zero.
        Assert.False(ai.inActionState || ai.enabled || rcc.AIController);
        Assert.True(rcc.canControl);
        Assert.True(Flat(rcc.transform.position, path.pathPoint[3].position) <= 2);
        Assert.Equal(Vector3.zero, rcc.Rigidbody.velocity);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void Ai_control_reverses_to_a_point_behind_only_when_backward_is_enabled_and_backs_to_one_it_overshot()
    {
        Host.Reset();
        Ground();
        VehiclePositionAiControl back, fwd, far;
        var reverser = AiCar(Vector3.zero, out back);
        // Three cars 50 apart in x, each steering to its own test position.
        var turner = AiCar(new Vector3(50, 0, 0), out fwd);
        var runner = AiCar(new Vector3(100, 0, 0), out far);
        back.inTestMode = fwd.inTestMode = far.inTestMode = true;
        // The reverser and the turner both aim 12 behind; only the turner has backwardEnable off.
        back.testPosition = Point(0, -12);
        fwd.testPosition = Point(50, -12);
        // Far ahead at full motor it overshoots, and must not stay braked past the brake distance.
        far.testPosition = Point(100, 60);
        fwd.pointCondition.backwardEnable = false;
        // After 5 steps the reverser drives at motor -1 with negative forward speed, the turner at
        // +1 with positive speed.
        Host.Step(5);
        Assert.Equal(-1f, reverser.GetMotorInput);
        Assert.Equal(1f, turner.GetMotorInput);
        Assert.True(reverser.forwardSpeed < 0 && turner.forwardSpeed > 0);

        // Up to 1000 steps until the reverser and the runner finish; the turner is not waited on.
        for (int i = 0; i < 1000 && (back.inActionState || far.inActionState); i++) Host.Step();
        Assert.False(back.inActionState || far.inActionState);
        Assert.True(Flat(runner.transform.position, far.testPosition.position) <= 2);
        Assert.True(Flat(reverser.transform.position, back.testPosition.position) <= 2);
        // Forward z above 0.9, within about 26 degrees of +z, shows the reverser backed to its
        // point rather than turning round.
        Assert.True(reverser.transform.forward.z > 0.9f);
        Assert.Empty(Host.Exceptions);
    }
}
