/*
 * Drives the menu screens through a simulated host. Each test resets the host, then either
 * registers scene builders or builds components directly, loads or steps, and asserts on UI state,
 * saved preferences and the loaded scene name. Small helpers create GameObjects with components,
 * click toggles, press keys and read level records from the game data held by Main. Builders
 * passed to RegisterScene run when that scene is loaded, and they store component references in
 * the test's locals. Many tests end by asserting Host.Exceptions is empty, so errors raised inside
 * component callbacks also fail the test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameDataEditor;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// Jobs 1, 2, 3, 9, 10, 12, 13, 14: cover, help, level select, coins label, daily bonus, control-type
// choice, sound settings and music, exit dialog.
public class ScreenTests
{
    /// <summary>
    /// Two sprites with different texture sizes, so assertions can tell the lit and dark states
    /// apart by reference. Lit also serves wherever a normal or selected sprite is needed.
    /// </summary>
    static readonly Sprite Lit = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero);
    static readonly Sprite Dark = Sprite.Create(new Texture2D(8, 8), new Rect(0, 0, 8, 8), Vector2.zero);

    /// <summary>
    /// Creates a named GameObject, puts it under parent when one is given, and returns the newly
    /// added component of type T.
    /// </summary>
    static T Make<T>(string name, Transform parent = null) where T : Component
    {
        var go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent);
        }
        return go.AddComponent<T>();
    }

    static GameObject Child(string name, Transform parent)
    {
        return Make<Transform>(name, parent).gameObject;
    }

    /// <summary>
    /// The tween's name matches its GameObject name, so code that refers to a tween by name, as
    /// Cover does through helpTweenName, can find it.
    /// </summary>
    static UITween Tween(string name)
    {
        var t = Make<UITween>(name);
        t.tweenName = name;
        return t;
    }

    /// <summary>
    /// A tween counts as shown only when its scale is exactly one. Hidden tweens are asserted by
    /// this check returning false.
    /// </summary>
    static bool Shown(UITween t)
    {
        return t.transform.localScale == Vector3.one;
    }

    static void Click(Toggle t)
    {
        // Sends a left-button pointer click without an event system. This flips the toggle and
        // fires the onValueChanged listeners that the scene builders added.
        t.OnPointerClick(new PointerEventData(null));
    }

    /// <summary>
    /// Runs the host for a short time after the load (0.1 s by default), so the new scene's first
    /// frames have run before any assertion.
    /// </summary>
    static void Load(string scene, float seconds = 0.1f)
    {
        Application.LoadLevel(scene);
        Host.RunFor(seconds);
    }

    static void Scene(string name)
    {
        // The builder only makes a root named after the scene. For example, Scene("Garage") gives
        // GarageRoot, which the cover test looks up.
        Host.RegisterScene(name, () => new GameObject(name + "Root"));
    }

    static void Press(KeyCode key)
    {
        Host.SetKey(key, true);
        Host.Step();
        Host.SetKey(key, false);
        Host.Step();
    }

    static GDELevelDataData Level(int n)
    {
        GDELevelDataData d;
        Main.Sington().GetGameDate().TryGetCustom("level" + n, out d);
        return d;
    }

    // ---- cover and settings

    static Cover CoverScene(string helpTweenName = null)
    {
        // In the cover tests this is the only UITween, and it is expected to be shown after the
        // Cover scene loads.
        Tween("Cover");
        var cover = Make<Cover>("Cover");
        cover.helpTweenName = helpTweenName;
        cover.sound = Make<Toggle>("Sound", cover.transform);
        cover.music = Make<Toggle>("Music", cover.transform);
        // The listeners are wired as the scene would wire them. Without them, Click would change
        // isOn but not the saved audio settings.
        cover.sound.onValueChanged.AddListener(cover.OnSound);
        cover.music.onValueChanged.AddListener(cover.OnMusic);
        return cover;
    }

    [Fact]
    public void Cover_FirstPlayShowsHelpScene_LaterPlayLoadsGarage_TogglesPersist()
    {
        Host.Reset();
        Cover cover = null;
        var visited = new List<string>();
        // Each load of Cover rebuilds the scene and reassigns cover, so after every Load the
        // variable refers to the new instance.
        Host.RegisterScene("Cover", () => cover = CoverScene());
        Host.RegisterScene("Loading", () => { visited.Add("Loading"); Make<Loading>("Loading"); });
        Scene("Help");
        Scene("Garage");
        Load("Cover", 0.5f);
        Assert.True(Shown(UnityEngine.Object.FindObjectOfType<UITween>()));

        // Both toggles start on, so one click each turns them off and drives both saved volumes to
        // zero.
        Click(cover.sound);
        Click(cover.music);
        Assert.Equal(0f, PersistentAudioSettings.MixerVolume);
        Assert.Equal(0f, PersistentAudioSettings.MusicVolume);
        // After a reload, the fresh toggles show the saved off state, and one click turns sound
        // back to full volume.
        Load("Cover");
        Assert.False(cover.sound.isOn);
        Assert.False(cover.music.isOn);
        Click(cover.sound);
        Assert.Equal(1f, PersistentAudioSettings.MixerVolume);

        // First play: help has not been seen, so Play leads to the Help scene after the
        // scene-change delay and records Cover as the scene left.
        cover.OnPlayer();
        Host.RunFor(1.1f);
        Assert.Equal("Help", Application.loadedLevelName);
        Assert.Equal("Cover", ChangeScene.lastSceneName);

        // Second play: help now counts as seen, so Play passes through Loading exactly once and
        // ends in Garage within three steps.
        Load("Cover");
        cover.OnPlayer();
        Host.Step(3);
        Assert.Equal(new[] { "Loading" }, visited);
        Assert.Equal("Garage", Application.loadedLevelName);
        Assert.NotNull(GameObject.Find("GarageRoot"));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void Cover_HelpTweenOnFirstPlay_SettingsPanelToggles_AndCountsAsHelpSeen()
    {
        Host.Reset();
        Scene("Loading");
        // With a tween named HelpPanel and Cover pointed at it, the first Play shows that panel
        // instead of changing scene, so the loaded level name stays empty.
        var help = Tween("HelpPanel");
        var cover = CoverScene("HelpPanel");
        Host.Step();
        Assert.False(Shown(help));
        cover.OnPlayer();
        Host.RunFor(0.4f);
        Assert.True(Shown(help));
        Assert.Equal("", Application.loadedLevelName);

        // Opening the settings first marks help as seen: Play goes straight to loading.
        Host.Reset();
        Scene("Loading");
        var setting = Tween("Setting");
        cover = CoverScene();
        Host.Step();
        // OnSetting alternates the settings tween: the first press opens it and the next one
        // closes it.
        cover.OnSetting();
        Host.RunFor(0.4f);
        Assert.True(Shown(setting));
        cover.OnSetting();
        Host.RunFor(0.4f);
        Assert.False(Shown(setting));
        // Closed by its close button, the next Settings press opens it again.
        cover.OnSetting();
        // The close button between two presses resets the alternation, so the following OnSetting
        // opens the panel rather than closing it.
        cover.OnCloseSetting();
        cover.OnSetting();
        Host.RunFor(0.4f);
        Assert.True(Shown(setting));
        // Help counts as seen because the settings were opened, so Play loads Loading at once with
        // Garage as its target.
        cover.OnPlayer();
        Host.Step();
        Assert.Equal("Loading", Application.loadedLevelName);
        Assert.Equal("Garage", Loading.loadName);
    }

    // ---- help

    [Fact]
    public void Help_ShowsItsPanel_AndLevelButtonLeadsToLevelSelect()
    {
        Host.Reset();
        UITween panel = null;
        HelpUI help = null;
        // The builder keeps the panel tween and the HelpUI, so the test can check the panel and
        // call OnLevel.
        Host.RegisterScene("Help", () => { panel = Tween("Help"); help = Make<HelpUI>("HelpUI"); });
        Scene("LevelSelect");
        Load("Help", 0.5f);
        Assert.True(Shown(panel));

        // OnLevel changes to LevelSelect after the scene-change delay and remembers Help as the
        // previous scene.
        help.OnLevel();
        Host.RunFor(1.1f);
        Assert.Equal("LevelSelect", Application.loadedLevelName);
        Assert.Equal("Help", ChangeScene.lastSceneName);
        Assert.Empty(Host.Exceptions);
    }

    // ---- level select

    static LevelSelect LevelSelectScene()
    {
        // DayTime is the only UITween in this scene. The tests use its scale to tell whether day
        // is shown.
        Tween("DayTime");
        var ls = Make<LevelSelect>("LevelSelect");
        var pager = ls.gameObject.AddComponent<SelectType1>();
        // One item per page, so three levels give three pages and the page index equals the
        // zero-based level index.
        pager.itemsPerPage = 1;
        pager.content = Make<RectTransform>("Content", ls.transform);
        ls.pageSelect = pager;
        ls.maker = ls.gameObject.AddComponent<LevelListMaker>();
        // The icon template sits under the content, which is the same parent that Icons later
        // searches.
        ls.maker.template = Icon(pager.content);
        var points = Make<PagePoint1>("Points", ls.transform);
        points.selector = pager;
        // Lit marks the current page's point and Dark marks every other point.
        points.choosePoint = Lit;
        points.noChoosePoint = Dark;
        return ls;
    }

    static GameObject Icon(Transform parent)
    {
        // Builds an icon with a lock image, a star group holding three star images, and a number
        // label. The label's image-digit arrays are left empty, and the tests read the number from
        // its plain Text.
        var icon = Make<LevelIcon>("Icon", parent);
        icon.lockimage = Make<Image>("Lock", icon.transform);
        icon.star = Make<Image>("Stars", icon.transform);
        icon.stars = new Image[3];
        for (int i = 0; i < 3; i++)
        {
            icon.stars[i] = Make<Image>("Star" + i, icon.star.transform);
        }
        icon.lightStar = Lit;
        icon.darkStar = Dark;
        icon.levelText = Make<ImageNumberFont>("Number", icon.transform);
        icon.levelText.normalText = Make<Text>("Text", icon.levelText.transform);
        icon.levelText.elements = new GameObject[0];
        icon.levelText.elementImages = new Image[0];
        return icon.gameObject;
    }

    static LevelIcon[] Icons(LevelSelect ls)
    {
        // The true argument includes inactive children, so hidden icons are returned too.
        return ls.pageSelect.content.GetComponentsInChildren<LevelIcon>(true);
    }

    [Fact]
    public void LevelSelect_IconsFromData_PagerOnCurrentLevel_DayNight_PlayLevel()
    {
        Host.Reset();
        LevelSelect ls = null;
        var visited = new List<string>();
        Host.RegisterScene("LevelSelect", () => ls = LevelSelectScene());
        Host.RegisterScene("Loading", () => { visited.Add("Loading"); Make<Loading>("Loading"); });
        Scene("ingameNight");
        // Data set before loading: level 1 has two stars, level 2 is unlocked and is the current
        // level, and level 3 stays locked.
        Level(1).nowStars = 2;
        Level(2).isunlcok = true;
        Main.Sington().GetUserData().nowlevel = 2;
        Load("LevelSelect", 0.5f);

        LevelIcon[] icons = Icons(ls);
        // One icon per level, in data order.
        Assert.Equal(new[] { 1, 2, 3 }, icons.Select(i => i.level));
        Assert.False(icons[0].islock);
        Assert.False(icons[0].lockimage.enabled);
        Assert.Equal("1", icons[0].levelText.normalText.text);
        // Two stars earned: the first two stars show Lit, and the third shows Dark with its object
        // deactivated.
        Assert.Equal(new[] { Lit, Lit, Dark }, icons[0].stars.Select(s => s.sprite));
        Assert.False(icons[0].stars[2].gameObject.activeSelf);
        // A locked level shows its lock, collapses the star group to zero scale and hides its
        // number.
        Assert.True(icons[2].islock);
        Assert.True(icons[2].lockimage.enabled);
        Assert.Equal(Vector3.zero, icons[2].star.transform.localScale);
        Assert.False(icons[2].levelText.gameObject.activeSelf);

        // Three icons, one a page: level 2 opens page 1, the content slid there, its point lit.
        Assert.Equal(1, ls.pageSelect.nowPage);
        // Page 1 at a page width of 800 gives an x offset of 1 × -800.
        Assert.Equal(-800f, ls.pageSelect.content.anchoredPosition.x);
        PagePoint1 points = UnityEngine.Object.FindObjectOfType<PagePoint1>();
        // Three points, with only the middle one lit for page 1.
        Assert.Equal(new[] { Dark, Lit, Dark }, points.points.Select(p => p.sprite));
        // Built again, the points are not doubled.
        points.Creat();
        Host.Step();
        Assert.Equal(new[] { Dark, Lit, Dark }, points.points.Select(p => p.sprite));

        UITween day = UnityEngine.Object.FindObjectOfType<UITween>();
        Assert.True(Shown(day));
        // Toggling saves night in the user data and tweens the day view away.
        ls.ToggleDayAndNight();
        Host.RunFor(0.4f);
        Assert.False(Main.Sington().GetUserData().isDayTime);
        Assert.False(Shown(day));

        // Clicking an unlocked icon stores its level as current and passes once through Loading
        // into the night scene, because day was just turned off.
        icons[0].OnClick();
        Host.Step(3);
        Assert.Equal(1, Main.Sington().GetUserData().nowlevel);
        Assert.Equal(new[] { "Loading" }, visited);
        Assert.Equal("ingameNight", Application.loadedLevelName);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void LevelSelect_LockedClick_PageClamp_SavedNight_ToggleWhileTweening()
    {
        Host.Reset();
        Scene("Loading");
        // Current level 9 is beyond the three levels, and night is already saved.
        Main.Sington().GetUserData().nowlevel = 9;
        Main.Sington().GetUserData().isDayTime = false;
        LevelSelect ls = LevelSelectScene();
        UITween day = UnityEngine.Object.FindObjectOfType<UITween>();
        Host.Step(2);

        // The page is clamped to the last page, index 2.
        Assert.Equal(2, ls.pageSelect.nowPage);
        Assert.False(Shown(day));
        // With night saved, the day tween starts hidden and is not animating.
        Assert.False(day.isTweening);

        // A second toggle one step into the first flips the saved value back to day, and once the
        // tween has run the day view is shown.
        ls.ToggleDayAndNight();
        Host.Step();
        ls.ToggleDayAndNight();
        Assert.True(Main.Sington().GetUserData().isDayTime);
        Host.RunFor(0.4f);
        Assert.True(Shown(day));

        // Level 2 is locked in fresh data. Clicking it only plays the click sound, loads no scene
        // and leaves the current level at 9.
        LevelIcon locked = Icons(ls)[1];
        locked.OnClick();
        Host.Step();
        Assert.Equal("Menu_Click01", MasterAudio.PlayedSounds.Single());
        Assert.Equal("", Application.loadedLevelName);
        Assert.Equal(9, Main.Sington().GetUserData().nowlevel);
    }

    // ---- coins label

    static Coins CoinsLabel()
    {
        var c = Make<Coins>("Coins");
        c.text = Make<Text>("Text", c.transform);
        c.bg = Make<Image>("Bg", c.transform);
        c.addButton = Make<Button>("Add", c.transform);
        c.addButtonImage = c.addButton.gameObject.AddComponent<Image>();
        // The background uses normalSprite outside the shop and disableAddButtonSprite inside it.
        c.normalSprite = Lit;
        c.disableAddButtonSprite = Dark;
        return c;
    }

    [Fact]
    public void Coins_LabelFollowsMoneyWithSeparators_AddButtonOffInShop()
    {
        Host.Reset();
        Coins coins = null;
        Host.RegisterScene("Garage", () => coins = CoinsLabel());
        Host.RegisterScene("Shop", () => coins = CoinsLabel());
        Load("Garage");
        // Fresh user data holds 100 coins.
        Assert.Equal("100", coins.text.text);
        Assert.True(coins.addButton.enabled);
        Assert.Equal(Lit, coins.bg.sprite);

        // The label picks up a change of money within half a second and adds thousands separators.
        Main.Sington().GetUserData().money = 1234567;
        Host.RunFor(0.5f);
        Assert.Equal("1,234,567", coins.text.text);

        // OnShop goes to Shop. The label built there shows the same money, with the add button and
        // its image disabled and the dark background.
        coins.OnShop();
        Host.RunFor(1.2f);
        Assert.Equal("Shop", Application.loadedLevelName);
        Assert.Equal("Garage", ChangeScene.lastSceneName);
        Assert.Equal("1,234,567", coins.text.text);
        Assert.False(coins.addButton.enabled);
        Assert.False(coins.addButtonImage.enabled);
        Assert.Equal(Dark, coins.bg.sprite);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void Coins_SeparatorRules()
    {
        Host.Reset();
        // Digits before the decimal point are grouped in threes from the right, the fraction is
        // kept, and numbers of three digits or fewer stay unchanged.
        Assert.Equal("1,234,567.5", Coins.ToSeparatedNumber("1234567.5"));
        Assert.Equal("123,456", Coins.ToSeparatedNumber("123456"));
        Assert.Equal("123", Coins.ToSeparatedNumber("123"));

        Main.Sington().GetUserData().money = 5000;
        Coins coins = CoinsLabel();
        // With separatedNumber off, the label shows the plain number.
        coins.separatedNumber = false;
        Host.Step(2);
        Assert.Equal("5000", coins.text.text);
    }

    // ---- daily bonus

    static readonly int[] Bonus = { 10, 20, 30, 40, 50 };

    static DailyBonusCtrl BonusWindow()
    {
        var ctrl = Make<DailyBonusCtrl>("DailyBonus");
        ctrl.closeButton = Child("Close", ctrl.transform);
        ctrl.todayImage = Make<Image>("Today", ctrl.transform);
        ctrl.todayText = Make<Text>("TodayText", ctrl.transform);
        // addCoins[i] is the pay for day i + 1, so day 1 pays 10 and day 5 pays 50.
        ctrl.addCoins = Bonus;
        ctrl.dayItemIcons = Enumerable.Repeat(Lit, 5).ToArray();
        ctrl.todayImageSprites = Enumerable.Repeat(Dark, 5).ToArray();
        for (int i = 0; i < 5; i++)
        {
            // Built inactive so DayItem wakes with its fields set, as from the scene.
            GameObject go = new GameObject("Day" + i);
            go.SetActive(false);
            go.transform.SetParent(ctrl.transform);
            go.AddComponent<Animator>();
            var item = go.AddComponent<DayItem>();
            item.day = Make<Text>("Day", go.transform);
            item.image = Make<Image>("Icon", go.transform);
            item.money = Make<Text>("Money", go.transform);
            item.hasImage = Make<Image>("Has", go.transform);
            item.hasImage.enabled = false;
            go.SetActive(true);
        }
        ctrl.FreshDayText();
        return ctrl;
    }

    /// <summary>
    /// Dates are compared as day of year. On 1 January, DaysAgo(1) gives the last day of the
    /// previous year, e.g. 365.
    /// </summary>
    static int Today { get { return DateTime.Now.DayOfYear; } }
    static int DaysAgo(int n) { return DateTime.Now.AddDays(-n).DayOfYear; }

    [Fact]
    public void DailyBonus_FirstDay_ShowsWindowAndPaysDayOne()
    {
        Host.Reset();
        Scene("Garage");
        Load("Garage");
        DailyBonusCtrl ctrl = BonusWindow();
        Host.Step();
        // The window starts far below the screen and has slid to the origin by about one second
        // later.
        Assert.Equal(-10000f, ctrl.transform.localPosition.y);
        Host.RunFor(1.05f);
        Assert.Equal(Vector3.zero, ctrl.transform.localPosition);
        Assert.Equal("DAY 1", ctrl.todayText.text);
        Assert.Equal("TODAY", ctrl.list[0].day.text);
        // The close button stays hidden until the day's pay has been made.
        Assert.False(ctrl.closeButton.activeSelf);

        // One second later, day 1's 10 coins are added (100 to 110), its item is marked as got,
        // and day index 0 and today are saved.
        Host.RunFor(1f);
        Assert.Equal(110, Main.Sington().GetUserData().money);
        Assert.True(ctrl.list[0].hasImage.enabled);
        Assert.True(ctrl.closeButton.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("DailyBouns"));
        Assert.Equal(Today, PlayerPrefs.GetInt("NowDay"));
        Assert.True(DailyBonusCtrl.IsGot());

        // Close removes the window object by the next step.
        ctrl.Close();
        Host.Step();
        Assert.Null(GameObject.Find("DailyBonus"));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void DailyBonus_NextDay_BrokenRun_SameDay_AfterLastDay()
    {
        // stored day index and date -> the day paid (-1 none), the items shown as got before it pays
        var cases = new[]
        {
            new { had = 0, date = DaysAgo(1), paid = 1, got = 1 },
            new { had = 2, date = DaysAgo(3), paid = 0, got = 0 },
            new { had = 1, date = Today, paid = -1, got = 2 },
            new { had = 4, date = DaysAgo(1), paid = 0, got = 0 },
        };
        // Traces: index 0 saved yesterday pays index 1 (20 coins, "DAY 2", one item already got);
        // a gap of three days restarts at index 0; the same day pays nothing and leaves the text
        // empty with two items got; index 4, the last, saved yesterday wraps to index 0.
        foreach (var c in cases)
        {
            Host.Reset();
            PlayerPrefs.SetInt("DailyBouns", c.had);
            PlayerPrefs.SetInt("NowDay", c.date);
            DailyBonusCtrl ctrl = BonusWindow();
            Host.RunFor(1.05f);
            Assert.Equal(c.got, ctrl.list.Count(i => i.hasImage.enabled));
            Assert.Equal(c.paid < 0 ? c.had : c.paid, PlayerPrefs.GetInt("DailyBouns"));
            Assert.Equal(Today, PlayerPrefs.GetInt("NowDay"));
            Assert.Equal(c.paid < 0 ? "" : "DAY " + (c.paid + 1), ctrl.todayText.text);
            Host.RunFor(1f);
            // For the first case, Bonus[1] = 20 gives 120 coins. The same-day case stays at 100.
            Assert.Equal(100 + (c.paid < 0 ? 0 : Bonus[c.paid]), Main.Sington().GetUserData().money);
        }
    }

    // ---- control-type choice

    static CtrlChoose Chooser(bool withMenu)
    {
        var c = Make<CtrlChoose>("CtrlChoose");
        // There are always three type objects. With the menu, the chooser also gets first-time and
        // has-set markers and three yes marks; otherwise yess stays empty and only controlTypes
        // follow the choice.
        c.controlTypes = Enumerable.Range(0, 3).Select(i => Child("Type" + i, c.transform)).ToArray();
        c.yess = new GameObject[0];
        if (withMenu)
        {
            c.firstSetControlType = Child("First", c.transform);
            c.hasSetControlType = Child("Has", c.transform);
            c.yess = Enumerable.Range(0, 3).Select(i => Child("Yes" + i, c.transform)).ToArray();
        }
        return c;
    }

    // The index of the one active object, or -1 when not exactly one is active.
    static int Active(GameObject[] gos)
    {
        return gos.Count(g => g.activeSelf) == 1 ? Array.FindIndex(gos, g => g.activeSelf) : -1;
    }

    [Fact]
    public void CtrlChoose_FirstStartPicksFirstType_ChoiceSavedAndShown()
    {
        Host.Reset();
        CtrlChoose c = Chooser(true);
        Host.Step();
        Assert.True(c.firstSetControlType.activeSelf);
        Assert.False(c.hasSetControlType.activeSelf);
        // On first start the chooser saves type 0 itself. The -1 is only what is returned when the
        // key is missing.
        Assert.Equal(0, PlayerPrefs.GetInt("CtrlType", -1));
        Assert.Equal(0, Active(c.yess));
        Assert.Equal(0, Active(c.controlTypes));

        // Choose3 picks index 2, saves it, and shows only the third type and the third yes mark.
        c.Choose3();
        Assert.Equal(2, PlayerPrefs.GetInt("CtrlType"));
        Assert.Equal(2, Active(c.yess));
        Assert.Equal(2, Active(c.controlTypes));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void CtrlChoose_SavedTypeOnRestart_OtherChooserFollows_ButtonsHideByScale()
    {
        Host.Reset();
        // Because a type is already saved, the has-set marker shows instead of the first-time
        // marker.
        PlayerPrefs.SetInt("CtrlType", 1);
        CtrlChoose menu = Chooser(true);
        CtrlChoose buttons = Chooser(false);
        Host.Step();
        Assert.False(menu.firstSetControlType.activeSelf);
        Assert.True(menu.hasSetControlType.activeSelf);
        Assert.Equal(1, Active(menu.yess));
        Assert.Equal(1, Active(buttons.controlTypes));

        // A choice made on one chooser also updates the other: Choose1 moves the buttons chooser
        // to type 0.
        menu.Choose1();
        Assert.Equal(0, Active(buttons.controlTypes));

        // The hide and show notifications scale the chooser to zero and back to one instead of
        // deactivating it.
        NotificationCenter.DefaultCenter.PostNotification(menu, "HideControlButtons");
        Assert.Equal(Vector3.zero, buttons.transform.localScale);
        NotificationCenter.DefaultCenter.PostNotification(menu, "ShowControlButtons");
        Assert.Equal(Vector3.one, buttons.transform.localScale);
        Assert.Empty(Host.Exceptions);
    }

    // ---- sound settings and background music

    [Fact]
    public void SoundSetting_SavedOffShown_TogglesSave_BgmFollowsScene()
    {
        Host.Reset();
        // Music is saved off before the load, so the music toggle starts off while the sound
        // toggle stays on.
        PersistentAudioSettings.MusicVolume = 0;
        SoundSetting s = null;
        Host.RegisterScene("Cover", () =>
        {
            s = Make<SoundSetting>("Settings");
            s.sound = Make<Toggle>("Sound", s.transform);
            s.music = Make<Toggle>("Music", s.transform);
            s.sound.onValueChanged.AddListener(s.OnSound);
            s.music.onValueChanged.AddListener(s.OnMusic);
            Make<BGMStayCtrl>("BGM");
        });
        Host.RegisterScene("Garage", () => Make<BGMStayCtrl>("BGM").MusicName = "Garage");
        Load("Cover", 0.2f);
        Assert.False(s.music.isOn);
        Assert.True(s.sound.isOn);
        // With no MusicName set on the Cover BGM object, the playlist named Cover is playing after
        // the load.
        Assert.Equal("Cover", MasterAudio.OnlyPlaylistController.PlaylistName);
        Assert.Equal(PlaylistController.PlaylistStates.Playing, MasterAudio.OnlyPlaylistController.PlaylistState);

        Click(s.sound);
        Click(s.music);
        Assert.Equal(0f, PersistentAudioSettings.MixerVolume);
        Assert.Equal(1f, PersistentAudioSettings.MusicVolume);

        // The Garage BGM object sets MusicName to Garage, and the playlist switches to it.
        Load("Garage", 0.2f);
        Assert.Equal("Garage", MasterAudio.OnlyPlaylistController.PlaylistName);
        // After every playlist is stopped, loading Garage again starts playback once more.
        MasterAudio.StopAllPlaylists();
        Load("Garage", 0.2f);
        Assert.Equal(PlaylistController.PlaylistStates.Playing, MasterAudio.OnlyPlaylistController.PlaylistState);
        Assert.Empty(Host.Exceptions);
    }

    // ---- exit dialog on the back key

    static int Dialogs()
    {
        return UnityEngine.Object.FindObjectsOfType<ExitGame>().Length;
    }

    static void ExitGameSetup()
    {
        // The template is registered inactive under the name ExitGame, and the tests later find
        // the open dialog by that name.
        var prefab = new GameObject("ExitDialog");
        prefab.SetActive(false);
        prefab.AddComponent<ExitGame>();
        Host.RegisterPrefab("ExitGame", prefab);
        // Called so that the Main singleton exists before any key is pressed.
        Main.Sington();
    }

    [Fact]
    public void ExitGame_BackKeyOpensOneDialog_NoCloses_YesQuits()
    {
        Host.Reset();
        ExitGameSetup();
        Scene("Garage");
        Load("Garage");
        Press(KeyCode.Escape);
        // Two presses in a row still leave only one dialog.
        Press(KeyCode.Escape);
        Assert.Equal(1, Dialogs());
        // No closes the dialog by the next step.
        GameObject.Find("ExitGame").GetComponent<ExitGame>().No();
        Host.Step();
        Assert.Equal(0, Dialogs());

        Press(KeyCode.Escape);
        // Yes requests quitting, which the host records in QuitCalled.
        GameObject.Find("ExitGame").GetComponent<ExitGame>().Yes();
        Assert.True(Host.QuitCalled);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void ExitGame_BackKeyIgnoredOnLoadingAndInGameScenes()
    {
        Host.Reset();
        ExitGameSetup();
        // The back key opens no dialog in the Loading and ingameDay scenes.
        foreach (string scene in new[] { "Loading", "ingameDay" })
        {
            Scene(scene);
            Load(scene);
            Press(KeyCode.Escape);
            Assert.Equal(0, Dialogs());
        }
    }
}
