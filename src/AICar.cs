/*
 * Drives a non-player car along a chain of Curvy splines, either as a visible object steering
 * toward waypoints or as a hidden ghost that only advances a distance counter. Start places the
 * car on path at nowTF and picks a waypoint stepDistance ahead. Each frame AICtrl steers toward
 * targetPosition and calls GetNextTarget within 3 units, which switches to the next spline once
 * nowTF reaches 1. SetGhost switches between the two modes and turns nowDistance back into a
 * position, so nowTF, nowDistance and path must stay consistent. Collisions and blocking triggers
 * stop driving, and ReBack resumes it once nothing blocks and the car is on ground.
 */
using UnityEngine;
using System;
using System.Linq;


public class AICar : MonoBehaviour {
	
    public float speed=3;
    public float steerSpeed=100;
	public CurvySpline path;
    /// <summary>
    /// Spline parameter from 0 to 1 along path; GetNextTarget treats 1 or more as the end of the
    /// current spline.
    /// </summary>
    public float nowTF;
    /// <summary>
    /// Direction passed by reference to every Curvy move call.
    /// </summary>
    public int dir=1;
    public Vector3 targetPosition;
    public bool isRun=true;
    /// <summary>
    /// Length of the current spline; refreshed whenever path changes.
    /// </summary>
    public float totleDistance;
    /// <summary>
    /// Distance along the current spline of the latest waypoint, or in ghost mode the car's own
    /// progress.
    /// </summary>
    public float nowDistance;
    public bool isGhost;
    public GameObject carModel;
    /// <summary>
    /// Distance between consecutive waypoints, used together with the 3-unit arrival radius in
    /// AICtrl.
    /// </summary>
    public float stepDistance = 3;
    /// <summary>
    /// Real-time stamp of the last ghost step, set when ghost mode starts.
    /// </summary>
    double lastTime;

    [SerializeField]
    private int triggerNumber;
    public bool debug;
    public LayerMask groundLayer;
    public LayerMask Vehicle;
    public Transform[] wheels;
    public Rigidbody aiRigidbody;
    public Collider aiCollider;

    Vector3 localTarget = Vector3.zero;
	// Use this for initialization
	void Start () {
        CheckComponent();

        totleDistance = path.Length;
        nowDistance = path.TFToDistance(nowTF);
        // Moves 0.01 forward with looping, so the car starts just ahead of nowTF and nowTF
        // advances to match.
        transform.position=path.MoveByLengthFast(ref nowTF, ref dir, 0.01f,CurvyClamping.Loop);
        transform.rotation = path.GetOrientationFast(nowTF);

        // Seeding the target with the start position lets GetNextTarget step forward from here.
        targetPosition = transform.position;
        
        GetNextTarget();
	}

    void CheckComponent()
    {
        if (aiRigidbody == null)
        {
            aiRigidbody = gameObject.GetComponent<Rigidbody>();
        }
        if (aiCollider == null)
        {
            aiCollider = gameObject.GetComponent<Collider>();
         
         }
    }
	
	// Update is called once per frame
	void Update () {

      // Nothing moves until the spline exists and has finished initializing.
      if(!path ||!path.IsInitialized)
      {return;}

  
		if(isRun)
		AICtrl();
      
       
	}

	void AICtrl()
	{
		if(!isGhost)
		{
            localTarget = transform.InverseTransformPoint(targetPosition);
            // Atan(x/z) is the heading error toward the target. When the target is behind (z<0),
            // the car turns at the full steer rate toward the target's side to come around.
            if (localTarget.z >= 0)
            {
                transform.Translate(0, 0, speed * Time.deltaTime);
                // Example: a target at local (1, 0, 2) gives Atan(0.5) ≈ 0.46, so with steerSpeed
                // 100 the car turns about 46 degrees per second to the right, and the turn rate
                // shrinks as the heading lines up.
                transform.Rotate(0, Mathf.Atan(localTarget.x / localTarget.z) * steerSpeed * Time.deltaTime, 0);
            }
            else
            {
                transform.Translate(0, 0, speed * Time.deltaTime);
                transform.Rotate(0, Mathf.Sign(localTarget.x) * steerSpeed * Time.deltaTime, 0);
            }

            for (int i = 0; i < wheels.Length; i++)
            {
                // Wheel spin is only visual and scales with speed, not with actual motion.
                wheels[i].Rotate(speed * 100 * Time.deltaTime, 0, 0);
            }
          
            //换目的地
           
            Vector3 truckPoi = transform.position;
            Vector3 targetPos = targetPosition;
            // Heights are dropped so slopes don't keep the car from reaching a waypoint.
            truckPoi.y = 0f;
            targetPos.y = 0f;
            if (Vector3.Distance(truckPoi, targetPos) <= 3)
            {
                GetNextTarget();
            }
		}
		else
		{}
	}

    public void GhostMove()
    {

        // Uses unscaled real time, so ghosts advance even when the time scale changes; for
        // example, speed 3 over 0.5 s adds 1.5.
        nowDistance+= speed * (Time.realtimeSinceStartup - (float)lastTime);
        if (nowDistance > totleDistance)
        { float overshoot = nowDistance - totleDistance; GetNextPath(); nowDistance += overshoot; }
        lastTime = Time.realtimeSinceStartup;
    }

