/*
 * Detects a completed park. While a car is in the center trigger, touches none of the four side
 * triggers, is nearly still and lies within maxAngleOffset, a timer runs and a progress bar is
 * shown. After completeTime seconds it marks success, sends ParkOK and posts the completion
 * notification. Breaking a condition resets the timer, and leaving the center removes the bar.
 */
using UnityEngine;
using DG.Tweening;

public class ParkArea : MonoBehaviour {

    public ParkTriger[] Sides;//the other ParkTriger

    public ParkTriger center;

    public float angle;
    public float time;
    public float progress;

    public bool succeed;

    public float currentAngle;
    public Transform directionParticle;

    private float targetSpeed;

    public ParkInfo bar;

    public float completeTime = 2;

    public string ParkCompleteSendMessge = "ParkComplete";

    public bool supportInverseParking = true;

    public float maxAngleOffset = 90;

    // Use this for initialization
    void Start () {
        if (directionParticle == null)
        {
            directionParticle = transform.FindChild("Direction");
        }
    }
	
	// Update is called once per frame
    void Update()
    {
        if (succeed)
        {
            // After success, the area is hidden each frame by scaling it to zero, and the
            // direction marker is switched off.
            transform.localScale = Vector3.zero;
            if (directionParticle != null && directionParticle.gameObject.activeSelf)
                directionParticle.gameObject.SetActive(false);
            return;
        }
        if (center.hitCount > 0 && !succeed)
        {
            // Speed is taken from the Rigidbody on the target's parent with the vertical part
            // removed, so only ground-plane movement counts.
            Vector3 velocity = center.target.parent.GetComponent<Rigidbody>().velocity;
            velocity.y = 0;
            targetSpeed = velocity.magnitude;

            currentAngle = Vector3.Angle(center.target.root.forward, transform.forward);
            // With inverse parking on, angles above 90 fold back, so 150 becomes 30 and entering
            // either way round along the spot counts.
            if (currentAngle > 90&&supportInverseParking)
            {
                currentAngle = 180 - currentAngle;
            }
            // Sides needs at least four entries, and the sum of their hit counts must be zero.
            if (Sides[0].hitCount == 0 && Sides[1].hitCount == 0 && Sides[2].hitCount == 0 && Sides[3].hitCount == 0 && center.hitCount > 0 && targetSpeed < 0.1f && currentAngle <= maxAngleOffset)
            {
                if (!bar)
                {


                    bar = (Instantiate(Resources.Load("ParkInfo")) as GameObject).GetComponent<ParkInfo>();
                }
                time += Time.deltaTime;
                if (time >= completeTime)
                {
                    time = completeTime;
                    succeed = true;
                    if (bar)
                        Destroy(bar.gameObject);
                    
                    gameObject.SendMessage("ParkOK", center.target.gameObject,SendMessageOptions.DontRequireReceiver);
                    NotificationCenter.DefaultCenter.PostNotification(this, ParkCompleteSendMessge);
                }
                bar.SetBar(progress);
            }
            else
            {
                time = 0;
            }
            // Progress is the share of completeTime reached, so 1 s of 2 gives 0.5; it drops to 0
            // whenever the timer resets.
            progress = time / completeTime;
        }
        else
        {
            if (bar)
            {
                Destroy(bar.gameObject);
            }
        }
    }
}
