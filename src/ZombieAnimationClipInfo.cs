/*
 * Holds a clip name and an optional next clip to cross-fade into.
 */
using UnityEngine;

public class ZombieAnimationClipInfo : MonoBehaviour
{
    public string currentClipName;
    public bool crossFadeToNextClip;
    public string nextClipName;
}
