using UnityEngine;

// When start set as dont destory
public class DontDestroy : MonoBehaviour {

    public bool dontDestoy = false;
	// Use this for initialization
	void Start () {

        if (dontDestoy)
        {
            // DontDestroyOnLoad works only on root GameObjects, so this belongs on a root.
            DontDestroyOnLoad(gameObject);
        }
	}
}
