/*
 * Spawns a randomly chosen power-up prefab at this position on a repeating timer. A tick is
 * skipped when a collider already sits on the spot or when maximumSpawnCount of its spawns are
 * still alive. Each enabled spawner sits in a static Register, so ResetSpawners can restart every
 * timer at once, and OnDestroy destroys whatever spawns survive.
 */
using System;


using System.Collections.Generic;



using PathologicalGames;

using Rotorz.PixelCameraKit;

using UnityEngine;

using UnityEngine.Advertisements;

using UnityEngine.Purchasing;

using UnityEngine.Analytics;

using UnityEngine.SceneManagement;

using UnityEngine.UI;



public class PowerUpSpawner : MonoBehaviour

{

    /// <summary>
    /// Holds only enabled spawners, because OnEnable adds to it and OnDisable removes from it.
    /// </summary>
    public static readonly HashSet<PowerUpSpawner> Register = new HashSet<PowerUpSpawner>();



    public Transform[] myPrefabs;

	public int flipCoin;

    public float delayUntilSpawnerBecomesActiveInSeconds = 5f;

    public float spawnFrequencyInSeconds = 5f;

    public int maximumSpawnCount = 5;



    private readonly List<Transform> _activeInstances = new List<Transform>();



    public static void ResetSpawners()

    {

        foreach (var spawner in Register)

        {

            // Cancelling first keeps the restart from stacking a second repeating call on top of
            // the one from Awake.
            spawner.CancelInvoke("CheckSpawnPowerUp");

            spawner.InvokeRepeating("CheckSpawnPowerUp", spawner.delayUntilSpawnerBecomesActiveInSeconds,

                spawner.spawnFrequencyInSeconds);

        }

    }



    private void Awake()

    {

        InvokeRepeating("CheckSpawnPowerUp", delayUntilSpawnerBecomesActiveInSeconds, spawnFrequencyInSeconds);

    }



    private void OnEnable()

    {

        Register.Add(this);
    }



    private void OnDisable()

    {

        Register.Remove(this);

    }



    private void OnDestroy()

    {

        // Cleanup on destroy.

        foreach (var instance in _activeInstances)

        {

            if (instance != null)

            {

                Destroy(instance.gameObject);

            }
        }

        _activeInstances.Clear();



    }



    private void CheckSpawnPowerUp()

	{

        // Spawns destroyed elsewhere compare equal to null in Unity, so pruning them frees their
        // slots under maximumSpawnCount.
        _activeInstances.RemoveAll(instance => instance == null);



        if (_activeInstances.Count >= maximumSpawnCount)

        {

            return;

        }



        // Integer Range excludes its upper bound, so with three prefabs the index is 0, 1 or 2.
        flipCoin = UnityEngine.Random.Range(0, myPrefabs.Length);

		Debug.Log("flipcoin = " + flipCoin);

        // Looks for any collider on the power-up's layer within a 0.5 radius before spawning, and skips this tick if one
        // is found.
        var obstacle = Physics2D.OverlapCircle(transform.position, 0.5f,1 << (myPrefabs[flipCoin].gameObject.layer));

        if (obstacle == null)

        {

            // Range(0, 0) returns 0, so every power-up spawns with no z rotation.
            var instance = Instantiate(myPrefabs[flipCoin], transform.position, Quaternion.Euler(0, 0, UnityEngine.Random.Range(0, 0)));

            _activeInstances.Add(instance);

            Debug.Log("new prefab = " + myPrefabs[flipCoin]);

        }

	}

}
