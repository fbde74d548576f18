/*
 * Spawns zombies by cloning a randomly chosen prefab and placing it, and picks random zombie
 * types. Awake stores the instance statically, and Sington falls back to a scene search if it is
 * called before any Awake has run.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZombieLoader : MonoBehaviour
{
    public List<ZombieControl> zombiePrefabs = new List<ZombieControl>();
    public List<ZombieTypes> zombieTypes = new List<ZombieTypes>();
    static ZombieLoader instance = null;

    public static ZombieLoader Sington()
    {
        if (instance == null)
        {
            instance = FindObjectOfType<ZombieLoader>();
        }

        return instance;
    }

    public void Awake()
    {
        instance = this;
    }

    public ZombieControl GetRandomZombiePrefab()
    {
        // Both pickers need a non-empty list; the range-times-100 modulo gives each entry the same
        // chance.
        return zombiePrefabs[(Random.Range(0, zombiePrefabs.Count * 100) % zombiePrefabs.Count)];
    }

    public ZombieTypes GetRandomZombieType()
    {
        return zombieTypes[(Random.Range(0, zombieTypes.Count * 100) % zombieTypes.Count)];

    }

    public ZombieControl CreateRandomZombie()
    {
        return Instantiate(GetRandomZombiePrefab());
    }

    public ZombieControl CreateRandomZombie(Vector3 targetPosition, Vector3 targetRotation)
    {
        ZombieControl createZombie = CreateRandomZombie();
		// Placement happens straight after Instantiate, before the new zombie's Start runs;
		// targetRotation holds Euler angles in degrees.
		createZombie.transform.position = targetPosition;
		createZombie.transform.rotation = Quaternion.Euler(targetRotation);
        return createZombie;
    }
}
