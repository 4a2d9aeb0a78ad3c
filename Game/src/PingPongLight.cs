/*
 * Slides the object along x at two units per second between xCenter − width/2 and xCenter +
 * width/2. For example, with width 10 it ranges from −5 to +5. It keeps y and z unchanged.
 */
using UnityEngine;

public class PingPongLight : MonoBehaviour
{
	public float xCenter;
	public int width = 10;

	void Start()
	{}

	void Update()
	{
		transform.position = new Vector3(xCenter + Mathf.PingPong(Time.time * 2, width) - width / 2f, transform.position.y,
		                                 transform.position.z);
	}
}
