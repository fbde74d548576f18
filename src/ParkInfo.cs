/*
 * A UI progress bar whose image fill amount is set directly by SetBar.
 */
using UnityEngine;
using UnityEngine.UI;

public class ParkInfo : MonoBehaviour {
    public Image bar;

    void Start()
    {

    }

    public void SetBar(float t)
    {
        bar.fillAmount = t;
    }
}
