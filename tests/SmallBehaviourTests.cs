/*
 * Scene-level checks of the game's small MonoBehaviours. Each fact builds GameObjects with the
 * local helpers and wires the public fields a scene would set. It then lets Host run frames or
 * time and asserts on transforms, colours, flags and counters. Every fact that touches the scene
 * starts with Host.Reset and ends by asserting Host.Exceptions is empty, so an exception thrown in
 * any behaviour's callback fails the fact even when all value checks pass. Behaviours whose
 * startup reads fields are built on inactive objects and switched on only after those fields are
 * set; the JSON fact needs no scene.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using GameDataEditor.MiniJSON;
using Xunit;

// The small behaviours, grouped by what they do, each started as its scene starts it.
public class SmallBehaviourTests
{
    /// <summary>
    /// Parents first and sets the world position afterwards, so the position stays in world space;
    /// it defaults to the origin.
    /// </summary>
    static GameObject Go(string name, Transform parent = null, Vector3 pos = default(Vector3))
    {
        var g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent);
        g.transform.position = pos;
        return g;
    }

    /// <summary>
    /// Trigger boxes are the zones the facts drive a car through, and solid ones are the bodies
    /// that enter them.
    /// </summary>
    static GameObject Box(string name, Vector3 size, bool trigger, Transform parent = null)
    {
        var g = Go(name, parent);
        var box = g.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        return g;
    }

    /// <summary>
    /// Names the tween after its object, so behaviours that look tweens up by name can find it.
    /// </summary>
    static UITween Tween(string name, Transform parent = null)
    {
        var t = Go(name, parent).AddComponent<UITween>();
        t.tweenName = name;
        return t;
    }

    /// <summary>
    /// Compares by distance instead of exact equality because rotations and physics leave float
    /// noise, and the message shows both values on failure.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual, float tolerance = 1e-3f)
    {
        Assert.True((expected - actual).magnitude < tolerance, expected + " != " + actual);
    }

    /// <summary>
    /// Compares RGB only, ignoring alpha, with a loose 0.08 radius because lerped colours are
    /// sampled at a frame that need not land exactly on the target.
    /// </summary>
    static void Near(Color expected, Color actual)
    {
        Assert.True(new Vector3(expected.r - actual.r, expected.g - actual.g, expected.b - actual.b).magnitude < 0.08f, expected + " != " + actual);
    }

    /// <summary>
    /// Builds the rule singleton on an inactive object so none of its own callbacks run, then
    /// assigns the static instance and the user car by hand for the behaviours that read them.
    /// </summary>
    static CarParkGameRule Rule(RCCCarControllerV2 userCar)
    {
        var g = Go("Rule");
        g.SetActive(false);
        CarParkGameRule.instanse = g.AddComponent<CarParkGameRule>();
        CarParkGameRule.instanse.userCar = userCar;
        return CarParkGameRule.instanse;
    }

    [Fact]
    public void DoorsZonesAndBaysReactToTheCarEnteringAndLeaving()
    {
        Host.Reset();
        // The car is the only solid body here. Its Vehicle layer is what the door and zone filter
        // on, and its forward velocity of 5 is what the gate is expected to cap.
        var car = Box("car_bus", new Vector3(2, 2, 4), false);
        car.layer = LayerMask.NameToLayer("Vehicle");
        var body = car.AddComponent<Rigidbody>();
        body.useGravity = false;
        body.velocity = new Vector3(0, 0, 5);
        Rule(car.AddComponent<RCCCarControllerV2>());
        // ParkCube is a solid child of the car, and the bay is expected to report this child, not
        // the car root, as its target.
        var cube = Box("ParkCube", Vector3.one, false, car.transform);

        // The gate's up faces the car's back, so entering caps the player's speed.
        var gate = Box("Gate", Vector3.one * 8, true);
        gate.transform.rotation = Quaternion.Euler(-90, 0, 0);
        var bar = Tween("Bar", gate.transform);
        var door = gate.AddComponent<DoorTrigger>();
        door.targetLayerName = "Vehicle";
        door.openDoorTweens = door.closeDoorTweens = new[] { bar };
        var sign = Go("Sign");
        var zoneGo = Box("Zone", Vector3.one * 8, true);
        // The zone stays inactive until its target and layer are set, so its startup sees them.
        zoneGo.SetActive(false);
        var zone = zoneGo.AddComponent<ObjectActiveTrigger>();
        zone.targetObject = sign;
        zone.targetLayerName = "Vehicle";
        zoneGo.SetActive(true);
        var station = Go("Station");
        var stationTrigger = Box("StationTrigger", Vector3.one * 8, true, station.transform);
        // The station trigger is also kept off until its doors are assigned.
        stationTrigger.SetActive(false);
        var doors = new[] { Tween("L", station.transform), Tween("R", station.transform) };
        stationTrigger.AddComponent<StationDoor>().doors = doors;
        stationTrigger.SetActive(true);
        var bay = Box("Bay", Vector3.one * 8, true).AddComponent<ParkTriger>();

        // One frame is enough for the speed cap: 5 must come down to at most 2, with a small float
        // margin, and the station trigger is expected to have left Station.
        Host.Step();
        Assert.True(body.velocity.magnitude <= 2.001f, body.velocity.ToString());
        Assert.Null(stationTrigger.transform.parent);
        // After 20 more frames the open tweens have finished: the bar and the right station door
        // are at full scale, the sign is shown and the bay counts one hit on ParkCube.
        Host.Step(20);
        Assert.Equal(Vector3.one, bar.transform.localScale);
        Assert.True(sign.activeSelf);
        Assert.Equal(Vector3.one, doors[1].transform.localScale);
        Assert.Equal(1, bay.hitCount);
        Assert.Same(cube.transform, bay.target);

        // At z=60 the car is far outside the 8-unit trigger boxes at the origin, so every exit
        // path runs: bar back to zero scale, sign hidden, bay count zero and target cleared.
        car.transform.position = new Vector3(0, 0, 60);
        Host.Step(20);
        Assert.Equal(Vector3.zero, bar.transform.localScale);
        Assert.False(sign.activeSelf);
        Assert.Equal(0, bay.hitCount);
        Assert.Null(bay.target);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void TipPausesUntilReadAndClickedThenTipsAlternate()
    {
        Host.Reset();
        var tip = Go("Tip").AddComponent<Tip>();
        // Half a second in, the tip has paused the game with timeScale 0, and a click now is
        // expected to be ignored, so the Tip survives it.
        Host.RunFor(0.5f);
        Assert.Equal(0f, Time.timeScale);
        Host.SetMouseButton(0, true);
        Host.Step();
        Host.SetMouseButton(0, false);
        Assert.True(tip != null);
        // After a further 0.6 s a click closes the tip. Its object is destroyed, which Unity's
        // overloaded == reports as null, and timeScale returns to 1.
        Host.RunFor(0.6f);
        Host.SetMouseButton(0, true);
        Host.Step();
        Host.SetMouseButton(0, false);
        Assert.True(tip == null);
        Assert.Equal(1f, Time.timeScale);

        // TipCtrl is added after both tweens exist and is expected to show Tip1 and hide Tip2 at
        // 4.5 s, then the reverse 4 s later.
        var tip1 = Tween("Tip1");
        var tip2 = Tween("Tip2");
        Go("Tips").AddComponent<TipCtrl>();
        Host.RunFor(4.5f);
        Assert.Equal(Vector3.one, tip1.transform.localScale);
        Assert.Equal(Vector3.zero, tip2.transform.localScale);
        Host.RunFor(4f);
        Assert.Equal(Vector3.zero, tip1.transform.localScale);
        Assert.Equal(Vector3.one, tip2.transform.localScale);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void LightsAndColoursLoopSampleAndFollowTheDriver()
    {
        Host.Reset();
        var lamp = Go("Lamp").AddComponent<Light>();
        lamp.gameObject.AddComponent<LightChange>();
        // One shared material on several renderers lets the fact check that per-renderer colour
        // changes leave the shared one white.
        var shared = new Material(Shader.Find("Standard"));
        MeshRenderer Mesh(string name) { var r = Go(name).AddComponent<MeshRenderer>(); r.sharedMaterial = shared; return r; }
        var colorDoor = Mesh("ColorDoor");
        colorDoor.gameObject.AddComponent<ColorDoor>();
        var pai = Mesh("Pai");
        pai.gameObject.AddComponent<Pai>();
        var arrow = Mesh("Arrow");
        arrow.gameObject.AddComponent<ParkTextrues>().color = Color.cyan;
        var projector = Go("Spot").AddComponent<Projector>();
        projector.gameObject.AddComponent<LampCull>().light = projector;
        var car = Go("Bus").AddComponent<RCCCarControllerV2>();
        // The back lights are children of the car, and isRight picks which side's signal each one
        // follows.
        SpriteRenderer Back(bool right) { var s = Go("Back", car.transform).AddComponent<SpriteRenderer>(); s.gameObject.AddComponent<BackLight>().isRight = right; return s; }
        var left = Back(false);
        var right = Back(true);
        var tex = new Texture2D(2, 2);
        // The 2x2 texture has one strong red, green and blue pixel plus a grey one. With listCount
        // 2 the red list should hold (250,0,0) first and the grey pixel (r 100) second.
        tex.SetPixels32(new[] { new Color32(250, 0, 0, 255), new Color32(0, 240, 0, 255), new Color32(0, 0, 230, 255), new Color32(100, 100, 100, 255) });
        var sampler = Go("ColorShow").AddComponent<CarColorShow>();
        sampler.currentMax = new ColorValue();
        sampler.listCount = 2;
        sampler.targetTexture = tex;
        sampler.targetText = Go("Label").AddComponent<Text>();
        // The label's colour is what currentMax is expected to read, giving (255,0,0) for pure
        // red.
        sampler.targetText.color = Color.red;

        // After the first frame the back lights are transparent, and the projector is off until it
        // is told it became visible.
        Host.Step();
        Assert.Equal(0f, left.color.a);
        Assert.False(projector.enabled);
        Assert.Equal(new Vector3(250, 0, 0), sampler.maxR[0].colorRGBValue);
        Assert.Equal(100, sampler.maxR[1].color.r);
        Assert.Equal(240, sampler.maxG[0].color.g);
        Assert.Equal(230, sampler.maxB[0].color.b);
        Assert.Equal(new Vector3(255, 0, 0), sampler.currentMax.colorRGBValue);
        projector.SendMessage("OnBecameVisible");
        Assert.True(projector.enabled);

        // Holding Jump for 0.48 s is expected to turn the lamp red and light both back lights. By
        // then the arrow's texture has scrolled to an x offset of 0.5 and its tint is the assigned
        // cyan.
        CrossPlatformInputManager.SetButtonDown("Jump");
        Host.RunFor(0.48f);
        Near(Color.red, lamp.color);
        Assert.True(left.color.a > 0.9f && right.color.a > 0.9f);
        Assert.Equal(0.5f, arrow.material.GetTextureOffset("_MainTex").x, 1);
        Assert.Equal(Color.cyan, arrow.material.GetColor("_TintColor"));
        CrossPlatformInputManager.SetButtonUp("Jump");
        // With full throttle and full left steer, 0.4 s later the door and Pai materials sit at
        // half yellow and half white, while the shared material is untouched.
        CrossPlatformInputManager.SetAxis("Vertical", 1);
        CrossPlatformInputManager.SetAxis("Horizontal", -1);
        Host.RunFor(0.4f);
        Near(Color.yellow * 0.5f, colorDoor.material.color);
        Near(Color.white * 0.5f, pai.material.color);
        Assert.Equal(Color.white, shared.color);
        // 0.1 s more turns the lamp green, and under left steer only the left back light stays
        // lit.
        Host.RunFor(0.1f);
        Near(Color.green, lamp.color);
        Assert.True(left.color.a > 0.9f, left.color.ToString());
        Assert.True(right.color.a < 0.1f, right.color.ToString());
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void LayoutToolsStepFramesSortGridsAnchorAndSizeElements()
    {
        Host.Reset();
        var frames = Go("Frames").transform;
        for (int i = 0; i < 3; i++) Go("F" + i, frames);
        var anim = frames.gameObject.AddComponent<FrameImageAnimation>();
        anim.framesParent = frames;
        // With ignoreTimeScale set, frames still step while timeScale is forced to 0 below. At 0.1
        // s the index is 1; at 0.3 s three 0.09 intervals have passed, and 3 mod 3 = 0.
        anim.frameInterval = 0.09f;
        anim.ignoreTimeScale = true;
        // GetFrames is sent by hand so the children are collected as frames before the first
        // update.
        anim.SendMessage("GetFrames");
        var grid = Go("Grid").AddComponent<GridSetPosition>();
        grid.targetRoot = grid.transform;
        for (int i = 0; i < 7; i++) Go("G" + i, grid.transform);
        // Seven children go on a 3x2 grid. Child 4 is column 4%3=1 and row 4/3=1, so (1+10, 0,
        // 10). Child 6 wraps into the second layer (6/6=1), so x 1, y 5, z 0.
        grid.columnCount = 3;
        grid.rowCount = 2;
        grid.offset = new Vector3(10, 5, 10);
        grid.startPosition = new Vector3(1, 0, 0);
        grid.executeInEditModeFlag = true;
        // Time is frozen to show that neither the animation nor the grid depends on scaled time.
        Time.timeScale = 0;

        Host.Step();
        Assert.Equal(Vector3.one, frames.GetChild(0).localScale);
        Assert.Equal(Vector3.zero, frames.GetChild(1).localScale);
        Host.RunFor(0.1f);
        Assert.Equal(1, anim.currentStateIndex);
        Host.RunFor(0.2f);
        Assert.Equal(0, anim.currentStateIndex);
        Near(new Vector3(11, 0, 10), grid.transform.GetChild(4).localPosition);
        Near(new Vector3(1, 5, 0), grid.transform.GetChild(6).localPosition);

        var node = Go("Node", Go("Holder", null, new Vector3(5, 0, 0)).transform);
        // Anchor (0,1,1) is multiplied per axis with the local position (3,4,5), giving (0,4,5).
        // The leaf's world position must stay at (9,9,9), so the children are put back after the
        // parent moves.
        node.transform.localPosition = new Vector3(3, 4, 5);
        var leaf = Go("Leaf", node.transform, new Vector3(9, 9, 9));
        var anchor = node.AddComponent<AnchorLocalPosition>();
        anchor.anchorValue = new Vector3(0, 1, 1);
        anchor.SendMessage("SetToAnchorPositionWithoutChangeChildren");
        Near(new Vector3(0, 4, 5), node.transform.localPosition);
        Near(new Vector3(9, 9, 9), leaf.transform.position);

        var image = Go("Icon").AddComponent<Image>();
        // Reset is expected to add (4,2) to the rect size and drop the fraction: 20.7 gives 24 and
        // 30.2 gives 32. Both values are set as the minimum and the preferred size.
        image.rectTransform.sizeDelta = new Vector2(20.7f, 30.2f);
        var element = image.gameObject.AddComponent<LayoutElement>();
        var adjust = image.gameObject.AddComponent<LayoutElementAdjust>();
        adjust.rectAdjustValue = new Vector2(4, 2);
        adjust.SendMessage("Reset");
        Assert.Equal(new[] { 24f, 32f, 24f, 32f }, new[] { element.minWidth, element.minHeight, element.preferredWidth, element.preferredHeight });
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void JsonFormatterIndentsEverythingOutsideStrings()
    {
        // The value of b holds an escaped quote, a comma and braces, which must be copied as they
        // are. Structure outside strings gets four-space indents, one element per line and a space
        // after each colon.
        string formatted = JsonHelper.FormatJson("{\"a\":[1,2],\"b\":\"x\\\",{y}\"}");
        string expected = string.Join(Environment.NewLine, "{", "    \"a\": [", "        1,", "        2", "    ],",
            "    \"b\": \"x\\\",{y}\"", "}");
        Assert.Equal(expected, formatted);
    }

    [Fact]
    public void IkControlHidesTargetsAndDrivesTheAnimatorGoals()
    {
        Host.Reset();
        var ik = Go("Hero").AddComponent<AnimatorIKControl>();
        ik.animator = ik.GetComponent<Animator>();
        var hand = Go("HandTarget", null, new Vector3(1, 2, 3)).AddComponent<MeshRenderer>();
        var foot = Go("FootTarget").AddComponent<MeshRenderer>();
        var elbow = Go("ElbowTarget", null, new Vector3(0, 1, 0)).transform;
        // An entry without a target is skipped, and the ones after it are still hidden.
        ik.iKConfigures.Add(new IKConfigure { ikActive = true, targetIk = AvatarIKGoal.LeftHand });
        ik.iKConfigures.Add(new IKConfigure { ikActive = true, targetIk = AvatarIKGoal.LeftHand, targetTransform = hand.transform, weight = 0.7f });
        ik.iKConfigures.Add(new IKConfigure { ikActive = false, targetIk = AvatarIKGoal.RightFoot, targetTransform = foot.transform });
        ik.iKHintConfigures.Add(new IKHintConfigure { ikActive = true, targetIkHint = AvatarIKHint.LeftElbow, targetTransform = elbow, weight = 0.4f });
        Host.Step();
        Assert.False(hand.enabled || foot.enabled);

        // RightFoot is preset to weight 1 so the inactive entry has to reset it to 0. The active
        // left hand gets 0.7 for both position and rotation plus the target's (1,2,3), and the
        // elbow hint gets (0,1,0) at 0.4.
        ik.animator.SetIKPositionWeight(AvatarIKGoal.RightFoot, 1);
        ik.SendMessage("OnAnimatorIK");
        Assert.Equal(0.7f, ik.animator.GetIKPositionWeight(AvatarIKGoal.LeftHand));
        Assert.Equal(0.7f, ik.animator.GetIKRotationWeight(AvatarIKGoal.LeftHand));
        Assert.Equal(new Vector3(1, 2, 3), ik.animator.GetIKPosition(AvatarIKGoal.LeftHand));
        Assert.Equal(0f, ik.animator.GetIKPositionWeight(AvatarIKGoal.RightFoot));
        Assert.Equal(new Vector3(0, 1, 0), ik.animator.GetIKHintPosition(AvatarIKHint.LeftElbow));
        Assert.Equal(0.4f, ik.animator.GetIKHintPositionWeight(AvatarIKHint.LeftElbow));
        // EnableRender shows the target renderers again.
        ik.SendMessage("EnableRender");
        Assert.True(hand.enabled && foot.enabled);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void BarrierItemsWakeOnThePlayerAndAirCollidersFollowCarControl()
    {
        Host.Reset();
        var cone = Box("Cone", Vector3.one, false);
        var top = Box("Top", Vector3.one, false, cone.transform).GetComponent<BoxCollider>();
        top.enabled = false;
        var item = cone.AddComponent<BarrierItem>();
        // InitCollider is sent before any frame so the cone records its colliders, including the
        // disabled Top.
        item.SendMessage("InitCollider");
        // The dog lacks the Player tag, so touching the cone must not set hasHit.
        var dog = Box("Dog", Vector3.one, false);
        dog.AddComponent<Rigidbody>().useGravity = false;
        Host.Step();
        Assert.False(item.hasHit);
        var hero = Box("Hero", Vector3.one, false);
        // Only a Player-tagged body sets hasHit and enables the cone's disabled Top collider.
        hero.tag = "Player";
        hero.AddComponent<Rigidbody>().useGravity = false;
        Host.Step();
        Assert.True(item.hasHit);
        Assert.True(top.enabled);

        var bus = Go("Bus").AddComponent<RCCCarControllerV2>();
        // The bus starts without control, and the rule singleton points at it for the notification
        // below.
        bus.canControl = false;
        var rule = Rule(bus);
        var people = Box("People", Vector3.one, false);
        people.transform.position = new Vector3(50, 0, 0);
        var arm = Box("Arm", Vector3.one, false, people.transform).GetComponent<BoxCollider>();
        // Reset runs before the arm is disabled so that it finds the arm collider, and the next
        // frame is expected to enable the arm again.
        people.AddComponent<DancePeopleAirCollider>().Reset();
        arm.enabled = false;
        Host.Step();
        Assert.True(arm.enabled);
        // FreshAirCollider, posted while the car cannot be controlled, disables both the arm and
        // the people's own box. Once control returns, the same notification enables the arm.
        NotificationCenter.DefaultCenter.PostNotification(rule, "FreshAirCollider");
        Assert.False(arm.enabled || people.GetComponent<BoxCollider>().enabled);
        bus.canControl = true;
        NotificationCenter.DefaultCenter.PostNotification(rule, "FreshAirCollider");
        Assert.True(arm.enabled);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void MoversTurnAndCameraHelpersAim()
    {
        Host.Reset();
        var cube = Go("Cube").AddComponent<MoveCube>();
        // Facing +x (yaw 90) at speed 2, the cube should be at (2,0,0) after one second, so it
        // moves along its own forward in units per second.
        cube.transform.rotation = Quaternion.Euler(0, 90, 0);
        cube.speed = 2;
        // The turntable is expected to reach a yaw of 10 degrees after one second.
        var turner = Go("Turntable").AddComponent<CameraRotate>();
        var cam = Go("Main Camera").AddComponent<Camera>();
        cam.tag = "MainCamera";
        var info = Go("CarInfo");
        // ShowCarCameraInfo is configured while inactive and is expected to place the
        // MainCamera-tagged camera at its target position and rotation.
        info.SetActive(false);
        var show = info.AddComponent<ShowCarCameraInfo>();
        show.targetPosition = new Vector3(0, 5, -10);
        show.targetRotation = new Vector3(30, 0, 0);
        info.SetActive(true);
        var wheel = Go("Wheel").AddComponent<WheelCollider>();
        wheel.steerAngle = 15;
        // WheelColliderInfo is expected to mirror the wheel's 15-degree steer angle.
        var wheelInfo = wheel.gameObject.AddComponent<WheelColliderInfo>();
        Host.RunFor(1f);
        Near(new Vector3(2, 0, 0), cube.transform.position);
        Assert.Equal(10f, turner.transform.eulerAngles.y, 2);
        Near(new Vector3(0, 5, -10), cam.transform.position);
        Assert.Equal(30f, cam.transform.eulerAngles.x, 2);
        Assert.Equal(15f, wheelInfo.steerAngle);

        var orbit = Go("Orbit").AddComponent<CameraRotation>();
        // Starting at X=5, a drag of -50 horizontal and 100 vertical is expected to bring X to 355
        // (5 minus 10, wrapped into 0..360) and Y to 20. The transform then takes (Y, X, 0) as
        // Euler angles.
        orbit.X = 5;
        Host.Step();
        Event.current = new Event { type = EventType.MouseDrag, delta = new Vector2(-50, 100) };
        orbit.SendMessage("OnGUI");
        // One scroll step of -1 is expected to shrink the local scale to 0.99.
        Event.current = new Event { type = EventType.ScrollWheel, delta = new Vector2(0, -1) };
        orbit.SendMessage("OnGUI");
        Assert.Equal(355f, orbit.X, 3);
        Assert.Equal(20f, orbit.Y, 3);
        Near(new Vector3(20, 355, 0), orbit.transform.eulerAngles, 0.01f);
        Assert.Equal(0.99f, orbit.transform.localScale.x, 4);
        Assert.Empty(Host.Exceptions);
    }

    /// <summary>
    /// Road points are boxes, so a trigger point can overlap the solid ones it is checked against.
    /// </summary>
    static RoadPoint Road(string name, Vector3 pos, bool trigger, RoadPoint next)
    {
        var p = Box(name, Vector3.one, trigger).AddComponent<RoadPoint>();
        p.transform.position = pos;
        p.next = next;
        return p;
    }

    [Fact]
    public void HierarchyHelpersReparentReplaceMergeAndSurviveLoads()
    {
        Host.Reset();
        var home = Go("Home").transform;
        var a = Go("A", Go("Old").transform);
        // A is expected to move from Old to Home once frames run.
        a.AddComponent<SetParent>().targetParent = home;
        var b = Go("B");
        b.SetActive(false);
        // With initInAwake and no target, activation alone re-parents B, before any frame, under
        // an object named Empty Parent.
        b.AddComponent<SetParent>().initInAwake = true;
        b.SetActive(true);
        Assert.Equal("Empty Parent", b.transform.parent.name);

        var tree = Go("Tree");
        tree.SetActive(false);
        // Tree is registered as a prefab and kept inactive so that it can be instantiated.
        Host.RegisterPrefab("Tree", tree);
        var block = Go("Block").transform;
        // Spot sits at (3,2,4) under Block. After a frame it is gone and Block's single child is a
        // tree at (3,0,4), so the height is dropped.
        var spot = Go("Spot", block, new Vector3(3, 2, 4));
        spot.SetActive(false);
        spot.AddComponent<Replace>().replaceObj = tree;
        spot.SetActive(true);

        var c = Road("C", new Vector3(30, 0, 0), false, null);
        Road("B", new Vector3(10, 0, 0), false, c);
        // A is a trigger overlapping the solid B at (10,0,0). After a frame A is expected to take
        // B's next (C) and be destroyed. ReferenceEquals is used because a destroyed object
        // compares equal to null under Unity's ==.
        var first = Road("A", new Vector3(10, 0, 0.5f), true, null);

        var demo = Go("Demo");
        var shown = Box("Shown", Vector3.one, false, demo.transform).GetComponent<BoxCollider>();
        // Hidden is inactive and Demo itself has no collider, so only Shown is expected in the
        // list.
        Box("Hidden", Vector3.one, false, demo.transform).SetActive(false);
        var finder = demo.AddComponent<DemoScript1>();
        finder.targetTypeName = "BoxCollider";
        Host.Step();
        Assert.Equal(home, a.transform.parent);
        Assert.True(spot == null);
        Assert.Equal(1, block.childCount);
        Near(new Vector3(3, 0, 4), block.GetChild(0).position);
        Assert.True(ReferenceEquals(c, first.next));
        Assert.True(first == null);
        Assert.Same(shown, finder.current);
        Assert.Single(finder.list);

        Host.RegisterScene("Next", () => Go("NextRoot"));
        var keep = Go("Keep");
        // Only the DontDestroy with dontDestoy set survives loading Next; the other is destroyed
        // with the old scene.
        keep.AddComponent<DontDestroy>().dontDestoy = true;
        var drop = Go("Drop");
        drop.AddComponent<DontDestroy>();
        Host.Step();
        Application.LoadLevel("Next");
        Host.Step();
        Assert.True(keep != null);
        Assert.True(drop == null);
        Assert.Empty(Host.Exceptions);
    }
}
