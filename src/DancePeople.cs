/*
 * Moves a character along a list of waypoints, either getting on (the walk ends with the character
 * hidden) or getting off (the walk starts at the first point). WalkToTarget sets the path and
 * estimates the walk time, and StartWalkToTarget begins the walk. Update then steers, keeps the
 * feet on the ground and advances through the waypoints until FinishWalkToTarget settles the
 * character on the last point. Each sound plays once: near the end of getting on, or shortly after
 * leaving the start when getting off. HasGetOn and HasGetOff report progress from the walking and
 * get-on flags.
 */
using UnityEngine;
using DG.Tweening;
public class DancePeople : MonoBehaviour {
    public Transform[] walkPoints;
    public int nowPoint;
    public bool walkToTarget;
    public float walkForwardSpeed = 1f;
    public float walkRotationSpeed = 360;
    public float walkUpSpeed = 0.5f;
    public LayerMask groundLayer;
    public int groundDetectOffset = 1;
    public float walkTime;
    public Vector3 newTargetPosition;
    public Vector3 forwardTargetPoisiton;
    public float detectAdvanceTime = 0.5f;
    public Vector3 currentDistanceVector;
    public float thresholdCloseValue = 0.3f;
    public bool isSwat;
    public bool inGetOnState = true;

    // for force Collider;
    public Collider rayCastCollider;
   

    // for sound;
    public string getOnSound;
    public string getOffSound;
    public string hurryUpSound;

    public bool disableObjectWhenFinishGetOn;
	// Use this for initialization
	void Start () {
        PlayStand();
	}

    /// <summary>
    /// Sums horizontal distances, first from the current position to nowPoint and then between each
    /// following pair, and divides by walkForwardSpeed. Example: legs of 2 and 3 units at speed 1
    /// give a walkTime of 5.
    /// </summary>
    public float CaculateWalkTime()
    {
        float totalDistance = 0;
        Vector3 tempDistance = Vector3.zero;
        for (int index = nowPoint; index < walkPoints.Length; index++)
        {
            if (index == nowPoint)
            {
                tempDistance = walkPoints[index].position - this.transform.position;
            }
            else
            {
                tempDistance = walkPoints[index].position - walkPoints[index - 1].position;
            }
            tempDistance.y = 0;
            totalDistance += tempDistance.magnitude;
        }

        walkTime = totalDistance / walkForwardSpeed;

        return walkTime;
    }
    public void WalkToTarget(Transform[] points,bool isGetIn = true,bool startWalk = false,bool setInitPosition = false)
    {
        walkPoints = points;
        inGetOnState = isGetIn;
        
        // Getting on without setInitPosition starts from wherever the character stands. Otherwise
        // it is placed at the first point's horizontal position and dropped onto the ground.
        if (isGetIn && !setInitPosition)
        {
            nowPoint = 0;
        }
        else
        {
            nowPoint = 0;
            this.transform.position = new Vector3(walkPoints[0].position.x, this.transform.position.y, walkPoints[0].position.z);
            this.transform.position = this.GetGroundPosition(this.transform.position);
            // Getting off starts standing on the first point, facing its rotation, so the walk
            // heads for point 1.
            if (!inGetOnState)
            {
                this.transform.rotation = walkPoints[nowPoint].rotation;
                nowPoint++;
            }
        }           

        this.CaculateWalkTime();
        if (startWalk)
        {
            StartWalkToTarget();
        }
    }

    /// <summary>
    /// Only acts during a walk; it ends the walk at once with a 0.1 s tween to the final point.
    /// </summary>
    public void SkipWalk()
    {
        if (walkToTarget)
        {
            this.FinishWalkToTarget(0.1f,true);
        }
    }
	/// <summary>
    /// 开始沿轨迹走动
    /// </summary>
    public void StartWalkToTarget()
    {
        walkToTarget = true;
        PlayWalk();
        this.gameObject.SetActive(true);
        if (!disableObjectWhenFinishGetOn)
        {
            this.transform.localScale = Vector3.one;
        }
    }
    /// <summary>
    /// 开始行走的动作
    /// </summary>
    [ContextMenu("PlayWalk")]
    public void PlayWalk()
    {
        this.GetComponent<Animator>().CrossFade("IdleWalk", 0.1f);
    }

