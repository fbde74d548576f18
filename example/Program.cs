/*
 * Runs one player session headlessly against the host and prints what each screen shows. Main
 * registers every scene builder first, then loads the cover and presses the same buttons a player
 * would, in this order: play, help, level 1, the win panel's Next, the garage, and back to level
 * select. Go is the only wait between screens. Each PrintX helper reads the UI fields of whichever
 * scene is loaded, so it has to run after Go has reached that scene. Exceptions the host caught
 * during the session are printed last.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: builds the scenes the shown way asks for, steps frames and feeds input as a player
/// would (Play on the cover, help, level select, level 1 driven stop by stop to its win, on to the
/// garage to try a car and buy a paint, then the level select), and prints what the screens show.
/// </summary>
class Program
{
    static void Main()
    {
        Host.Reset();
        LevelScene.Register();
        Host.RegisterScene("Cover", () =>
        {
            Cover cover = LevelScene.Add<Cover>("Cover");
            cover.music = LevelScene.Add<Toggle>("Music", cover.transform);
            cover.sound = LevelScene.Add<Toggle>("Sound", cover.transform);
        });
        Host.RegisterScene("Help", () => LevelScene.Add<HelpUI>("Help"));
        Host.RegisterScene("LevelSelect", BuildLevelSelect);
        GarageScene.Register();

        Application.LoadLevel("Cover");
        // One frame lets the cover start up before its Play handler is called.
        LevelScene.Step();
        Console.WriteLine("Cover: Play (first run)");
        UnityEngine.Object.FindObjectOfType<Cover>().OnPlayer();
        Go("Help");
        Console.WriteLine("Help: Level");
        UnityEngine.Object.FindObjectOfType<HelpUI>().OnLevel();
        Go("LevelSelect");
        PrintIcons().First(icon => icon.level == 1).OnClick();
        Go("ingameDay");
        // Sixty frames at the default 0.02 step is 1.2 seconds of game time, and Step taps away
        // any readable tip in that time.
        LevelScene.Step(60);

        CarParkGameRule rule = CarParkGameRule.instanse;
        CarParkUICtrl ui = rule.uiCtrl;
        // {0,-18} pads the event name to 18 characters, which fits the longest one, "drop-off 2
        // parked" (17), so the values line up in columns.
        LevelScene.PlayLevel(false, what => Console.WriteLine("  {0,-18} timer {1}  fee {2}  total {3}  complaint {4}  passengers {5}",
            what, ui.gameTimeText.text, ui.currentFeeCountText.text, ui.countTotalText.text, rule.currentComplaintValue, ui.goodText.text));
        Console.WriteLine("Win panel: stars {0} coins {1} ({2} a star), fee {3} -> bonus {4}, total {5}; coins now {6}",
            ui.starCountText.text, ui.starBonusText.text, ui.starRatioText.text, ui.goodCountText.text, ui.goodBonusText.text,
            ui.totalBonus.text, global::Main.Sington().GetUserData().money);

        Console.WriteLine("Win panel: Next");
        rule.OnNextLevel();
        Go("Garage");
        Garage garage = UnityEngine.Object.FindObjectOfType<Garage>();
        PrintGarage(garage);
        Console.WriteLine("Garage: next car, buy it");
        garage.NextCar();
        // 150 frames is three seconds of game time before the purchase.
        LevelScene.Step(150);
        garage.BuyOrUseCar();
        PrintGarage(garage);
        garage.PreCar();
        LevelScene.Step(150);
        // Index 1 is the second of the two paint buttons GarageScene prebuilds.
        Console.WriteLine("Garage: previous car, buy the paint '{0}'", garage.paintList.itemButtonList[1].data.Key);
        garage.paintList.itemButtonList[1].OnClick();
        PrintGarage(garage);
        Console.WriteLine("Garage: Play");
        garage.OnPlay();
        Go("LevelSelect");
        PrintIcons();
        Console.WriteLine("Current level {0}", global::Main.Sington().GetUserData().nowlevel);
        foreach (Exception e in Host.Exceptions)
        {
            Console.WriteLine(e);
        }
    }

    /// <summary>
    /// Go never fails. If the scene has not loaded after 500 frames (ten seconds, against a
    /// two-second ChangeScene fade), the printed line names whichever scene is actually loaded.
    /// </summary>
    static void Go(string scene)
    {
        LevelScene.WaitFor(() => Application.loadedLevelName == scene, 500);
        // Two more frames let the new scene's scripts start before anything reads them.
        LevelScene.Step(2);
        Console.WriteLine("-> " + Application.loadedLevelName);
    }

    static void PrintGarage(Garage garage)
    {
        // The shown car is the first active show. At build time only the first car is active.
        PartyBus shown = garage.carShows.Find(show => show.activeSelf).GetComponent<PartyBus>();
        Console.WriteLine("  coins {0}  nowcar {1}  shown {2} (price {3}, {4})  paint {5}  texture {6}  shaking {7}",
            global::Main.Sington().GetUserData().money, global::Main.Sington().GetUserData().nowcar, shown.CarName,
            garage.carPriceText.text, garage.carLockMark.activeSelf ? "locked" : "open", garage.carData.nowpaint.Key,
            shown.body.GetTexture("_MainTex").name, UITween.GetIsTweening("Shake"));
    }

    static LevelIcon[] PrintIcons()
    {
        // The icons are sorted by level because the find call gives no order. Main relies on this
        // to pick level 1.
        LevelIcon[] icons = UnityEngine.Object.FindObjectsOfType<LevelIcon>().OrderBy(icon => icon.level).ToArray();
        foreach (LevelIcon icon in icons)
        {
            // Stars are counted as the active star images out of the three.
            Console.WriteLine("  Level {0}: {1}", icon.level, icon.islock ? "locked" : "open, stars " +
                icon.stars.Count(star => star.gameObject.activeSelf) + "/3 '" + icon.levelText.normalText.text + "'");
        }
        return icons;
    }

    /// <summary>
    /// The level select: the pager over a content holding the icon template (number, lock, three stars).
    /// </summary>
    static void BuildLevelSelect()
    {
        LevelSelect select = LevelScene.Add<LevelSelect>("LevelSelect");
        select.pageSelect = LevelScene.Add<SelectType1>("Pager", select.transform);
        select.pageSelect.content = LevelScene.Add<Image>("Content", select.transform).rectTransform;
        LevelIcon icon = LevelScene.Add<LevelIcon>("Level", select.pageSelect.content);
        // Fill runs first and fills only the icon's empty fields. The star images below are
        // parented under icon.star.
        LevelScene.Fill(icon);
        icon.levelText = LevelScene.Add<ImageNumberFont>("Number", icon.transform);
        icon.levelText.normalText = LevelScene.Add<Text>("Text", icon.transform);
        icon.levelText.elementImages = new Image[0];
        icon.stars = new Image[3];
        for (int i = 0; i < 3; i++)
        {
            icon.stars[i] = LevelScene.Add<Image>("Star" + i, icon.star.transform);
        }
        select.maker = LevelScene.Add<LevelListMaker>("Maker", select.transform);
        // This filled-in icon becomes the maker's template.
        select.maker.template = icon.gameObject;
    }
}
