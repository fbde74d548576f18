/*
 * Alternates two tips every four seconds, starting four seconds after Start, with each step
 * scheduling the other.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using DG.Tweening;

public class TipCtrl : MonoBehaviour
{

    void Start()
    {
        Invoke("ShowTip1", 4);
    }
    void ShowTip1()
    {
        UITween.HideTween("Tip2");
        UITween.ShowTween("Tip1");
        Invoke("ShowTip2", 4);
    }
    void ShowTip2()
    {
        UITween.HideTween("Tip1");
        UITween.ShowTween("Tip2");
        Invoke("ShowTip1", 4);
    }
}
