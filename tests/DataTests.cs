using System.Collections.Generic;
using System.Linq;
using GameDataEditor;
using UnityEngine;
using Xunit;

public class DataTests
{
    static Main M() { return global::Main.Sington(); }

    static GDECarData Car(string key)
    {
        GDECarData car;
        M().GetGameDate().TryGetCustom(key, out car);
        return car;
    }

    [Fact]
    public void MainLoadsTheDataAndSavedValuesWinOverIt()
    {
        Host.Reset();
        Assert.Equal(100, M().GetUserData().money);
        Assert.Equal("car1", M().GetUserData().nowcar);
        Assert.True(M().GetNowLevelData(1).isunlcok);
        Assert.False(M().GetNowLevelData(2).isunlcok);
        Assert.Equal(new List<float> { 20, 25, 30 }, M().GetNowLevelData(2).missionBaseFeeList);

        M().GetUserData().money = 250;
        M().GetNowLevelData(2).isunlcok = true;
        Assert.Equal(250, M().GetUserData().money);

        // A new run (a new Main) reads the file again; the saved values still win.
        Object.DestroyImmediate(GameObject.Find("Main"));
        Assert.Equal(250, M().GetUserData().money);
        Assert.True(M().GetNowLevelData(2).isunlcok);

        GDEUserDataData user = M().GetUserData();
        user.ResetAll();
        Assert.Equal(100, user.money);
        Assert.Equal(100, M().GetUserData().money);
        Assert.True(M().GetNowLevelData(2).isunlcok);
    }

    [Fact]
    public void MissingKeysCustomItemsAndListsReadByKey()
    {
        Host.Reset();
        // A missing level reads as null (the last level's "next level" check relies on it).
        Assert.Null(M().GetNowLevelData(4));
        Assert.Equal(new[] { "car1", "car2" }, M().GetKeysBySchema("Car"));
        Assert.Equal(new[] { "Barrier", "Vehicle", "Human", "Animals", "Item" },
            M().GetAllItems<GDEBarrierItemTypeData>("BarrierItemType").Select(b => b.Key));

        // A custom field and a custom list hold other items' keys and read those items.
        GDECarData car2 = Car("car2");
        Assert.Equal("car2_paint_blue", car2.nowpaint.Key);
        Assert.Equal("paint_blue", car2.nowpaint.resouce);
        Assert.Equal(new[] { "car2_wheel_chrome", "car2_wheel_black" }, car2.wheel_list.Select(i => i.Key));
        Assert.Equal(80, car2.wheel_list[1].money);

        // Choosing an item and saving a changed list are kept by key.
        car2.nowpaint = car2.paint_list[1];
        car2.paint_list[1].isunlcok = true;
        car2.wheel_list.RemoveAt(0);
        car2.Set_wheel_list();
        car2 = Car("car2");
        Assert.Equal("car2_paint_red", car2.nowpaint.Key);
        Assert.True(car2.nowpaint.isunlcok);
        Assert.Equal(new[] { "car2_wheel_black" }, car2.wheel_list.Select(i => i.Key));

        car2.ResetAll();
        car2 = Car("car2");
        Assert.Equal("car2_paint_blue", car2.nowpaint.Key);
        Assert.False(car2.paint_list[1].isunlcok);
        Assert.Equal(2, car2.wheel_list.Count);
    }

    [Fact]
    public void ExtensityHelpersAsTheirCallersUseThem()
    {
        Host.Reset();
        // CarParkGameRule keeps each hit object once in its destroy list; destroyed ones drop out.
        GameObject ruleObject = new GameObject("Rule");
        ruleObject.SetActive(false);
        CarParkGameRule rule = ruleObject.AddComponent<CarParkGameRule>();
        GameObject a = new GameObject("a"), b = new GameObject("b");
        Assert.True(rule.AddGameObjectToDestroylist(a));
        Assert.False(rule.AddGameObjectToDestroylist(a));
        Object.Destroy(a);
        Host.Step();
        Assert.True(rule.AddGameObjectToDestroylist(b));
        Assert.Equal(new[] { b }, rule.collisionDestroyList);

        // LevelCreator's ClearLevel removes its areas at once and empties its lists.
        LevelCreator creator = new GameObject("Level").AddComponent<LevelCreator>();
        creator.startPoint = new GameObject("Start");
        GameObject area = new GameObject("GetOnMission1");
        area.transform.SetParent(creator.transform);
        creator.motorGetOnAreaList.Add(new GameObject("Park").AddComponent<BusParkMission>());
        creator.motorGetOnAreaList[0].transform.SetParent(area.transform);
        creator.motorGetOnAreaList.Add(null);
        creator.SendMessage("ClearLevel");
        Assert.True(area == null);
        Assert.True(creator.startPoint == null);
        Assert.Empty(creator.motorGetOnAreaList);

        // DemoScript1 finds components below it by type name, inactive ones only when asked.
        DemoScript1 demo = new GameObject("Demo").AddComponent<DemoScript1>();
        demo.targetTypeName = "BoxCollider";
        GameObject hidden = new GameObject("Hidden");
        hidden.AddComponent<BoxCollider>();
        hidden.transform.SetParent(demo.transform);
        hidden.SetActive(false);
        new GameObject("Shown").AddComponent<BoxCollider>().transform.SetParent(demo.transform);
        Host.Step();
        Assert.Equal("Shown", demo.current.name);
        Assert.Single(demo.list);
        demo.includeInactive = true;
        demo.SendMessage("GetComponentList");
        Assert.Equal("Hidden", demo.current.name);
        Assert.Equal(2, demo.list.Count);
        Assert.Empty(Host.Exceptions);
    }
}
