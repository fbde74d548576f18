using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// The host's part for the bus level, shared by the example and the tests: the prefabs that
/// Resources.Load asks for, the scenes "Loading" and "ingameDay"/"ingameNight" built in code with
/// blank placeholders for art, and a player's hands (drive into a bay by the input axes, tap tips away).
/// The stops lie straight ahead of the start, one every BayGap metres, all facing the bus's way.
/// </summary>
public static class LevelScene
{
    public const float BayGap = 40f;

    public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        GameObject g = new GameObject(name);
        if (parent != null)
        {
            g.transform.SetParent(parent, false);
        }
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    public static T Add<T>(string name, Transform parent = null, float x = 0, float y = 0, float z = 0) where T : Component
    {
        return Obj(name, parent, x, y, z).AddComponent<T>();
    }

    public static BoxCollider Box(GameObject g, Vector3 size, bool trigger = false)
    {
        BoxCollider box = g.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>
    /// Fills the empty Text, Image, Button, RectTransform and GameObject fields of a script with blank
    /// children named after the fields, as a scene would hold them.
    /// </summary>
    public static void Fill(Component c)
    {
        foreach (FieldInfo f in c.GetType().GetFields())
        {
            Type t = f.FieldType;
            if (f.GetValue(c) != null || (t != typeof(GameObject) && t != typeof(RectTransform) && !typeof(Graphic).IsAssignableFrom(t) && t != typeof(Button)))
            {
                continue;
            }
            GameObject g = Obj(f.Name, c.transform);
            if (t == typeof(GameObject))
            {
                f.SetValue(c, g);
            }
            else if (t == typeof(RectTransform))
            {
                f.SetValue(c, g.AddComponent<Image>().rectTransform);
            }
            else
            {
                f.SetValue(c, g.AddComponent(t));
            }
        }
    }

    static GameObject Prefab(string name)
    {
        GameObject g = new GameObject(name);
        g.SetActive(false);
        return g;
    }

    /// <summary>
    /// Registers the prefabs and the level's scenes. Level 1 has two stops and level 2 three, as the data's
    /// fee lists have.
    /// </summary>
    public static void Register()
    {
        GameObject man = Prefab("Passenger");
        man.AddComponent<Animator>();
        DancePeople people = man.AddComponent<DancePeople>();
        people.walkPoints = new Transform[0];
        people.getOnSound = "GetOn";
        people.getOffSound = "GetOff";
        people.hurryUpSound = "HurryUp";
        Host.RegisterPrefab("People/Passenger", man);

        PeoplePositions on = Bay("GetOnArea");
        on.gameObject.AddComponent<BusParkMission>().peoplePositions = on;
        PeoplePositions off = Bay("GetOffArea");
        off.gameObject.AddComponent<FinalParkMission>().peoplePositions = off;
        GameObject start = Prefab("StartPoint");
        Host.RegisterPrefab("Level/StartPoint", start);

        for (int n = 1; n <= 2; n++)
        {
            GameObject root = Prefab("Level" + n);
            LevelMap map = root.AddComponent<LevelMap>();
            map.carStartPointPrefab = start;
            map.motorGetOnAreaPrefab = on.transform.parent.gameObject;
            map.motorGetOffAreaPrefab = off.transform.parent.gameObject;
            map.peoplePrefabLoader = Add<PeoplePrefabLoader>("PeopleLoader", root.transform);
            map.peoplePrefabLoader.dancePeoplePrefabs.Add(people);
            LevelCreator creator = root.AddComponent<LevelCreator>();
            creator.currentLevelMap = map;
            creator.startPointInfo = new TransformInfo();
            for (int i = 0; i < n + 1; i++)
            {
                creator.missionPointInfo.Add(new TransformInfo { position = new Vector3(0, 0, BayGap * (2 * i + 1)) });
                creator.missionOffPointInfo.Add(new TransformInfo { position = new Vector3(0, 0, BayGap * (2 * i + 2)) });
            }
            Host.RegisterPrefab("Level/Level" + n, root);
        }

        Host.RegisterPrefab("Bus/car1", Bus());

        GameObject parkInfo = Prefab("ParkInfo");
        parkInfo.AddComponent<ParkInfo>().bar = Add<Image>("Bar", parkInfo.transform);
        Host.RegisterPrefab("ParkInfo", parkInfo);
        foreach (string tip in new[] { "Tip1", "Tip1-2", "Tip2", "Tip2-2", "TipCollider" })
        {
            GameObject g = Prefab(tip);
            g.AddComponent<Tip>();
            Host.RegisterPrefab(tip, g);
        }

        Host.RegisterScene("Loading", () => Obj("Loading").AddComponent<Loading>());
        Host.RegisterScene("ingameDay", BuildLevel);
        Host.RegisterScene("ingameNight", BuildLevel);
        Host.RegisterScene("CityBuildings", () => { });
    }

    /// <summary>
    /// A bay: root, and under it "Mission" holding ParkArea and PeoplePositions with the centre trigger and
    /// the four side triggers; the spots where people wait and get off are the root's, so they stay put
    /// when the mission shrinks away. Returns the PeoplePositions (on the Mission object).
    /// </summary>
    static PeoplePositions Bay(string name)
    {
        GameObject root = Prefab(name);
        Transform m = Obj("Mission", root.transform).transform;
        ParkArea area = m.gameObject.AddComponent<ParkArea>();
        area.center = Triger("Center", m, 0, 0, 3.5f, 8.5f);
        area.Sides = new[] { Triger("Front", m, 0, 4.75f, 3.5f, 1), Triger("Back", m, 0, -4.75f, 3.5f, 1),
            Triger("Left", m, -2.25f, 0, 1, 8.5f), Triger("Right", m, 2.25f, 0, 1, 8.5f) };
        PeoplePositions spots = m.gameObject.AddComponent<PeoplePositions>();
        for (int i = 0; i < 2; i++)
        {
            spots.emptyGetInPosition.Add(Obj("Wait" + i, root.transform, 5, 0, 2 * i - 1).transform);
            spots.emptyGetOffPosition.Add(Obj("Off" + i, root.transform, 5, 0, 2 * i - 1).transform);
        }
        Host.RegisterPrefab("Mission/" + name, root);
        return spots;
    }

    static ParkTriger Triger(string name, Transform parent, float x, float z, float width, float length)
    {
        ParkTriger t = Add<ParkTriger>(name, parent, x, 1, z);
        Box(t.gameObject, new Vector3(width, 2, length), true);
        return t;
    }

    /// <summary>
    /// The bus: body box, Rigidbody, the car controller with its wheels, PartyBus, and the "ParkCube" the
    /// bays look for, holding BusRoadInfo with the door paths (right side; the reverse ones on the left).
    /// </summary>
    static GameObject Bus()
    {
        GameObject bus = Prefab("car1");
        bus.AddComponent<Rigidbody>();
        Box(bus, new Vector3(2.5f, 2, 8)).center = new Vector3(0, 1, 0);
        RCCCarControllerV2 car = bus.AddComponent<RCCCarControllerV2>();
        car.FrontLeftWheelCollider = Add<WheelCollider>("WheelFL", bus.transform, -1, 0.5f, 3);
        car.FrontRightWheelCollider = Add<WheelCollider>("WheelFR", bus.transform, 1, 0.5f, 3);
        car.RearLeftWheelCollider = Add<WheelCollider>("WheelRL", bus.transform, -1, 0.5f, -3);
        car.RearRightWheelCollider = Add<WheelCollider>("WheelRR", bus.transform, 1, 0.5f, -3);
        PartyBus paint = bus.AddComponent<PartyBus>();
        paint.body = new Material(Shader.Find("Standard"));
        paint.wheel = new Material(Shader.Find("Standard"));
        paint.wheelMeshes = new Mesh[0];
        Obj("CameraTarget", bus.transform, 0, 2, 0);
        Obj("CameraTarget2", bus.transform, 0, 2, 2);

        GameObject cube = Obj("ParkCube", bus.transform, 0, 0.5f, 0);
        Box(cube, new Vector3(2, 1, 6), true);
        BusRoadInfo info = cube.AddComponent<BusRoadInfo>();
        Transform inR = Obj("DoorInR", bus.transform, 0.6f, 0, 2.5f).transform, outR = Obj("DoorOutR", bus.transform, 1.8f, 0, 2.5f).transform;
        Transform inL = Obj("DoorInL", bus.transform, -0.6f, 0, 2.5f).transform, outL = Obj("DoorOutL", bus.transform, -1.8f, 0, 2.5f).transform;
        info.list = new[] { outR, inR };
        info.getOffStartPath = new[] { inR, outR };
        info.inverseList = new[] { outL, inL };
        info.inverseGetOffStartPath = new[] { inL, outL };
        info.additionHeadRightPosition = Obj("HeadR", bus.transform, 1.8f, 0, 4.5f).transform;
        info.additionHeadLeftPosition = Obj("HeadL", bus.transform, -1.8f, 0, 4.5f).transform;
        info.additionTrailRightPosition = Obj("TrailR", bus.transform, 1.8f, 0, -4.5f).transform;
        info.additionTrailLeftPosition = Obj("TrailL", bus.transform, -1.8f, 0, -4.5f).transform;
        return bus;
    }

    static SmoothFollowData View(string name, float angle, Vector3 offset, bool firstPerson)
    {
        return new SmoothFollowData { name = name, angleOffset = angle, positionOffset = offset, isFirstPerson = firstPerson };
    }

    /// <summary>
    /// The level scene: ground, follow camera with its views, the rule, its traffic and NPC centres, and
    /// the in-game UI (CarParkUICtrl with blank texts, gauges and faces).
    /// </summary>
    public static void BuildLevel()
    {
        Box(Obj("Ground", null, 0, -0.5f, 200), new Vector3(60, 1, 600));
        SmoothFollow cam = Add<SmoothFollow>("Main Camera");
        cam.cameraDataList.Add(View("Camera1", 0, new Vector3(0, 5, -10), false));
        cam.cameraDataList.Add(View("Camera2", 30, new Vector3(4, 4, -8), false));
        cam.cameraDataList.Add(View("Camera3", 0, new Vector3(0, 2, 3), true));

        CarParkGameRule rule = Add<CarParkGameRule>("GameRule");
        rule.followCamera = cam;
        rule.cameraList = new[] { "Camera1", "Camera3" };
        rule.gameMusicPlayList = new[] { "InGame", "InGameNight" };
        rule.vehicleDetailControls = new VehicleDetailControl[0];
        rule.trafficCtrlCenter = Add<TrafficCtrlCenter>("TrafficCtrlCenter");
        rule.npcCenter = Add<BarrierNpcCenter>("BarrierNpcCenter");

        CarParkUICtrl ui = Add<CarParkUICtrl>("UI");
        rule.uiCtrl = ui;
        ui.gameRule = rule;
        Fill(ui);
        ui.pause.SetActive(false);
        ui.win.SetActive(false);
        ui.fail.SetActive(false);
        ui.skipButton.gameObject.SetActive(false);
        ui.infoText.gameObject.AddComponent<UITween>().tweenName = "ShowInfo";
        ui.ctrls = new[] { Obj("Buttons", ui.transform) };
        ui.uiStartGradeFeeTexts = new Text[3];
        ui.uiStartGradeFeeTransforms = new RectTransform[3];
        ui.complaintPassagerFaceArray = new GameObject[3];
        ui.complaintDriverFaceArray = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            ui.uiStartGradeFeeTexts[i] = Add<Text>("GradeFee" + i, ui.transform);
            ui.uiStartGradeFeeTransforms[i] = ui.uiStartGradeFeeTexts[i].rectTransform;
            ui.complaintPassagerFaceArray[i] = Obj("PassengerFace" + i, ui.transform);
            ui.complaintDriverFaceArray[i] = Obj("DriverFace" + i, ui.transform);
        }
        ui.countFeeSlot = Add<ImageSlot>("FeeSlot", ui.transform);
        ui.complaintSlot = Add<ImageSlot>("ComplaintSlot", ui.transform);
        ui.passagerAngryTweenName = "Angry";
        ui.passagerAngrySounds = new[] { "Angry" };
        ui.passagerHappyTweenName = "Happy";
        ui.passagerHappySounds = new[] { "Happy" };
    }

