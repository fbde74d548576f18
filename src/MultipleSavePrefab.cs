/*
 * Keeps a public, Inspector-editable list of GameObject references on a scene component.
 */
using UnityEngine;
using System.Collections.Generic;

public class MultipleSavePrefab : MonoBehaviour
{
    public List<GameObject> targetObjects = new List<GameObject>();

    void Start()
    {

    }

    void Update()
    {

    }
}
