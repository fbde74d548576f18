/*
 * Looks up components by type name under this object, storing the first match in current and all
 * matches in list, at Start or from the context menu.
 */
using UnityEngine;
using System.Collections.Generic;

public class DemoScript1 : MonoBehaviour
{
    public bool includeInactive = false;
    public string targetTypeName;
    public Component current = null;
    public List<Component> list=new List<Component>();

    void Start()
    {
        GetComponentList();
    }

    [ContextMenu("GetComponentList")]
    public void GetComponentList()
    {
        current = ExtensityMethodLibrary.ExtensityMethod.GetComponentInChildren(gameObject, targetTypeName, includeInactive);
        // includeInactive is passed to both lookups.
        list = ExtensityMethodLibrary.ExtensityMethod.GetComponentsInChildren(gameObject, targetTypeName, includeInactive);
    }

    void Update()
    {

    }
}
