/*
 * Places amount copies of prefab at equal angles and offsetAmount from a centre, once in Start.
 * The copies are parented to parent when it is set, or to this object otherwise. When parent is
 * set, each copy is also turned to face it.
 */
using Rotorz.PixelCameraKit;

using UnityEngine;

using UnityEngine.UI;

using Play.Sound;


using JaldeVia.CameraAnimations;







using UnityEngine.SceneManagement;


using UnityEngine.Purchasing;

using UnityEngine.Analytics;

using UnityEngine.Advertisements;

using UnityEngine.Events;



class SpawnAroundAndRotate : MonoBehaviour

{

	public GameObject prefab;

	public Transform parent;

	public int amount = 8;

	public float offsetAmount = 1f;



	void Start()

	{

		// amount 6 gives a 60 degree step between copies.
		float stepAngle = 360f / amount;



		Quaternion rotationStep = Quaternion.AngleAxis(stepAngle, transform.forward);

		Quaternion angle = Quaternion.identity;



		for (int i = 0; i < amount; i++)

		{

			Vector3 pos = angle * transform.up * offsetAmount;



			if (parent == null)

			{

				var go = Instantiate(prefab, transform.position + pos, Quaternion.identity);

				go.transform.parent = transform;

			}
			else

			{

				var go = Instantiate(prefab, parent.position + pos, Quaternion.identity);

				go.transform.parent = parent;

				// LookAt aims each copy's forward axis at parent's position, while copies placed
				// around this object keep identity rotation.
				go.transform.LookAt(parent);



			}



			angle *= rotationStep;

		}

	}

}