    /// <summary>
    /// 完成沿轨迹走动
    /// </summary>
    /// <param name="crossFadeTime">过度时间</param>
    void FinishWalkToTarget(float crossFadeTime,bool withoutTween)
    {
        this.walkToTarget = false;
        
        // Getting on ends out of sight: the object is either deactivated or shrunk to 1% scale,
        // which StartWalkToTarget undoes by restoring full scale.
        if (inGetOnState)
        {
            if (disableObjectWhenFinishGetOn)
            {
                this.gameObject.SetActive(false);
            }
            else
            {
                this.transform.localScale = Vector3.one * 0.01f;
            }
        }

        newTargetPosition = GetGroundPosition(walkPoints[walkPoints.Length - 1].position);

        if (withoutTween)
        {
            // SetUpdate(true) makes these tweens run regardless of Time.timeScale.
            this.transform.DOMove(newTargetPosition, crossFadeTime).SetUpdate(true);
            this.transform.DORotate(walkPoints[walkPoints.Length - 1].rotation.eulerAngles, crossFadeTime).SetUpdate(true);
            PlayStand();
        }
        else
        {
            this.transform.DOMove(newTargetPosition, crossFadeTime).SetUpdate(true);
            this.transform.DORotate(walkPoints[walkPoints.Length - 1].rotation.eulerAngles, crossFadeTime).SetUpdate(true);
            PlayStand(crossFadeTime);
            
        }

        // Posted for every finished walk, whether getting on or off.
        NotificationCenter.DefaultCenter.PostNotification(this, "FreshGoodCount");
    }

    /// <summary>
    /// 开始站立
    /// </summary>
    /// <param name="crossFadeTime">动画过度时间</param>
    void PlayStand(float crossFadeTime)
    {
        this.GetComponent<Animator>().CrossFade("IdleStand", crossFadeTime);
    }

    /// <summary>
    /// 开始站立（不过度动作）
    /// </summary>
    [ContextMenu("PlayStand")]
    void PlayStand()
    {
        this.GetComponent<Animator>().Play("IdleStand");
    }

