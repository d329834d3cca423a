/*
 * Spawns one prefab at a random z rotation on a repeating timer. Its start delay, interval and
 * spawning length are drawn between Inspector bounds. Spawning starts in Awake unless it waits for
 * an alarm, in which case Update starts it once the linked Sandbag reports being alarmed;
 * StartSpawning is public, so other code can start it too. Each tick may move the spawn point,
 * then returns early for the live cap, the lifetime cap, the time limit or an occupied spot, and
 * otherwise instantiates.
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



public class PrefabSpawnerNew : MonoBehaviour

{

    public static readonly HashSet<PrefabSpawnerNew> Register = new HashSet<PrefabSpawnerNew>();



    [Header("-------------------- SPAWN LIMIT", order = 1)]

    public bool stopSpawningAtLifetimeMax = false;

    /// <summary>
    /// With stopSpawningAtLifetimeMax set and this left at 0, every tick returns early and nothing
    /// spawns.
    /// </summary>
    public int lifetimeMaxSpawned = 0;

    private int lifetimeSpawnCount = 0;



    [Header("-------------------- SPAWN TIME", order = 1)]

    public bool stopSpawningAfterTime = false;

    /// <summary>
    /// Drawn again in StartSpawning and on every tick, so the time cutoff in CheckSpawnPrefabs
    /// shifts from tick to tick.
    /// </summary>
    private float lengthOfSpawningInSeconds = 0;

    public float minLengthOfSpawningInSeconds = 0;

    public float maxLengthOfSpawningInSeconds = 0;

    private float secondsSinceSpawningBegan = 0;

    /// <summary>
    /// When false, spawned objects stay in the scene after the spawner is destroyed.
    /// </summary>
    public bool ifDestroyedThenDestroyPrefabs;

    public Transform prefab;



    [Header("-------------------- SPAWN IF ALARMED", order = 1)]

    public bool startSpawningOnlyIfGameobjectIsAlarmed = false;

    public GameObject gameobjectThatGetsAlarmed;

    private bool spawningHasBegun;



    [Header("-------------------- START DELAY", order = 1)]

    public float minDelayUntilSpawnerBecomesActiveInSeconds = 5f;

    public float maxDelayUntilSpawnerBecomesActiveInSeconds = 5f;

    /// <summary>
    /// Hidden from the Inspector because StartSpawning overwrites it with a value drawn between the
    /// min and max above.
    /// </summary>
    [HideInInspector]

    public float delayUntilSpawnerBecomesActiveInSeconds = 5f;



    [Header("-------------------- SPAWN FREQUENCY", order = 1)]

    public float minSpawnFrequencyInSeconds = 5f;

    public float maxSpawnFrequencyInSeconds = 5f;

    public int maximumSpawnCount = 5;

    /// <summary>
    /// Drawn again on each successful spawn, yet the running InvokeRepeating keeps its first
    /// interval until ResetSpawners restarts it.
    /// </summary>
    [HideInInspector]

    public float spawnFrequencyInSeconds = 5f;



    [Header("-------------------- PREFABS", order = 1)]

    public bool movePrefabsToSpawnPoints = true;



    private readonly List<Transform> _activeInstances = new List<Transform>();



    public static void ResetSpawners()

    {

        foreach (var spawner in Register)

        {

            if (spawner.spawningHasBegun == false) continue; // one waiting for its alarm keeps waiting

            spawner.CancelInvoke("CheckSpawnPrefabs");

            // Each spawner restarts with the delay and interval it last drew, not with fresh ones.
            spawner.InvokeRepeating("CheckSpawnPrefabs", spawner.delayUntilSpawnerBecomesActiveInSeconds,

                spawner.spawnFrequencyInSeconds);

        }

    }



    private void Awake()

    {

        if (startSpawningOnlyIfGameobjectIsAlarmed == false)

        {

            StartSpawning();

        }

    }



    /// <summary>
    /// Calling this while already spawning adds a second repeating CheckSpawnPrefabs beside the
    /// first, since nothing cancels the earlier call.
    /// </summary>
    public void StartSpawning()

    {

        delayUntilSpawnerBecomesActiveInSeconds = UnityEngine.Random.Range(minDelayUntilSpawnerBecomesActiveInSeconds, maxDelayUntilSpawnerBecomesActiveInSeconds);

        spawnFrequencyInSeconds = UnityEngine.Random.Range(minSpawnFrequencyInSeconds, maxSpawnFrequencyInSeconds);

        lengthOfSpawningInSeconds = UnityEngine.Random.Range(minLengthOfSpawningInSeconds, maxLengthOfSpawningInSeconds);

        spawningHasBegun = true;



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

            if (instance != null && ifDestroyedThenDestroyPrefabs == true)

            {

                Destroy(instance.gameObject);

            }
        }

        _activeInstances.Clear();



    }



    /// <summary>
    /// Counts up only while stopSpawningAfterTime is set and spawning has begun, and polls the
    /// alarm until spawning begins.
    /// </summary>
    void Update()

    {

        if (stopSpawningAfterTime == true && spawningHasBegun)

        {

            secondsSinceSpawningBegan += Time.deltaTime;

        }



        if (spawningHasBegun == false && startSpawningOnlyIfGameobjectIsAlarmed == true)

        {

            if (gameobjectThatGetsAlarmed != null)

            {

                // The alarmed object must carry a Sandbag component.
                if (gameobjectThatGetsAlarmed.GetComponent<Sandbag>().thisSandbagHasAlreadyBeenAlarmed == true)

                {

                    StartSpawning();

                }

            }

        }

    }



    private void CheckSpawnPrefabs()

	{

        if (movePrefabsToSpawnPoints == true)

        {

            // Needs a MoveMeToSpawnPoints component on this object, and it is called on every
            // tick, even ones that end without a spawn.
            MoveMeToSpawnPoints moveMeToSpawnPoints = GetComponent<MoveMeToSpawnPoints>();

            moveMeToSpawnPoints.InstantiateSpawnIdentifier();

        }



        spawnFrequencyInSeconds = UnityEngine.Random.Range(minSpawnFrequencyInSeconds, maxSpawnFrequencyInSeconds);



        lengthOfSpawningInSeconds = UnityEngine.Random.Range(minLengthOfSpawningInSeconds, maxLengthOfSpawningInSeconds);



        // Spawns destroyed elsewhere compare equal to null, so removing them frees slots under
        // maximumSpawnCount.
        _activeInstances.RemoveAll(instance => instance == null);



        if (_activeInstances.Count >= maximumSpawnCount)

        {

            return;

        }

        if (stopSpawningAtLifetimeMax == true)

        {

            if (lifetimeSpawnCount >= lifetimeMaxSpawned)

            {

                return;

            }

        }

        // With a delay of 3 and a length of 7, spawning stops once more than 10 counted seconds
        // have passed.
        if (secondsSinceSpawningBegan > lengthOfSpawningInSeconds + delayUntilSpawnerBecomesActiveInSeconds)

        {

            return;

        }



        // Check free space

        var obstacle = Physics2D.OverlapCircle(transform.position, 0.5f, 1 << prefab.gameObject.layer);

        // An occupied spot skips the tick and does not count toward lifetimeSpawnCount.
        if (obstacle == null)

        {

            // Integer Range(0, 360) yields whole degrees from 0 to 359.
            var instance = Instantiate(prefab, transform.position, Quaternion.Euler(0, 0, UnityEngine.Random.Range(0, 360)));

            spawnFrequencyInSeconds = UnityEngine.Random.Range(minSpawnFrequencyInSeconds, maxSpawnFrequencyInSeconds);

            _activeInstances.Add(instance);

            lifetimeSpawnCount++;

        }

	}

}
