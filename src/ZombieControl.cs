/*
 * Drives a single zombie. Its actionType chooses a random animation clip by keyword, and a clip
 * sequence table chains the next clip whenever the mesh animator reports that a clip has finished.
 * Each frame it turns and walks toward attackTarget or, when that is unset, walkPoint, and keeps
 * its height on the ground using raycast probes. On arrival it goes idle and starts a random
 * countdown, after which it asks its ZombieArea for a free point. Growls repeat on a random timer
 * with a volume based on distance, and vehicle contact either kills the zombie or, through a
 * trigger, switches it to door banging.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class ZombieControl : MonoBehaviour
{
	public MeshAnimator meshAnimator;
	public Rigidbody zombieRigidBody;
	public ZombieCenter zombieCenter;
	public ZombieArea zombieArea;
	public bool autoPlayZombieTypeAnimation;
	public AudioSource growlAudioSource;
	public AudioSource hurtAudioSource;

	//随机初始时，走向targetPoint
	//无目标模式下，targetPoint 为null ，根据规则 配置模式动画
	//特定目标模式下，targetPoint不为null，在某些情况下，targetPoint = null，根据规则 配置模式动画
	//次行为结束后，选择是否去区域内的空target
	//最后转移区域点



	public Transform walkPoint;
	/// <summary>
	/// Takes priority over walkPoint, and is cleared once its horizontal distance exceeds
	/// zombieCenter.attackRange.
	/// </summary>
	public Transform attackTarget;

	public ZombieTargetPoint zombieTargetPoint;
	public ZombieAttackTarget zombieAttackTarget;
	public ZombieTypes actionType = ZombieTypes.AimlessWalk;
	public List<ZombieAnimationClipInfo> clipSequenceList = new List<ZombieAnimationClipInfo>();
	public float zombieSpeed = 1.0f;
	public string currentClipName = string.Empty;
	public LayerMask groundLayer;
	public string targetClipname = string.Empty;


	public float walkTime = 0;
	public Vector3 newTargetPosition;
	public Vector3 forwardTargetPoisiton;
	public Vector3 currentDistanceVector;
	public Collider rayCastCollider;
	/// <summary>
	/// A negative value disables the countdown; when it reaches zero, CheckNextPoint runs once and
	/// sets it back to -1.
	/// </summary>
	public float nextActionLeftTime = -1;
	public float crossFadeTime = 1;
	/// <summary>
	/// Uses the same negative-means-off rule, so the zombie stays silent until PlayGrowlSound is
	/// first called.
	/// </summary>
	public float growlLeftTime = -1;
	public int groundDetectOffset = 1;
	/// <summary>
	/// The vertical speed used to follow the ground, in units per second; it also sets a dead band
	/// of walkUpSpeed*0.01, which is 0.005 for a value of 0.5.
	/// </summary>
	public float walkUpSpeed = 0.5f;

	/// <summary>
	/// The look-ahead time in seconds; at 1.08 m/s the ground probe sits 0.54 ahead.
	/// </summary>
	public float detectAdvanceTime = 0.5f;

	/// <summary>
	/// Degrees per second, so 300 at 60 fps turns at most 5 degrees per frame.
	/// </summary>
	public float totateTowardsSpeed = 300;

	public Transform currentTargetPoint;

	[ContextMenu("InitCompoment")]
	public void InitCompoment()
	{
		// Takes the first Rigidbody and MeshAnimator found on this object or its children.
		zombieRigidBody = gameObject.GetComponentInChildren<Rigidbody>();
		meshAnimator = gameObject.GetComponentInChildren<MeshAnimator>();
	}

	private void Start()
	{
		zombieCenter = ZombieCenter.Sington();
		// This subscription is removed in SeparatedBody before the component is destroyed.
		meshAnimator.OnAnimationFinished += CheckNextAnimationClip;
		RandomMeshAniamtion();
		if (autoPlayZombieTypeAnimation)
		{
			InitMeshAnimation();
		}
	}

	[ContextMenu("RandomMeshAniamtion")]
	public void RandomMeshAniamtion()
	{
		// The random playback speed also scales walkForwardSpeed, so faster animation means faster
		// movement.
		meshAnimator.speed = Random.Range(zombieCenter.meshAnimationSpeedRange.x, zombieCenter.meshAnimationSpeedRange.y);
	}

	public List<Collider> collisionEnterList = new List<Collider>();
	public List<Collider> vehicleTriggerEnterList = new List<Collider>();

	public void InitMeshAnimation(ZombieTypes targetType)
	{
		// Death is final: once set, this overload cannot replace it, which also turns later
		// PlayStand and PlayWalk calls into no-ops.
		if (actionType == ZombieTypes.Death)
		{
			return;
		}
		actionType = targetType;
		InitMeshAnimation();
	}

	[ContextMenu("InitMeshAnimation")]
	public void InitMeshAnimation()
	{
		if (actionType == ZombieTypes.Eat)
		{
			// Keyword matching ignores case, and each branch needs at least one matching clip,
			// because CrossfaceRandom takes a modulo of the array length.
			CrossfaceRandom(GetClipListByKeyWord("eat").ToArray());
		}
		else if (actionType == ZombieTypes.AimlessWalk || actionType == ZombieTypes.TargetWalk)
		{
			CrossfaceRandom(GetClipListByKeyWord("walk").ToArray());
		}
		else if (actionType == ZombieTypes.Idle)
		{
			CrossfaceRandom(GetClipListByKeyWord("idle").ToArray());
		}
		else if (actionType == ZombieTypes.Craw)
		{
			// CullTargetClipList matches case-sensitively, so "Craw_Eat" survives the "eat" filter
			// while "craw_eat" is removed.
			CrossfaceRandom(CullTargetClipList(CullTargetClipList(GetClipListByKeyWord("craw"), "eat"), "jump").ToArray());
		}
		else if (actionType == ZombieTypes.Jump)
		{
			CrossfaceRandom(GetClipListByKeyWord("jump").ToArray());
		}
		else if (actionType == ZombieTypes.Death)
		{
			CrossfaceRandom(GetClipListByKeyWord("fallBack").ToArray());
		}
		else if (actionType == ZombieTypes.DoorBang)
		{
			CrossfaceRandom(GetClipListByKeyWord("doorbang").ToArray());
		}
		else if (actionType == ZombieTypes.Attack)
		{
			CrossfaceRandom(GetClipListByKeyWord("attack").ToArray());
		}
		else if (actionType == ZombieTypes.Run)
		{
			CrossfaceRandom(GetClipListByKeyWord("run").ToArray());
		}
		// Refreshes zombieSpeed from ZombieCenter for the current clip name, passing the previous
		// speed along.
		zombieSpeed = zombieCenter.GetWalkSpeed(meshAnimator.currentAnimation.name, zombieSpeed);
	}

	public void CrossfaceRandom(params string[] anim)
	{
		// Random.Range over integers excludes the upper bound, so three clips draw from 0 to 299
		// and each index comes up 100 times.
		int randomID = Random.Range(0, anim.Length * 100) % anim.Length;
		string targetAnim = anim[randomID].ToLower();
		meshAnimator.Crossfade(targetAnim, crossFadeTime);
	}

	public List<string> GetClipListByKeyWord(string keyWord)
	{
		List<string> clipList = new List<string>();
		for (int i = 0; i < meshAnimator.animations.Length; i++)
		{
			// Null entries are skipped, and names are returned in their original case.
			if (meshAnimator.animations[i] != null && meshAnimator.animations[i].name.ToLower().Contains(keyWord.ToLower()))
			{
				clipList.Add(meshAnimator.animations[i].name);
			}
		}
		return clipList;
	}

	public List<string> CullTargetClipList(List<string> targetList, string exceptWord)
	{
		// Removes entries from the caller's list in place; the i-- keeps the element that shifts
		// into slot i from being skipped.
		for (int i = 0; i < targetList.Count; i++)
		{
			if (targetList[i].Contains(exceptWord))
			{
				targetList.RemoveAt(i);
				i--;
			}
		}
		return targetList;
	}

	/// <summary>
	/// Every row whose name matches, ignoring case, is applied in order, so with duplicate rows the
	/// last one decides targetClipname and zombieSpeed.
	/// </summary>
	public void CheckNextAnimationClip(string currentClipName)
	{
		for (int i = 0; i < clipSequenceList.Count; i++)
		{
			if (clipSequenceList[i].currentClipName.ToLower() == currentClipName.ToLower())
			{
				if (clipSequenceList[i].crossFadeToNextClip)
				{
					meshAnimator.Crossfade(clipSequenceList[i].nextClipName);
				}
				else
				{
					meshAnimator.Play(clipSequenceList[i].nextClipName);
				}
				targetClipname = clipSequenceList[i].nextClipName;
				zombieSpeed = zombieCenter.GetWalkSpeed(clipSequenceList[i].nextClipName, zombieSpeed);
			}
		}
	}

	[ContextMenu("PlayNextMeshAnimation")]
	public void PlayNextMeshAnimation()
	{
		// With nothing playing, it falls back to the first clip, which requires at least one
		// animation.
		if (meshAnimator.currentAnimation == null)
		{
			meshAnimator.Play(0);
			targetClipname = meshAnimator.animations[0].name;
			return;
		}
		int index = -1;
		string contrastAnimationName = meshAnimator.currentAnimation.name;
		List<string> animationList = new List<string>();

		for (int i = 0; i < meshAnimator.animations.Length; i++)
		{
			animationList.Add(meshAnimator.animations[i].name.ToLower());
		}

		index = animationList.IndexOf(contrastAnimationName.ToLower());
		if (index != -1)
		{
			// Wraps around, so with five clips index 4 moves on to (4+1)%5 = 0.
			targetClipname = meshAnimator.animations[(index + 1) % meshAnimator.animations.Length].name;
			meshAnimator.Play((index + 1) % meshAnimator.animations.Length);
			zombieSpeed = zombieCenter.GetWalkSpeed(targetClipname, zombieSpeed);
		}
		else
		{
			meshAnimator.Play(0);
			targetClipname = meshAnimator.animations[0].name;
			zombieSpeed = zombieCenter.GetWalkSpeed(targetClipname, zombieSpeed);
		}
	}

	//单位：m/s
	public float walkForwardSpeed
	{
		get
		{
			// For example, zombieSpeed 1.2 and an animator speed of 0.9 give 1.08.
			return zombieSpeed * meshAnimator.speed;
		}
	}
	/// <summary>
	/// Both overloads record the target and switch to TargetWalk; a ZombieTargetPoint sets
	/// walkPoint, while a ZombieAttackTarget sets attackTarget.
	/// </summary>
	public void WalkToZombieTargetPoint(ZombieTargetPoint targetZombiePoint)
	{
		zombieTargetPoint = targetZombiePoint;
		WalkToTarget(targetZombiePoint.transform, false);
	}

	public void WalkToZombieTargetPoint(ZombieAttackTarget targetAttackPoint)
	{
		zombieAttackTarget = targetAttackPoint;
		WalkToTarget(targetAttackPoint.transform, true);
	}


	public void WalkToTarget(Transform targetPoint, bool isAttackTarget)
	{
		if (isAttackTarget)
		{
			attackTarget = targetPoint;
		}
		else
		{
			walkPoint = targetPoint;
		}
		InitMeshAnimation(ZombieTypes.TargetWalk);
	}

	[ContextMenu("PlayWalk")]
	public void PlayWalk()
	{
		InitMeshAnimation(ZombieTypes.TargetWalk);
	}

	[ContextMenu("PlayStand")]
	void PlayStand()
	{
		InitMeshAnimation(ZombieTypes.Idle);
	}

	/// <summary>
	/// Goes idle and starts the random wait before the next point is requested.
	/// </summary>
	void FinishWalkToTarget()
	{
		PlayStand();
		ResetNextActionTime();
	}

	[ContextMenu("ResetNextActionTime")]
	public void ResetNextActionTime()
	{
		nextActionLeftTime = zombieCenter.GetNextActionRandomTime();
	}

	private void Update()
	{
		// Pressing Return steps to the next clip in the animator's order.
		if (Input.GetKeyUp(KeyCode.Return))
		{
			PlayNextMeshAnimation();
		}
		if (nextActionLeftTime >= 0)
		{
			nextActionLeftTime -= Time.deltaTime;
			if (nextActionLeftTime <= 0)
			{
				CheckNextPoint();
			}
		}
		if (growlLeftTime >= 0)
		{
			growlLeftTime -= Time.deltaTime;
			if (growlLeftTime <= 0)
			{
				PlayGrowlSound();
			}
		}
		// Growl volume follows the horizontal distance to the player, and it is updated even
		// before any clip plays.
		currentDistanceVector = zombieCenter.playerTransform.position - transform.position;
		currentDistanceVector.y = 0;
		growlAudioSource.volume = zombieCenter.GetGrowlVolumeValue(currentDistanceVector.magnitude);

		if (meshAnimator.currentAnimation == null)
		{
			return;
		}
		currentClipName = meshAnimator.currentAnimation.name;

		// PlayStand sets actionType to Idle, so this fires only once; for a dead zombie the Death
		// guard makes it a no-op.
		if (walkPoint == null && attackTarget == null && actionType != ZombieTypes.Idle && actionType != ZombieTypes.Eat)
		{
			PlayStand();
		}

		if (attackTarget != null)
		{
			currentDistanceVector = attackTarget.position - transform.position;
			currentDistanceVector.y = 0;
			// Leaving attack range drops the target and idles, so this same frame falls back to
			// walkPoint.
			if (currentDistanceVector.magnitude > zombieCenter.attackRange)
			{
				attackTarget = null;
				FinishWalkToTarget();
			}
		}

		if (attackTarget != null)
		{
			currentTargetPoint = attackTarget;
		}
		else
		{
			currentTargetPoint = walkPoint;
		}
		if (currentTargetPoint == null)
		{
			return;
		}
		currentDistanceVector = currentTargetPoint.position - transform.position;
		currentDistanceVector.y = 0;
		// Setting forward briefly yields the yaw toward the target; the saved rotation is then
		// restored so the turn can be limited by RotateTowards.
		Quaternion roate = transform.rotation;
		transform.forward = currentDistanceVector.normalized;
		Vector3 targetRotation = new Vector3(0, transform.eulerAngles.y, 0);
		transform.rotation = roate;
		transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.Euler(targetRotation), totateTowardsSpeed * Time.deltaTime);

		// The zombie moves along its local forward while it is still turning, using the distance
		// measured before this step.
		transform.Translate(0, 0, walkForwardSpeed * Time.deltaTime);

		currentDistanceVector.y = 0;

		// When far from the target, it uses the higher of the ground under itself and the ground
		// at the look-ahead point, so it starts climbing early; when near, it uses the ground at
		// the target.
		if (currentDistanceVector.magnitude > walkForwardSpeed * detectAdvanceTime)
		{
			newTargetPosition = GetGroundPosition(transform.position);
			forwardTargetPoisiton = GetGroundPosition(transform.position + transform.forward * walkForwardSpeed * detectAdvanceTime);
			if (forwardTargetPoisiton.y > newTargetPosition.y)
			{
				newTargetPosition.y = forwardTargetPoisiton.y;
			}
		}
		else
		{
			newTargetPosition = GetGroundPosition(currentTargetPoint.position);
		}

		// The dead band stops the zombie from jittering up and down around the ground height.
		if (transform.position.y > newTargetPosition.y + walkUpSpeed * 0.01f)
		{
			transform.Translate(0, -walkUpSpeed * Time.deltaTime, 0);
		}
		else if (transform.position.y < newTargetPosition.y - walkUpSpeed * 0.01f)
		{
			transform.Translate(0, walkUpSpeed * Time.deltaTime, 0);
		}

		// Arrival means being within 0.3 horizontally; excluding Idle stops the wait timer from
		// restarting every frame.
		if (actionType != ZombieTypes.Idle && currentDistanceVector.magnitude < 0.3f)
		{
			FinishWalkToTarget();
		}
	}

	public void PlayGrowlSound()
	{
		growlLeftTime = zombieCenter.GetNextGrowlRandomTime();
		growlAudioSource.Play();
	}

	public void PlayHurtSound()
	{
		growlAudioSource.Stop();
		// The hurt sound is moved under the mesh, which outlives this object after SeparatedBody.
		hurtAudioSource.transform.parent = meshAnimator.transform;
		hurtAudioSource.Play();
	}


	public void CheckNextPoint()
	{
		// The countdown is switched off before the area is asked, so it cannot fire again while
		// waiting.
		nextActionLeftTime = -1;
		zombieArea.GetEmptyZombieTargetPoint(this);
	}

	public Vector3 GetGroundPosition(Vector3 sourcePosition)
	{
		return SetGroundPosition.GetGroundPosition(sourcePosition, this.groundDetectOffset, this.groundLayer);
	}

	private void OnCollisionEnter(Collision collision)
	{
		// The Death check makes a vehicle hit kill the zombie only once.
		if (collision.gameObject.layer == LayerMask.NameToLayer("Vehicle") && actionType != ZombieTypes.Death)
		{
			PlayZombieDeath();
		}
		if (collision.gameObject.layer == LayerMask.NameToLayer("Vehicle") || collision.gameObject.layer == LayerMask.NameToLayer("Zombie"))
		{
			if (!collisionEnterList.Contains(collision.collider))
			{
				collisionEnterList.Add(collision.collider);
				// Position stays frozen while any vehicle or zombie collider is touching; the list
				// lets the freeze lift only when the last such collider leaves.
				zombieRigidBody.constraints = RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
			}
		}
	}

	private void OnCollisionExit(Collision collision)
	{
		if (collision.gameObject.layer == LayerMask.NameToLayer("Vehicle") || collision.gameObject.layer == LayerMask.NameToLayer("Zombie"))
		{
			if (collisionEnterList.Contains(collision.collider))
			{
				collisionEnterList.Remove(collision.collider);
				if (collisionEnterList.Count < 1)
				{
					zombieRigidBody.constraints = RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
				}
			}
		}
	}

	void PlayZombieDeath()
	{
		InitMeshAnimation(ZombieTypes.Death);
		zombieRigidBody.constraints = RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
		// The zombie leaves the area's list straight away, while its body is split off only after
		// deathSeparatebodyDelay seconds.
		zombieArea.zombieList.Remove(this);
		PlayHurtSound();
		DOVirtual.DelayedCall(zombieCenter.deathSeparatebodyDelay, () =>
		{
			SeparatedBody();
		});
	}

	public void SeparatedBody()
	{
		// The mesh is moved up to this object's parent so the corpse remains after the root is
		// destroyed; the mesh itself is removed after deathDestroyDelay seconds.
		meshAnimator.transform.parent = transform.parent;
		meshAnimator.OnAnimationFinished -= CheckNextAnimationClip;
		Destroy(gameObject);
		Destroy(meshAnimator.gameObject, zombieCenter.deathDestroyDelay);
	}


	private void OnTriggerEnter(Collider other)
	{
		// Only solid vehicle colliders count here; other triggers are ignored.
		if (other.isTrigger)
		{
			return;
		}
		if (other.gameObject.layer == LayerMask.NameToLayer("Vehicle"))
		{
			// The first vehicle collider to enter starts DoorBang, and TargetWalk resumes only
			// after the last one leaves.
			if (!vehicleTriggerEnterList.Contains(other))
			{
				InitMeshAnimation(ZombieTypes.DoorBang);
				vehicleTriggerEnterList.Add(other);
			}
		}
	}

	private void OnTriggerExit(Collider other)
	{
		if (other.isTrigger)
		{
			return;
		}
		if (other.gameObject.layer == LayerMask.NameToLayer("Vehicle"))
		{
			if (vehicleTriggerEnterList.Contains(other))
			{
				vehicleTriggerEnterList.Remove(other);
				if (vehicleTriggerEnterList.Count == 0)
				{
					InitMeshAnimation(ZombieTypes.TargetWalk);
				}
			}
		}
	}
}
