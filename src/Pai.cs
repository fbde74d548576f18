/*
 * Pulses this object's own material colour to half white and back forever with a sine ease, and
 * draws a yellow gizmo sphere at the object while the static show flag is set.
 */
using UnityEngine;
using DG.Tweening;

public class Pai : MonoBehaviour {

    static bool show = true;
    public Material mat;
	// Use this for initialization
	void Start () {

        mat = GetComponent<Renderer>().material;

        mat.DOColor(Color.white * 0.5f, 0.8f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine);

    }
	
	// Update is called once per frame
	void Update () {
	
	}



    void OnDrawGizmos()
    {
        if (show)
        {
            Gizmos.color = Color.yellow;
            Gizmos.DrawSphere(transform.position, 5);
        }
    }
}
