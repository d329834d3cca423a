/*
 * Schedules this object's removal after DestroyInSeconds. It spawns deathPrefab immediately at
 * start, one unit toward negative Z, and removes that effect after one second.
 */
using UnityEngine;

public class ExplodeAfterSomeTimeOut : MonoBehaviour {
	public float DestroyInSeconds;
	[SerializeField] protected GameObject deathPrefab = null;


    void Start () 
	{
		Destroy (gameObject, DestroyInSeconds);
		GameObject eDeath = Instantiate (deathPrefab, transform.position - Vector3.forward, Quaternion.identity);
		Destroy (eDeath, 1f);
	}
}
