/*
 * At Start, applies one random factor between minScale and maxScale to all three axes, so the
 * object's proportions stay the same.
 */
using UnityEngine;

public class RandomScale : MonoBehaviour
{
	private float randomScale;

	public float minScale = 0.85f;

	public float maxScale = 1.15f;

	private void Start()
	{
		randomScale = Random.Range(minScale, maxScale);
		transform.localScale = new Vector3(randomScale, randomScale, randomScale);
	}
}
