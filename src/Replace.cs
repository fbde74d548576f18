/*
 * On Awake, drops this object to height 0, spawns replaceObj there with the same rotation and
 * parent, and destroys itself.
 */
using UnityEngine;

public class Replace : MonoBehaviour
{

    public GameObject replaceObj;

    void Awake()
    {
        Debug.Log("xdcfds");
        // Set before Instantiate so the replacement also lands at height 0.
        transform.position = new Vector3(transform.position.x, 0, transform.position.z);
        GameObject replacement = Instantiate(replaceObj, transform.position, transform.rotation);
        replacement.transform.parent = transform.parent;
        Destroy(gameObject);
    }
}
