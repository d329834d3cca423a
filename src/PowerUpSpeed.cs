/*
 * Power-up that turns on the player's rapid speed when a Player-tagged actor collects it, storing
 * the multiplier and duration in static fields on Player. While the effect is already on, further
 * pickups are refused rather than stacked or extended.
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



public sealed class PowerUpSpeed : PowerUp

{

    [FormerlySerializedAs ("LengthOfPowerupInSeconds")]

	[SerializeField]

	private float _lengthOfPowerupInSeconds;



    [FormerlySerializedAs ("speedRateMultiplier")]

	[SerializeField]

	private float _speedRateMultiplier = 2;



	public float SpeedRateMultiplier

	{

		get { return _speedRateMultiplier; }

		set { _speedRateMultiplier = value; }

	}



	public float LengthOfPowerupInSeconds

	{

		get { return _lengthOfPowerupInSeconds; }

		set { _lengthOfPowerupInSeconds = value; }

	}



    protected override bool OnActorCollect(GameObject actor)

    {

        if (actor.CompareTag("Player"))

        {

            return OnPlayerCollect(actor);

        }

        // Non-player actors are ignored and reported as not collected.
        return false;

    }



    private bool OnPlayerCollect(GameObject actor)

    {

        if (Player.rapidSpeedEnabled == true)

		{

			// Returning false leaves the running effect's multiplier and duration untouched.
			return false;

		}

		else

		{			

			Player.rapidSpeedEnabled = true;

			Player.adjustableSpeedRate = SpeedRateMultiplier;

			Player.lengthOfRapidSpeedInSeconds = LengthOfPowerupInSeconds;



			return true;

		}

    }

}
