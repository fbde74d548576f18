/*
 * Pauses the game on Start and lets a left click close the tip and resume, but only after one
 * second.
 */
using UnityEngine;
using DG.Tweening;

public class Tip : MonoBehaviour
{

    public bool readOver;
    void Start()
    {
        // DOTween's delayed call ignores the time scale by default, so the one-second wait still
        // runs while paused.
        DOVirtual.DelayedCall(1, ReadOver);
        Time.timeScale = 0;
    }
    void ReadOver()
    {
        readOver = true;
    }
    // Update is called once per frame
    void Update()
    {
        if (readOver)
        {
            if (Input.GetMouseButtonDown(0))
            {
                Destroy(gameObject);
                Time.timeScale = 1;
            }
        }

    }
}
