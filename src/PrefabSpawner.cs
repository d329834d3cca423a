/*
 * Spawns a single prefab at this position on a repeating timer, rotated randomly about z. It
 * spawns only when no collider on the prefab's layer lies within 0.5 units and fewer than
 * maximumSpawnCount of its spawns are alive. Enabled spawners are kept in a static Register, so
 * ResetSpawners can restart all timers together, and destroying the spawner destroys its surviving
 * spawns.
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



public class PrefabSpawner : MonoBehaviour

{

    public static readonly HashSet<PrefabSpawner> Register = new HashSet<PrefabSpawner>();



    public Transform prefab;

    public float delayUntilSpawnerBecomesActiveInSeconds = 5f;

    public float spawnFrequencyInSeconds = 5f;

    public int maximumSpawnCount = 5;



    private readonly List<Transform> _activeInstances = new List<Transform>();



    public static void ResetSpawners()

    {

        foreach (var spawner in Register)

        {

            // Without this cancel, the restart would add a second repeating call beside the one
            // started in Awake.
            spawner.CancelInvoke("CheckSpawnPrefabs");

            spawner.InvokeRepeating("CheckSpawnPrefabs", spawner.delayUntilSpawnerBecomesActiveInSeconds,

                spawner.spawnFrequencyInSeconds);

        }

    }



    private void Awake()

    {

        InvokeRepeating("CheckSpawnPrefabs", delayUntilSpawnerBecomesActiveInSeconds, spawnFrequencyInSeconds);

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



    private void CheckSpawnPrefabs()

    {

        // Destroyed spawns compare equal to null, so removing them leaves only live objects in the
        // count below.
        _activeInstances.RemoveAll(instance => instance == null);



        if (_activeInstances.Count >= maximumSpawnCount)

        {

            return;

        }



        // Check free space

        var obstacle = Physics2D.OverlapCircle(transform.position, 0.5f, 1 << prefab.gameObject.layer);

        if (obstacle == null)

        {

            // Integer Range(0, 360) gives whole degrees from 0 to 359.
            var instance = Instantiate(prefab, transform.position, Quaternion.Euler(0, 0, UnityEngine.Random.Range(0, 360)));

            _activeInstances.Add(instance);

        }

    }

}
