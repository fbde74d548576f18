/*
 * Reparents this object under targetParent in Awake or Start, as initInAwake chooses; with no
 * target it goes under one shared empty object.
 */
using UnityEngine;

public class SetParent : MonoBehaviour
{
    public bool initInAwake;
    public Transform targetParent;
    /// <summary>
    /// Static, so every instance reuses one empty parent; it is created on first need and again
    /// after it has been destroyed.
    /// </summary>
    public static Transform emptyParent;

    private void Awake()
    {
        if (initInAwake)
        {
            Init();
        }
    }

    // Use this for initialization
    void Start()
    {
        //进行父物体设置
        if (!initInAwake)
        {
            Init();
        }
    }

    private void Init()
    {
        if (targetParent == null)//没有目标时，设置父物体为空物体
        {
            if (emptyParent == null)
            {
                emptyParent = new GameObject("Empty Parent").transform;
            }

            targetParent = emptyParent;
        }
        transform.parent = targetParent;
    }
}
