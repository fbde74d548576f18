/*
 * Keeps two toggles and the persistent volume settings in step. Start only turns off toggles whose
 * volume is 0; the handlers write 1 or 0.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

public class SoundSetting : MonoBehaviour
{
    public Toggle music;
    public Toggle sound;

    // Use this for initialization
    void Start()
    {

        // A toggle already off in the scene stays off even when its volume is not 0.
        if (PersistentAudioSettings.MixerVolume == 0)
        {
            sound.isOn = false;
        }

        if (PersistentAudioSettings.MusicVolume == 0)
        {
            music.isOn = false;
        }
    }
    /// <summary>
    /// Turning on always sets full volume 1, not the earlier level.
    /// </summary>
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

}
