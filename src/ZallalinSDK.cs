/*
 * Keeps a single persistent ZallalinSDK object that starts Google Analytics tracking, relays
 * purchases through Unibiller and holds three ad on/off switches. Each switch defaults to on, is
 * read from PlayerPrefs in Awake and is rewritten by the Open/Close methods.
 * FreashZallalinComponents then lets every ZallalinComponent re-read the switches. BillItem
 * remembers the requesting component so OnBuy can report success back to it, and a hidden tap
 * gesture reveals a debug overlay drawn in OnGUI.
 */
using UnityEngine;

public class ZallalinSDK : MonoBehaviour
{

    /// <summary>
    /// Set by the first Awake; later copies destroy themselves, so static access goes through
    /// Instance().
    /// </summary>
    public static ZallalinSDK instance = null;

    public bool isAdmobBannerOpen = true;
    public bool isAdmobInterstitialOpen = true;
    public bool isHouseadOpen = true;

    string InterstitialAdID = "YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID";



    ZallalinComponent messTarget;
    string messInfo;

    void Awake()
    {
        if (instance != null)
        {
            // A second copy, e.g. from reloading a scene that contains one, is removed before it
            // can repeat the setup calls.
            DestroyImmediate(this.gameObject);
            return;
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            InitAd();
            InitGoogleAnalytics();
            InitBill();
        }
    }



    static bool _instanceFound;
    bool isloadInterstitialSucceed;




    int showDebugTime;
    bool showDebug;
    void Update()
    {
        // Unity's mouse position starts at the bottom-left, so this watches the bottom-left
        // 100×100-pixel corner. More than 30 consecutive taps there (the 31st tap) turn the
        // overlay on, and any tap elsewhere resets the count; nothing here turns it off again.
        if (Input.GetMouseButtonDown(0))
        {
            if (Input.mousePosition.x < 100)
            {
                if (Input.mousePosition.y < 100)
                {
                    showDebugTime++;
                    if (showDebugTime > 30)
                    {
                        showDebug = true;
                    }
                }
                else
                {
                    showDebugTime = 0;
                }
            }
            else
            {
                showDebugTime = 0;
            }

        }
    }




    void OnFocusChanged(bool focus)
    {
    }


    #region 统计


    //GA
    void InitGoogleAnalytics()
    {
        GoogleAnalytics.StartTracking();
    }

    #endregion



    #region 计费



    void InitBill()
    {
    }

    public void BillItem(ZallalinComponent target, string id)
    {
        // Only one purchase target is kept, so a second BillItem before OnBuy replaces the first.
        messTarget = target;

        Unibiller.initiatePurchase(id, string.Empty);
    }
    #endregion


    public void OnBuy()
    {
        // BuySucceeded is called only if the stored target is still found among active
        // ZallalinComponents, so a destroyed requester receives nothing.
        foreach (ZallalinComponent tc in FindObjectsOfType<ZallalinComponent>())
        {
            if (tc == messTarget)
            {
                messTarget.BuySucceeded();
            }
        }
    }



    #region 广告
    void InitAd()
    {
        // Only a saved 0 disables a switch; missing keys keep the default of true.
        if (PlayerPrefs.GetInt("IsZallalinSDKBannerOpen", 1) == 0)
        {
            isAdmobBannerOpen = false;
        }
        if (PlayerPrefs.GetInt("IsZallalinSDKInterstitialOpen", 1) == 0)
        {
            isAdmobInterstitialOpen = false;
        }
        if (PlayerPrefs.GetInt("IsZallalinSDKHouseAdOpen", 1) == 0)
        {
            isHouseadOpen = false;
        }
    }
    #region Admob
    void OnReceiveAdInterstitial()
    {
    }

    void OnFailedToReceiveAdInterstitial(string err)
    {
    }

    void OnDismissScreenInterstitial()
    {
    }

    string info = string.Empty;
    void OnGUI()
    {
        if (showDebug)
        {
            GUI.TextArea(new Rect(10, 10, 200, 200), info + "-isload" + isloadInterstitialSucceed);
        }
    }
    /// <summary>
    /// Each Close/Open pair persists the choice so that the next launch's InitAd restores it;
    /// components already in the scene only react after FreashZallalinComponents.
    /// </summary>
    public void CloseAdMobeBannerAllTheTime()
    {
        PlayerPrefs.SetInt("IsZallalinSDKBannerOpen", 0);
        isAdmobBannerOpen = false;
    }
    public void OpenAdMobeBannerAllTheTime()
    {
        PlayerPrefs.SetInt("IsZallalinSDKBannerOpen", 1);
        isAdmobBannerOpen = true;
    }

    public void CloseAdMobeInterstitialAllTheTime()
    {
        PlayerPrefs.SetInt("IsZallalinSDKInterstitialOpen", 0);
        isAdmobInterstitialOpen = false;
    }
    public void OpenAdMobeInterstitialAllTheTime()
    {
        PlayerPrefs.SetInt("IsZallalinSDKInterstitialOpen", 1);
        isAdmobInterstitialOpen = true;
    }



    public void CloseHouseAdAllTheTime()
    {
        PlayerPrefs.SetInt("IsZallalinSDKHouseAdOpen", 0);
        isHouseadOpen = false;
    }

    public void OpenHouseAdAllTheTime()
    {
        PlayerPrefs.SetInt("IsZallalinSDKHouseAdOpen", 1);
        isHouseadOpen = true;
    }


    public void FreashZallalinComponents()
    {
        foreach (ZallalinComponent tc in FindObjectsOfType<ZallalinComponent>())
        {
            tc.FreashData();
        }
    }


    public void ShowInterstisialAdmob(string id)
    {
        // When interstitials are on, this asks AdsHandler to load an ad; any exception from it is
        // discarded so the caller carries on.
        if (isAdmobInterstitialOpen)
        {
            try
            {
                if (AdsHandler.Instance != null)
                {
                    AdsHandler.Instance.LoadAd();
                }
            }
            catch
            {
            }
        }
    }
    #endregion

    #endregion

    // 静态单例 触发器的访问点。若未挂载 则创建一个实例
    public static ZallalinSDK Instance()
    {
        // AddComponent runs Awake immediately, which sets instance, makes the object persistent
        // and runs the Init calls; setting the component's name renames its GameObject.
        if (instance == null)
        {
            //创建一个游戏对象
            GameObject go = new GameObject();
            //挂载脚本
            go.AddComponent<ZallalinSDK>();
            //返回脚本实例
            instance = go.GetComponent<ZallalinSDK>();
            //将脚本实例的名字重命名为
            instance.name = "ZallalinSDK";
            //返回
            return instance;
        }
        else
        {
            return instance;
        }

    }
}
