/*
 * Statically batches all child meshes at Start and optionally keeps the object across scene loads.
 */
using UnityEngine;

using PrefabEvolution;

public class BatchScene : MonoBehaviour {
    public bool dontDestoy;
	// Use this for initialization
	void Start () {
        StaticBatchingUtility.Combine(gameObject);

        if (dontDestoy)
        {
            DontDestroyOnLoad(gameObject);
        }
	}

  
    /// <summary>
    /// Editor context-menu action that strips every EvolvePrefab component under this object.
    /// </summary>
    [ContextMenu("clear")]
    void ClearPre()
    {
        EvolvePrefab[] evolvePres = transform.GetComponentsInChildren<EvolvePrefab>();
        for (int i = 0; i < evolvePres.Length; i++)
        {
            DestroyImmediate(evolvePres[i]);
        }
    }
}
