/*
 * A point counts as occupied while currentZombie is set; under Unity's null check, a destroyed
 * zombie leaves the point free.
 */
using UnityEngine;

public class ZombieTargetPoint : MonoBehaviour
{
    public ZombieControl currentZombie;

	public bool isOccupied
	{
		get{
			return currentZombie != null;
		}
	}
}
