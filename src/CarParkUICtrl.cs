/*
 * Mirrors the state of a CarParkGameRule onto Unity UI every frame: Update reads the rule's clock,
 * the user car's velocity, fees and complaint value and writes them into Text fields and ImageSlot
 * gauges. InitLevelInfo fills targetGradeFees and places the grade markers. The per-frame fee
 * check walks that list to play each star-grade tween once. Pause, fail, win, info and skip panels
 * are shown by outside calls, with UITween playing named tweens and MasterAudio playing sounds.
 * FreashCtrl leaves only the control scheme chosen by the "CtrlType" player pref active.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using ExtensityMethodLibrary;

public class CarParkUICtrl : MonoBehaviour
{

    public CarParkGameRule gameRule;
    public Text gameTimeText;
    public Text infoText;
    public Text speedText;
    public GameObject pause;
    
    public GameObject win;
    public GameObject fail;
    public Text goodText;
    public Text starCountText;
    public Text starRatioText;
    public Text starBonusText;

    public Text timeCountText;
    public Text timeRatioText;
    public Text timeBonusText;

    public Text goodCountText;
    public Text goodRatioText;
    public Text goodBonusText;

    public Text totalBonus;

    public Button skipButton;

    public Transform controlButtonsRoot;

    public Text kilometreCount;
    public Text peopleBouns;
    //累计行走了多少米
    public float distanceValue;
    public GameObject blackmask;

    /// <summary>
    /// Multiplies the car velocity before it is turned into the km/h readout and the distance
    /// total.
    /// </summary>
    public float speedScale = 1;

    /// <summary>
    /// When true, OpenFail does nothing; nothing in this class sets it.
    /// </summary>
    public bool isShowFail;
    void Start()
    {
        Destroy(blackmask, 0.5f);
        FreashCtrl();
        distanceValue = 0;
    }
    public void OpenPause()
    {
        pause.SetActive(true);
        UITween.ShowTween("Pause");
        // Cancels a pending ClosePause deactivation, so reopening within a second of closing isn't
        // hidden by the old delayed call.
        DOTween.Kill("ClosePause");
    }
    public void ClosePause()
    {
        FreashCtrl();
        UITween.HideTween("Pause");
        // Deactivation waits a second so the hide tween can play, and is tagged "ClosePause" so
        // OpenPause can cancel it.
        DOVirtual.DelayedCall(1, () =>
        {
            pause.SetActive(false);
        }).SetId("ClosePause");
        
    }
    /// <summary>
    /// 打开失败面板
    /// </summary>
    public void OpenFail()
    {
        if (!isShowFail)
        {
            MasterAudio.PlaySound("Fail");
            fail.SetActive(true);
            UITween.ShowTween("Fail");
        }
        
    }
    /// <summary>
    /// 打开成就面板
    /// </summary>
    public void OpenWin()
    {
        win.SetActive(true);
        UITween.ShowTween("win");
    }
    public GameObject[] ctrls;
    /// <summary>
    /// 刷新控制设备
    /// </summary>
    public void FreashCtrl()
    {
        for (int i = 0; i < ctrls.Length; i++)
        {
            ctrls[i].SetActive(false);
        }
        // The "CtrlType" pref, default 0, indexes ctrls directly, so it has to lie inside the
        // array or this throws.
        ctrls[PlayerPrefs.GetInt("CtrlType",0)].SetActive(true);
        
    }
    /// <summary>
    /// 打开通关界面
    /// </summary>
    public void SetWinInfo(string starCount, string starsRatio, int starsTotalBouns, string goodsCount, string goodsRatio, int goodsTotalBouns)
    {
        starCountText.text = starCount;
        starRatioText.text = starsRatio;
        starBonusText.text = "" + starsTotalBouns;
        goodCountText.text = goodsCount;
        goodRatioText.text = goodsRatio;
        goodBonusText.text = "" + goodsTotalBouns;
        // Total is the sum of both bonuses, e.g. 30 and 20 show 50.
        totalBonus.text = "" + (starsTotalBouns + goodsTotalBouns);
    }

    void Update()
    {
        FreashTime();
        FreshSpeed();
        FreshFeeAndComplaintInfo();
    }
    #region 收费和投诉值和评级相关
    /// <summary>
    /// <para>===========UI评级相关========</para>
    /// </summary>
    public Text countTotalText;
    public Text currentFeeCountText;
    public Text tempCurrentFeeText;
    /// <summary>
    /// Tween names parallel to targetGradeFees; an entry is blanked once its tween has played.
    /// </summary>
    public List<string> uiStarGradeTween = new List<string>();
    public List<float> targetGradeFees = new List<float>();
    public int currentCountFee;
    public bool onlyShowNewStar;//只显示新记录的收费
    public Text[] uiStartGradeFeeTexts;
    /// <summary>
    /// x and y are the two local x positions a grade marker is interpolated between.
    /// </summary>
    public Vector2 uiStartGradeFeeLocalPositionLimit;
    public RectTransform[] uiStartGradeFeeTransforms;
    public float fullValueOffset;
    
    /// <summary>
    /// Best fee so far, loaded from the level data by InitLevelInfo.
    /// </summary>
    public float oldRecordCountFee;
    public ImageSlot countFeeSlot;
    /// <summary>
    /// 乘客投诉相关==排序从高到底
    /// </summary>
    public int complaintLevel;//0正常，1轻微投诉，2中度投诉，3重度投诉
    public ImageSlot complaintSlot;
    public RectTransform positionLimitUpRight;
    public RectTransform positionLimitDownLeft;
    public GameObject[] complaintPassagerFaceArray;
    public GameObject[] complaintDriverFaceArray;
    /// <summary>
    /// 刷新乘客相关界面信息
    /// </summary>
    void FreshFeeAndComplaintInfo()
    {
        complaintLevel = gameRule.GetCurrentComplaintLevel();
        // While anyone is in currentGetInList, the passenger faces show the complaint level and
        // the driver faces are hidden (-1); otherwise the driver faces show it.
        if (gameRule.busRoadInfo.currentGetInList.Count > 0)
        {
            SetFaceLevel(complaintPassagerFaceArray, complaintLevel);
            SetFaceLevel(complaintDriverFaceArray, -1);
        }
        else
        {
            SetFaceLevel(complaintPassagerFaceArray, -1);
            SetFaceLevel(complaintDriverFaceArray, complaintLevel);
        }
        // Reacts only when the rule's total rises, so currentCountFee never goes down here.
        if (gameRule.totalFee>currentCountFee)
        {
            currentCountFee = gameRule.totalFee;
            for (int i = 0; i < targetGradeFees.Count && i < uiStarGradeTween.Count; i++)
            {
                // Strictly greater: with targets 100, 200, 300 and a total of 250, only the first
                // two grades qualify.
                if (currentCountFee > targetGradeFees[i])
                {
                    // With onlyShowNewStar set, grades also wait until the total beats
                    // oldRecordCountFee; a grade held back stays pending and can still fire later.
                    if (!onlyShowNewStar || currentCountFee > oldRecordCountFee)
                    {
                        if (uiStarGradeTween[i] != string.Empty)
                        {
                            UITween.ShowTween(uiStarGradeTween[i]);
                            // Blanking the name makes each grade tween play at most once per
                            // level.
                            uiStarGradeTween[i] = string.Empty;
                        }
                    }
                }
            }
        }
        countFeeSlot.FreshInfo(currentCountFee);
        countTotalText.text = currentCountFee.ToString();
        // The float fees are truncated, not rounded, for display.
        currentFeeCountText.text = ((int)gameRule.currentFee).ToString();
        tempCurrentFeeText.text = ((int)gameRule.tempCurrentFee).ToString();
        complaintSlot.FreshInfo(gameRule.currentComplaintValue);
    }

    public void InitLevelInfo(GameDataEditor.GDELevelDataData currentLevelData)
    {
        oldRecordCountFee = currentLevelData.MaxFeeRecord;
        
        targetGradeFees.Add(currentLevelData.g1stFee);
        uiStartGradeFeeTexts[0].text = currentLevelData.g1stFee.ToString();
        // The marker's place is its fee as a share of g3stFee plus fullValueOffset; Mathf.Lerp
        // clamps it to 0..1. With g1stFee 100, g3stFee 300 and offset 0, the share is 0.333, a
        // third of the way from x to y.
        float limitScale = currentLevelData.g1stFee / (currentLevelData.g3stFee + fullValueOffset);
        uiStartGradeFeeTransforms[0].localPosition = new Vector3(Mathf.Lerp(uiStartGradeFeeLocalPositionLimit.x,uiStartGradeFeeLocalPositionLimit.y,limitScale),
            uiStartGradeFeeTransforms[0].localPosition.y, uiStartGradeFeeTransforms[0].localPosition.z);

        targetGradeFees.Add(currentLevelData.g2stFee);
        uiStartGradeFeeTexts[1].text = currentLevelData.g2stFee.ToString();
        limitScale = currentLevelData.g2stFee / (currentLevelData.g3stFee + fullValueOffset);
        uiStartGradeFeeTransforms[1].localPosition = new Vector3(Mathf.Lerp(uiStartGradeFeeLocalPositionLimit.x, uiStartGradeFeeLocalPositionLimit.y, limitScale),
            uiStartGradeFeeTransforms[1].localPosition.y, uiStartGradeFeeTransforms[1].localPosition.z);

        targetGradeFees.Add(currentLevelData.g3stFee);
        uiStartGradeFeeTexts[2].text = currentLevelData.g3stFee.ToString();
        limitScale = currentLevelData.g3stFee / (currentLevelData.g3stFee + fullValueOffset);
        uiStartGradeFeeTransforms[2].localPosition = new Vector3(Mathf.Lerp(uiStartGradeFeeLocalPositionLimit.x, uiStartGradeFeeLocalPositionLimit.y, limitScale),
            uiStartGradeFeeTransforms[2].localPosition.y, uiStartGradeFeeTransforms[2].localPosition.z);

        countTotalText.text = gameRule.totalFee.ToString();
        currentFeeCountText.text = ((int)gameRule.currentFee).ToString();
        // The gauge maximum uses the same g3stFee plus offset as the markers, so markers and fill
        // line up.
        countFeeSlot.Init(currentLevelData.g3stFee + fullValueOffset, currentLevelData.MaxFeeRecord);
        complaintSlot.Init(currentLevelData.maxComplaintValue, currentLevelData.maxComplaintValue);
    }


    /// <summary>
    /// <para>============UI信息更新==========</para>
    /// </summary>
    void SetFaceLevel(GameObject[] targetArray, int targetLevel)
    {
        // Activates only the element at targetLevel; any out-of-range level, such as -1, hides
        // them all.
        for (int i = 0; i < targetArray.Length; i++)
        {
            if (i == targetLevel)
            {
                targetArray[i].SetActive(true);
            }
            else
            {
                targetArray[i].SetActive(false);
            }
        }
    }
    #endregion

    public void ShowInfo(string info)
    {
        infoText.text = info;
        UITween.ShowTween("ShowInfo");
    }

    void FreashTime()
    {

        // For time 125.7 this gives minute 2 and seconds 5, shown as "02:05".
        int minute = (int)(gameRule.time / 60);
        int seconds = (int)(gameRule.time - (minute * 60));

        gameTimeText.text = minute.ToString("00") + ":" + seconds.ToString("00");
    }

    public void FreshSpeed()
    {
        // Speed keeps the vertical part of the velocity; the factor 3.6 turns m/s into km/h, shown
        // with no decimals.
        Vector3 velocity = gameRule.userCar.Rigidbody.velocity * speedScale;
         speedText.text=  (velocity.magnitude*3.6f).ToString("f0");
        // y is dropped so only horizontal movement adds to the distance.
        velocity.y = 0;
        // Adds speed times frame time each frame; the total is divided by 1000 and shown with one
        // decimal.
        distanceValue +=velocity.magnitude*Time.deltaTime;
        kilometreCount.text = (distanceValue/1000).ToString("f1");
        
    }

    public void SetGoodInfo(int current, int total)
    {
        goodText.text = current + "/" + total;
    }
    /// <summary>
    /// 切换跳过按钮，如果跳过按钮存在的话返回真
    /// </summary>
    public bool ToggleSkipButton(bool show)
    {
        // Returns false and changes nothing when no skip button is assigned; while it is shown,
        // the control buttons are hidden by scaling them to zero.
        bool hasSkipButton = false;
        if (skipButton != null)
        {
            skipButton.gameObject.SetActive(show);
            if(controlButtonsRoot != null)
            {
                controlButtonsRoot.localScale = show ? Vector3.zero : Vector3.one;
            }
            hasSkipButton = true;
        }
        return hasSkipButton;
    }
    public RectTransform passagerAngryRectTransform;//显示怒气表情的位置对象
    public string passagerAngryTweenName;//显示的名称
    public string[] passagerAngrySounds;
    public RectTransform passagerHappyRectTransform;//显示开心的位置对象
    public string passagerHappyTweenName;//显示开心的名称
    public string[] passagerHappySounds;//显示开心的声音列表
    public void ShowAngryFace()
    {
        // While the angry tween is still playing, a new request is ignored, so the tween and its
        // sound don't restart; ShowHappyFace has no such check.
        if (UITween.GetIsTweening(passagerAngryTweenName))
        {
            return;
        }
        UITween.ShowTween(passagerAngryTweenName);
        // Random.Range with int bounds excludes the maximum, so the value is 0 to length*100-1,
        // and modulo length brings it back to a valid index; the array needs at least one sound.
        MasterAudio.PlaySound(passagerAngrySounds[UnityEngine.Random.Range(0, passagerAngrySounds.Length * 100) % passagerAngrySounds.Length]);
    }
    public void ShowHappyFace()
    {
        UITween.ShowTween(passagerHappyTweenName);
        MasterAudio.PlaySound(passagerHappySounds[UnityEngine.Random.Range(0, passagerHappySounds.Length * 100) % passagerHappySounds.Length]);
    }
    public Text currenMusicStateText;
}
