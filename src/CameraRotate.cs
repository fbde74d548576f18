using UnityEngine;

/// <summary>
/// 把入门提供的一个旋转物体，扔进去这个脚本自动转
/// </summary>

public class CameraRotate : MonoBehaviour {
    public float speed = 10;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Scaled by deltaTime, so speed is degrees per second around the Y axis, for example 10
        // means one full turn in 36 seconds.
        transform.Rotate(0, speed * Time.deltaTime, 0);
	}
}
