/*
 * Swings the object back and forth along x around its start position, with a speed and amplitude
 * drawn once at Start.
 */
using UnityEngine;

public class RotateRandomOrbitX : MonoBehaviour
{
	private Vector3 centerPosition;

	private float time;

	public float speed = 2f;

	public float radius = 2f;

	public float minSpeed = 2f;

	public float maxSpeed = 3f;

	public float minRadius = 3f;

	public float maxRadius = 4f;

	protected void Start()
	{
		centerPosition = transform.position;
		// These overwrite the public speed and radius, so values set for those two in the
		// inspector have no effect; a speed between 2 and 3 gives a period of about 2.1 to 3.1
		// seconds.
		speed = Random.Range(minSpeed, maxSpeed);
		radius = Random.Range(minRadius, maxRadius);
	}

	protected void Update()
	{
		transform.position = new Vector3(Mathf.Sin(time) * radius, 0f, 0f) + centerPosition;
		time += speed * Time.deltaTime;
	}
}