    /// <summary>
    /// 设置速度
    /// </summary>
    void SetSpeed()
    {
        this.GetComponent<Animator>().speed = 1;
    }
	/// <summary>
    /// 更新移动
    /// </summary>
	void Update () {
        if (walkToTarget)
        {
            // The forward vector is set only to read the yaw toward the waypoint. The old rotation
            // is then restored, so the turn happens gradually at walkRotationSpeed degrees per
            // second and around the vertical axis only.
            Quaternion tempRotation = this.transform.rotation;
            this.transform.forward = walkPoints[nowPoint].position - this.transform.position;
            Vector3 tempY = new Vector3(0, this.transform.eulerAngles.y, 0);
            this.transform.rotation = tempRotation;
            this.transform.rotation = Quaternion.RotateTowards(this.transform.rotation, Quaternion.Euler(tempY), walkRotationSpeed * Time.deltaTime);
            this.transform.Translate(0,0, walkForwardSpeed * Time.deltaTime);
            currentDistanceVector = this.transform.position - walkPoints[nowPoint].position;
            currentDistanceVector.y = 0;
            // Far from the waypoint, the target height is the higher of two ground heights: under
            // the character, and one lookahead ahead (speed times detectAdvanceTime, e.g. 1 × 0.5
            // = 0.5 units). This makes it start climbing before a step. Close in, the ground under
            // the waypoint is used.
            if (currentDistanceVector.magnitude > walkForwardSpeed * detectAdvanceTime)
            {
                newTargetPosition = GetGroundPosition(this.transform.position);
                forwardTargetPoisiton = GetGroundPosition(this.transform.position + this.transform.forward * (this.walkForwardSpeed * this.detectAdvanceTime));
                if (forwardTargetPoisiton.y > newTargetPosition.y)
                {
                    newTargetPosition.y = forwardTargetPoisiton.y;
                }
            }
            else
            {
                newTargetPosition = GetGroundPosition(walkPoints[nowPoint].position );
            }

            // Height moves at walkUpSpeed only outside a dead band of walkUpSpeed × 0.05 (0.025
            // units at 0.5), so the character does not jitter around the target height.
            if (this.transform.position.y > newTargetPosition.y + walkUpSpeed * 0.05f)
            {
                this.transform.Translate(0, -walkUpSpeed * Time.deltaTime, 0);
            }
            else if (this.transform.position.y < newTargetPosition.y - walkUpSpeed * 0.05f)
            {
                this.transform.Translate(0, walkUpSpeed * Time.deltaTime, 0);
            }

            // isSwat suppresses both the get-on and the get-off sound.
            if (!isSwat)
            {
                if (inGetOnState)
                {
                    // The get-on sound fires once the horizontal distance still to walk to the
                    // last point is within the set offset, measured over at most the last two
                    // legs. The name is cleared so it fires once.
                    if (nowPoint == walkPoints.Length - 1 || nowPoint == walkPoints.Length - 2)
                    {
                        if ((nowPoint == walkPoints.Length - 1 && currentDistanceVector.magnitude <= SoundsStmosphere.Instance.getOnDistanceOffset) ||
                            (nowPoint == walkPoints.Length - 2 && (Vector3.Distance(walkPoints[nowPoint].position, walkPoints[nowPoint + 1].position) + currentDistanceVector.magnitude) <= SoundsStmosphere.Instance.getOnDistanceOffset))
                        {
                            this.PlaySound(getOnSound);
                            getOnSound = string.Empty;
                        }
                    }
                }
                else
                {
                    // The get-off sound plays once the character is at least getOffDistanceOffset
                    // from the first point horizontally. Clearing the name keeps it from
                    // repeating.
                    if (nowPoint == 1)
                    {
                        var tempDistanceVector = this.transform.position - walkPoints[nowPoint - 1].position;
                        tempDistanceVector.y = 0;
                        if (tempDistanceVector.magnitude >= SoundsStmosphere.Instance.getOffDistanceOffset)
                        {
                            this.PlaySound(getOffSound);
                            getOffSound = string.Empty;
                        }
                    }
                }
            }
            // A waypoint counts as reached within thresholdCloseValue horizontally. Reaching the
            // last one finishes the walk with a 0.5 s settle.
            if (currentDistanceVector.magnitude < thresholdCloseValue)
            {
                nowPoint++;
                if (nowPoint == walkPoints.Length)
                {
                    FinishWalkToTarget(0.5f,false);
                }
                else
			    {
				    // Only getting on switches animations per waypoint.
				    if(inGetOnState)
				    {
					    CheckUpHillState ();	
				    }	
			    }
            }
        }
	}
	/// <summary>
	/// 检测是否是上坡
	/// </summary>
	void CheckUpHillState()
	{
		// A waypoint whose name contains "UphillWalk" selects the uphill animation for the leg
		// ending at it; any other waypoint returns to the normal walk.
		if(walkPoints[nowPoint].name.Contains("UphillWalk"))
		{
			GetComponent<Animator> ().CrossFade ("UphillWalk",0.5f);		
		}
		else
		{
			this.PlayWalk();
		}
	}
    /// <summary>
    /// 获取当前位置底部的Y坐标
    /// </summary>
    public Vector3 GetGroundPosition(Vector3 sourcePosition)
    {
       return SetGroundPosition.GetGroundPosition(sourcePosition, groundDetectOffset, groundLayer.value);
    }

    /// <summary>
    /// True when a path is set and the character is either standing still or getting off, so no
    /// get-on walk is under way.
    /// </summary>
    public bool HasGetOn()
    {
        if (walkPoints.Length > 0)
        {
            if (!walkToTarget || !inGetOnState)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// True only when a path is set, no walk is running and the last path was a get-off.
    /// </summary>
    public bool HasGetOff()
    {
        if (walkPoints.Length > 0)
        {
            if (!walkToTarget && !inGetOnState)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 播放指定的音效
    /// </summary>
    public void PlaySound(string targetSound)
    {
        // Null, empty and one-character names are ignored, so a sound name cleared after playing
        // never plays again.
        if (targetSound != null && targetSound.Length > 1)
        {
            Debug.Log(this.gameObject + " -> Play Sound :" + targetSound);
            MasterAudio.PlaySound(targetSound);
            targetSound = string.Empty;
        }

    }
}
