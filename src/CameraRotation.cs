/*
 * Orbits an object with mouse drags and zooms it with the scroll wheel. Yaw X and pitch Y are the
 * only rotation state, and the rotation is rebuilt from them as yaw applied to an already pitched
 * object.
 */
using UnityEngine;

public class CameraRotation : MonoBehaviour
{

    public float X = 0.0f;
    public float Y = 0.0f;
    public float Speed = 0.2f;
    public float MaxY = 60.0f;
    public float MinY = -10.0f;

    void Start()
    {
        transform.rotation = Quaternion.Euler(0.0f, X, 0.0f) * Quaternion.Euler(Y, 0.0f, 0.0f);
    }

    void Update()
    {
    }

    void OnGUI()
    {
        if (Event.current.type == EventType.MouseDrag)
        {
            // Adding 360 before the modulo keeps X in 0..360 for small negative drags, e.g. X = 1,
            // Speed 0.2, delta.x = -10 gives (1 - 2 + 360) % 360 = 359.
            X = (X + Speed * Event.current.delta.x + 360.0f) % 360.0f;

            Y = Mathf.Clamp(Y + Speed * Event.current.delta.y, MinY, MaxY);
        }
        if (Event.current.type == EventType.ScrollWheel)
        {
            // Scale is multiplied by 0.99 to the power of -delta.y, so delta.y = 1 divides it by
            // 0.99 (about 1% larger) and -1 shrinks it by 1%.
            transform.localScale = transform.localScale * Mathf.Pow(0.99f, -Event.current.delta.y);
        }

        // Runs for every GUI event, so an edited X or Y in the inspector also takes effect.
        transform.rotation = Quaternion.Euler(0.0f, X, 0.0f) * Quaternion.Euler(Y, 0.0f, 0.0f);



    }
}
