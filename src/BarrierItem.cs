/*
 * Reacts once to a collision with a Player-tagged object: the first such hit sets hasHit and
 * enables every collider in itemColliders. Later hits are ignored.
 */
using UnityEngine;
using DG.Tweening;
using ExtensityMethodLibrary;

public class BarrierItem : MonoBehaviour {
    public bool hasHit = false;
    public Collider[] itemColliders;
    public float destoryDelay=-1;

    void Start()
    {
    }

    [ContextMenu("InitCollider")]
    public void InitCollider()
    {
        // Collects the colliders on this object and its children, leaving out inactive ones by
        // default. The array must be filled, here or in the inspector, before a hit can enable
        // anything.
        itemColliders = gameObject.GetComponentsInChildren<Collider>();
    }

    [ContextMenu("ToggleEnableCollider")]
    public void ToggleEnableCollider()
    {
        // Despite its name, this only ever enables the colliders.
        for (int i = 0; i < itemColliders.Length; i++)
        {
            itemColliders[i].enabled = true;
        }
    }


	public void OnCollisionEnter(Collision collision)	
    {
        if (!collision.gameObject.CompareTag("Player"))
        {
            return;
        }

        // if has been hit return.
        if (hasHit)
        {
            return;
        }

        hasHit = true;
        ToggleEnableCollider();
    }
}
