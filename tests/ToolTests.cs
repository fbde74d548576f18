/*
 * Tool-level checks that wire each tool's public fields, call its entry points directly or through
 * SendMessage, and assert on the objects and values it produces. Prefabs are built inactive and
 * registered under a Tools/ path before any tool instantiates them. Ground supplies a floor whose
 * top face is at y=0, plus its layer mask, so tools that raycast down have something to land on.
 * Every fact starts from Host.Reset and finishes by requiring Host.Exceptions to be empty.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Jobs 20-24 and 26: the tuning menu, the level and map tools, the spline tools, the image number
// font, the gauge and the screenshot helper, each started as its user starts it.
public class ToolTests
{
    /// <summary>
    /// Parents first, then sets the world position.
    /// </summary>
    static GameObject Go(string name, Transform parent = null, Vector3 pos = default(Vector3))
    {
        var g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent);
        g.transform.position = pos;
        return g;
    }

    // A prefab asset for Resources-less Instantiate: built asleep, then registered.
    static GameObject Prefab(string name, System.Action<GameObject> fill = null)
    {
        var g = new GameObject(name);
        g.SetActive(false);
        if (fill != null) fill(g);
        Host.RegisterPrefab("Tools/" + name, g);
        return g;
    }

    /// <summary>
    /// The floor is centred at y -0.5 with height 1, so its top face is y=0. The return value is a
    /// one-bit mask for its Barrier layer, the form the tools take.
    /// </summary>
    static int Ground()
    {
        var floor = Go("Ground", null, new Vector3(0, -0.5f, 0));
        floor.layer = LayerMask.NameToLayer("Barrier");
        floor.AddComponent<BoxCollider>().size = new Vector3(200, 1, 200);
        return 1 << floor.layer;
    }

    /// <summary>
    /// Checks that the two vectors are within 1e-3 of each other.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.True((expected - actual).magnitude < 1e-3f, expected + " != " + actual);
    }

    /// <summary>
    /// Builds a car with its centre of mass at local (0,0.5,0.2) and two left wheels 4 apart.
    /// </summary>
    static RCCCarControllerV2 Car(string name)
    {
        var car = Go(name).AddComponent<RCCCarControllerV2>();
        car.COM = Go("COM", car.transform, new Vector3(0, 0.5f, 0.2f)).transform;
        car.FrontLeftWheelTransform = Go("FL", car.transform, new Vector3(-1, 0, 2)).transform;
        car.RearLeftWheelTransform = Go("RL", car.transform, new Vector3(-1, 0, -2)).transform;
        return car;
    }

    [Fact]
    public void TuningMenuFillsEditsAndRestoresTheChosenCar()
    {
        Host.Reset();
        var busA = Car("busA");
        Car("busB");
        var busC = Car("busC");
        // busC differs from the others so that switching cars shows different values: it is not
        // controllable and its max steer is 30.
        busC.canControl = false;
        busC.maxSteerAngle = 30;
        var cfg = Go("Tuning").AddComponent<CarPerformanceConfigure>();
        cfg.root = Go("Panel").AddComponent<Image>().rectTransform;
        // The panel starts hidden, and ShowMenu has to show it.
        cfg.root.gameObject.SetActive(false);
        var f = new FloatInputField[8];
        for (int i = 0; i < f.Length; i++)
        {
            f[i] = Go("Field" + i, cfg.root).AddComponent<FloatInputField>();
            f[i].inputField = f[i].gameObject.AddComponent<InputField>();
        }
        cfg.maxSteer = f[0]; cfg.hightSpeedMaxsteer = f[1]; cfg.hightSpeedValue = f[2]; cfg.gearCount = f[3];
        cfg.maxEngineTorque = f[4]; cfg.maxSpeed = f[5]; cfg.maxEngineRpm = f[6]; cfg.maxBrakeTorque = f[7];
        cfg.comPositionSlider = Go("ComZ", cfg.root).AddComponent<Slider>();
        cfg.comUpPositionSlider = Go("ComY", cfg.root).AddComponent<Slider>();
        cfg.comPositionZValue = Go("ComZText", cfg.root).AddComponent<Text>();
        cfg.comUpPositionZValue = Go("ComYText", cfg.root).AddComponent<Text>();
        cfg.currentCarNameText = Go("CarName", cfg.root).AddComponent<Text>();
        // One frame lets the menu collect the cars before it is opened.
        Host.Step();

        // Opening pauses the game and shows busA first, whose max speed field reads 60.
        cfg.ShowMenu();
        Assert.Equal(0f, Time.timeScale);
        Assert.True(cfg.root.gameObject.activeSelf);
        Assert.Equal("busA(Enable)", cfg.currentCarNameText.text);
        Assert.Equal("60", f[5].inputField.text);
        // PreCar from the first car wraps to the last one, busC, labelled Disable because it
        // cannot be controlled. NextCar then wraps back to busA.
        cfg.PreCar();
        Assert.Equal("busC(Disable)", cfg.currentCarNameText.text);
        Assert.Equal("30", f[0].inputField.text);
        cfg.NextCar();
        Assert.Equal("busA(Enable)", cfg.currentCarNameText.text);

        // Typed steer above its max is clamped on end edit; gears truncate; speed steps down twice.
        f[0].maxValue = 45;
        f[0].inputField.text = "60";
        f[0].OnCheckInputValue();
        // The gear field's 4.7 becomes 4 gears, and the speed field steps twice by -10, taking 60
        // to 40.
        f[3].inputField.text = "4.7";
        f[5].stepOffset = 10;
        f[5].OnStep(-2);
        // A COM slider value of 1.5 moves only the z of the centre of mass, giving (0,0.5,1.5),
        // and its label shows two decimals.
        cfg.comPositionSlider.value = 1.5f;
        cfg.UpdateSlideValueText(cfg.comPositionSlider);
        Host.Step();
        // Closing restores timeScale 1 and hides the panel. The edits land on busA only, so busC
        // keeps 30 and 60.
        cfg.HideMenu();

        Assert.Equal(1f, Time.timeScale);
        Assert.False(cfg.root.gameObject.activeSelf);
        Assert.Equal(45f, busA.maxSteerAngle);
        Assert.Equal(4, busA.totalGears);
        Assert.Equal(40f, busA.maxspeed);
        Near(new Vector3(0, 0.5f, 1.5f), busA.COM.localPosition);
        Assert.Equal("1.50", cfg.comPositionZValue.text);
        Assert.Equal(30f, busC.maxSteerAngle);
        Assert.Equal(60f, busC.maxspeed);
        Assert.Empty(Host.Exceptions);
    }

    /// <summary>
    /// Places a mission point half a unit above the floor at (x, z).
    /// </summary>
    static MotorMissionPoint Point(Transform parent, float x, float z)
    {
        return Go("Point", parent, new Vector3(x, 0.5f, z)).AddComponent<MotorMissionPoint>();
    }

    [Fact]
    public void LevelCreatorPlacesSavesClearsAndRebuildsALevel()
    {
        Host.Reset();
        int ground = Ground();
        var map = Go("Map").AddComponent<LevelMap>();
        map.carStartPointPrefab = Prefab("StartPoint");
        // Each area prefab carries its mission component on a child named Area, so an area object
        // is reached through the component's parent.
        map.motorGetOnAreaPrefab = Prefab("GetOnArea", g => Go("Area", g.transform).AddComponent<BusParkMission>());
        map.motorGetOffAreaPrefab = Prefab("GetOffArea", g => Go("Area", g.transform).AddComponent<FinalParkMission>());
        map.motorStartPointList.Add(Point(map.transform, 0, 0));
        // Four points 10 away from the start; one too near (under 3) and one too far (over 50).
        foreach (var xz in new[] { new Vector2(10, 0), new Vector2(0, 10), new Vector2(-10, 0), new Vector2(0, -10), new Vector2(1, 1), new Vector2(100, 0) })
        {
            map.motorMissionPointList.Add(Point(map.transform, xz.x, xz.y));
        }
        var creator = Go("Level1").AddComponent<LevelCreator>();
        creator.currentLevelMap = map;
        creator.groundLayer = ground;
        creator.maxDistanceFarFromStartPoint = 50;
        // Two missions need two get-on and two get-off areas, four in all.
        creator.missionCount = 2;
        creator.startPointInfo = new TransformInfo();

        // Only the four points exactly 10 from the start pass the 3..50 limits. The four areas
        // therefore sit on distinct points among them, 0.05 above the floor and parented to the
        // creator; the fourth is named GetOffMission2.
        creator.SendMessage("CreateLevel");
        Near(new Vector3(0, 2f, 0), creator.startPoint.transform.position);
        var areas = creator.motorGetOnAreaList.Select(m => m.transform.parent)
            .Concat(creator.motorGetOffAreaList.Select(m => m.transform.parent)).ToList();
        Assert.Equal(4, areas.Count);
        foreach (var a in areas)
        {
            Assert.Equal(creator.transform, a.parent);
            Assert.Equal(0.05f, a.position.y, 3);
            Assert.Equal(10f, new Vector2(a.position.x, a.position.z).magnitude, 3);
        }
        Assert.Equal(4, areas.Select(a => a.position.ToString()).Distinct().Count());
        Assert.Equal("GetOffMission2", areas[3].name);

        // SaveLevelInfo records the start point's position (0,2,0), and the last off-area position
        // is kept for the rebuild check.
        creator.SendMessage("SaveLevelInfo");
        Vector3 savedOff = areas[3].position;
        Near(new Vector3(0, 2f, 0), creator.startPointInfo.position);
        // ClearLevel is expected to remove all children and empty the lists.
        creator.SendMessage("ClearLevel");
        Assert.Equal(0, creator.transform.childCount);
        Assert.Empty(creator.motorGetOnAreaList);

        // Rebuilding gives five children: the start point and four areas. Names and saved
        // positions are restored, and the start point comes back at (0,0.05,0).
        creator.SendMessage("InstantiateLevel");
        Assert.Equal(5, creator.transform.childCount);
        Assert.Equal("StartPoint", creator.startPoint.name);
        Near(new Vector3(0, 0.05f, 0), creator.startPoint.transform.position);
        Assert.Equal("GetOnMission2", creator.motorGetOnAreaList[1].transform.parent.name);
        Near(savedOff, creator.motorGetOffAreaList[1].transform.parent.position);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void MapToolsSearchCopyAndSpawnBarrierCars()
    {
        Host.Reset();
        int ground = Ground();
        var map = Go("Map").AddComponent<LevelMap>();
        var p1 = Point(Go("TrashA", map.transform).transform, 5, 0);
        var roads = Go("Roads", map.transform).transform;
        p1.transform.rotation = Quaternion.Euler(0, 90, 0);
        Point(roads, 6, 0);
        var p3 = Point(Go("TrashB", roads).transform, 7, 0);

        // GetPointList collects all three mission points under the map, nested or not.
        map.GetPointList();
        Assert.Equal(3, map.motorMissionPointList.Count);
        map.root = map.transform;
        // The search keeps points whose parent's name carries Trash, at any depth: p1 under TrashA
        // and p3 under Roads/TrashB, but not the point directly under Roads.
        map.parentKeyStr = "Trash";
        map.SendMessage("SearchChildrenTrashPointList");
        Assert.Equal(new[] { p1, p3 }, map.searchResultList);
        map.copyObjectPrefab = Prefab("Cone");
        map.copyObjectTargetParent = Go("Copies").transform;
        // CopySearchResult puts one Cone copy per result under Copies, in result order, with each
        // result's position and rotation (yaw 90 for p1).
        map.SendMessage("CopySearchResult");
        Assert.Equal(2, map.copyObjectTargetParent.childCount);
        Near(p1.transform.position, map.copyObjectTargetParent.GetChild(0).position);
        Assert.Equal(90f, map.copyObjectTargetParent.GetChild(0).eulerAngles.y, 2);
        Near(p3.transform.position, map.copyObjectTargetParent.GetChild(1).position);

        // A creator point spawns a car of its type on the ground in its place, then goes.
        map.barrierCarPrefabs.Add(Prefab("Coach", g => g.AddComponent<RandomBarrierCar>().carType = BarrierCarType.Bus).GetComponent<RandomBarrierCar>());
        map.barrierCarPrefabs.Add(Prefab("Sedan", g => g.AddComponent<RandomBarrierCar>().carType = BarrierCarType.Car).GetComponent<RandomBarrierCar>());
        var traffic = Go("Traffic").transform;
        Go("Lamp", traffic);
        var spot = Go("CarSpot", traffic, new Vector3(20, 3, 0));
        Go("Sign", traffic);
        spot.transform.rotation = Quaternion.Euler(0, 90, 0);
        var maker = spot.AddComponent<BarrierCarRandomCreatorPoint>();
        maker.levelMap = map;
        maker.targetType = BarrierCarType.Bus;
        maker.groundLayer = ground;
        Random.InitState(1); // with this seed an unfiltered pick would take the sedan
        // After a frame the creator point is destroyed and a bus takes its sibling slot, index 1
        // between Lamp and Sign. The bus keeps the point's x, z and yaw of 90 and sits on the
        // floor's top at y=0.
        Host.Step();
        Assert.True(spot == null);
        Assert.Equal(3, traffic.childCount);
        var car = traffic.GetChild(1);
        Assert.Equal(BarrierCarType.Bus, car.GetComponent<RandomBarrierCar>().carType);
        Near(new Vector3(20, 0, 0), car.position);
        Assert.Equal(90f, car.eulerAngles.y, 2);

        // The batch helper's "clear" strips the prefab-evolution marks from its children.
        var city = Go("City");
        var house = Go("House", city.transform);
        house.AddComponent<PrefabEvolution.EvolvePrefab>();
        city.AddComponent<BatchScene>().SendMessage("ClearPre");
        Assert.True(house.GetComponent<PrefabEvolution.EvolvePrefab>() == null);
        Assert.Empty(Host.Exceptions);
    }

    /// <summary>
    /// Creates a spline from the given control points under a parent.
    /// </summary>
    static CurvySpline Spline(Transform parent, string name, params Vector3[] points)
    {
        var s = Go(name, parent).AddComponent<CurvySpline>();
        s.Add(points);
        return s;
    }

    [Fact]
    public void SplineToolsJoinTailToHeadSelectByParentAndFindNearestPoint()
    {
        Host.Reset();
        var roads = Go("Roads").transform;
        var a = Spline(roads, "A", new Vector3(0, 0, 0), new Vector3(10, 0, 0));
        var d = Spline(roads, "D", new Vector3(50, 0, 0), new Vector3(60, 0, 0));
        // B's head is 0.3 from A's tail once height is ignored; C's head 0.2 from B's tail.
        var b = Spline(roads, "B", new Vector3(10.3f, 5, 0), new Vector3(20, 0, 0));
        var c = Spline(roads, "C", new Vector3(20, 0, 0.2f), new Vector3(30, 0, 0));
        var connector = roads.gameObject.AddComponent<CurvySplineConnector>();
        // Reset before ConnectCurvySplines lets the connector gather the splines under Roads.
        connector.Reset();
        connector.SendMessage("ConnectCurvySplines");
        // A and D stay as sources, while B and C are merged into A and destroyed. A's points read
        // 0,10,20,30 on x, so each joined spline's head point is not added.
        Assert.Equal(new[] { a, d }, connector.sourceSplineList);
        Assert.True(b == null && c == null);
        Assert.Equal(new[] { 0f, 10f, 20f, 30f }, a.ControlPoints.Select(p => p.Position.x).ToArray());

        var custom = a.gameObject.AddComponent<CurvySplineCustom>();
        custom.Reset();
        // From the painted point (19,0,3), the nearest control point is A's third at (20,0,0), at
        // distance sqrt(1+9)=sqrt(10).
        custom.paintedPosition = new Vector3(19, 0, 3);
        custom.CheckNearestPoint();
        Assert.Same(a.ControlPoints[2], custom.nearstPoint);
        Assert.Equal(Mathf.Sqrt(10), custom.minDistance, 3);

        var net = Go("Net").transform;
        var s1 = Spline(Go("RoadGroup", net).transform, "S1", Vector3.zero);
        var other = Go("Other", net).transform;
        Spline(other, "S2", Vector3.zero);
        var s3 = Spline(Go("RoadSub", other).transform, "S3", Vector3.zero);
        var selector = net.gameObject.AddComponent<CurvySplineSelector>();
        selector.root = net;
        // Only splines whose parent's name carries Road are selected: S1 under RoadGroup and S3
        // under RoadSub, not S2 under Other.
        selector.parentKeyStr = "Road";
        selector.SendMessage("SearchChildrenSpline");
        Assert.Equal(new[] { s1, s3 }, selector.childrenSpline);
        Assert.Empty(Host.Exceptions);
    }

    /// <summary>
    /// Builds a sprite with a 60-high rect that is 40 wide unless a width is given; the dot uses
    /// 20.
    /// </summary>
    static Sprite Spr(string name, float width = 40)
    {
        var s = UnityEngine.Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, width, 60), Vector2.zero);
        s.name = name;
        return s;
    }

    [Fact]
    public void LevelIconShowsItsNumberInImageDigits()
    {
        Host.Reset();
        var data = Go("FontData").AddComponent<ImageNumberFontData>();
        data.numberSpriteArray = Enumerable.Range(0, 10).Select(i => Spr("n" + i)).ToList();
        data.dotSpriteArray = new List<Sprite> { Spr("dot", 20) };
        var font = Go("LevelText").AddComponent<ImageNumberFont>();
        font.fontData = data;
        // Each of the three slots has a 50-wide LayoutElement and an Image child for the font to
        // write to.
        for (int i = 0; i < 3; i++)
        {
            var slot = Go("c", font.transform);
            slot.AddComponent<LayoutElement>().minWidth = 50;
            Go("img", slot.transform).AddComponent<Image>();
        }
        // GetItems collects the slots into elements and their images into elementImages.
        font.SendMessage("GetItems");
        var icon = Go("Icon").AddComponent<LevelIcon>();
        icon.levelText = font;
        icon.lockimage = Go("Lock").AddComponent<Image>();
        icon.star = Go("Stars").AddComponent<Image>();
        icon.stars = new Image[0];
        icon.level = 12;

        // Lock, stars and the plain-text number are the level select's (ScreenTests); here the
        // number is drawn in image digits from the right, the empty slot hidden.
        icon.SendMessage("SetUnLock");
        Assert.False(font.elements[0].activeSelf);
        Assert.Equal(new[] { data.numberSpriteArray[1], data.numberSpriteArray[2] }, new[] { font.elementImages[1].sprite, font.elementImages[2].sprite });

        // A leading zero is hidden, the dot has its sprite, and the label shrinks to its limit.
        font.limitWidth = 80;
        font.SetText("0.5");
        Assert.False(font.elements[0].activeSelf);
        Assert.Same(data.dotSpriteArray[0], font.elementImages[1].sprite);
        Assert.Same(data.numberSpriteArray[5], font.elementImages[2].sprite);
        Assert.Equal(0.8f, font.transform.localScale.x, 3);
        // In a text shorter than the slots, the leading zero is hidden in the slot that shows it.
        font.SetText("05");
        Assert.False(font.elements[1].activeSelf);
        Assert.True(font.elements[2].activeSelf);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void GaugeEasesToItsValueAndWarnsInsideItsBand()
    {
        Host.Reset();
        var gauge = Go("Gauge").AddComponent<ImageSlot>();
        Image Img(string name) { return Go(name, gauge.transform).AddComponent<Image>(); }
        gauge.text = Go("Label", gauge.transform).AddComponent<Text>();
        gauge.currentImage = Img("Current");
        gauge.targetImage = Img("Target");
        gauge.currentPoleImage = Img("Pole");
        gauge.targetPoleImage = Img("TargetPole");
        gauge.colorChangeImage = Img("Tint");
        gauge.warningImage = Img("Warning");
        gauge.normalColor = Color.green;
        gauge.warningColor = Color.red;
        // A value at fraction f of the maximum puts a pole at (100f,0,0) and the pointer at 90f
        // degrees.
        gauge.targetPoleEndLocalPosition = new Vector3(100, 0, 0);
        gauge.rotationPointer = Go("Pointer", gauge.transform).transform;
        gauge.targetRotationPointerEndRotation = new Vector3(0, 0, 90);
        gauge.warningTween = Go("WarningTween").AddComponent<UITween>();
        // The warning band covers 0.7 to 1 of the maximum.
        gauge.warningFillValue = new Vector2(0.7f, 1f);
        Host.Step();

        // Init(100,60) puts the target at 60/100=0.6: fill 0.6 and the target pole at x 60, with
        // the current pole still at zero.
        gauge.Init(100, 60);
        Assert.Equal(0.6f, gauge.targetImage.fillAmount, 3);
        Near(new Vector3(60, 0, 0), gauge.targetPoleImage.rectTransform.localPosition);
        Near(Vector3.zero, gauge.currentPoleImage.rectTransform.localPosition);
        // FreshInfo(80) after one frame gives the text 80/60t, fill 0.8, the pole at 80, a tint
        // 80% of the way from green to red and the pointer at 0.8*90=72. Although 0.8 is in the
        // band, the warning image is still hidden at this point.
        gauge.FreshInfo(80);
        Host.Step();
        Assert.Equal("80/60t", gauge.text.text);
        Assert.Equal(0.8f, gauge.currentImage.fillAmount, 3);
        Near(new Vector3(80, 0, 0), gauge.currentPoleImage.rectTransform.localPosition);
        Assert.Equal(Color.Lerp(Color.green, Color.red, 0.8f), gauge.colorChangeImage.color);
        Assert.Equal(72f, gauge.rotationPointer.localEulerAngles.z, 2);
        Assert.Equal(Vector3.zero, gauge.warningImage.rectTransform.localScale);

        // In the band the warning shows, and after 0.2 s (level 1) its tween plays.
        Host.RunFor(0.3f);
        Assert.Equal(Vector3.one, gauge.warningImage.rectTransform.localScale);
        Assert.True(gauge.warningTween.transform.localScale.x > 0f);
        // Dropping to 20 leaves the band: after two frames the fill is 0.2 and the warning is
        // hidden again.
        gauge.FreshInfo(20);
        Host.Step(2);
        Assert.Equal(0.2f, gauge.currentImage.fillAmount, 3);
        Assert.Equal(Vector3.zero, gauge.warningImage.rectTransform.localScale);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void ScreenshotHelperStaysSingleAndHidesObjectsForOneFrame()
    {
        Host.Reset();
        Host.RegisterScene("Menu", () => Go("MenuRoot"));
        var shot = Go("Cam").AddComponent<Screenshot>();
        var hud = Go("HUD");
        var off = Go("Off");
        off.SetActive(false);
        // The list mixes a visible object, a null entry and an object that is already inactive.
        shot.disableGameObject = new List<GameObject> { hud, null, off };
        // After a frame the helper renames its object to Screenshot and becomes the static
        // instance. A second helper's object is destroyed a frame later.
        Host.Step();
        Assert.Equal("Screenshot", shot.name);
        Assert.Same(shot, Screenshot.instance);
        var dup = Go("Dup");
        dup.AddComponent<Screenshot>();
        Host.Step();
        Assert.True(dup == null);

        // GetScreenShot hides the listed objects and records their states, with the null entry
        // recorded as false. One frame later only the previously active HUD is shown again.
        shot.SendMessage("GetScreenShot");
        Assert.False(hud.activeSelf);
        Assert.Equal(new[] { true, false, false }, shot.disableGameObjectPreState);
        Host.Step();
        Assert.True(hud.activeSelf);
        Assert.False(off.activeSelf);

        // The renamed object is expected to survive loading Menu.
        Application.LoadLevel("Menu");
        Host.Step();
        Assert.True(GameObject.Find("Screenshot") != null);
        Assert.Empty(Host.Exceptions);
    }
}
