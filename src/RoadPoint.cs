/*
 * A road point that links to the next one and destroys itself in Start.
 */
using UnityEngine;

public class RoadPoint : MonoBehaviour
{

    public RoadPoint next;

    void Start()
    {
        Destroy(gameObject);
    }
    void LoadCar()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }
    void OnDrawGizmos()
    {
    }
    void OnTriggerEnter(Collider other)
    {
        // With no link of its own, it takes the overlapping point's next link and destroys that
        // point, splicing it out.
        if (next == null&&other.GetComponent<RoadPoint>())
        {
            next = other.GetComponent<RoadPoint>().next;
            Destroy(other.gameObject);
        }
    }
}
