using UnityEngine;

/// <summary>
/// A component with no state, whose presence on an object can be found by its type.
/// </summary>
public class ZombieJumpTarget : MonoBehaviour 
{
	void Start () 
	{
	
	}
	
	void Update () 
	{
	
	}
}
