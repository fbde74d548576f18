using System.Linq;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

/// <summary>
/// The bus level (jobs 4 to 7) through CarParkGameRule as the level scene joins it, built by the
/// example's LevelScene: stops every 40 m straight ahead, the bus driven by the input axes.
/// </summary>
public class LevelTests
{
    static GameDataEditor.GDELevelDataData Level(int n) { return global::Main.Sington().GetNowLevelData(n); }

    static GameDataEditor.GDEUserDataData User() { return global::Main.Sington().GetUserData(); }

    /// <summary>
    /// Opens the level as its icon does and waits for the bus to be shown and drivable.
    /// </summary>
    static CarParkGameRule StartLevel()
    {
        Host.Reset();
        LevelScene.Register();
        CarParkGameRule.LoadCurrentLevel();
        Assert.True(LevelScene.WaitFor(() => Ready(CarParkGameRule.instanse), 200));
        return CarParkGameRule.instanse;
    }

    static bool Ready(CarParkGameRule rule)
    {
        return rule != null && rule.userCar != null && rule.userCar.gameObject.activeSelf && rule.userCar.canControl;
    }

    static ParkArea Bay(CarParkGameRule rule, int mission, bool dropOff = false)
    {
        Component m = dropOff ? (Component)rule.levelCreator.motorGetOffAreaList[mission] : rule.levelCreator.motorGetOnAreaList[mission];
        return m.GetComponent<ParkArea>();
    }

