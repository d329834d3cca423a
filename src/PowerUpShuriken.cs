/*
 * Power-up that spawns DamagerPrefab at its own position, one unit along negative z, when a
 * Player-tagged actor collects it. Other actors are ignored, and the call returns false for them.
 */
using Rotorz.PixelCameraKit;

using UnityEngine;

using UnityEngine.UI;

using Play.Sound;


using JaldeVia.CameraAnimations;

using Pixelplacement;








using UnityEngine.SceneManagement;


using UnityEngine.Purchasing;

using UnityEngine.Analytics;

using UnityEngine.Advertisements;

using UnityEngine.Events;

using UnityEngine.Serialization;





public sealed class PowerUpShuriken : PowerUp

{

    [FormerlySerializedAs ("damagerPrefab")]

	[SerializeField]

	private GameObject _damagerPrefab;



	public GameObject DamagerPrefab

	{

		get { return _damagerPrefab; }

		set { _damagerPrefab = value; }

	}



    protected override bool OnActorCollect(GameObject actor)

    {

        if (actor.CompareTag("Player"))

        {

            return OnPlayerCollect(actor);

        }

        return false;

    }



	private bool OnPlayerCollect(GameObject actor)

	{

		// The copy gets identity rotation and no parent, and no reference to it is kept.
		Instantiate(DamagerPrefab, transform.position - Vector3.forward, Quaternion.identity);



		return true;

	}

}
