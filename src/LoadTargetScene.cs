/*
 * Loads the scene named targetLevelName as soon as this object starts, unless the name is empty.
 */
using ExtensityMethodLibrary;
using UnityEngine;
using UnityEngine.UI;

public class LoadTargetScene : MonoBehaviour {
	public string targetLevelName = string.Empty;
	// Use this for initialization
	void Start () {
		if (!string.IsNullOrEmpty (targetLevelName)) {
			Application.LoadLevel (targetLevelName);
		}
	}
}
