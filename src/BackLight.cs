/*
 * Fades a brake-light sprite on and off from input on the car it belongs to. Jump fully lights it.
 * With throttle or reverse held, the light on the side matching the horizontal input lights up.
 * Otherwise, or when the car cannot be controlled, it fades to darkAlpha, which is zero by day and
 * the user's night alpha at night.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class BackLight : MonoBehaviour {

    public RCCCarControllerV2 targetCar;
    SpriteRenderer sprender;
    public bool isRight;

    public Color currentColor;
    public float darkAlpha = 0f;
    // Use this for initialization
    void Start () {

        if(targetCar==null)
        {
            // Falls back to the controller on the root object of this hierarchy.
            targetCar= transform.root.GetComponent<RCCCarControllerV2>();
        }

        sprender = GetComponent<SpriteRenderer>();
        currentColor = sprender.color;
        // The sprite starts fully transparent.
        currentColor.a = 0;
        sprender.color = currentColor;
	
        if(!Main.Sington().GetUserData().isDayTime)
        {darkAlpha = Main.Sington().GetUserData().nightTimeBrakeAlpha;}
	}
	
	// Update is called once per frame
	void Update () {

        // A missing controller still lets input drive the light.
        if(targetCar==null||targetCar.canControl)
        {
            if (CrossPlatformInputManager.GetButton("Jump"))
            {
                ToggleLight(true);
            }
            else if (CrossPlatformInputManager.GetAxis("Vertical") != 0)
            {
                if (isRight)
                {
                    if (CrossPlatformInputManager.GetAxis("Horizontal") > 0)
                    {
                        ToggleLight(true);
                    }
                    else
                    {
                        ToggleLight(false);
                    }
                }
                else
                {
                    if (CrossPlatformInputManager.GetAxis("Horizontal") < 0)
                    {
                        ToggleLight(true);
                    }
                    else
                    {
                        ToggleLight(false);
                    }
                }
            }
            else
            {
                ToggleLight(false);
            }
        }
        else
        {
        ToggleLight(false);
        }
	
	}

    void ToggleLight(bool lightFlag)
    {
        currentColor = sprender.color;
        if (lightFlag)
        {
        // Lerp by 5×deltaTime: at 60 fps each frame covers about 8% of the remaining gap, so the
        // fade eases in rather than snapping.
        currentColor.a = Mathf.Lerp(currentColor.a, 1, 5 * Time.deltaTime);
        }
        else
        {
            currentColor.a = Mathf.Lerp(currentColor.a, darkAlpha,  5 * Time.deltaTime);
        }
        sprender.color = currentColor;
    }
}
