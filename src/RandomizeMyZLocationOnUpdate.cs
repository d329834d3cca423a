/*
 * Draws a random local z once in Awake and writes it back every frame while keeping x and y, so
 * any other change to z is undone.
 */
using UnityEngine;

public class RandomizeMyZLocationOnUpdate : MonoBehaviour
{
	public float minZ = 1f;

	public float maxZ = 100f;

	public float theZ = 999f;

	private void Awake()
	{
		theZ = Random.Range(minZ, maxZ);
	}

	private void Update()
	{
		Vector3 localPosition = transform.localPosition;
		localPosition.z = theZ;
		transform.localPosition = localPosition;
	}
}
