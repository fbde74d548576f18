/*
 * Pairs one speed value with the clip names it applies to; matching is exact and case-sensitive.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZombieMoveSpeedConfigure : MonoBehaviour 
{
	public float speedValue;
	public List<string> clipNameList = new List<string>();

	public bool ClipInRange(string targetName)
	{
		return clipNameList.Contains(targetName);
	}
}
