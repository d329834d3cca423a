/*
 * Power-up that switches on the player's scale effect when a Player-tagged actor collects it,
 * writing the scale and duration into static fields on Player. Picking up another while the effect
 * runs restarts its timer with this pickup's values.
 */
using UnityEngine;



using Rotorz.PixelCameraKit;

using UnityEngine.UI;

using Play.Sound;


using JaldeVia.CameraAnimations;







using UnityEngine.SceneManagement;

using UnityEngine.Purchasing;

using UnityEngine.Analytics;

using UnityEngine.Advertisements;

using UnityEngine.Serialization;



public sealed class PowerUpScalePlayer : PowerUp

{

    [FormerlySerializedAs ("LengthOfPowerupInSeconds")]

	[SerializeField]

	private float _lengthOfPowerupInSeconds;



    [FormerlySerializedAs ("newPlayerScale")]

	[SerializeField]

	private float _newPlayerScale = 1.5f;



	public float NewPlayerScale
	{

		get { return _newPlayerScale; }

		set { _newPlayerScale = value; }

	}



	public float LengthOfPowerupInSeconds
	{

		get { return _lengthOfPowerupInSeconds; }

		set { _lengthOfPowerupInSeconds = value; }

	}



    protected override bool OnActorCollect(GameObject actor)

    {

        // Any other actor gets no effect, and the call returns false.
        if (actor.CompareTag("Player"))

        {

            return OnPlayerCollect(actor);

        }

        return false;

    }



    private bool OnPlayerCollect(GameObject actor)

    {

		Player.playerScaleEnabled = true;

		// Zeroing the elapsed time here is what restarts the effect's duration, even if it was
		// already running.
		Player.secondsSincePlayerScaleBegan = 0;



        // Scale and length come from this pickup's Inspector fields, with a scale of 1.5 unless
        // changed.
        Player.newPlayerScale = NewPlayerScale;

		Player.lengthOfPlayerScaleInSeconds = LengthOfPowerupInSeconds;



		return true;

    }

}
