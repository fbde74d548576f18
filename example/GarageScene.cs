using UnityEngine;

/// <summary>
/// The host's part for the garage, shared by the example and the tests: the scene "Garage" built in
/// code with blank placeholders for art. One show model a car in data order, each a PartyBus of its
/// own materials; the camera that brings the chosen one; the paint and wheel lists of two prebuilt
/// buttons each; the car's price, lock and shaking buy button.
/// </summary>
public static class GarageScene
{
    public static void Register()
    {
        Host.RegisterScene("Garage", () => Build());
    }

    public static Garage Build()
    {
        Garage garage = LevelScene.Add<Garage>("Garage");
        LevelScene.Fill(garage);
        GarageCameraControl cam = LevelScene.Add<GarageCameraControl>("GarageCamera");
        cam.targetGarage = garage;
        cam.cameraTransform = LevelScene.Obj("Main Camera", null, 0, 2, -5).transform;
        cam.cameraTransformMoveSpeed = 10;
        foreach (string car in global::Main.Sington().GetKeysBySchema("Car"))
        {
            GameObject show = LevelScene.Obj(car, null, 20 * garage.carShows.Count);
            show.SetActive(false);
            PartyBus bus = show.AddComponent<PartyBus>();
            bus.CarName = car;
            bus.body = new Material(Shader.Find("Standard"));
            bus.wheel = new Material(Shader.Find("Standard"));
            bus.wheelMeshes = new Mesh[0];
            show.SetActive(garage.carShows.Count == 0);
            garage.carShows.Add(show);
            cam.showCloseCameraPosition.Add(LevelScene.Obj("Close", show.transform, 0, 2, -5).transform);
            cam.showFarCameraPosition.Add(LevelScene.Obj("Far", show.transform, 0, 5, -15).transform);
        }
        garage.paintList = List("PaintList", garage.transform);
        garage.wheelList = List("WheelList", garage.transform);
        garage.shakeButton = LevelScene.Add<BuYcarShakeButton>("BuyCar", garage.transform);
        garage.shakeButton.gameObject.AddComponent<UITween>().tweenName = "Shake";
        return garage;
    }

    static ItemListCtrl List(string name, Transform parent)
    {
        ItemListCtrl list = LevelScene.Add<ItemListCtrl>(name, parent);
        for (int i = 0; i < 2; i++)
        {
            LevelScene.Fill(LevelScene.Add<ItemBuyButton>("Item" + i, list.transform));
        }
        list.GetChildrenItemList();
        return list;
    }
}
