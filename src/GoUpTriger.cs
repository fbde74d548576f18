/*
 * Lets a player standing in this trigger press V to get into the linked car or C to get out. Each
 * choice plays a fade and the "Ride" sound, then switches the car's VehicleController isCanUse
 * flag and posts a RideCar or UnRideCar notification carrying this component.
 */
using System.Collections;
using UnityEngine;

public class GoUpTriger : MonoBehaviour
{
    public GameObject car;
    public bool havePeople;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Both keys count only while someone is in the trigger.
        if (havePeople && Input.GetKeyDown(KeyCode.V))
        {
            // DoRide and DoUnRide have no direct caller in this class; they are named only by
            // these strings, so renaming them means changing the strings too.
            FadeEffect.DoFade(1, gameObject, "DoRide");
            MasterAudio.PlaySound("Ride");
        }
        if (havePeople && Input.GetKeyDown(KeyCode.C))
        {
            FadeEffect.DoFade(1, gameObject, "DoUnRide");
            MasterAudio.PlaySound("Ride");
        }


    }
    void DoUnRide()
    {
        Hashtable userInfo = new Hashtable();
        // Listeners find this trigger under the "RideCar" key in both notifications.
        userInfo.Add("RideCar", this);



        car.GetComponent<VehicleController>().isCanUse = false;
        NotificationCenter.DefaultCenter.PostNotification(this, "UnRideCar", userInfo);
    }
    void DoRide()
    {
        car.GetComponent<VehicleController>().isCanUse = true;
        Hashtable userInfo = new Hashtable();
        userInfo.Add("RideCar", this);


        NotificationCenter.DefaultCenter.PostNotification(this, "RideCar", userInfo);
    }
    private void OnTriggerEnter(Collider other)
    {
        // Any collider sets the flag, with no check on what entered.
        havePeople = true;
    }
    private void OnTriggerExit(Collider other)
    {
        // Any collider leaving clears the flag, even if another is still inside.
        havePeople = false;
    }
}
