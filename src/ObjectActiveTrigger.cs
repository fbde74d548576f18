/*
 * Shows a target object while a matching collider is inside this trigger and hides it when one
 * leaves. A collider matches if its root object is on the named layer, it is not itself a trigger,
 * and its own name contains the keyword (an empty keyword matches any name). No count is kept, so
 * the first matching exit hides the target even if another match is still inside. Without a target
 * the script disables itself.
 */
using UnityEngine;

public class ObjectActiveTrigger : MonoBehaviour {

    public GameObject targetObject;
    public string targetLayerName;
    public bool hideObjectInStart = true;
    public string targetKeyWords = "car";

    public bool TriggerCondition(Collider other)
    {
        // The layer is read from the root object, not from the collider's own object; an unknown
        // layer name gives -1, which no layer equals.
        if (other.transform.root.gameObject.layer == LayerMask.NameToLayer(targetLayerName) && !other.isTrigger)//Layer检测
        {
            if (string.IsNullOrEmpty(targetKeyWords) || other.gameObject.name.Contains(targetKeyWords))//根据名称进一步筛选
            {
                return true;
            }
        }
        return false;
    }

    public void Awake()
    {
        if (targetObject == null)
        {
            enabled = false;  //没有目标对象，禁用此脚本
        }
    }
	// Use this for initialization
	void Start () {
        if (targetObject != null)
        {
            if (hideObjectInStart)
            {
                targetObject.SetActive(false);
            }
        }
        else
        {
            enabled = false;//没有目标对象，禁用此脚本
        }
	}
	void OnTriggerEnter(Collider other)
    {
        
        if (TriggerCondition(other))
        {
            ToggleObjectActive(true);
        }
    }

    void ToggleObjectActive(bool targetState)//改变目标对象的active状态
    {
        if (targetObject != null)
        {
            // Calls SetActive only when the state actually changes.
            if (targetObject.activeSelf != targetState)
            {
                targetObject.SetActive(targetState);
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (TriggerCondition(other))
        {
            ToggleObjectActive(false);
        }

    }
}