    public Vector3 NowPosition()
    {
        // Also rewrites nowTF, so calling this from gizmo drawing changes the car's spline
        // parameter.
        nowTF = path.DistanceToTF(nowDistance);
        // A zero-length move with clamping just samples the spline at nowTF.
        return path.MoveFast(ref nowTF,ref dir, 0, CurvyClamping.Clamp);
    }

    /// <summary>
    /// 设置为虚拟模式
    /// </summary>
    /// <param name="isOpen"></param>
    public void SetGhost(bool isOpen)
    {
        if (!isOpen)
        {
            carModel.SetActive(true);
            aiCollider.enabled = true;
            // Rebuilds the visible car from the ghost's distance, so it reappears where the ghost
            // had travelled.
            nowTF = path.DistanceToTF(nowDistance);
            transform.position = path.MoveByLengthFast(ref nowTF, ref dir, 0.01f, CurvyClamping.Loop);
            transform.rotation = path.GetOrientationFast(nowTF);

            targetPosition = transform.position;
            // Keeps only yaw so the car comes back upright.
            transform.eulerAngles = new Vector3(0f, transform.eulerAngles.y, 0f);

            CheckComponent();
            aiRigidbody.isKinematic = false;

            aiRigidbody.velocity = Vector3.zero;
            GetNextTarget();
            isRun = true;
            // Clears the blocker count, since triggers were off while the collider was disabled.
            triggerNumber = 0;
        }
        else
        {
            CheckComponent();
            aiRigidbody.isKinematic = true;
            carModel.SetActive(false);
            aiCollider.enabled = false;
         
            // GhostMove measures its first step from this moment.
            lastTime = Time.realtimeSinceStartup;
        }
        isGhost = isOpen;
    }

    void OnDrawGizmos()
    {
        if (!debug)
        {
            return;
        }

        if (!isGhost)
        {
            Gizmos.color = Color.green;
            Gizmos.DrawSphere(NowPosition(), 5);
        }
        else
        {
            Gizmos.color = Color.blue;
            Gizmos.DrawSphere(NowPosition(), 5);
        }
    }

    void GetNextPath()
    {

        // The next spline comes from the TrafficPointInfo on the current spline's last visible
        // control point.
        path = path.LastVisibleControlPoint.GetComponent<TrafficPointInfo>().GetNextPath();
        totleDistance = path.Length;
        nowTF = 0;
        nowDistance = path.TFToDistance(nowTF);
        // The first waypoint on the new spline is 0.01 past its start.
        targetPosition = path.MoveBy(ref nowTF, ref dir, 0.01f, CurvyClamping.Loop);
    }
    void GetNextTarget()
    {
        if (nowTF >= 1)
        {
            GetNextPath();
        }
        else
        {
            nowDistance += stepDistance;
            nowTF = path.DistanceToTF(nowDistance);
            if (nowTF >= 1)
            {
                // Example: with length 100, distance 98 plus step 3 gives 101, past the end; the
                // target is taken at TF 0.99 and nowTF is set to 1, so the next call switches
                // spline.
                nowTF = 0.99f;
                targetPosition = path.MoveByLengthFast(ref nowTF, ref dir, 0, CurvyClamping.Clamp);
                nowTF = 1;
            }
            else
            {
                targetPosition = path.MoveByLengthFast(ref nowTF, ref dir, 0, CurvyClamping.Clamp);
            }

        }
     
    }

    void FixedUpdate()
    {
    }

    void OnCollisionEnter(Collision collision)
    {
        // Only the layer of the other object's root is checked, so any child of a Vehicle-layer
        // object counts.
        if (LayerMask.LayerToName(collision.gameObject.transform.root.gameObject.layer) == "Vehicle")
        {
            CheckComponent();
            aiRigidbody.isKinematic = false;
            // Hands the car to physics with its current forward speed and pauses driving for 4
            // seconds.
            aiRigidbody.velocity = transform.forward * speed;
            isRun = false;
            Invoke("ReBack", 4);
        }
    }

    void ReBack()
    {
        if (triggerNumber > 0)
        {
            // Still blocked: check again in 4 seconds.
            Invoke("ReBack", 4);
            return;
        }
        // Resumes only if a 1-unit ray cast down from just above the car hits groundLayer;
        // otherwise this call schedules nothing further.
        if (Physics.Raycast(transform.position + transform.up * 0.1f, -transform.up, 1, groundLayer))
        {
            isRun = true;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (TriggerCondition(other))
        {
            CheckComponent();
            aiRigidbody.isKinematic = false;
            aiRigidbody.velocity = transform.forward * 2;
            isRun = false;
            triggerNumber++;
        }
    }

    static bool TriggerCondition(Collider other)
    {
        // && binds tighter than ||, so this is true for any non-trigger collider, for a
        // Vehicle-layer object whose name contains car, or for any object on the Human or Animals
        // layer.
        return !other.isTrigger
            || other.gameObject.name.Contains("car") && other.gameObject.layer == LayerMask.NameToLayer("Vehicle")
            || other.gameObject.layer == LayerMask.NameToLayer("Human")
            || other.gameObject.layer == LayerMask.NameToLayer("Animals");
    }

    void OnTriggerExit(Collider other)
    {
        if (TriggerCondition(other))
        {
            triggerNumber--;
            // When the last blocker leaves, the count is held at zero and ReBack runs after 4
            // seconds.
            if (triggerNumber <= 0)
            {
                triggerNumber = 0;
                Invoke("ReBack", 4);
            }
        }
    }
}
