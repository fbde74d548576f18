/*
 * Moves a player character with a CharacterController and animator. Update handles jumping and a
 * Q-key punch that turns and slides toward the object named Hero 1. FixedUpdate rebuilds
 * horizontal motion from input each step, keeps the vertical component that jumps and gravity
 * change, and adds groundSpeed from GroundDeal so the character rides moving ground. moveDirection
 * and isGround are shared between the two loops, and AutoMove briefly replaces input speed with a
 * fixed one.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using DG.Tweening;

public class HeroPlayer : MonoBehaviour {
     public Animator animator;
     private CharacterController controller;
     public Rigidbody rigibody;
     public Transform body;
     public PlayerState state;

     public enum PlayerState
    {
        stand,
        walk
    };

     public float forwardVelocity;
     public float speed = 6.0F;
     public float backSpeed = 1.0F;
     public float gravity = 20.0F;
     Vector3 moveDirection = Vector3.zero;
  
     private void Start()
     {
         animator = GetComponent<Animator>();
         controller = GetComponent<CharacterController>();
      
         
     }

    private bool autoMove;
    private float nowSpeed;
    private float automoveSpeed=5f;
    public bool ishiter=true;

     void Update()
    {
      
      
        
        // isGround holds the grounded state from the last physics step.
        if (CrossPlatformInputManager.GetButtonDown("Jump") && isGround)
        {
            // Only the vertical part survives into FixedUpdate, which rebuilds the horizontal
            // part.
            moveDirection.y = 5;
            animator.SetTrigger("Jump");
            Debug.Log("Jump");
        }


        if (Input.GetKeyDown(KeyCode.Q)&&ishiter)
        {
            animator.SetTrigger("Punch");
            transform.DOLookAt(GameObject.Find("Hero 1").transform.position, 0.5f).SetUpdate(UpdateType.Normal, false);
            // The move ends 0.8 units short of the target, along the line back to this player,
            // over 0.5 s of scaled time.
            transform.DOMove(GameObject.Find("Hero 1").transform.position+(transform.position- GameObject.Find("Hero 1").transform.position).normalized*0.8f, 0.5f).SetUpdate(UpdateType.Normal, false);
        }
        else
        {
           
          
        }
    }
   
    void FixedUpdate()
    {


      
        float v = CrossPlatformInputManager.GetAxis("Vertical");
        float h = CrossPlatformInputManager.GetAxis("Horizontal");

        if (v < 0)
        {
            // Steering is inverted when backing up, as with a car.
            h = -h;
        }

        // Horizontal velocity is rebuilt each step; vertical velocity carries over.
        moveDirection = new Vector3(0, moveDirection.y, 0);
        if (v > 0)
        {
            nowSpeed = v * speed;
        }
        else
        {
            // Negative v is scaled by backSpeed, so full reverse gives -1 against 6 for full
            // forward.
            nowSpeed = v * backSpeed;
        }
        transform.Rotate(0, h * 100 * Time.deltaTime, 0);

        if (!autoMove)
        {
            moveDirection += transform.forward * nowSpeed;
        }
        else
        {
            moveDirection += transform.forward * automoveSpeed;
        }
     

        // Keeps a small downward push while grounded instead of letting gravity pile up.
        if (isGround && moveDirection.y <= -1)
        {
            moveDirection.y = -1;
        }
      
        GroundDeal();
        moveDirection.y -= gravity * Time.deltaTime;

       
        // groundSpeed is already a per-step displacement, so it is added without deltaTime.
        controller.Move(moveDirection * Time.deltaTime + groundSpeed);
       
        animator.SetFloat("Speed", nowSpeed);
        // HSpeed receives the vertical velocity.
        animator.SetFloat("HSpeed", moveDirection.y);
    }


    private bool isGround;
    public Transform groundTransform;
    public Vector3 groundSpeed = Vector3.zero;
    private Vector3 oldGroundPositionSave=Vector3.zero;
    void GroundDeal()
    {
        if (controller.isGrounded)
        {

            // On landing, a 0.3-unit ray cast down records what is underfoot and its position.
            if (!isGround)
            {
                Debug.Log("DetectGournd");
                animator.SetBool("IsGround", controller.isGrounded);
                RaycastHit hitInfo;
                if (Physics.Raycast(transform.position, -transform.up, out hitInfo, 0.3f))
                {
                    groundTransform = hitInfo.collider.transform;
                    oldGroundPositionSave = groundTransform.position;
                }
            }
            if (groundTransform)
            {
                // The ground's movement since the last step; for example, a platform moving 0.02
                // per step carries the player 0.02.
                groundSpeed = groundTransform.position - oldGroundPositionSave;
                oldGroundPositionSave = groundTransform.position;
            }
       

        }
        else
        {
            if(isGround)
            {
                animator.SetBool("IsGround", controller.isGrounded);

            }
            // Airborne, so there is no carry.
            groundSpeed = Vector3.zero;
        }
        isGround = controller.isGrounded;
    }


    void Punch(string type)
    {
        MasterAudio.PlaySound("Punch");
    }

    void Punched(string type)
    {
        if (type == "Small")
        {
            animator.SetTrigger("Hited");
            // Small hits push back at -0.5 for 0.2 s; Big hits push back for 1 s.
            AutoMove(-0.5f, 0.2f);
        }
        if (type == "Big")
        {
            animator.SetTrigger("360SpinDeath");
            AutoMove(-0.5f,1f);
        }
          

        MasterAudio.PlaySound("Hurted_Man");
    }

    public void AutoMove(float tmoveSpeed,float tkeepTime=0.1f)
    {
        autoMove = true;
        automoveSpeed = tmoveSpeed;
        // Restarts the timer so a new push replaces any running one.
        CancelInvoke("AutoMoveOver");
        Invoke("AutoMoveOver", tkeepTime);
    }
    void AutoMoveOver()
    {
        autoMove = false;
    }

    void ChangeState(PlayerState newState)
    {

    }


 
}
