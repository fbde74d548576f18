/*
 * Holds the shared zombie settings and drives every ZombieArea. Shortly after Start it finds all
 * areas, links each one back to itself and starts it out of range. It then checks each area
 * against the player every frame while a player is set. Its helpers turn ranges and configuration
 * lists into random times, walk speeds, growl volumes and sound setup for zombies.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections.Generic;

public class ZombieCenter : MonoBehaviour
{
    private static ZombieCenter instance = null;

    public Transform playerTransform;
    public ZombieLoader zombieLoader;
    public Vector2 zombieGrowlLoopDelayRange;
    public Vector2 zombieGrowlVolumeDistance;
    public List<ZombieMoveSpeedConfigure> zombieWalkSpeed = new List<ZombieMoveSpeedConfigure>();
    public Vector2 meshAnimationSpeedRange = new Vector2(0.9f, 1f);
    public float attackRange = 5f;
    public float escapeDistance = 8f;
    public float zombieAreaDistanceRange = 20f;
    public List<ZombieControl> zombieList = new List<ZombieControl>();
    public List<ZombieArea> zombieAreaList = new List<ZombieArea>();
    public Vector2 nextActionTimeRange = new Vector2(2f, 5f);
    public List<AudioClip> zombieGrowlAudioClips = new List<AudioClip>();
    public List<AudioClip> zombieHurtAudioClips = new List<AudioClip>();
    public float deathSeparatebodyDelay = 2f;
    public float deathDestroyDelay = 5f;

    /// <summary>
    /// Awake sets the instance; a call made before that falls back to searching the scene.
    /// </summary>
    public static ZombieCenter Sington()
    {
        if (instance == null)
        {
            instance = FindObjectOfType<ZombieCenter>();
        }
        return instance;
    }

    public void Awake()
    {
        instance = this;
    }


    void Start()
    {
        zombieLoader = ZombieLoader.Sington();
        
        // Area setup waits 0.1 seconds, ignoring time scale, before the areas are found and
        // linked.
        DOVirtual.DelayedCall(0.1f, () =>
        {
            InitZombieArea();
        }, true);
    }

    void InitZombieArea()
    {
        zombieAreaList.AddRange(FindObjectsOfType<ZombieArea>());
        for (int i = 0; i < zombieAreaList.Count; i++)
        {
            zombieAreaList[i].zombieCenter = this;
            zombieAreaList[i].SetRangeState(false);
        }
    }

    void Update()
    {
        
        if (playerTransform == null)
        {
            return;
        }
        for (int i = 0; i < zombieAreaList.Count; i++)
        {
            zombieAreaList[i].CheckIfInRange(false);
        }
    }

    public float GetWalkSpeed(string clipName, float defaultSpeed)
    {
        for (int i = 0; i < zombieWalkSpeed.Count; i++)
        {
            // The loop does not stop at a match, so the last matching entry wins; with no match,
            // defaultSpeed is returned unchanged.
            if (zombieWalkSpeed[i].ClipInRange(clipName))
            {
                defaultSpeed = zombieWalkSpeed[i].speedValue;
            }
        }
        return defaultSpeed;
    }

    public float GetNextActionRandomTime()
    {
        return Random.Range(nextActionTimeRange.x, nextActionTimeRange.y);
    }

    public float GetNextGrowlRandomTime()
    {
        return Random.Range(zombieGrowlLoopDelayRange.x, zombieGrowlLoopDelayRange.y);
    }

    public float GetGrowlVolumeValue(float currentDistance)
    {
        if (currentDistance <= zombieGrowlVolumeDistance.x)
        {
            return 1;
        }
        if (currentDistance >= zombieGrowlVolumeDistance.y)
        {
            return 0;
        }
        // Volume fades linearly between the two distances; with 5 and 15, a distance of 10 gives
        // 0.5. The checks above let only x < d < y reach this line, so it never divides by zero.
        return (zombieGrowlVolumeDistance.y - currentDistance) / (zombieGrowlVolumeDistance.y - zombieGrowlVolumeDistance.x);
    }

    public void SoundsInitialize(ZombieControl targetZombie)
    {
        if (PersistentAudioSettings.MixerVolume == 0)
        {
            targetZombie.growlAudioSource.mute = true;
            targetZombie.hurtAudioSource.mute = true;
        }
        else
        {
            targetZombie.growlAudioSource.mute = false;
            targetZombie.hurtAudioSource.mute = false;
        }
        // Both clip lists must hold at least one clip, since an empty list makes the modulo divide
        // by zero.
        targetZombie.growlAudioSource.clip = zombieGrowlAudioClips[Random.Range(0, zombieGrowlAudioClips.Count * 100) % zombieGrowlAudioClips.Count];
        targetZombie.hurtAudioSource.clip = zombieHurtAudioClips[Random.Range(0, zombieHurtAudioClips.Count * 100) % zombieHurtAudioClips.Count];
        targetZombie.growlLeftTime = GetNextGrowlRandomTime();
    }
}
