/*
 * Runs a consecutive-day login reward window. Start parks the panel off-screen, and one second
 * later ShowWindow reads the saved streak, marks earlier DayItem entries as collected and moves
 * the panel into view. The streak lives in two PlayerPrefs keys: the index of the last rewarded
 * day and the day of the year it was granted, which IsGot also reads. On a new day the current
 * DayItem plays ShowAnimate, and its delayed PlayGetCoins adds its coins to the user's money. A
 * missed day restarts the streak at index 0.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// 每日奖励控制类
/// </summary>
public class DailyBonusCtrl : MonoBehaviour
{

    /// <summary>
    /// FreshDayText fills this in child order in the editor; FreashData indexes it with the streak
    /// day, so it must cover indices 0 to days - 1.
    /// </summary>
    public DayItem[] list;//应该每日赠送的奖励
    public Sprite[] dayItemIcons;//每日金币图标，用于控制图标
    /// <summary>
    /// Sets the streak length: once the saved index reaches days - 1, the next new day wraps it
    /// back to 0.
    /// </summary>
    public int days = 5;//最后一天的天数
    public string dayHead = "DAY ";  //天数的头部字符
    public int[] addCoins;  //每日增款的金币数
    public GameObject closeButton;  //关闭按钮图片
    public Image todayImage;    //当天奖励的图片
    public Sprite[] todayImageSprites;  //每天的图片
    public Text todayText;  //文字

    public void Start()
    {
        //重新设置游戏对象的位置, 每当游戏开始时，重新设置游戏对象的位置设置在屏幕外面
        Invoke("ShowWindow", 1);
        // Keeps the window out of view until ShowWindow runs a second later.
        transform.localPosition = new Vector3(0, -10000, 0);
        if (todayImage != null)
        {
            todayImage.enabled = false;
        }
        if (todayText != null)
        {
            todayText.text = string.Empty;
        }

    }

    /// <summary>
    /// 每次添加完日值控制组件后，必须刷新日值组件
    /// </summary>
    [ContextMenu("FreshDayText")]
    public void FreshDayText()
    {
        // Children are taken in hierarchy order, so item i becomes "DAY i+1" and reads addCoins[i]
        // and dayItemIcons[i]; both arrays must be at least as long as the child count.
        list = gameObject.GetComponentsInChildren<DayItem>();
        for (int i = 0; i < list.Length; i++)
        {
            list[i].day.text = dayHead + (i + 1);
            list[i].coins = addCoins[i];
            list[i].money.text = list[i].moneyHeadStr + list[i].coins;
            if (i == list.Length - 1)
            {
                // Only the last item hides its amount; DayItem applies this flag in its Awake.
                list[i].hideMoney = true;
            }

            list[i].image.sprite = dayItemIcons[i];
            list[i].image.SetNativeSize();

        }
    }

    /// <summary>
    /// 游戏对象的位置到屏幕的中间（0，0，0）
    /// </summary>
    private void ShowWindow()
    {
        FreashData();
        transform.localPosition = new Vector3(0, 0, 0);
    }

    /// <summary>
    /// 销毁游戏对象
    /// </summary>
    public void Close()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// 刷新数据，不能每日每日的增加，只能一天一天的增加，一旦中断，重头来。
    /// </summary>
    private void FreashData()
    {
        // -1 means no day has been rewarded yet; otherwise it is the 0-based index of the last
        // rewarded day, and NowDay holds the day of the year it was granted.
        int haveDay = PlayerPrefs.GetInt("DailyBouns", -1); //"DailyBouns"0或1或2或3或4--->刚开始为-1
        int nowDay = PlayerPrefs.GetInt("NowDay", 0);

        // A differing stored day means today's reward has not been granted yet; on the same day
        // the else branch only redraws the collected items.
        if (DateTime.Now.DayOfYear != nowDay) //如果是一天
        {
            // Resetting a completed streak to -1 lets the increment below start again at 0, e.g.
            // with days 5 and a saved 4, the next day gives 0.
            if (haveDay == days - 1)  //如果是最后一天
            {
                haveDay = -1;
                PlayerPrefs.SetInt("DailyBouns", -1);
            }
            // Comparing against yesterday's day of year also works across New Year, because
            // AddDays(-1) on 1 January yields 365 or 366. Example: saved index 2 on day 100 and
            // opened on day 101 gives index 3, marks items 0–2 and animates item 3 as "DAY 4";
            // opened on day 103 instead, the streak restarts at 0.
            if (DateTime.Now.AddDays(-1).DayOfYear == nowDay) //是否连续
            {
                PlayerPrefs.SetInt("NowDay", DateTime.Now.DayOfYear);
                haveDay++;
                PlayerPrefs.SetInt("DailyBouns", haveDay);
            }
            else
            {
                haveDay = 0;
                PlayerPrefs.SetInt("DailyBouns", haveDay);
                PlayerPrefs.SetInt("NowDay", DateTime.Now.DayOfYear);
            }

            // Items before today's index are shown as collected; today's item gets its animation
            // instead.
            for (int i = 0; i < list.Length; i++)
            {
                if (i < haveDay)
                    list[i].SetToHasGet();
            }

            if (todayImage != null)
            {
                // todayImageSprites is indexed by the same 0-based day, so it needs one entry per
                // day.
                todayImage.sprite = todayImageSprites[haveDay];
                todayImage.enabled = true;
            }
            if (todayText != null)
            {
                todayText.text = dayHead + (haveDay + 1);
            }
            list[haveDay].ShowAnimate();//控制动画
            // The close button stays hidden for one second, the same delay ShowAnimate waits
            // before PlayGetCoins credits the coins.
            closeButton.SetActive(false);

            Invoke("ShowCloseButton", 1f);
        }
        else
        {
            for (int i = 0; i < list.Length; i++)
            {
                // The <= includes today's item, which was already collected earlier today.
                if (i <= haveDay)
                    list[i].SetToHasGet();
            }
        }


    }

    /// <summary>
    /// 显示关闭按钮
    /// </summary>
    private void ShowCloseButton()
    {
        closeButton.SetActive(true);
    }

    /// <summary>
    /// 是否已经领取今天的奖励
    /// </summary>
    /// <returns>true为已领取</returns>
    public static bool IsGot()
    {
        // Only NowDay decides the result: true once FreashData has stored today's day of year.
        int haveDay = PlayerPrefs.GetInt("DailyBouns", -1);
        int nowDay = PlayerPrefs.GetInt("NowDay", 0);
        if (DateTime.Now.DayOfYear != nowDay)
        {
            return false;
        }
        else
        {
            return true;
        }

    }
}

/// <summary>
/// One reward tile: it shows its day label, coin amount and collected state, and credits its coins
/// when animated as today's item.
/// </summary>
public class DayItem : MonoBehaviour
{
    public Text day;
    public Image image;
    public Text money;
    public Image moneyTextbg;
    public Image hasImage;
    public int coins;
    public bool hideMoney;//隐藏金币
    public Animator showAnimator;
    public AudioClip sound;
    AudioSource getCoinsAudio;

    public Image dayItemBg;
    public Sprite notGetBgSprite;
    public Sprite hasGetBgSprite;


    public string moneyHeadStr = "+ ";
    public Color todayColor = Color.white;
    public Color todayMoneyColor = Color.white;
    void Awake()
    {
        // The AudioSource is created at runtime, so the tile only needs its clip assigned in
        // sound.
        getCoinsAudio = gameObject.AddComponent<AudioSource>();
        getCoinsAudio.clip = sound;
        getCoinsAudio.loop = false;
        getCoinsAudio.playOnAwake = false;
        // Replaces any Animator set in the inspector with the one on this object; PlayGetCoins
        // fires its "GetCoins" trigger.
        showAnimator = GetComponent<Animator>();
        money.text = moneyHeadStr + coins;
        if (hideMoney)
        {
            money.text = string.Empty;
        }
    }
    /// <summary>
    /// 执行动画
    /// </summary>
    public void ShowAnimate()
    {
        // The coins are credited one second later in PlayGetCoins, not here.
        day.text = "TODAY";
        Invoke("PlayGetCoins", 1f);
    }

    /// <summary>
    /// 获得金币的动画   金币增加表现 （应该从其他地方增加进去，可屏蔽）
    /// </summary>
    void PlayGetCoins()
    {
        day.color = todayColor;
        money.color = todayMoneyColor;

        // This is the only place coins are added, and it is reached only through FreashData's
        // new-day call to ShowAnimate.
        Main.Sington().GetUserData().money += coins; //每日存储
        money.text = moneyHeadStr + coins;
        image.enabled = false;
        hasImage.enabled = true;
        showAnimator.SetTrigger("GetCoins");
        // The background swaps only when the target Image and both sprites are all set; otherwise
        // the tile keeps its current background.
        if (dayItemBg != null && notGetBgSprite != null && hasGetBgSprite != null)
        {
            dayItemBg.sprite = hasGetBgSprite;
            dayItemBg.SetNativeSize();
        }
        PlaySound();
    }

    /// <summary>
    /// 设置为已经获得
    /// </summary>
    [ContextMenu("SetToHasGet")]
    public void SetToHasGet()
    {
        // Earlier collected days show no amount, whereas today's tile gets its amount back in
        // PlayGetCoins.
        money.text = string.Empty;
        image.enabled = false;
        hasImage.enabled = true;
        if (dayItemBg != null && notGetBgSprite != null && hasGetBgSprite != null)
        {
            dayItemBg.sprite = hasGetBgSprite;
            dayItemBg.SetNativeSize();
        }
    }
    /// <summary>
    /// 设置为没有获取
    /// </summary>
    [ContextMenu("SetToNoGet")]
    public void SetToNoGet()
    {
        if (dayItemBg != null && notGetBgSprite != null && hasGetBgSprite != null)
        {
            dayItemBg.sprite = notGetBgSprite;
            dayItemBg.SetNativeSize();
        }
    }

    public void PlaySound()
    {
        getCoinsAudio.Play();
    }
}
