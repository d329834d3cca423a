/*
 * Moves the object around a horizontal circle of the given radius, centred on its start position;
 * speed is in radians per second.
 */
using UnityEngine;

public class RotateOrbitXZ : MonoBehaviour
{
	private Vector3 centerPosition;

	private float time;

	public float speed = 2f;

	public float radius = 2f;

	protected void Start()
	{
		centerPosition = transform.position;
	}

	protected void Update()
	{
		// At time 0 the object jumps to the centre plus (0, 0, radius), not to its start point;
		// speed 2 gives one loop about every 3.14 seconds.
		transform.position = new Vector3(Mathf.Sin(time) * radius, 0f, Mathf.Cos(time) * radius) + centerPosition;
		time += speed * Time.deltaTime;
	}
}
