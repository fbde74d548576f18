/*
 * Shows a 300×250 house ad banner, fetched at runtime, in this object's UI Image, which stays
 * transparent until the image arrives. Awake decides whether the banner is visible this time:
 * scale zero hides it when house ads are off in ZallalinSDK, when a random roll exceeds
 * showChangce, or when the saved show-count schedule says to skip. OnClick asks the server for the
 * click target and opens it, and FreashData re-applies the ZallalinSDK switch.
 */
using UnityEngine;
using System.Collections;

public class houseadnew : ZallalinComponent
{

    private Texture2D bannerimg;
    private string bannerurl;
    private string bannerid = "YOUR_TRACKING_ID";
    [Header("按概率出现:")]
    public float showChangce = 1;
    [Header("按次数率出现:")]
    public int[] showCount;
    [Header("数据保存的key:")]
    public string saveKey = "Ad";
    // Use this for initialization
    void Awake()
    {
        name = "housead";
        StartCoroutine(loadbanner());
        GetComponent<UnityEngine.UI.Image>().color = new Color(1, 1, 1, 0);
        if (!ZallalinSDK.Instance().isHouseadOpen)
        {
            transform.localScale = Vector3.zero;
        }

        // showChangce works as a probability of showing: with 0.3, roughly 30% of rolls are not
        // greater than it and so pass.
        if (Random.Range(0f, 1f) > showChangce)
        {
            transform.localScale = Vector3.zero;
            return;
        }

        // Each entry is how many loads in a row stay hidden before one shows. With {2, 3}, loads
        // 1–2 are hidden and load 3 shows and moves to index 1; after that, three loads are hidden
        // and one shows, repeating on the last entry because the index stops there.
        if (showCount.Length > 0)
        {
            // The keys combine bannerid and saveKey, so objects with different saveKey values keep
            // separate counters.
            int times = PlayerPrefs.GetInt(bannerid + saveKey + "Timse", 0);
            int index = PlayerPrefs.GetInt(bannerid + saveKey + "Index", 0);
            if (times >= showCount[index])
            {
                PlayerPrefs.SetInt(bannerid + saveKey + "Timse", 0);
                if (showCount.Length > index + 1)
                {
                    PlayerPrefs.SetInt(bannerid + saveKey + "Index", index + 1);
                }
            }
            else
            {
                times += 1;
                PlayerPrefs.SetInt(bannerid + saveKey + "Timse", times);
                transform.localScale = Vector3.zero;
                return;
            }
        }


    }


    public void OnClick()
    {
        StartCoroutine(makeclick());
    }
    IEnumerator loadbanner()
    {
        //请求地址
        print(" loadhttp://mads.adserver.example/md.request.php?s=" + bannerid + "&o=823152daa9ed71f2&rt=android_app&u=Mozilla&o2=null&t=0&connection_type=null&listads=&c.mraid=1&sdk=banner&u_wv=MozillaAndroid");
        WWW w = new WWW("http://mads.adserver.example/md.request.php?s=" + bannerid + "&o=823152daa9ed71f2&rt=android_app&u=Mozilla&o2=null&t=0&connection_type=null&listads=&c.mraid=1&sdk=banner&u_wv=MozillaAndroid");
        yield return w;


        // The response is split on "-vg-": part 1 is the click-through link that makeclick uses,
        // and part 2 is the image link loaded next.
        string[] parts = w.text.Split(new string[] { "-vg-" }, System.StringSplitOptions.None);
        bannerurl = parts[1].ToString();

        w = new WWW(parts[2].ToString());
        bannerimg = new Texture2D(300, 250, TextureFormat.RGB24, false);
        yield return w;

        w.LoadImageIntoTexture(bannerimg);

        GetComponent<UnityEngine.UI.Image>().color = new Color(1, 1, 1, 1);
        // The sprite uses the lower-left 300×250 region of the downloaded texture, with a centred
        // pivot.
        Sprite adsprite = Sprite.Create(w.texture, new Rect(0, 0, 300, 250), new Vector2(0.5f, 0.5f));
        GetComponent<UnityEngine.UI.Image>().sprite = adsprite;

    }

    public override void FreashData()
    {
        if (!ZallalinSDK.Instance().isHouseadOpen)
        {
            transform.localScale = Vector3.zero;
        }
        else
        {
            transform.localScale = Vector3.one;
        }
    }
    IEnumerator makeclick()
    {
        // The server replies with the final link as plain text, which is then opened.
        WWW w = new WWW(bannerurl + "&givelink=1");
        yield return w;
        Application.OpenURL(w.text);
    }
    void OnDestroy()
    {
        print("bye ads");
    }
}
