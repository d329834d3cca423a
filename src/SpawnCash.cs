/*
 * Spawns bursts of randomly chosen prefabs at this object's position and rotation on a repeating
 * timer. Each tick starts a coroutine that creates a random number of copies, one every spawnDelay
 * seconds.
 */
using UnityEngine;

using System.Collections;

using System.Collections.Generic;

using Rotorz.PixelCameraKit;

using UnityEngine.UI;

using Play.Sound;


using JaldeVia.CameraAnimations;



using System;




using UnityEngine.SceneManagement;

using UnityEngine.Purchasing;

using UnityEngine.Analytics;

using UnityEngine.Advertisements;

using UnityEngine.Events;



public class SpawnCash : MonoBehaviour

{



	public Transform[] myPrefabs;

	public int flipCoin;

	public float delayUntilSpawnerBecomesActiveInSeconds = 5f;

	public float spawnFrequencyInSeconds = 5f;

	public int maximumSpawnCount = 5;



	public int mySpawned = 8;



	public int minSpawn = 5;

	public int maxSpawn = 15;



	public float spawnDelay = .03f;



	private void Awake()

	{

		InvokeRepeating("CheckSpawnPowerUp", delayUntilSpawnerBecomesActiveInSeconds, spawnFrequencyInSeconds);

	}



	void CheckSpawnPowerUp()

	{

		// This pick is only logged, because SpawnMultiples draws a new index for each copy.
		flipCoin = UnityEngine.Random.Range(0, myPrefabs.Length);

		Debug.Log("flipcoin = " + flipCoin);



		StartCoroutine(SpawnMultiples());

	}



	IEnumerator SpawnMultiples()

	{

		// Integer Range excludes the maximum, so the defaults of 5 and 15 give 5 to 14 copies. At
		// 0.03 seconds apart, a burst of 14 takes about 0.42 seconds.
		mySpawned = UnityEngine.Random.Range(minSpawn, maxSpawn);



		for (int i = 0; i < mySpawned; i++)

		{

			flipCoin = UnityEngine.Random.Range(0, myPrefabs.Length);

			var instance = Instantiate(myPrefabs[flipCoin], transform.position, transform.rotation);

			yield return new WaitForSeconds(spawnDelay);

		}

	}

}
