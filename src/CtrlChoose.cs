/*
 * Lets the player pick a control scheme, saved under the "CtrlType" preference, and shows the
 * matching control set. Choosing updates the selection markers and posts FreshCtrlType, which this
 * object also observes, so the control set is reloaded from the saved value. On a first run there
 * is no saved value, read as -1, so the first-time panel is shown and scheme 0 is saved.
 * Show/HideControlButtons notifications show or hide the controls by scaling this object.
 */
using UnityEngine;

public class CtrlChoose : MonoBehaviour {
    public GameObject[] yess;
    public GameObject firstSetControlType;
    public GameObject hasSetControlType;
    public int nowChoose;
    public GameObject[] controlTypes;
	// Use this for initialization
	void Start () {
        // Observers are registered before the first Choose1 or Freash, so the FreshCtrlType
        // notification they post reaches this object at startup.
        NotificationCenter.DefaultCenter.AddObserver(this, "FreshCtrlType");
        NotificationCenter.DefaultCenter.AddObserver(this, "ShowControlButtons");
        NotificationCenter.DefaultCenter.AddObserver(this, "HideControlButtons");

        nowChoose = CtrlChoose.GetButtonType(-1);
        if (nowChoose == -1)
        {
            ToggleChooseControlType(true);
            Choose1();
        }
        else
        {
            ToggleChooseControlType(false);
            Freash();
        }
    }

    /// <summary>
    /// 切换选择操控类型的状态
    /// </summary>
    void ToggleChooseControlType(bool isFirstStartGame)
    {
        Debug.Log("Toggle Choose Control : "+isFirstStartGame);
        if (firstSetControlType != null)
        {
            firstSetControlType.gameObject.SetActive(isFirstStartGame);
        }

        if (hasSetControlType != null)
        {
            hasSetControlType.gameObject.SetActive(!isFirstStartGame);
        }
    }    

    /// <summary>
    /// 获取操作类型，0为按键操作，1为重力操作
    /// </summary>
    /// <param name="defaultValue">默认值</param>
    public static int GetButtonType(int defaultValue)
    {
        return PlayerPrefs.GetInt("CtrlType", defaultValue);
    }

    void Freash()
    {
        if (yess.Length > 0)
        {
            for(int index = 0;index <yess.Length;index++)
            {
                yess[index].SetActive(false);
            }
                 // nowChoose must be a valid index into yess; only that marker stays active.
                 yess[nowChoose].SetActive(true);
        }

        NotificationCenter.DefaultCenter.PostNotification(this,"FreshCtrlType");
    }
    public void Choose1()
    {
        nowChoose = 0;
        PlayerPrefs.SetInt("CtrlType", nowChoose);
        Freash();
    }
    public void Choose2()
    {
        nowChoose = 1;
        PlayerPrefs.SetInt("CtrlType", nowChoose);
        Freash();
    }
    public void Choose3()
    {
        nowChoose = 2;
        PlayerPrefs.SetInt("CtrlType", nowChoose);
        Freash();
    }

    public void FreshCtrlType(NotificationCenter.Notification note)
    {
        // Defaults to 0 if nothing was saved, unlike Start, which uses -1 to detect a first run.
        nowChoose = CtrlChoose.GetButtonType(0);
        if (controlTypes.Length > 0)
        {
            for (int index = 0; index < controlTypes.Length; index++)
            {
                controlTypes[index].SetActive(false);
            }
            controlTypes[nowChoose].SetActive(true);
        }
    }


    public void ShowControlButtons(NotificationCenter.Notification note)
    {
        ToggleControlButtons(true);
    }
    public void HideControlButtons(NotificationCenter.Notification note)
    {
        ToggleControlButtons(false);
    }
    public void ToggleControlButtons(bool targetFlag)
    {
        // Hiding uses scale zero rather than deactivation. Nothing changes when no control sets
        // are assigned.
        if (controlTypes.Length > 0)
        {
            if (targetFlag)
            {
                this.gameObject.transform.localScale = Vector3.one;

            }
            else
            {
                this.gameObject.transform.localScale = Vector3.zero;
            }
        }
    }
}
