/*
 * Runs one bus-driving level. Start builds the level from its prefab and data, spawns the bus and
 * riders, and opens the first stop's get-on area. Each stop has two steps: ParkComplete, raised by
 * notification, takes away control and sets busPeopleGoInFlag or busPeopleGooffFlag; the matching
 * "over" notifications clear them, and CheckBusParkMissionComplete, once both are clear, gives
 * control back and opens this stop's get-off area or the next stop's get-on area. Update drains
 * the stop timer, turns running out of time into complaint and fails the level at the complaint
 * cap, and after the last stop ShowWinUI pays out fees and stars. Fee, timer and camera changes
 * are scheduled with DOTween delays and tweens.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using ExtensityMethodLibrary;
using GameDataEditor;

public class CarParkGameRule : MonoBehaviour {
    public string[] gameMusicPlayList;
    public int currentPlayListIndex;
    /// <summary>
    /// Seconds left for the current stop: reloaded per stop from missionTimeList and counted down
    /// in Update, or counted up instead in an editor level.
    /// </summary>
    public float time = 100;
    public float hp = 3;
    public int level
    {
        get { return Main.Sington().GetUserData().nowlevel; }
    }

    /// <summary>
    /// Stops not yet finished, the current one included; see MissionLeftCount.
    /// </summary>
    public int missionCount
    {
        get { return MissionLeftCount(); }
    }
    public SmoothFollow followCamera;
    public GameObject player;
    public RCCCarControllerV2 userCar;
    public BusRoadInfo busRoadInfo;
    public string[] cameraList;
    public CarParkUICtrl uiCtrl;
    public int nowCameraIndex;
    public bool loadExcelData;
    public bool isFail;
    public bool iswin;
    public bool EditorLevel = false;
    public TrafficCtrlCenter trafficCtrlCenter;
    public LevelCreator levelCreator;
    public PeoplePrefabLoader levelPeoplePrefabLoader;
    public GameDataEditor.GDELevelDataData currentLevelData;
    public SpecialArea[] specialAreaList;
    public ParkingLotArrow parkingLotArrow;
    public ArrowPositionList arrowPositionList;
    public List<DancePeople> peopleList = new List<DancePeople>();
    public float specialAreaMaxDistance = 30;
    public float specialAreaViewDuration = 1f;
    public bool enableOutSideParkingLotOpenDoor = true;
    public float speedScale = 1.5f;
    public float emptyBusDoorDuration = 2.5f;
    public VehicleDetailControl[] vehicleDetailControls;
    public float engineRmpSlotMaxDelataSpeed = 0.2f;
    public float vehicleSteeringWheelMoveSpeed = 30f;
    public float backwardSpeedMaxPercent = 0.5f;
    public float backwardEngineRpmPercent = 0.5f;
    public bool useGetOff = false;
    /// <summary>
    /// Fare for the current stop: set to the stop's base fee on boarding, raised by the time-left
    /// reward on drop-off, then drained to zero as it moves into totalFee.
    /// </summary>
    public float currentFee = 0;
    public float tempCurrentFee = 0;

    public float currentTipFee = 0;
    /// <summary>
    /// Running total for the level, with the fraction dropped each time a stop's fare is added;
    /// ShowWinUI compares it with the star thresholds.
    /// </summary>
    public int totalFee = 0;
    /// <summary>
    /// Seconds of pause after a drop-off during which the timer doesn't run; each fare tween lasts
    /// a third of it.
    /// </summary>
    public float missionInterval = 5;
    public float missionIntervalLeft = 0;

    /// <summary>
    /// Rises from collisions and from running out of time; reaching maxComplaintValue fails the
    /// level.
    /// </summary>
    public float currentComplaintValue = 0;
    public int currentMissionIndex = 0;


    public List<GameDataEditor.GDEBarrierItemTypeData> barrierItemTypes = new List<GameDataEditor.GDEBarrierItemTypeData>();
    public BarrierNpcCenter npcCenter;
    /// <summary>
    /// Set in Awake, so it points at the most recently awakened instance.
    /// </summary>
    public static CarParkGameRule instanse;
    public string timeLeftRewardTween;
    public BusParkMission currentParkingMission;
    public float carUpOffset = 1;
    public float carEnableDelay = 1;
    void Awake() {

        instanse = this;
        // The interstitial ad call is wrapped so any exception is only logged and the level still
        // loads.
        try {
            Debug.Log("插入广告");
            ZallalinSDK.Instance().ShowInterstisialAdmob(string.Empty);
        } catch {
            Debug.Log("插入广告 Error");
        }
        CityScene.CheckCityScene();
    }

    // Use this for initialization
    void Start() {

        NotificationCenter.DefaultCenter.AddObserver(this, "ParkComplete");
        NotificationCenter.DefaultCenter.AddObserver(this, "BusPeopleGoInOver");
        NotificationCenter.DefaultCenter.AddObserver(this, "CheckBusParkMissionComplete");
        NotificationCenter.DefaultCenter.AddObserver(this, "BusPeopleGoOffOver");
        NotificationCenter.DefaultCenter.AddObserver(this, "MissionComplete");
        NotificationCenter.DefaultCenter.AddObserver(this, "HitSomeThing");
        NotificationCenter.DefaultCenter.AddObserver(this, "RideCar");
        NotificationCenter.DefaultCenter.AddObserver(this, "UnRideCar");
        NotificationCenter.DefaultCenter.AddObserver(this, "FreshGoodCount");
        barrierItemTypes = Main.Sington().GetAllItems<GameDataEditor.GDEBarrierItemTypeData>("BarrierItemType");
        if (!EditorLevel)
        {
            // Loads the prefab Level/Level plus nowlevel from Resources; an editor level skips
            // this and needs levelCreator already set.
            levelCreator = ((GameObject)Instantiate(Resources.Load("Level/Level" + Main.Sington().GetUserData().nowlevel))).GetComponent<LevelCreator>();
            currentLevelData = Main.Sington().GetNowLevelData(level);
            time = currentLevelData.missionTimeList[currentMissionIndex];
        }
        else
        {
            time = 1;
        }
        levelCreator.InstantiateLevel();
        levelCreator.HideAllArea();
        // Reset to -1 so the increment in ShowNextMissionGetOn lands on stop 0, opening its get-on
        // area and loading its time.
        currentMissionIndex = -1;
        ShowNextMissionGetOn();
        uiCtrl.InitLevelInfo(currentLevelData);

        // Riders are created for every get-on area from a copy of the map's people loader;
        // peopleList feeds the on-board count shown by FreshGoodCount.
        this.levelPeoplePrefabLoader = Object.Instantiate(levelCreator.currentLevelMap.peoplePrefabLoader.gameObject).GetComponent<PeoplePrefabLoader>();
        for (int i = 0; i < levelCreator.motorGetOnAreaList.Count; i++)
        {
            this.peopleList.AddRange(levelCreator.motorGetOnAreaList[i].CreatePeople(this.levelPeoplePrefabLoader,1));
        }
        // The bus prefab is named by the user's nowcar and placed carUpOffset units above the
        // start point, then kept inactive for carEnableDelay seconds of scaled time.
        GameObject busObject = (GameObject)Instantiate(Resources.Load("Bus/" + Main.Sington().GetUserData().nowcar), this.levelCreator.startPoint.transform.position +Vector3.up *carUpOffset  , this.levelCreator.startPoint.transform.rotation);
        this.userCar = busObject.GetComponent<RCCCarControllerV2>();

        this.busRoadInfo = busObject.GetComponentInChildren<BusRoadInfo>();
        ToggleCar(false);
        DOVirtual.DelayedCall(carEnableDelay, () => { ToggleCar(true); }, false);
        this.levelCreator.startPoint.SetActive(false);
        this.arrowPositionList = this.userCar.gameObject.GetComponentInChildren<ArrowPositionList>();
        this.trafficCtrlCenter.playerTarget = busObject.transform;
        npcCenter.playerTarget = busObject.transform;

        // Every stop area and the bus spawn point are collected as positions for
        // npcCenter.CullAreaList to cull NPC barrier areas against.
        List<Vector3> noBarrierList = new List<Vector3>();
        for (int i = 0; i < levelCreator.motorGetOnAreaList.Count; i++)
        {
            noBarrierList.Add(levelCreator.motorGetOnAreaList[i].transform.position);
        }
        for (int j = 0; j < levelCreator.motorGetOffAreaList.Count; j++)
        {
            noBarrierList.Add(levelCreator.motorGetOffAreaList[j].transform.position);
        }
        noBarrierList.Add(busObject.transform.position);


        npcCenter.InitNpcAreaListBarrierTypes();
        npcCenter.CullAreaList(noBarrierList);


        ChangeCameraByName(cameraList[nowCameraIndex], true);
        // Level 2 shows its first tip two seconds in.
        if (Main.Sington().GetUserData().nowlevel == 2)
        {
            DOVirtual.DelayedCall(2, () => { ShowTip2(); }, false);
        }
        // If the bus spawns within 3 units of the first get-on area, driving starts disabled.
        if (Vector3.Distance(userCar.transform.position, levelCreator.motorGetOnAreaList[currentMissionIndex].transform.position) < 3)
        {
            userCar.canControl = false;
        }
        FreshGoodCount(null);
        // Music starts after one second of real time, because the last argument makes the delay
        // ignore timeScale.
        DOVirtual.DelayedCall(1,()=>
        {
            InitMusic();
        },true);
    }

    public void ToggleCar(bool active)
    {
        if (this.userCar != null)
        {
            this.userCar.gameObject.SetActive(active);
        }
    }
    public void ShowCurrentMissionGetOff()
    {
        this.levelCreator.motorGetOffAreaList[this.currentMissionIndex].gameObject.SetActive(true);
    }

    public bool ShowNextMissionGetOn()
    {
        bool hasNextMission = false;
        this.currentMissionIndex++;
        if (this.currentMissionIndex < this.levelCreator.motorGetOnAreaList.Count)
        {
            this.levelCreator.motorGetOnAreaList[this.currentMissionIndex].gameObject.SetActive(true);
            // The last stop's time left stops draining into the fare before the new time is set.
            DOTween.Kill("TimeLeft");
            // Stops beyond the list reuse its last entry: with 5 stops and 3 times, stops 3 and 4
            // both get entry 2.
            this.time = this.currentLevelData.missionTimeList[Mathf.Clamp(this.currentMissionIndex, 0, this.currentLevelData.missionTimeList.Count - 1)];
            hasNextMission = true;
        }
        return hasNextMission;
    }

    void ShowTip1()
    {
        Instantiate(Resources.Load("Tip1"));
    }
    void ShowTip1Two()
    {
        Instantiate(Resources.Load("Tip1-2"));
    }

    public void ShowTip2()
    {
        Instantiate(Resources.Load("Tip2"));
    }
    public void ShowTip2Two()
    {
        Instantiate(Resources.Load("Tip2-2"));
    }
    public void ShowTipCollider()
    {
        Instantiate(Resources.Load("TipCollider"));
    }
    void Update()
    {

        for (int j = 0; j < this.vehicleDetailControls.Length; j++)
        {
            this.vehicleDetailControls[j].ToggleFirstCameraView(this.followCamera.isFirstPerson);
        }
        // Caps reversing: with maxspeed 90 and backwardSpeedMaxPercent 0.5, reversing faster than
        // 45 resets the velocity's magnitude to 90 / 3 * 0.5 = 15 while keeping its direction.
        if (userCar.GetMotorInput < -0.05 && userCar.speed > userCar.maxspeed * backwardSpeedMaxPercent)
        {
            userCar.Rigidbody.velocity = userCar.Rigidbody.velocity.normalized * (userCar.maxspeed / 3 * backwardSpeedMaxPercent);
        }

        // The pause after a drop-off counts down first; until it ends the stop timer is frozen.
        if (this.missionIntervalLeft > 0)
        {
            this.missionIntervalLeft -= Time.deltaTime;
        }
        if (!EditorLevel)
        {
            // The timer only runs while the bus is drivable and the level is undecided, so
            // boarding and drop-off cost no time.
            if (this.userCar.canControl && !this.isFail && !this.iswin && this.missionIntervalLeft <= 0)
            {
                if (this.time > 0)
                {
                    this.time -= Time.deltaTime;
                    if (this.time < 0)
                    {
                        this.time = 0;
                    }
                }
                else
                {
                    // Once out of time, every rider on board plays its hurry-up clip and then has
                    // it cleared, while complaint grows by timeOutComplaintSpeed each second.
                    for (int i = 0; i < busRoadInfo.currentGetInList.Count; i++)
                    {
                        busRoadInfo.currentGetInList[i].PlaySound(busRoadInfo.currentGetInList[i].hurryUpSound);
                        busRoadInfo.currentGetInList[i].hurryUpSound = string.Empty;
                    }
                    this.currentComplaintValue += currentLevelData.timeOutComplaintSpeed * Time.deltaTime;
                }
            }
        }
        else
        {
            this.time += Time.deltaTime;
        }

        // isFail makes this fire once; the fail screen opens after one real-time second and
        // freezes the game by zeroing timeScale.
        if (this.currentComplaintValue >= this.currentLevelData.maxComplaintValue && !this.isFail)
        {
            this.isFail = true;
            this.uiCtrl.ShowInfo("Time Out!");
            DG.Tweening.DOVirtual.DelayedCall(1f, new TweenCallback(this.ShowFail), true);
            MasterAudio.PlaySound("TimeOut");
        }
    }
    void ShowFail()
    {
        Time.timeScale = 0;
        this.uiCtrl.OpenFail();
    }
    /// <summary>
    /// Raised when the bus stops in an active area. The branch depends on whether this stop's
    /// get-off area is already shown: if so this is the drop-off, otherwise it is boarding.
    /// </summary>
    void ParkComplete(NotificationCenter.Notification note)
    {
        MasterAudio.PlaySound("vehicleBrake");
        // Control is taken here and only given back in CheckBusParkMissionComplete.
        this.userCar.canControl = false;
        NotificationCenter.DefaultCenter.PostNotification(this, "FreshAirCollider");
        if (this.hasShowCurrentGetOff())
        {
            this.busPeopleGooffFlag = true;
            this.missionIntervalLeft = this.missionInterval;
            // showWawaTime accumulates the delay before each later step; level 1 shifts everything
            // by 0.2 s to fit its tip.
            float showWawaTime = 0;
			float timeReward = 0;
            if (level == 1)
            {
                DOVirtual.DelayedCall(0.05f, delegate
                {
                    ShowTip1Two();
                },false);
                showWawaTime = 0.2f;
            }
            DOVirtual.DelayedCall(1.5f + showWawaTime, () =>
            {
                this.ChangeCameraByName("Camera2", false);
            },true);
            DOVirtual.DelayedCall(showWawaTime, () => { this.uiCtrl.ShowHappyFace(); },false);
            DOVirtual.DelayedCall(showWawaTime, () => { UITween.SetTweenShow("AddFeeToTotal"); },false);
            this.tempCurrentFee = currentFee;
            // Example with missionInterval 6, time 20 and TimeLeftRewardRatio 2: the delayed
            // tweens haven't run yet, so timeReward is 40; the timer drains to 0 while currentFee
            // and tempCurrentFee each rise by 40 over 2 s.
            if (this.time > 0)
            {
                DOTween.To(() => { return this.time; }, delegate (float x)
                {
                    this.time = x;
                }, 0, this.missionIntervalLeft / 3f).SetDelay(showWawaTime).SetUpdate(false).SetId("TimeLeft");
                timeReward = this.time * currentLevelData.TimeLeftRewardRatio;
                DOTween.To(() => { return this.currentFee; }, delegate (float x)
                {
                    this.currentFee = x;
                }, currentFee + timeReward, this.missionIntervalLeft / 3f).SetDelay(showWawaTime).SetUpdate(false);
                DOTween.To(() => { return this.tempCurrentFee; }, delegate (float x)
                {
                    this.tempCurrentFee = x;
                }, tempCurrentFee + timeReward, this.missionIntervalLeft / 3f).SetDelay(showWawaTime).SetUpdate(false);
                showWawaTime += this.missionIntervalLeft / 3f;
            }
            showWawaTime += 0.5f;
            // currentFee hasn't moved yet, so with a fare of 10 timeReward becomes 50, the full
            // amount for this stop; outside level 1 it starts flowing into totalFee at 2 + 0.5 =
            // 2.5 s.
            timeReward += this.currentFee;
            DOVirtual.DelayedCall(showWawaTime, () => { UITween.ShowTween("AddFeeToTotal"); },false);
            DOVirtual.DelayedCall(showWawaTime, () => { MasterAudio.PlaySound("GetCash"); },false);
            // The int cast drops the fraction, so a stop worth 50.7 adds 50.
            DOTween.To(() => { return this.totalFee; }, delegate (int x)
            {
                this.totalFee = x;
            }, totalFee + (int)timeReward, this.missionIntervalLeft / 3f).SetDelay(showWawaTime).SetUpdate(false).SetId("TotalFee");
            DOTween.To(() => { return this.currentFee; }, delegate (float x)
            {
                this.currentFee = x;
            }, 0, this.missionIntervalLeft / 3f).SetDelay(showWawaTime).SetUpdate(false);

        }
        else
        {
            // Boarding: the fare starts at this stop's base fee.
            this.currentFee = currentLevelData.missionBaseFeeList[currentMissionIndex];
         
            this.busPeopleGoInFlag = true;
            // Riders getting off here hold the bus too, until the bus posts their get-off over.
            this.busPeopleGooffFlag = busRoadInfo.getOffList.Count > 0;
            this.ChangeCameraByName("Camera2",false);
        }
        // The skip button appears one second into either step and is hidden again when the step
        // finishes or the button is used.
        DOVirtual.DelayedCall(1, () => { uiCtrl.ToggleSkipButton(true); },false);
    }

    void BusPeopleGoInOver(NotificationCenter.Notification note)
    {
        this.busPeopleGoInFlag = false;
        this.CheckBusParkMissionComplete();
    }

    void BusPeopleGoOffOver(NotificationCenter.Notification note)
    {
        this.busPeopleGooffFlag = false;
        this.CheckBusParkMissionComplete();
    }
    public bool busPeopleGoInFlag = false;
    public bool busPeopleGooffFlag = false;

    public bool showLevelOneFirstStationComplete = false;
    public bool showLevelTwoFirstOffComplete = false;
    public bool showLevelFirstColliderComplete = false;
    /// <summary>
    /// Finishes a stop step once neither boarding nor getting off is pending; each "over"
    /// notification calls it, and it returns early while either flag is still set.
    /// </summary>
    public void CheckBusParkMissionComplete()
    {
        if (busPeopleGoInFlag || busPeopleGooffFlag)
        {
            return;
        }
        UITween.HideTween("OpenBusDoor");
        UITween.HideTween("OpenBackDoor");
        SoundsStmosphere.Instance.CloseBusDoor();
        if (!showLevelOneFirstStationComplete && level == 1)
        {
            DOVirtual.DelayedCall(1, () => { ShowTip1(); }, false);
            showLevelOneFirstStationComplete = true;
        }
        uiCtrl.ToggleSkipButton(false);

        userCar.canControl = true;
        NotificationCenter.DefaultCenter.PostNotification(this, "FreshAirCollider");
        DOVirtual.DelayedCall(0.5f, () => { this.ChangeCameraByName(this.cameraList[this.nowCameraIndex], false); }, true);
        // After a drop-off the next stop's get-on area opens, or the level is won when none
        // remain; after boarding, this stop's get-off area opens.
        if (hasShowCurrentGetOff())
        {
            if (!ShowNextMissionGetOn())
            {
                MissionComplete(null);
            }
            else if (level == 2 && !showLevelTwoFirstOffComplete)
            {
                DOVirtual.DelayedCall(1, () => { ShowTip2Two(); }, false);
                showLevelTwoFirstOffComplete = true;
            }
        }
        else
        {
            ShowCurrentMissionGetOff();
        }
        FreshGoodCount(null);
    }

    /// <summary>
    /// Also true when the area's GameObject compares equal to null, as Unity reports for a
    /// destroyed object, so a removed area counts as shown.
    /// </summary>
    public bool hasShowCurrentGetOff()
    {
        if (levelCreator.motorGetOffAreaList[currentMissionIndex].gameObject == null || levelCreator.motorGetOffAreaList[currentMissionIndex].gameObject.activeSelf)
        {
            return true;
        }
        return false;
    }
    void MissionComplete(NotificationCenter.Notification note)
    {
        this.iswin = true;
        MissionCompleteWithDelay();
    }
    /// <summary>
    /// Driving stops and the win screen follows after two real-time seconds.
    /// </summary>
    void MissionCompleteWithDelay()
    {
        this.userCar.canControl = false;
        MasterAudio.StopAllPlaylists();
        MasterAudio.PlaySound("LevelComplete");
        DG.Tweening.DOVirtual.DelayedCall(2f, new TweenCallback(this.ShowWinUI), true);
    }
    void RideCar(NotificationCenter.Notification note)
    {
        this.player.SetActive(false);
        this.followCamera.ChangeCameraByName("Camera2");
        // The ridden car comes from the notification's RideCar entry, cast to RideTriger.
        this.followCamera.target = ((RideTriger)note.data["RideCar"]).car.transform;
    }
    void UnRideCar(NotificationCenter.Notification note)
    {
        this.player.SetActive(true);
        this.player.transform.position = ((RideTriger)note.data["RideCar"]).transform.position;
        this.followCamera.ChangeCameraByName("Camera1");
        this.followCamera.target = this.player.transform;
    }
    void ShowWinUI()
    {
        // Jumps the TotalFee tween to its end so stars and payout use the final total.
        DOTween.Complete("TotalFee");
        Time.timeScale = 0;
        this.uiCtrl.OpenWin();
        UITween.SetTweenHide("winOver");
        UITween.SetTweenHide("Star1");
        UITween.SetTweenHide("Star2");
        UITween.SetTweenHide("Star3");
        int nowGet = 0;
        float delay = 1;
        // A star needs a total strictly above its threshold; every star earned pushes winOver back
        // by 0.3 s.
        if (this.totalFee > Main.Sington().GetNowLevelData(level).g1stFee)
        {
            delay += 0.3f;
            UITween.ShowTween("Star1");
            nowGet++;
        }
        if (this.totalFee > Main.Sington().GetNowLevelData(level).g2stFee)
        {
            UITween.ShowTween("Star2");
            delay += 0.3f;
            nowGet++;
        }
        if (this.totalFee > Main.Sington().GetNowLevelData(level).g3stFee)
        {
            UITween.ShowTween("Star3");
            delay += 0.3f;
            nowGet++;
        }
        int money = 0;
        int starAdd = 0;
        // Only stars beyond the stored best are paid: stored 1, earned 3 and a level money of 50
        // give starAdd 2 and money 100, and the stored count becomes 3.
        if (nowGet > Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel).nowStars)
        {
            starAdd = nowGet - Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel).nowStars;
            money = (nowGet - Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel).nowStars) * Main.Sington().GetNowLevelData(level).money;
            Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel).nowStars = nowGet;
        }
        // The next level, if any, is unlocked whatever the star count.
        GameDataEditor.GDELevelDataData nextLevelData = Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel + 1);
        if (nextLevelData != null)
        {
            nextLevelData.isunlcok = true;
        }
        uiCtrl.SetWinInfo("x" + starAdd, "x" + Main.Sington().GetNowLevelData(level).money, money, "x" + totalFee.ToString(), "x1", totalFee);
        // The player keeps the level's whole fare total plus any star money.
        Main.Sington().GetUserData().money += money + totalFee;
        DG.Tweening.DOVirtual.DelayedCall(delay, () => { UITween.ShowTween("winOver"); }, true);
        if (totalFee > currentLevelData.MaxFeeRecord)
        {
            currentLevelData.MaxFeeRecord = totalFee;
        }
        // Shows the new-car prompt once if any locked car now costs no more than the player's
        // money.
        List<string> carNames = Main.Sington().GetKeysBySchema("Car");

        for (int i = 0; i < carNames.Count; i++)
        {
            GameDataEditor.GDECarData carData;
            DictionaryExtensions.TryGetCustom(GDEDataManager.DataDictionary, carNames[i], out carData);
            if (!carData.isunlcok)
            {
                if (Main.Sington().GetUserData().money >= carData.money)
                {
                    DG.Tweening.DOVirtual.DelayedCall(delay, () => { UITween.ShowTween("ToBuyNewCar"); }, true);
                    break;
                }

            }
        }

    }

    void HitSomeThing(NotificationCenter.Notification note)
    {
    }
    /// <summary>
    /// Cycles through cameraList, wrapping to 0 past the end; ignored while the bus isn't drivable.
    /// </summary>
    public void CameraNextChange()
    {
        if (!this.userCar.canControl)
        {
            return;
        }
        this.nowCameraIndex++;
        if (this.nowCameraIndex == this.cameraList.Length)
        {
            this.nowCameraIndex = 0;
        }
        this.ChangeCameraByName(this.cameraList[this.nowCameraIndex]);
    }
    public void ShowPause()
    {
        if (!this.userCar.canControl)
        {
            return;
        }
        Time.timeScale = 0;
        this.uiCtrl.OpenPause();
    }
    public void HidePause()
    {
        Time.timeScale = 1;
        this.uiCtrl.ClosePause();
    }
    void PlayMusic()
    {
        MasterAudio.StartPlaylist("InGame");
        MasterAudio.TriggerRandomPlaylistClip();

    }
   public void InitMusic()
    {
      // The saved playlist index is read back each time, so ChangeMusic only has to store the next
      // one.
      this.currentPlayListIndex = PlayerPrefs.GetInt("currntPlayListIndex", 0);
        PlayMusicByPlaylistName(gameMusicPlayList[currentPlayListIndex]);
        uiCtrl.currenMusicStateText.text = gameMusicPlayList[currentPlayListIndex];
    }
    static void PlayMusicByPlaylistName(string MusicName)
    {
        MasterAudio.ChangePlaylistByName(MusicName, true);
    }
    public void ChangeMusic()
    {
        // Advances with wraparound: with 3 playlists, index 2 becomes 0.
        PlayerPrefs.SetInt("currntPlayListIndex", (currentPlayListIndex + 1) % gameMusicPlayList.Length);
        InitMusic();
    }
    /// <summary>
    /// Each scene exit sets timeScale back to 1, since the pause, fail and win screens leave it at
    /// 0.
    /// </summary>
    public void OnMenu()
    {
        Time.timeScale = 1;
        Loading.LoadScene("Cover", "Loading");
    }
    public void OnLevelSelect()
    {
        Time.timeScale = 1;
        Loading.LoadScene("Garage", "Loading");
    }
    public void OnReset()
    {
        Time.timeScale = 1;
        Loading.LoadScene(Application.loadedLevelName, "Loading");
    }
    public void OnNextLevel()
    {
        Time.timeScale = 1;
        // With no data for the next level the player goes back to Cover and nowlevel stays
        // unchanged.
        if (Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel + 1) == null)
        {
            Loading.LoadScene("Cover", "Loading");
        }
        else
        {
            Main.Sington().GetUserData().nowlevel++;
            Loading.LoadScene("Garage", "Loading");
        }
    }
    [ContextMenu("MissionLeftCount")]
    public int MissionLeftCount()
    {
        // Counts the current stop as left: 4 stops at index 1 give 3; the clamp keeps the result
        // between 0 and the stop count.
        return Mathf.Clamp(levelCreator.motorGetOnAreaList.Count - currentMissionIndex, 0, levelCreator.motorGetOnAreaList.Count);
    }

    /// <summary>
    /// Camera2 follows the bus's CameraTarget2 child, other cameras CameraTarget;
    /// ignoreTimedeltaTime snaps the camera at once, and the dashboard is hidden in first-person
    /// views.
    /// </summary>
    public void ChangeCameraByName(string targetCameraName, bool ignoreTimedeltaTime = false)
    {
        if (targetCameraName == "Camera2")
        {
            followCamera.target = userCar.transform.FindChild("CameraTarget2");
        }
        else
        {
            followCamera.target = userCar.transform.FindChild("CameraTarget");
        }
        followCamera.ChangeCameraByName(targetCameraName);
        if (ignoreTimedeltaTime)
        {
            followCamera.UpdateCamera(true);
        }
        if (followCamera.isFirstPerson)
        {
            UITween.HideTween("UIDashboard");
        }
        else
        {
            UITween.ShowTween("UIDashboard");
        }
    }
    /// <summary>
    /// Counts riders whose HasGetOn reports true, out of all riders spawned for the level.
    /// </summary>
    public int GetCurrentInCarDancePeople()
    {
        int getPeopleNumber = 0;
        for (int k = 0; k < peopleList.Count; k++)
        {
            if (peopleList[k].HasGetOn())
            {
                getPeopleNumber++;
            }
        }
        return getPeopleNumber;
    }
    public int GetTotalPeople()
    {
        return peopleList.Count;
    }

    public void FreshGoodCount(NotificationCenter.Notification note)
    {
        uiCtrl.SetGoodInfo(GetCurrentInCarDancePeople(),GetTotalPeople());

    }
    /// <summary>
    /// After a half-second fade the pending boarding is skipped, preferring currentParkingMission
    /// over the bus's final park mission.
    /// </summary>
    public void OnSkipButtonClick()
    {
        if (currentParkingMission != null)
        {
            FadeEffect.DoFade(0.5f, null, string.Empty,0);

            DG.Tweening.DOVirtual.DelayedCall(0.5f, () =>
            {
                currentParkingMission.SkipGetIn();
            }, true);
        }
        else if (busRoadInfo.currentFianlParkMission != null)
        {
            FadeEffect.DoFade(0.5f, null, string.Empty,0);
            DG.Tweening.DOVirtual.DelayedCall(0.5f, () =>
            {
                busRoadInfo.currentFianlParkMission.SkipGetIn();
            }, true);
        }
        uiCtrl.ToggleSkipButton(false);

    }
    /// <summary>
    /// Picks the day or night gameplay scene from the user's isDayTime setting.
    /// </summary>
    public static void LoadCurrentLevel()
    {
        if (Main.Sington().GetUserData().isDayTime)
        {
            Loading.LoadScene("ingameDay", "Loading");
        }
        else
        {
            Loading.LoadScene("ingameNight", "Loading");
        }
    }
    public List<GameObject> collisionDestroyList = new List<GameObject>();

    /// <summary>
    /// Prunes destroyed entries first, then returns true only the first time an object is added, so
    /// repeated hits schedule one Destroy per object.
    /// </summary>
    public bool AddGameObjectToDestroylist(GameObject targetObject)
    {
        bool added = false;
        ExtensityMethod.ClearNullItem<GameObject>(ref collisionDestroyList);
        if (!collisionDestroyList.Contains(targetObject))
        {
            collisionDestroyList.Add(targetObject);
            added = true;
        }
        return added;
    }
    /// <summary>
    /// A hit counts only if the collider's layer name matches a barrier type's Key and the impact
    /// speed reaches its minRelativeVelocity; it then adds complaint, may stop the bus dead or
    /// schedule the object's destruction, and angers any riders on board.
    /// </summary>
    public void OnCollisionEnterbarrier(Collision collision, Vector3 relativeVelocity)
    {
        string layerName = LayerMask.LayerToName(collision.collider.gameObject.layer);
        GameDataEditor.GDEBarrierItemTypeData barrierData = CollisionBarrierType(layerName);
        if (barrierData != null && barrierData.minRelativeVelocity <= relativeVelocity.magnitude)
        {
            // Levels 1 and 2 show the collision tip once, on the first counted hit.
            if (level == 1 || level == 2)
            {
                if (!showLevelFirstColliderComplete)
                {
                    showLevelFirstColliderComplete = true;
                    DOVirtual.DelayedCall(1, () => { ShowTipCollider(); }, false);
                }
            }
            currentComplaintValue += barrierData.complaintValue;
            if (barrierData.StaticFlag)
            {
                userCar.Rigidbody.velocity = Vector3.zero;
            }
            if (barrierData.destoryFlag)
            {
                if (AddGameObjectToDestroylist(collision.gameObject))
                {
                    Destroy(collision.gameObject, barrierData.destoryDelay);
                }
            }
            if (busRoadInfo.currentGetInList.Count > 0)
            {
                uiCtrl.ShowAngryFace();
            }
        }
    }

    public GameDataEditor.GDEBarrierItemTypeData CollisionBarrierType(string layerName)
    {
        for (int i = 0; i < barrierItemTypes.Count; i++)
        {
            if (layerName == barrierItemTypes[i].Key)
            {
                return barrierItemTypes[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the last index whose threshold the complaint has reached: thresholds 0, 10, 30 and
    /// complaint 15 give 1; below every threshold it is 0.
    /// </summary>
    public int GetCurrentComplaintLevel()
    {
        int result = 0;
        for (int i = 0; i < currentLevelData.complaintLevelValues.Count; i++)
        {
            if (currentComplaintValue >= currentLevelData.complaintLevelValues[i])
            {
                result = i;
            }
        }
        return result;
    }
}
