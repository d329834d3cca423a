/*
 * In Awake, places the object at a random local z between minZ and maxZ and sets local x and y to
 * zero.
 */
using UnityEngine;

public class RandomizeMyZLocation : MonoBehaviour
{
	public float minZ = 1f;

	public float maxZ = 100f;

	private void Awake()
	{
		transform.localPosition = new Vector3(0f, 0f, Random.Range(minZ, maxZ));
	}
}
