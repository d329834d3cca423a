/*
 * At Start, sets a random local z rotation from 0 to 360 degrees and keeps the x and y angles.
 */
using UnityEngine;

public class RandomizeZ : MonoBehaviour
{
	private float minZ;

	private float maxZ = 360f;

	protected void Start()
	{
		transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, Random.Range(minZ, maxZ));
	}
}
