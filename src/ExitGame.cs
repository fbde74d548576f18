/*
 * Exit confirmation: Yes quits the application, No destroys this dialog object.
 */
using UnityEngine;

public class ExitGame : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	public void Yes()
    {
        Application.Quit();
    }

    public void No()
    {
        Destroy(this.gameObject);
    }
}
