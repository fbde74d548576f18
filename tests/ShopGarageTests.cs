/*
 * Exercises the shop, garage, cars and link buttons through the same simulated host. Each test
 * resets the host, builds objects by hand or through registered scene builders, steps or runs
 * time, and checks user data, prefs and UI. The shop test follows a remove-ad button into the
 * shop, buys while billing answers unpaid and then paid, and returns. Other tests cover buying and
 * painting cars, the turntable swap, item list rebuilding, bus paint from car data, riding a car
 * by key, and the ad and link buttons. The test that adds a host map entry removes it in a finally
 * block.
 */
using System.Collections.Generic;
using System.Threading;
using GameDataEditor;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopGarageTests
{
    static GameObject Go(string name, Transform parent = null)
    {
        GameObject g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent);
        return g;
    }

    static T Ui<T>(string name, Transform parent) where T : Component { return Go(name, parent).AddComponent<T>(); }

    static GDECarData Car1()
    {
        GDECarData car;
        // Fetches the car1 record from the game data held by Main.
        global::Main.Sington().GetGameDate().TryGetCustom("car1", out car);
        return car;
    }

    // The Shop scene: two coin packs filled by the editor's FillInfos, and the special offer.
    static void BuildShop()
    {
        Shop shop = Go("Shop").AddComponent<Shop>();
        for (int i = 0; i < 2; i++)
        {
            BuyCashButton b = Go("Cash" + i, shop.transform).AddComponent<BuyCashButton>();
            b.addText = Ui<Text>("Add", b.transform);
            b.priceText = Ui<Text>("Price", b.transform);
            b.icon = Ui<Image>("Icon", b.transform);
            b.hotImage = Ui<Image>("Hot", b.transform);
        }
        // The parallel lists are read by index: pack 0 costs 0.99 and adds 200, and pack 1 costs
        // 4.5 and adds 900 with 100 in the temp count.
        shop.itemsPurchaseKey = new List<string> { "coins200", "coins900" };
        shop.itemsPurchasePrice = new List<float> { 0.99f, 4.5f };
        shop.itemsAddCoinCount = new List<int> { 200, 900 };
        shop.itemsTempAddCoinCount = new List<int> { 0, 100 };
        shop.cashButtonsIcons = new List<Sprite> { null, null };
        // One pack is marked hot, and the test expects the hot mark only on the second button.
        shop.hotCount = 1;
        // GetCashButtons runs first, so FillInfos has the collected buttons to fill.
        shop.GetCashButtons();
        shop.FillInfos();
        SpecialOffer offer = Go("SpecialOffer").AddComponent<SpecialOffer>();
        offer.key = "offer";
        // Buying the offer adds 500 coins and removes ads.
        offer.AddCoin = 500;
        offer.removeAd = true;
    }

    [Fact]
    public void ShopPaysCoinsOnlyWhenBilledAndRemovesAds()
    {
        Host.Reset();
        Host.RegisterScene("Menu", () => { GameObject g = Go("RemoveAd"); g.AddComponent<Image>(); g.AddComponent<RemoveAdButton>(); });
        Host.RegisterScene("Shop", BuildShop);
        Application.LoadLevel("Menu");
        Host.Step(2);
        RemoveAdButton removeAd = Object.FindObjectOfType<RemoveAdButton>();
        Assert.Equal(Color.white, removeAd.GetComponent<Image>().color);
        // Time scale is set to zero before the press, and the shop is expected to have it back at
        // 1.
        Time.timeScale = 0;
        removeAd.OnPointerUp(null);
        Host.RunFor(1.5f);
        Assert.Equal("Shop", Application.loadedLevelName);
        Assert.Equal(1f, Time.timeScale);

        Shop shop = Object.FindObjectOfType<Shop>();
        BuyCashButton[] cash = shop.cashButtons.ToArray();
        // Prices show two decimals, so 4.5 becomes 4.50.
        Assert.Equal(new[] { "0.99", "4.50" }, new[] { cash[0].priceText.text, cash[1].priceText.text });
        Assert.Equal("900", cash[1].addText.text);
        Assert.False(cash[0].hotImage.gameObject.activeSelf);
        Assert.True(cash[1].hotImage.gameObject.activeSelf);
        SpecialOffer offer = Object.FindObjectOfType<SpecialOffer>();

        // The billing stand-in answers unpaid: nothing is added.
        cash[1].ClickBuy();
        // Both unpaid purchases leave money at 100 and the offer in place.
        offer.ClickBuy();
        Host.Step();
        Assert.Equal(100, global::Main.Sington().GetUserData().money);
        Assert.True(offer != null);

        // Once billing answers paid, pack 1 adds 900 at once (100 to 1000), and the SDK's
        // interstitial flag is still on.
        Unibiller.SetPaidForTest(true);
        cash[1].ClickBuy();
        Assert.Equal(1000, global::Main.Sington().GetUserData().money);
        Assert.True(ZallalinSDK.Instance().isAdmobInterstitialOpen);
        // The offer adds 500 (1000 to 1500), is destroyed by the next step and clears the
        // interstitial flag. The expected 0 against the default of 1 shows the prefs key was
        // written.
        offer.ClickBuy();
        Host.Step();
        Assert.Equal(1500, global::Main.Sington().GetUserData().money);
        Assert.True(offer == null);
        Assert.False(ZallalinSDK.Instance().isAdmobInterstitialOpen);
        Assert.Equal(0, PlayerPrefs.GetInt("IsZallalinSDKInterstitialOpen", 1));

        // Back to the menu: the remove-ads button is greyed and no longer leaves for the shop.
        shop.Back();
        Host.RunFor(1.5f);
        Assert.Equal("Menu", Application.loadedLevelName);
        removeAd = Object.FindObjectOfType<RemoveAdButton>();
        // Half-grey marks ads as removed, and pressing the button then keeps the menu loaded.
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 1f), removeAd.GetComponent<Image>().color);
        removeAd.OnPointerUp(null);
        Host.RunFor(1.5f);
        Assert.Equal("Menu", Application.loadedLevelName);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void GarageSwitchesBuysAndPaintsTheCars()
    {
        Host.Reset();
        Host.RegisterScene("LevelSelect", () => { });
        Garage garage = GarageScene.Build();
        GDEUserDataData user = global::Main.Sington().GetUserData();
        Host.Step();
        ItemBuyButton red = garage.paintList.itemButtonList[0], blue = garage.paintList.itemButtonList[1];
        // Red paint is free and selected, and blue costs 50 and is locked.
        Assert.Equal(new[] { "0", "50" }, new[] { red.priceText.text, blue.priceText.text });
        Assert.True(blue.lockMark.activeSelf);
        Assert.True(red.selectFlag.activeSelf);
        Assert.False(blue.selectFlag.activeSelf);

        // The locked car with too few coins: the buy button shakes and nothing is paid.
        garage.NextCar();
        // Car2 costs 300, and its paint list starts with its own blue paint.
        Assert.Equal("300", garage.carPriceText.text);
        Assert.True(garage.carLockMark.activeSelf);
        Assert.Equal("car2_paint_blue", garage.paintList.itemButtonList[0].data.Key);
        // With 100 coins the purchase fails: the Shake tween runs, and neither money nor the
        // current car changes.
        garage.BuyOrUseCar();
        Assert.True(UITween.GetIsTweening("Shake"));
        Assert.Equal(100, global::Main.Sington().GetUserData().money);
        Assert.Equal("car1", global::Main.Sington().GetUserData().nowcar);
        // The show model still swaps to car2 once the turntable has moved.
        Host.RunFor(1.5f);
        Assert.True(garage.carShows[1].activeSelf);
        Assert.False(garage.carShows[0].activeSelf);

        // With enough coins it is bought and becomes the bus.
        user.money = 430;
        garage.BuyOrUseCar();
        Assert.False(garage.carLockMark.activeSelf);
        // Buying leaves 430 - 300 = 130 coins, and car2 becomes the current car.
        Assert.Equal(130, global::Main.Sington().GetUserData().money);
        Assert.Equal("car2", global::Main.Sington().GetUserData().nowcar);

        // Back to the first car: a paint and a wheel bought are its choice and repaint its show model.
        garage.NextCar();
        Assert.Equal(0, garage.nowCar);
        // The wait covers the turntable's move back before the show model is read.
        Host.RunFor(3f);
        PartyBus show = garage.carShows[0].GetComponent<PartyBus>();
        // Blue paint (50) and the chrome wheel (80) spend the 130 coins exactly.
        blue.OnClick();
        garage.wheelList.itemButtonList[1].OnClick();
        Assert.Equal(0, global::Main.Sington().GetUserData().money);
        Assert.False(blue.lockMark.activeSelf);
        Assert.True(blue.selectFlag.activeSelf);
        Assert.False(red.selectFlag.activeSelf);
        Assert.True(garage.wheelList.itemButtonList[1].selectFlag.activeSelf);
        Assert.Equal("car1_paint_blue", Car1().nowpaint.Key);
        Assert.Equal("car1_wheel_chrome", Car1().nowwheel.Key);
        // The show model's materials take the textures of the chosen items.
        Assert.Equal("paint_blue", show.body.GetTexture("_MainTex").name);
        Assert.Equal("wheel_chrome", show.wheel.GetTexture("_MainTex").name);

        // Car2 chosen, the first car again before the swap, then car2 once more: car2 is shown.
        garage.NextCar();
        Host.Step(2);
        garage.PreCar();
        Host.RunFor(3f);
        Assert.True(garage.carShows[0].activeSelf);
        garage.NextCar();
        Host.RunFor(3f);
        Assert.True(garage.carShows[1].activeSelf);

        // OnPlay leads to LevelSelect after the scene-change delay.
        garage.OnPlay();
        Host.RunFor(1.5f);
        Assert.Equal("LevelSelect", Application.loadedLevelName);
        Assert.Empty(Host.Exceptions);
    }

    static Transform Point(Vector3 position, float yaw)
    {
        Transform t = Go("Point").transform;
        t.position = position;
        t.rotation = Quaternion.Euler(0, yaw, 0);
        return t;
    }

    [Fact]
    public void TurntableHidesTheOldCarBeforeTheSwap()
    {
        Host.Reset();
        Garage garage = Go("Garage").AddComponent<Garage>();
        Transform plane = Go("Plane", garage.transform).transform;
        for (int i = 0; i < 2; i++)
        {
            GameObject car = Go("Car" + i, plane);
            car.SetActive(i == 0);
            garage.carShows.Add(car);
        }
        GaragePlaneControl turn = Go("Turntable").AddComponent<GaragePlaneControl>();
        turn.targetGarage = garage;
        turn.planeRoot = plane;
        turn.showPosition = Point(Vector3.zero, 0);
        turn.hidePosition = Point(new Vector3(0, -3, 0), 0);
        // The hide point is 3 units below the show point, and the plane moves at moveActionSpeed
        // toward it and back.
        turn.distanceThreshold = 0.1f;
        turn.moveActionSpeed = 0.5f;
        turn.rotationSpeed = new Vector3(0, 90, 0);
        // Only the turntable is under test: the garage is not started and nowCar is set by hand.
        garage.enabled = false;
        Host.Step();
        float yaw = turn.planeRoot.eulerAngles.y;
        // While no swap is pending the plane spins, so after one step its yaw is past 1 degree.
        Assert.True(yaw > 1f);
        garage.nowCar = 1;
        Host.Step(3);
        // After nowCar changes, the turntable enters its action: three steps later the plane is
        // 1.5 down and has stopped turning.
        Assert.True(turn.inAction);
        Assert.Equal(-1.5f, turn.planeRoot.position.y, 3);
        Assert.Equal(yaw, turn.planeRoot.eulerAngles.y, 3);
        Assert.True(garage.carShows[0].activeSelf);
        // The cars swap only once the plane has gone further down.
        Host.Step(4);
        Assert.True(garage.carShows[1].activeSelf);
        Assert.False(garage.carShows[0].activeSelf);
        // The plane rises back to the show point and the action ends.
        Host.Step(8);
        Assert.False(turn.inAction);
        Assert.Equal(0f, turn.planeRoot.position.y, 3);
        Assert.Empty(Host.Exceptions);
    }

    static ItemBuyButton ItemButton(Transform parent)
    {
        ItemBuyButton b = Ui<Image>("Item", parent).gameObject.AddComponent<ItemBuyButton>();
        b.priceText = Ui<Text>("Price", b.transform);
        b.lockMark = Go("Lock", b.transform);
        b.selectFlag = Go("Flag", b.transform);
        return b;
    }

    [Fact]
    public void ClonedItemListRebuildsOnePerItem()
    {
        Host.Reset();
        GDECarData car1 = Car1();
        // The wheel list clones its template under the plane, one per item.
        ItemListCtrl wheels = Go("WheelList").AddComponent<ItemListCtrl>();
        wheels.plane = Ui<Image>("Plane", wheels.transform).rectTransform;
        wheels.copyobj = ItemButton(wheels.transform).gameObject;
        Host.Step();
        // The template is deactivated once the list has started.
        Assert.False(wheels.copyobj.activeSelf);
        wheels.CreatList(car1.wheel_list);
        List<GameObject> first = wheels.list;
        // A second CreatList destroys the first clones, which read as null by the next step, and
        // leaves one clone per item, two wheels.
        wheels.CreatList(car1.wheel_list);
        Host.Step();
        Assert.True(first[0] == null);
        Assert.Equal(2, wheels.list.Count);
        GameObject chrome = wheels.list[1];
        Assert.True(chrome.activeSelf);
        Assert.Same(wheels.plane, chrome.transform.parent);
        // The second clone is placed at an anchored x of 140.
        Assert.Equal(new Vector2(140, 0), chrome.GetComponent<RectTransform>().anchoredPosition);
        // The chrome wheel's price of 80 comes from car1's wheel data.
        Assert.Equal("80", chrome.GetComponent<ItemBuyButton>().priceText.text);
        Assert.Empty(Host.Exceptions);
    }

    static PartyBus BuildBus(string name, bool barrier, Material body, Material wheel, out MeshRenderer bodyRenderer)
    {
        GameObject go = Go(name);
        // Built inactive so the car controller and PartyBus start with all their fields set when
        // the object is activated.
        go.SetActive(false);
        RCCCarControllerV2 car = go.AddComponent<RCCCarControllerV2>();
        car.FrontLeftWheelCollider = Ui<WheelCollider>("FL", go.transform);
        car.FrontRightWheelCollider = Ui<WheelCollider>("FR", go.transform);
        car.RearLeftWheelCollider = Ui<WheelCollider>("RL", go.transform);
        car.RearRightWheelCollider = Ui<WheelCollider>("RR", go.transform);
        bodyRenderer = Ui<MeshRenderer>("Body", go.transform);
        // The renderer starts with the shared body material, and a barrier bus is expected to put
        // its own instance in this slot.
        bodyRenderer.sharedMaterials = new[] { body };
        PartyBus bus = go.AddComponent<PartyBus>();
        bus.isBarrier = barrier;
        bus.body = body;
        bus.wheel = wheel;
        bus.wheelMeshes = new Mesh[0];
        bus.wheelMeshFilter = new MeshFilter[0];
        bus.wheelRenderer = new Renderer[0];
        bus.wheelMaterials = new Material[0];
        bus.bodyRenderList.Add(bodyRenderer);
        go.SetActive(true);
        return bus;
    }

    [Fact]
    public void BusPaintComesFromCarData()
    {
        Host.Reset();
        Material body = new Material(Shader.Find("Standard")), wheel = new Material(Shader.Find("Standard"));
        MeshRenderer r;
        PartyBus bus = BuildBus("Bus", false, body, wheel, out r);
        // A player bus paints the shared materials with car1's current choice, red paint and black
        // wheel, and takes a top speed of 90 and a steer angle of 30.
        Assert.Equal("paint_red", body.GetTexture("_MainTex").name);
        Assert.Equal("wheel_black", wheel.GetTexture("_MainTex").name);
        Assert.Equal(90f, bus.car.maxspeed);
        Assert.Equal(30f, bus.car.steerAngle);

        // A barrier car of the player's model takes another paint and wheel on its own material.
        PartyBus barrier = BuildBus("Barrier", true, body, wheel, out r);
        Assert.NotSame(body, barrier.bodyInstance);
        Assert.Same(barrier.bodyInstance, r.sharedMaterials[0]);
        Assert.Equal("paint_blue", barrier.bodyInstance.GetTexture("_MainTex").name);
        Assert.Equal("wheel_chrome", barrier.wheelInstance.GetTexture("_MainTex").name);
        // The shared body still shows red, so the barrier's choice did not reach the player's
        // material.
        Assert.Equal("paint_red", body.GetTexture("_MainTex").name);
        Host.Step();
        Assert.Equal(1.75f, bus.car.RearLeftWheelCollider.forwardFriction.stiffness);

        // With the player's paint and wheel the only ones left, the barrier takes them.
        GDECarData car1 = Car1();
        // Removing entry 1 from each list and calling the setters leaves only red and black.
        car1.paint_list.RemoveAt(1);
        car1.Set_paint_list();
        car1.wheel_list.RemoveAt(1);
        car1.Set_wheel_list();
        barrier = BuildBus("Barrier2", true, body, wheel, out r);
        Assert.Equal("paint_red", barrier.bodyInstance.GetTexture("_MainTex").name);
        Assert.Equal("wheel_black", barrier.wheelInstance.GetTexture("_MainTex").name);
        Assert.Empty(Host.Exceptions);
    }

    /// <summary>
    /// Unlike the key helper in the screen tests, this one leaves the key-up to be seen at the
    /// caller's next step or run.
    /// </summary>
    static void Press(KeyCode key)
    {
        Host.SetKey(key, true);
        Host.Step();
        Host.SetKey(key, false);
    }

    static GameObject RideableCar()
    {
        GameObject car = Go("Jeep");
        // The car starts out of control, and riding is expected to turn control on.
        car.AddComponent<RCCCarControllerV2>().canControl = false;
        car.AddComponent<VehicleController>();
        return car;
    }

    [Fact]
    public void KeysVAndCRideAndLeaveACarThroughTheFade()
    {
        Host.Reset();
        LevelScene.Register();
        LevelScene.BuildLevel();
        CarParkGameRule rule = CarParkGameRule.instanse;
        rule.player = Go("Hero");
        rule.player.AddComponent<BoxCollider>();
        // The player starts 27 units along x from the trigger, out of its reach.
        rule.player.transform.position = new Vector3(30, 1, 7);
        GameObject car = RideableCar();
        RideTriger ride = Go("RideTriger", car.transform).AddComponent<RideTriger>();
        ride.car = car;
        ride.transform.position = new Vector3(3, 1, 7);
        ride.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        Host.Step(5);
        // Away from the trigger the keys do nothing.
        Press(KeyCode.V);
        Host.RunFor(1.1f);
        Assert.True(rule.player.activeSelf);
        Assert.False(car.GetComponent<RCCCarControllerV2>().canControl);
        // Moved onto the trigger, and two steps run before V is pressed.
        rule.player.transform.position = new Vector3(3, 1, 7);
        Host.Step(2);
        Press(KeyCode.V);
        // Half a second in, the fade is still running and the player is still active. By 1.1 s the
        // player is hidden, the camera follows the car under Camera2, and the car can be driven.
        Host.RunFor(0.5f);
        Assert.True(rule.player.activeSelf);
        Host.RunFor(0.6f);
        Assert.False(rule.player.activeSelf);
        Assert.Same(car.transform, rule.followCamera.target);
        Assert.Equal("Camera2", rule.followCamera.cameraName);
        Assert.True(car.GetComponent<RCCCarControllerV2>().canControl);
        Assert.Contains("Ride", MasterAudio.PlayedSounds);
        Host.RunFor(1.5f);

        // C puts the player back at the trigger's position, returns the camera to Camera1, and
        // takes the car out of use.
        Press(KeyCode.C);
        Host.RunFor(1.1f);
        Assert.True(rule.player.activeSelf);
        Assert.Equal(new Vector3(3, 1, 7), rule.player.transform.position);
        Assert.Same(rule.player.transform, rule.followCamera.target);
        Assert.Equal("Camera1", rule.followCamera.cameraName);
        Assert.False(car.GetComponent<VehicleController>().isCanUse);
        Assert.False(car.GetComponent<RCCCarControllerV2>().canControl);
        Assert.Empty(Host.Exceptions);

        // GoUpTriger switches its car the same way.
        Host.Reset();
        // No level is built here, and the hero is just an object with a collider.
        car = RideableCar();
        GoUpTriger goUp = Go("GoUp").AddComponent<GoUpTriger>();
        goUp.car = car;
        goUp.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        GameObject hero = Go("Hero");
        hero.AddComponent<BoxCollider>();
        hero.transform.position = new Vector3(30, 0, 0);
        Host.Step();
        Press(KeyCode.V);
        Host.RunFor(1.1f);
        Assert.False(car.GetComponent<RCCCarControllerV2>().canControl);
        hero.transform.position = Vector3.zero;
        Host.Step(2);
        Press(KeyCode.V);
        Host.RunFor(1.1f);
        Assert.True(car.GetComponent<RCCCarControllerV2>().canControl);
        Host.RunFor(1.5f);
        Press(KeyCode.C);
        Host.RunFor(1.1f);
        Assert.False(car.GetComponent<RCCCarControllerV2>().canControl);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void HouseAdAndSocialButtonsOpenTheirLinks()
    {
        Host.Reset();
        string server = AdServer.Start();
        WWW.HostMap["mads.adserver.example"] = server;
        try
        {
            ChangeScene.lastSceneName = "LevelSelect";
            Go("LoadAD").AddComponent<LoadAD>().loadAdSceneNames = new[] { "Level" };
            GameObject go = Go("Ad");
            go.SetActive(false);
            Image image = go.AddComponent<Image>();
            // Built inactive with an empty showCount, then activated so the ad starts with that
            // value.
            houseadnew ad = go.AddComponent<houseadnew>();
            ad.showCount = new int[0];
            go.SetActive(true);
            // On start the ad renames its object to housead and hides its image with zero alpha.
            Assert.Equal("housead", go.name);
            Assert.Equal(0f, image.color.a);
            // The download runs in real time, so the loop steps and sleeps up to 200 × 10 ms,
            // about two seconds, until a sprite arrives.
            for (int i = 0; i < 200 && image.sprite == null; i++) { Host.Step(); Thread.Sleep(10); }
            Assert.NotNull(image.sprite);
            Assert.Equal(1f, image.color.a);

            ad.OnClick();
            for (int i = 0; i < 200 && Host.OpenedURLs.Count == 0; i++) { Host.Step(); Thread.Sleep(10); }
            // The click opens the app link served by the local server.
            Assert.Equal(new[] { "http://" + server + "/app?ad=1" }, Host.OpenedURLs);

            // Turning house ads off and refreshing the SDK components scales the ad to zero.
            ZallalinSDK.Instance().CloseHouseAdAllTheTime();
            ZallalinSDK.Instance().FreashZallalinComponents();
            Assert.Equal(Vector3.zero, go.transform.localScale);

            Host.OpenedURLs.Clear();
            // Each link button opens its link at once on pointer up, in press order.
            Go("Facebook").AddComponent<FaceBookButton>().OnPointerUp(null);
            Go("Twitter").AddComponent<TwitterButton>().OnPointerUp(null);
            Go("More").AddComponent<MoreGameButton>().OnPointerUp(null);
            Assert.Equal(new[] { "https://www.facebook.com/ExampleStudio", "https://twitter.com/examplestudio",
                "market://search?q=pub:ZalriRio" }, Host.OpenedURLs);
            Host.RunFor(0.6f);
            Assert.Empty(Host.Exceptions);
        }
        finally
        {
            AdServer.Stop();
            WWW.HostMap.Remove("mads.adserver.example");
            ChangeScene.lastSceneName = string.Empty;
        }
    }
}