    /// <summary>
    /// One frame as a player: a tip that can be read is tapped away.
    /// </summary>
    public static void Step(int frames = 1, float dt = 0.02f)
    {
        for (int i = 0; i < frames; i++)
        {
            Tip tip = UnityEngine.Object.FindObjectOfType<Tip>();
            Host.SetMouseButton(0, tip != null && tip.readOver);
            Host.Step(dt);
        }
    }

    public static bool WaitFor(Func<bool> done, int maxFrames = 3000)
    {
        for (int i = 0; i < maxFrames && !done(); i++)
        {
            Step();
        }
        return done();
    }

    /// <summary>
    /// Drives the bus straight ahead by the input axes, brakes ("Jump") to stop over the bay, and holds
    /// still until the bay reports the park.
    /// </summary>
    public static bool DriveInto(ParkArea bay, int maxFrames = 3000)
    {
        RCCCarControllerV2 car = CarParkGameRule.instanse.userCar;
        for (int i = 0; i < maxFrames && !bay.succeed; i++)
        {
            float ahead = Vector3.Dot(bay.transform.position - car.transform.position, car.transform.forward);
            float v = car.Rigidbody.velocity.magnitude;
            bool brake = ahead < v * v / 20f + 0.3f;
            CrossPlatformInputManager.SetAxis("Vertical", brake ? 0f : 1f);
            if (brake)
            {
                CrossPlatformInputManager.SetButtonDown("Jump");
            }
            else
            {
                CrossPlatformInputManager.SetButtonUp("Jump");
            }
            Step();
        }
        CrossPlatformInputManager.SetAxis("Vertical", 0f);
        CrossPlatformInputManager.SetButtonUp("Jump");
        return bay.succeed;
    }

