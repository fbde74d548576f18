/*
 * Applies a car's paint and wheels from the game data stored under CarName. For the player's car
 * (isBarrier false) it uses the current paint and wheel, sets steering and top speed from the
 * car's level, and re-runs when the notification named after FreashPartyBusSurface is posted. For
 * a barrier it picks a random paint and wheel, works on copies of the shared materials, and swaps
 * those copies into the listed renderers so only this car changes. Update resets forward friction
 * on all four wheel colliders every frame, depending on the Jump button.
 */
using System.Collections.Generic;
using GameDataEditor;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class PartyBus : MonoBehaviour
{

    /// <summary>
    /// Key for looking up the car data, also compared with the user's current car to keep barriers
    /// from copying its paint.
    /// </summary>
    public string CarName="car1";

    public Material body;
    /// <summary>
    /// For the player's car this is the same object as body, so the texture change reaches every
    /// renderer sharing that material; for a barrier it is a copy.
    /// </summary>
    public Material bodyInstance;

    public Material wheel;
    public Material wheelInstance;

    /// <summary>
    /// A non-empty wheelMeshes switches to mesh-based wheels; the arrays are indexed by the current
    /// wheel's position in wheel_list, so they must line up with that list.
    /// </summary>
    public MeshFilter[] wheelMeshFilter;
    public Mesh[] wheelMeshes;

    public Renderer[] wheelRenderer;
    public Material[] wheelMaterials;

    public bool isBarrier;

    public Material taxiMark;
    public Material taxiMarkInstance;

    public GDECarData cardata;

    public List<GDEItemData> parintList = new List<GDEItemData>(); 

    public List<MeshRenderer> bodyRenderList = new List<MeshRenderer>(); 
    public List<GDEItemData> wheelList = new List<GDEItemData>(); 

    public List<MeshRenderer> wheelRenderList = new List<MeshRenderer>();


    public List<MeshRenderer> taxiMarkRenderList = new List<MeshRenderer>();



    /// <summary>
    /// Copied from the controller each frame for the player's car only.
    /// </summary>
    public float NowMaxSpeed;

    public RCCCarControllerV2 car;

    /// <summary>
    /// Forward stiffness while Jump is held; otherwise 1.75 is used.
    /// </summary>
    public float fstiffness = 3;
	void Awake () {
		if (GetComponent<RCCCarControllerV2>()) {
			car = GetComponent<RCCCarControllerV2>();
		}
        // Running in Awake gives the car its surface before its first frame.
        FreashPartyBusSurface();

        if (!isBarrier)
        {
            NotificationCenter.DefaultCenter.AddObserver(this, "FreashPartyBusSurface");
        }
    }

    [ContextMenu("FreashPartyBusSurface")]
    public void FreashPartyBusSurface()
    {
        // When no data is found, cardata stays null and nothing below runs.
        Main.Sington().GetGameDate().TryGetCustom(CarName, out cardata);
        if (cardata != null)
        {
            string bodyPath = cardata.nowpaint.resouce;

            // A fresh list, so the Remove below leaves cardata.paint_list unchanged.
            parintList = new List<GDEItemData>();
            parintList.AddRange(cardata.paint_list);

            // Reset to the shared materials first; only the barrier branch swaps in copies.
            bodyInstance = body;
            taxiMarkInstance = taxiMark;
            if (isBarrier)
            {
                // A barrier of the player's own model leaves out the player's current paint, so
                // the two do not match, unless it is the only paint.
                if (Main.Sington().GetUserData().nowcar == CarName && parintList.Count > 1)
                {
                   parintList.Remove(cardata.nowpaint);
            }
                // The result is always in 0..Count-1; with 4 paints, Random.Range(0, 400) % 4.
                int randomIndex = Random.Range(0, parintList.Count * 100) % parintList.Count;

                bodyPath = parintList[randomIndex].resouce;

                // The copy must exist before ReplaceBodyMaterial, which swaps the shared body for
                // it on every listed renderer.
                bodyInstance = new Material(body);
                ReplaceBodyMaterial();
            }

            // Loads the texture from Resources under CarTex plus the item's resource name.
            Texture m_MainTex = (Texture) Resources.Load("CarTex/" + bodyPath);
            bodyInstance.SetTexture("_MainTex", m_MainTex);



            // Cleared and refilled, so a barrier's Remove below touches only this list.
            wheelList.Clear();


            string wheelPath = cardata.nowwheel.resouce;
            wheelList.AddRange(cardata.wheel_list);

            if (wheelMeshes.Length == 0)
            {
                wheelInstance = wheel;
                if (isBarrier)
                {
                    if (Main.Sington().GetUserData().nowcar == CarName && wheelList.Count > 1)
                    {
                        wheelList.Remove(cardata.nowwheel);
                }
                    // Same pick as for the paint: an index in 0..Count-1.
                    wheelPath = wheelList[Random.Range(0, wheelList.Count * 100) % wheelList.Count].resouce;

                    wheelInstance = new Material(wheel);
                    ReplaceWheelMaterial();
                }

                m_MainTex = (Texture) Resources.Load("CarTex/" + wheelPath);
                wheelInstance.SetTexture("_MainTex", m_MainTex);

            }
            else
            {
                // If the current wheel is not in the list the index stays -1 and the wheels are
                // left as they are; with duplicates the last match wins. Barriers take the current
                // wheel on this path, with no random pick.
                int index = -1;
                for (int i = 0; i < wheelList.Count; i++)
                {
                    if (cardata.nowwheel.Key == wheelList[i].Key)
                    {
                        index = i;
                    }
                }
                if (index != -1)
                {
                    for (int i = 0; i < wheelMeshFilter.Length; i++)
                    {
                        // wheelMeshes and wheelMaterials need at least index + 1 entries.
                        wheelMeshFilter[i].mesh = wheelMeshes[index];
                    }
                    for (int i = 0; i < wheelRenderer.Length; i++)
                    {
                        wheelRenderer[i].material = wheelMaterials[index];
                    }
                }
            }

            if (!isBarrier)
            {
                if (car != null)
                {
                    // Base value plus level times step, e.g. maxHanding 20, currentLevel 2,
                    // handingAdd 5 gives 30.
                    car.steerAngle = cardata.maxHanding + cardata.currentLevel * cardata.handingAdd;
                    car.maxspeed = cardata.maxSpeed + cardata.currentLevel * cardata.speedAdd;
                }
            }
        }
    }
    /// <summary>
    /// The sharedMaterials array is read, edited and assigned back because the getter hands out a
    /// copy; editing it alone changes nothing. Null renderers are skipped.
    /// </summary>
    public void ReplaceBodyMaterial()
    {
        for (int i = 0; i < bodyRenderList.Count; i++)
        {
            if (bodyRenderList[i] != null)
            {
                Material [] tempMaterials = bodyRenderList[i].sharedMaterials;
                ReplaceMateriArray(ref tempMaterials, body, bodyInstance);
                bodyRenderList[i].sharedMaterials = tempMaterials;
            }

	    }
    }

    public void ReplaceWheelMaterial()
    {
        for (int i = 0; i < wheelRenderList.Count; i++)
        {
            if (wheelRenderList[i] != null)
            {
                Material[] tempMaterials = wheelRenderList[i].sharedMaterials;
                ReplaceMateriArray(ref tempMaterials, wheel, wheelInstance);
                wheelRenderList[i].sharedMaterials = tempMaterials;
            }

        }
    }


    /// <summary>
    /// Replaces every slot holding old, compared by reference, with targetNew; other slots stay.
    /// </summary>
    public void ReplaceMateriArray(ref Material[] current, Material old, Material targetNew)
    {
        for (int i = 0; i < current.Length; i++)
        {
            if (old == current[i])
            {
                current[i] = targetNew;
            }
        }
    }
	
    // The player's bus hands its collisions to the level's rule, which turns barrier hits into complaints.
    void OnCollisionEnter(Collision collision)
    {
        // Barriers never report their collisions.
        if (!isBarrier && CarParkGameRule.instanse != null)
        {
            CarParkGameRule.instanse.OnCollisionEnterbarrier(collision, collision.relativeVelocity);
        }
    }

	// Update is called once per frame
	void Update () {

		// Without a controller no friction is set.
		if (car == null) {
			return;
		}

		if(!isBarrier)
		{
			NowMaxSpeed = car.maxspeed;
        }


		if (CrossPlatformInputManager.GetButton("Jump")) {
			// WheelFrictionCurve is a struct, so each curve is copied, edited and assigned back;
			// editing the copy alone has no effect.
			WheelFrictionCurve forwardFriction = car.RearLeftWheelCollider.forwardFriction;
			forwardFriction.stiffness = fstiffness;
			car.RearLeftWheelCollider.forwardFriction = forwardFriction;
			forwardFriction = car.RearRightWheelCollider.forwardFriction;
			forwardFriction.stiffness = fstiffness;
			car.RearRightWheelCollider.forwardFriction = forwardFriction;
			forwardFriction = car.FrontLeftWheelCollider.forwardFriction;
			forwardFriction.stiffness = fstiffness;
			car.FrontLeftWheelCollider.forwardFriction = forwardFriction;
			forwardFriction = car.FrontRightWheelCollider.forwardFriction;
			forwardFriction.stiffness = fstiffness;
			car.FrontRightWheelCollider.forwardFriction = forwardFriction;
		} else {
			// Stiffness returns to 1.75 on every frame that Jump is not held.
			WheelFrictionCurve forwardFriction = car.RearLeftWheelCollider.forwardFriction;
			forwardFriction.stiffness = 1.75f;
			car.RearLeftWheelCollider.forwardFriction = forwardFriction;
			forwardFriction = car.RearRightWheelCollider.forwardFriction;
			forwardFriction.stiffness = 1.75f;
			car.RearRightWheelCollider.forwardFriction = forwardFriction;
			forwardFriction = car.FrontLeftWheelCollider.forwardFriction;
			forwardFriction.stiffness = 1.75f;
			car.FrontLeftWheelCollider.forwardFriction = forwardFriction;
			forwardFriction = car.FrontRightWheelCollider.forwardFriction;
			forwardFriction.stiffness = 1.75f;
			car.FrontRightWheelCollider.forwardFriction = forwardFriction;
		}
			
	}
}
