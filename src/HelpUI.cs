/*
 * Help screen that plays the "Help" show tween when enabled; its buttons go to Cover or
 * LevelSelect.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelpUI : MonoBehaviour
{
    private void OnEnable()
    {
        UITween.ShowTween("Help");
    }
    public void OnBack()
    {
        ChangeScene.StartChange("Cover", 2);
    }
    public void OnLevel()
    {
        ChangeScene.StartChange("LevelSelect", 2);
    }
}
