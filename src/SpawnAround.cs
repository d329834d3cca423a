/*
 * In Start, places amount copies of prefab evenly on a circle of radius offsetAmount. The circle
 * is centred on parent when one is set and on this object otherwise, and each copy becomes a child
 * of that centre.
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



class SpawnAround : MonoBehaviour

{

	public GameObject prefab;



	public Transform parent;



	public int amount = 8;



	public float offsetAmount = 1f;

	void Start()

	{

		// With amount 8, the copies sit 45 degrees apart.
		float stepAngle = 360f / amount;



		Quaternion rotationStep = Quaternion.AngleAxis(stepAngle, transform.forward);

		Quaternion angle = Quaternion.identity;



		for (int i = 0; i < amount; i++)
		{

			// This object's up vector is turned about its own forward axis, so the first copy sits
			// straight up even when the circle is centred on parent.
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

			}



			angle *= rotationStep;

		}

	}

}
