using UnityEngine;

/// <summary>
/// The bus sounds of a level (doors, passengers getting on) played through Master Audio, and the
/// distances at which a walking passenger's own get-on and get-off sounds start.
/// </summary>
public class SoundsStmosphere : MonoBehaviour
{
    static SoundsStmosphere instance;

    public string openBusDoorSound = "OpenBusDoor";
    public string closeBusDoorSound = "CloseBusDoor";
    public string[] getOnSounds = new string[0];
    public float getOnDistanceOffset = 1f;
    public float getOffDistanceOffset = 0.5f;

    /// <summary>
    /// The scene's instance; one with the default sounds is made when the scene has none.
    /// </summary>
    public static SoundsStmosphere Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<SoundsStmosphere>();
            }
            if (instance == null)
            {
                instance = new GameObject("SoundsStmosphere").AddComponent<SoundsStmosphere>();
            }
            return instance;
        }
    }

    void Awake()
    {
        instance = this;
    }

    public void OpenBusDoor()
    {
        MasterAudio.PlaySound(openBusDoorSound);
    }

    public void CloseBusDoor()
    {
        MasterAudio.PlaySound(closeBusDoorSound);
    }

    /// <summary>
    /// Plays one of getOnSounds at random; nothing when the list is empty.
    /// </summary>
    public void PlayRandomGetOnSounds()
    {
        if (getOnSounds.Length > 0)
        {
            MasterAudio.PlaySound(getOnSounds[Random.Range(0, getOnSounds.Length * 100) % getOnSounds.Length]);
        }
    }
}
