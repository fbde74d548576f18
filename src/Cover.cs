/*
 * Drives the title screen: it shows the cover tween, mirrors saved volumes onto the sound and
 * music toggles, opens and closes the settings panel, and starts play. A saved "FristTime" flag is
 * set once help, settings or play has been used. It decides whether play first shows help or goes
 * straight to the garage through the loading scene.
 */
using UnityEngine;
using UnityEngine.UI;
public class Cover : MonoBehaviour {
    public Toggle music;
    public Toggle sound;
    public string helpTweenName;
    bool isSettingOpen;
    // Use this for initialization
    void Start()
    {
        Main.Sington();
        UITween.ShowTween("Cover");
        // The toggles start on by default; only a saved volume of exactly zero turns one off.
        if (PersistentAudioSettings.MixerVolume == 0)
        {
            sound.isOn = false;
        }

        if(PersistentAudioSettings.MusicVolume == 0)
        {
            music.isOn = false;
        }
    }

    public void OnSound(bool ison)
    {
        if (ison)
        {
            PersistentAudioSettings.MixerVolume = 1;
        }
        else
        { 
          PersistentAudioSettings.MixerVolume = 0;
        }
           
    }
    public void OnMusic(bool ison)
    {
        if (ison)
        {
            PersistentAudioSettings.MusicVolume = 1;
        }
        else
        {
            PersistentAudioSettings.MusicVolume = 0;
        }
    }

    public void OnSetting()
    {
        PlayerPrefs.SetInt("FristTime", 1);
        // isSettingOpen tracks the panel, so the same button both opens and closes it.
        // OnCloseSetting resets the flag, so the next press opens the panel again.
        if (!isSettingOpen)
        {
            isSettingOpen = true;
            UITween.ShowTween("Setting");
        }
        else
        {
            isSettingOpen = false;
            UITween.HideTween("Setting");
        }
    }

    public void OnCloseSetting()
    {
        isSettingOpen = false;
        UITween.HideTween("Setting");
    }

    public void OnHelp()
    {
        PlayerPrefs.SetInt("FristTime", 1);
        ChangeScene.StartChange("Help", 2f);
    }

    public void OnPlayer()
    {
        if (PlayerPrefs.GetInt("FristTime", 0) == 0)
        {
            if (string.IsNullOrEmpty(helpTweenName))
            {
                ChangeScene.StartChange("Help", 2f);
            }
            else
            {
                UITween.ShowTween(helpTweenName);
            }
            PlayerPrefs.SetInt("FristTime", 1);
        }
        else
        {
            Loading.LoadScene("Garage", "Loading");
        }
    }
}
