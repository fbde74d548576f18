using UnityEngine;
using DG.Tweening;

/// <summary>
/// Holds references for the loading screen; it has no behaviour of its own.
/// </summary>
public class LoadingAnimate : MonoBehaviour
{
    public Loading loading;

    public RectTransform car;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