    /// <summary>
    /// Plays the loaded level from where it is to the win panel: into each stop's bay, then into its
    /// drop-off bay, waiting for the passengers each time (tapping skip as soon as it shows, if asked).
    /// report hears each park and each stop done.
    /// </summary>
    public static bool PlayLevel(bool skip = false, Action<string> report = null)
    {
        CarParkGameRule rule = CarParkGameRule.instanse;
        while (!rule.iswin)
        {
            int i = rule.currentMissionIndex;
            bool dropOff = rule.hasShowCurrentGetOff();
            Component bay = dropOff ? (Component)rule.levelCreator.motorGetOffAreaList[i] : rule.levelCreator.motorGetOnAreaList[i];
            if (rule.isFail || !DriveInto(bay.GetComponent<ParkArea>()))
            {
                return false;
            }
            Step();
            if (report != null)
            {
                report((dropOff ? "drop-off " : "stop ") + (i + 1) + " parked");
            }
            if (skip && WaitFor(() => rule.uiCtrl.skipButton.gameObject.activeSelf))
            {
                rule.OnSkipButtonClick();
            }
            if (!WaitFor(() => rule.userCar.canControl || rule.iswin))
            {
                return false;
            }
            if (report != null)
            {
                report(dropOff ? "passengers off" : "passengers on");
            }
        }
        return WaitFor(() => rule.uiCtrl.win.activeSelf);
    }
}
