using UnityEngine;

public class BuYcarShakeButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	/// <summary>
	/// Plays the UI tween registered as "Shake".
	/// </summary>
	public void Shake()
    {
        UITween.ShowTween("Shake");
    }

}
