using System.Collections;
using UnityEngine;
using DG.Tweening;

public class RideTriger : MonoBehaviour
{

    public GameObject car;


    public bool havePeople;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        // V rides and C leaves, only while someone is in the trigger. The method names are passed
        // as strings, so renaming DoRide or DoUnRide means changing these strings too.
        if (havePeople && Input.GetKeyDown(KeyCode.V))
        {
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

        Hashtable table = new Hashtable();
        table.Add("RideCar", this);
        if (car.GetComponent<VehicleController>())
        {
            car.GetComponent<VehicleController>().isCanUse = false;
        }
        // Listeners find this trigger under the key "RideCar".
        NotificationCenter.DefaultCenter.PostNotification(this, "UnRideCar", table);
    }
    void DoRide()
    {
        // The car must carry a VehicleController here.
        car.GetComponent<VehicleController>().isCanUse = true;
        Hashtable table = new Hashtable();
        table.Add("RideCar", this);
        NotificationCenter.DefaultCenter.PostNotification(this, "RideCar", table);
    }

    void OnTriggerEnter(Collider other)
    {
        // Holds only the latest enter or exit, from any collider.
        havePeople = true;
    }
    void OnTriggerExit(Collider other)
    {
        havePeople = false;
    }

}