    [Fact]
    public void Level1_PlayedFromStartToTheWinPanel()
    {
        CarParkGameRule rule = StartLevel();
        Assert.InRange(rule.time, 58f, 60f);
        // The people's air colliders are off while the bus stands at a stop.
        DancePeopleAirCollider air = LevelScene.Add<DancePeopleAirCollider>("Air");
        air.peopleColliders.Add(LevelScene.Box(air.gameObject, Vector3.one, true));
        int total = 0;
        for (int i = 0; i < 2; i++)
        {
            DancePeople man = rule.peopleList[i];
            Assert.True(LevelScene.DriveInto(Bay(rule, i)));
            Assert.False(rule.userCar.canControl);
            Assert.False(air.peopleColliders[0].enabled);
            Assert.Equal(Level(1).missionBaseFeeList[i], rule.currentFee);
            Assert.False(man.HasGetOn());
            // The passenger walks to the door and shrinks into the bus; then the drop-off bay shows.
            Assert.True(LevelScene.WaitFor(() => rule.userCar.canControl));
            Assert.True(air.peopleColliders[0].enabled);
            Assert.True(man.HasGetOn());
            Assert.True(man.transform.localScale.x < 0.1f);
            Assert.True(Bay(rule, i, true).gameObject.activeSelf);

            Assert.True(LevelScene.DriveInto(Bay(rule, i, true)));
            // Fare plus half the time left, truncated.
            total += (int)(rule.time * 0.5f + rule.currentFee);
            Transform spot = Bay(rule, i, true).GetComponent<PeoplePositions>().usedGetOffPositionList[0];
            Assert.True(LevelScene.WaitFor(() => rule.userCar.canControl || rule.iswin));
            Assert.True(man.HasGetOff());
            Assert.True(Vector3.Distance(man.transform.position, spot.position) < 0.5f);
            Assert.Equal(total, rule.totalFee);
            Assert.Equal(0, rule.currentFee);
        }
        Assert.True(rule.iswin);
        // Each passenger's get-on and get-off sounds play once.
        Assert.Equal(2, MasterAudio.PlayedSounds.Count(s => s == "GetOn"));
        Assert.Equal(2, MasterAudio.PlayedSounds.Count(s => s == "GetOff"));
        Assert.True(LevelScene.WaitFor(() => rule.uiCtrl.win.activeSelf));
        Assert.Equal(0, Time.timeScale);

        int stars = new[] { Level(1).g1stFee, Level(1).g2stFee, Level(1).g3stFee }.Count(fee => total > fee);
        Assert.Equal(3, stars);
        Assert.Equal("x" + stars, rule.uiCtrl.starCountText.text);
        Assert.Equal("" + stars * 10, rule.uiCtrl.starBonusText.text);
        Assert.Equal("x" + total, rule.uiCtrl.goodCountText.text);
        Assert.Equal(stars, Level(1).nowStars);
        Assert.Equal(total, Level(1).MaxFeeRecord);
        Assert.Equal(100 + stars * 10 + total, User().money);
        Assert.True(Level(2).isunlcok);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void TimeRunningOut_ShowsTimeOutAndTheFailPanel()
    {
        CarParkGameRule rule = StartLevel();
        Assert.True(LevelScene.DriveInto(Bay(rule, 0)));
        float left = rule.time;
        // The timer holds while the passenger boards, then runs again.
        Assert.True(LevelScene.WaitFor(() => rule.userCar.canControl));
        Assert.Equal(left, rule.time, 3);
        Assert.True(LevelScene.WaitFor(() => rule.time == 0, 4000));
        Assert.Equal("00:00", rule.uiCtrl.gameTimeText.text);
        Assert.Equal(0, rule.currentComplaintValue);
        // Past the time, complaints grow by timeOutComplaintSpeed a second; the passenger hurries once.
        LevelScene.Step(500);
        Assert.Equal(10 * Level(1).timeOutComplaintSpeed, rule.currentComplaintValue, 0);
        Assert.Single(MasterAudio.PlayedSounds.Where(s => s == "HurryUp"));
        Assert.False(rule.isFail);

        Assert.True(LevelScene.WaitFor(() => rule.isFail, 600));
        Assert.True(rule.uiCtrl.infoText.GetComponent<UITween>().isTweening);
        Assert.Equal("Time Out!", rule.uiCtrl.infoText.text);
        Assert.Contains("TimeOut", MasterAudio.PlayedSounds);
        Assert.False(rule.uiCtrl.fail.activeSelf);
        Assert.True(LevelScene.WaitFor(() => rule.uiCtrl.fail.activeSelf, 60));
        Assert.Equal(0, Time.timeScale);
        Assert.Contains("Fail", MasterAudio.PlayedSounds);
        Assert.Empty(Host.Exceptions);
    }

    static GameObject Barrier(string layer, float z)
    {
        GameObject g = LevelScene.Obj(layer, null, 0, 1, z);
        g.layer = LayerMask.NameToLayer(layer);
        LevelScene.Box(g, new Vector3(3, 2, 0.5f));
        return g;
    }

    [Fact]
    public void BarrierHits_RaiseComplaintsByType_UntilTheLevelFails()
    {
        CarParkGameRule rule = StartLevel();
        Barrier("Barrier", 20);
        GameObject item = Barrier("Item", 26);
        for (int i = 0; i < 5; i++)
        {
            Barrier("Human", 30 + 2 * i);
        }
        CrossPlatformInputManager.SetAxis("Vertical", 1);
        // The bus's own script hands the hit on; a static barrier costs 10 and stops the bus dead.
        Assert.True(LevelScene.WaitFor(() => rule.currentComplaintValue > 0, 300));
        Assert.Equal(10, rule.currentComplaintValue);
        Assert.True(rule.userCar.Rigidbody.velocity.magnitude < 0.1f);
        // An item costs 5 and is destroyed 2 seconds later; the first hit on level 1 shows its tip.
        Assert.True(LevelScene.WaitFor(() => rule.currentComplaintValue > 10, 300));
        Assert.Equal(15, rule.currentComplaintValue);
        Assert.True(item != null);
        Assert.True(LevelScene.WaitFor(() => item == null, 200));
        Assert.True(rule.showLevelFirstColliderComplete);
        // Each person costs 20: the fifth takes the complaint past maxComplaintValue.
        Assert.True(LevelScene.WaitFor(() => rule.isFail, 300));
        Assert.Equal(115, rule.currentComplaintValue);
        Assert.True(LevelScene.WaitFor(() => rule.uiCtrl.fail.activeSelf, 60));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void PauseCameraMusicSkip_AndTheWinPanelButtons()
    {
        CarParkGameRule rule = StartLevel();
        LevelScene.Step(10);
        Assert.Equal("InGame", MasterAudio.OnlyPlaylistController.PlaylistName);
        float time = rule.time;
        rule.ShowPause();
        LevelScene.Step(50);
        Assert.Equal(0, Time.timeScale);
        Assert.True(rule.uiCtrl.pause.activeSelf);
        Assert.Equal(time, rule.time);
        rule.HidePause();
        LevelScene.Step(60);
        Assert.Equal(1, Time.timeScale);
        Assert.False(rule.uiCtrl.pause.activeSelf);
        Assert.True(rule.time < time - 1);

        rule.CameraNextChange();
        Assert.Equal("Camera3", rule.followCamera.cameraName);
        Assert.True(rule.followCamera.isFirstPerson);
        rule.CameraNextChange();
        Assert.Equal("Camera1", rule.followCamera.cameraName);
        rule.ChangeMusic();
        Assert.Equal("InGameNight", MasterAudio.OnlyPlaylistController.PlaylistName);
        Assert.Equal("InGameNight", rule.uiCtrl.currenMusicStateText.text);

        // Skip while the passenger still walks (about 4 s): the boarding ends at once.
        Assert.True(LevelScene.DriveInto(Bay(rule, 0)));
        Assert.True(LevelScene.WaitFor(() => rule.uiCtrl.skipButton.gameObject.activeSelf, 60));
        Assert.True(rule.peopleList[0].walkToTarget);
        rule.OnSkipButtonClick();
        Assert.False(rule.uiCtrl.skipButton.gameObject.activeSelf);
        Assert.True(LevelScene.WaitFor(() => rule.userCar.canControl, 40));
        Assert.True(rule.peopleList[0].HasGetOn());

        // Skip at each bay to the win: the next stop keeps its whole time, and the win pays the whole fee.
        int total = 0;
        Assert.True(LevelScene.PlayLevel(true, s => total += s.StartsWith("drop") ? (int)(rule.time * 0.5f + rule.currentFee) : 0));
        Assert.Equal(0, rule.currentComplaintValue);
        Assert.Equal("x" + total, rule.uiCtrl.goodCountText.text);
        // Next level from the win panel, then the level icon's call: level 2 must run, not stay frozen.
        rule.OnNextLevel();
        Assert.True(LevelScene.WaitFor(() => Application.loadedLevelName == "Garage", 10));
        Assert.Equal(2, User().nowlevel);
        CarParkGameRule.LoadCurrentLevel();
        Assert.True(LevelScene.WaitFor(() => CarParkGameRule.instanse != rule && Ready(CarParkGameRule.instanse), 200));
        CarParkGameRule next = CarParkGameRule.instanse;
        Assert.Equal(3, next.levelCreator.motorGetOnAreaList.Count);

        // Restart from the pause panel reloads the level running; menu goes to the cover.
        next.ShowPause();
        next.OnReset();
        Assert.True(LevelScene.WaitFor(() => CarParkGameRule.instanse != next && Ready(CarParkGameRule.instanse), 200));
        Assert.Equal("ingameDay", Application.loadedLevelName);
        CarParkGameRule.instanse.OnMenu();
        Assert.True(LevelScene.WaitFor(() => Application.loadedLevelName == "Cover", 10));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void RidersGetOffOneByOne_AndSkipAtALaterStopEndsItsOwnRiders()
    {
        CarParkGameRule rule = StartLevel();
        BusRoadInfo info = rule.busRoadInfo;
        DancePeople[] riders = new DancePeople[4];
        for (int i = 0; i < 4; i++)
        {
            riders[i] = ((GameObject)Object.Instantiate(Resources.Load("People/Passenger"))).GetComponent<DancePeople>();
            riders[i].transform.position = rule.userCar.transform.position;
        }
        info.getOffList.AddRange(new[] { riders[0], riders[1] });
        Assert.True(LevelScene.DriveInto(Bay(rule, 0)));
        Assert.True(LevelScene.WaitFor(() => info.getOffList.Count == 0));
        Assert.Equal(new[] { riders[0], riders[1] }, info.hasGetOffList);
        Assert.True(LevelScene.WaitFor(() => rule.userCar.canControl));
        Assert.True(LevelScene.DriveInto(Bay(rule, 0, true)));
        Assert.True(LevelScene.WaitFor(() => rule.userCar.canControl));

        // At the next stop skip ends its riders' walk, each counted once, and the get-off ends.
        info.getOffList.AddRange(new[] { riders[2], riders[3] });
        Assert.True(LevelScene.DriveInto(Bay(rule, 1)));
        Assert.True(LevelScene.WaitFor(() => rule.uiCtrl.skipButton.gameObject.activeSelf, 60));
        Assert.True(riders[2].walkToTarget);
        rule.OnSkipButtonClick();
        Assert.True(LevelScene.WaitFor(() => rule.userCar.canControl, 100));
        Assert.False(riders[2].walkToTarget || riders[3].walkToTarget);
        Assert.Empty(info.getOffList);
        Assert.Equal(riders, info.hasGetOffList);
        // The stop ends once: its drop-off bay is next.
        LevelScene.Step(100);
        Assert.False(rule.iswin);
        Assert.True(Bay(rule, 1, true).gameObject.activeSelf);
        Assert.Empty(Host.Exceptions);
    }

    static void Place(CarParkGameRule rule, float x, float angle)
    {
        rule.userCar.transform.position = new Vector3(x, 0.01f, LevelScene.BayGap);
        rule.userCar.transform.rotation = Quaternion.Euler(0, angle, 0);
        rule.userCar.Rigidbody.velocity = Vector3.zero;
    }

    [Fact]
    public void ParkConditions_SidesSpeedAngleAndReverseParking()
    {
        CarParkGameRule rule = StartLevel();
        ParkArea bay = Bay(rule, 0);
        // Touching a side, or turned past maxAngleOffset, never counts.
        Place(rule, 1.5f, 0);
        LevelScene.Step(150);
        Assert.Equal(0, bay.time);
        bay.maxAngleOffset = 5;
        Place(rule, 0, 10);
        LevelScene.Step(150);
        Assert.Equal(0, bay.time);
        Assert.Equal(10, bay.currentAngle, 1);

        // Still and square it counts, with the progress bar; any speed restarts the count.
        bay.maxAngleOffset = 20;
        LevelScene.Step(50);
        Assert.Equal(1, bay.time, 1);
        Assert.True(Object.FindObjectOfType<ParkInfo>().bar.fillAmount > 0.4f);
        rule.userCar.Rigidbody.velocity = rule.userCar.transform.forward;
        LevelScene.Step();
        Assert.Equal(0, bay.time);

        // Reversed in: only where the bay supports it, and then the passengers use the reverse door path.
        bay.supportInverseParking = false;
        Place(rule, 0, 180);
        LevelScene.Step(150);
        Assert.Equal(0, bay.time);
        bay.supportInverseParking = true;
        Assert.True(LevelScene.WaitFor(() => bay.succeed, 150));
        Assert.True(rule.busRoadInfo.isReverPark);
        Assert.Contains(rule.busRoadInfo.inverseList[0], rule.peopleList[0].walkPoints);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void ComplaintLevel_FollowsTheLevelThresholds_OnTheDriversFace()
    {
        CarParkGameRule rule = StartLevel();
        float[] values = { 0, 39.9f, 40, 69.9f, 70, 99 };
        int[] levels = { 0, 0, 1, 1, 2, 2 };
        for (int i = 0; i < values.Length; i++)
        {
            rule.currentComplaintValue = values[i];
            LevelScene.Step();
            Assert.Equal(levels[i], rule.GetCurrentComplaintLevel());
            GameObject[] faces = rule.uiCtrl.complaintDriverFaceArray;
            Assert.Equal(new[] { levels[i] }, Enumerable.Range(0, 3).Where(f => faces[f].activeSelf));
            Assert.DoesNotContain(rule.uiCtrl.complaintPassagerFaceArray, f => f.activeSelf);
        }
        Assert.False(rule.isFail);
    }

    /// <summary>
    /// The rule past its last mission: as when the last passengers are off.
    /// </summary>
    static void FinishLastMission(CarParkGameRule rule, int totalFee)
    {
        rule.currentMissionIndex = rule.levelCreator.motorGetOnAreaList.Count - 1;
        rule.levelCreator.motorGetOffAreaList[rule.currentMissionIndex].gameObject.SetActive(true);
        rule.totalFee = totalFee;
        rule.CheckBusParkMissionComplete();
        Assert.True(rule.iswin);
        Assert.False(rule.userCar.canControl);
        Assert.True(LevelScene.WaitFor(() => rule.uiCtrl.win.activeSelf, 200));
    }

    [Fact]
    public void LastMissionWin_StarsNeedAFeeAboveEachMark_CoinsOnlyForNewStars()
    {
        CarParkGameRule rule = StartLevel();
        Level(1).nowStars = 1;
        // 50 is above the first mark but equals the second: one star, no more than the best, no coins.
        FinishLastMission(rule, 50);
        Assert.Equal("x0", rule.uiCtrl.starCountText.text);
        Assert.Equal("0", rule.uiCtrl.starBonusText.text);
        Assert.Equal(150, User().money);
        Assert.Equal(1, Level(1).nowStars);
        Assert.Equal(50, Level(1).MaxFeeRecord);
        Assert.True(Level(2).isunlcok);

        // Again with 250: three stars, coins for the two new ones, and car2 (300) is now affordable.
        rule.OnReset();
        Assert.True(LevelScene.WaitFor(() => CarParkGameRule.instanse != rule && Ready(CarParkGameRule.instanse), 200));
        rule = CarParkGameRule.instanse;
        UITween offer = LevelScene.Add<UITween>("ToBuyNewCar");
        offer.tweenName = "ToBuyNewCar";
        LevelScene.Step();
        FinishLastMission(rule, 250);
        Assert.Equal("x2", rule.uiCtrl.starCountText.text);
        Assert.Equal(150 + 20 + 250, User().money);
        Assert.Equal(3, Level(1).nowStars);
        Assert.Equal(0, offer.transform.localScale.x);
        LevelScene.Step(150);
        Assert.Equal(1, offer.transform.localScale.x);
        Assert.Empty(Host.Exceptions);
    }
}
