/*
 * Turns a set of child colliders on or off to follow whether the player's car can be controlled.
 * At Start it subscribes to the FreshAirCollider notification and enables the colliders. Each
 * refresh reads carTarget.canControl and shows or hides every collider in peopleColliders.
 */
using UnityEngine;
using System.Collections.Generic;

public class DancePeopleAirCollider : MonoBehaviour
{
    public RCCCarControllerV2 carTarget=null;
    public List<Collider> peopleColliders=new List<Collider>();

    public void Reset()
    {
        // Reset runs in the editor when the component is added, so the list is filled in advance.
        GetChildColliders();
    }

    void Start()
    {
        NotificationCenter.DefaultCenter.AddObserver(this, "FreshAirCollider");
        ShowAirCollider();
    }

    void Update()
    {

    }

    [ContextMenu("GetChildColliders")]
    public void GetChildColliders()
    {
        peopleColliders.Clear();
        peopleColliders.AddRange(gameObject.GetComponentsInChildren<Collider>());
    }

    [ContextMenu("FreshAirCollider")]
    public void FreshAirCollider()
    {
        // The context-menu entry passes null, because the note is never read.
        FreshAirCollider(null);
    }

    public void FreshAirCollider(NotificationCenter.Notification note)
    {
        if (carTarget == null)
        {
            // carTarget is filled from CarParkGameRule.instanse on the first refresh and reused
            // after that.
            carTarget = CarParkGameRule.instanse.userCar;
        }
        
        if (carTarget.canControl)
        {
            ShowAirCollider();
        }
        else
        {
            HideAirCollider();
        }
    }

    public void HideAirCollider()
    {
        ToggleAirColliders(false);
    }

    public void ToggleAirColliders(bool targetEnabled)
    {
        for (int i = 0; i < peopleColliders.Count; i++)
        {
            peopleColliders[i].enabled = targetEnabled;
        }
    }

    public void ShowAirCollider()
    {
        ToggleAirColliders(true);
    }
}
