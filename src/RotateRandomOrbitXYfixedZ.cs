/*
 * Moves the object around its start position with a sine wave on x and a faster sine wave on y,
 * both driven by one shared time value, while z stays at a fixed offset.
 */
using UnityEngine;

public class RotateRandomOrbitXYfixedZ : MonoBehaviour
{
	private Vector3 centerPosition;

	private float time;

	public float speed = 2f;

	public float radius = 2f;

	public float stretch = 1f;

	public float minSpeed = 2f;

	public float maxSpeed = 3f;

	public float minRadius = 3f;

	public float maxRadius = 4f;

	public float Yspeed = 2f;

	public float Yradius = 2f;

	public float Ystretch = 1f;

	public float YminSpeed = 2f;

	public float YmaxSpeed = 3f;

	public float YminRadius = 3f;

	public float YmaxRadius = 4f;

	/// <summary>
	/// Multiplies the frequency of the y wave: at 10, y makes ten full swings for each x swing.
	/// </summary>
	public float YTimeBoost = 10f;

	/// <summary>
	/// Added to the start z rather than used as an absolute z: a start z of 5 with 0.1 gives 5.1.
	/// </summary>
	public float fixedZ = 0.1f;

	protected void Start()
	{
		centerPosition = transform.position;
		speed = Random.Range(minSpeed, maxSpeed);
		radius = Random.Range(minRadius, maxRadius);
		Yspeed = Random.Range(YminSpeed, YmaxSpeed);
		Yradius = Random.Range(YminRadius, YmaxRadius);
	}

	protected void Update()
	{
		// The x amplitude is radius times stretch, so stretch 1.5 with radius 4 swings x up to 6
		// units from the centre.
		transform.position = new Vector3(Mathf.Sin(time) * radius * stretch, Mathf.Sin(time * YTimeBoost) * Yradius, fixedZ) + centerPosition;
		time += speed * Time.deltaTime;
	}
}
