/*
 * Builds the level-select screen. It collects every LevelData key, asks the list maker for that
 * many buttons, and fills each button's level number, stars and lock state from the matching
 * record. It then sets the day/night UI to the saved flag without animating, and picks the
 * starting page from the player's current level. ToggleDayAndNight flips that shared flag and
 * replays the same UI with a tween.
 */
using UnityEngine;
using System.Collections.Generic;
using GameDataEditor;
using DG.Tweening;

public class LevelSelect : MonoBehaviour {


    public LevelListMaker maker;
    public SelectType1 pageSelect;
    public List<GDELevelDataData> levelDataList = new List<GDELevelDataData>();
    // Use this for initialization
    void Start () {

        List<string> keySet = new List<string>();
        List<string> keys = Main.Sington().GetKeysBySchema("LevelData");
        foreach(string key in keys)
        {
            GDELevelDataData data;
            DictionaryExtensions.TryGetCustom(Main.Sington().GetGameDate(), key, out data);
            keySet.Add(key);
        }
        List<GameObject> buttons = maker.MakeList(keySet.Count);
        for (int i = 0; i < buttons.Count; i++)
        {
            GDELevelDataData leveltdata;

            DictionaryExtensions.TryGetCustom(Main.Sington().GetGameDate(), keySet[i], out leveltdata);
            levelDataList.Add(leveltdata);
            // The level number is the key with its first five characters dropped, so "level12"
            // gives 12; any other key shape makes int.Parse throw.
            buttons[i].GetComponent<LevelIcon>().level = int.Parse(leveltdata.Key.Remove(0, 5));
            buttons[i].GetComponent<LevelIcon>().starCount = leveltdata.nowStars;
            if (!leveltdata.isunlcok)
            {
                buttons[i].GetComponent<LevelIcon>().SetLock();
            }
            else
            {
                buttons[i].GetComponent<LevelIcon>().SetUnLock();
            }
        }
        FreshTime(true);
        // The page is (nowlevel-1)*maxPage/buttons.Count, clamped to 0..maxPage-1. For example,
        // nowlevel 13 with maxPage 3 and 30 buttons gives 36/30=1.2, which becomes page 1.
        pageSelect.nowPage = Mathf.Clamp((int)((Main.Sington().GetUserData().nowlevel -1)*pageSelect.maxPage*1.0F / buttons.Count), 0, pageSelect.maxPage - 1);

    }

    public void Back()
    {
        Loading.LoadScene("Garage", "Loading");
    }

    public void ToggleDayAndNight()
    {
        // A toggle is ignored while the "DayTime" tween is still running, so the saved flag cannot
        // change again mid-animation.
        if (!UITween.GetIsTweening("DayTime"))
        {
            Main.Sington().GetUserData().isDayTime = !Main.Sington().GetUserData().isDayTime;
            FreshTime(false);
        }
    }


    /// <summary>
    /// When withoutTween is true, the end state is applied at once, as on entering the scene; when
    /// false, the change is animated.
    /// </summary>
    void FreshTime(bool withoutTween)
    {
        if (Main.Sington().GetUserData().isDayTime)
        {
            if (withoutTween)
            {
                UITween.SetTweenTarget("DayTime");
            }
            else
            {
                UITween.ShowTween("DayTime");
            }
                
        }
        else
        {
            if (withoutTween)
            {
                UITween.SetTweenHide("DayTime");
            }
            else
            {
                UITween.HideTween("DayTime");
            }
        }
    }


}
