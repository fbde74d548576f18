/*
 * Tints this renderer's material once at start, then scrolls its main texture horizontally by
 * speed per second.
 */
using UnityEngine;

public class ParkTextrues : MonoBehaviour
{
	public Color color;
	public Vector2 vec = Vector2.zero;
	public float speed = 1;
	void Start()
	{
		GetComponent<Renderer>().material.SetColor("_TintColor", color);
	}
	
	// Update is called once per frame
	void Update()
	{
		vec.x += speed * Time.deltaTime;
		GetComponent<Renderer>().material.SetTextureOffset("_MainTex", vec);
		// The offset is applied before this wrap, so one frame can show x slightly above 1.
		if (vec.x > 1)
		{
			vec.x = 0;
		}

	}
}
