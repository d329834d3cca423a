/*
 * Spawns prefabs picked at random from a list on a repeating timer. Its start delay, interval and
 * spawning length are each drawn between Inspector minimums and maximums. Spawning starts in
 * Awake, or, when it waits for an alarm, once Update sees the linked Sandbag report that it has
 * been alarmed. Each tick can move the spawn point through MoveMeToSpawnPoints. It then returns
 * early for the live-count cap, the lifetime cap or the time limit, and otherwise creates one
 * instance from the "JPSOn" pool or with Instantiate.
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



class PrefabSpawnerMultiplePrefabs : MonoBehaviour
{

    [SerializeField]

    private bool stopSpawningAtLifetimeMax = false;



    /// <summary>
    /// Read only when stopSpawningAtLifetimeMax is set, and with the default of 0 no spawn happens
    /// at all then.
    /// </summary>
    [SerializeField]

    private int lifetimeMaxSpawned = 0;



    /// <summary>
    /// Counts every instance this spawner has created and never goes down when one is destroyed.
    /// </summary>
    private int lifetimeSpawnCount = 0;



    [Header("-------------------- SPAWN TIME", order = 1)]



    

    [SerializeField]

    private bool stopSpawningAfterTime = false;



    /// <summary>
    /// Upper end of the time window, drawn again in StartSpawning and on every tick.
    /// </summary>
    private float lengthOfSpawningInSeconds = 0;

    

    [SerializeField]

    private float minLengthOfSpawningInSeconds = 0;



    

    [SerializeField]

    private float maxLengthOfSpawningInSeconds = 0;



    /// <summary>
    /// Counts up only while stopSpawningAfterTime is set and spawning has begun. Otherwise it
    /// stays 0 and the time limit never applies.
    /// </summary>
    private float secondsSinceSpawningBegan = 0;



    

    /// <summary>
    /// When false, spawned objects outlive the spawner.
    /// </summary>
    [SerializeField]

    private bool ifDestroyedThenDestroyPrefabs;



    

    [SerializeField]

    private bool isSpawnedPrefabPooled = false;



    

    [SerializeField]

    private Transform[] prefabsToSpawn;

    

    [Header("-------------------- SPAWN IF ALARMED", order = 1)]

   

    [SerializeField]

    private bool startSpawningOnlyIfGameobjectIsAlarmed = false;



    [SerializeField]

    private GameObject gameobjectThatGetsAlarmed;



    /// <summary>
    /// Set by StartSpawning and never cleared, so the alarm polling in Update stops once it fires.
    /// </summary>
    private bool spawningHasBegun;



    [Header("-------------------- START DELAY", order = 1)]

    

    [SerializeField]

    private float minDelayUntilSpawnerBecomesActiveInSeconds = 5f;

    

    [SerializeField]

    private float maxDelayUntilSpawnerBecomesActiveInSeconds = 5f;



    private float delayUntilSpawnerBecomesActiveInSeconds = 5f;



    [Header("-------------------- SPAWN FREQUENCY", order = 1)]

    

    [SerializeField]

    private float minSpawnFrequencyInSeconds = 5f;

    

    [SerializeField]

    private float maxSpawnFrequencyInSeconds = 5f;

    /// <summary>
    /// Drawn again on each tick, but the running InvokeRepeating keeps the interval it started
    /// with. A new value takes effect only when ResetSpawners restarts the call.
    /// </summary>
    private float spawnFrequencyInSeconds = 5f;



    [Header("-------------------- SPAWN LIMIT", order = 1)]

    [SerializeField]

    private int maximumSpawnCount = 5;



    [Header("-------------------- PREFABS", order = 1)]

    [SerializeField]

    private bool movePrefabsToSpawnPoints = true;



    [SerializeField]

    private bool spawnWithRandomRotation = true;



    private readonly List<Transform> _activeInstances = new List<Transform>();

    private static readonly HashSet<PrefabSpawnerMultiplePrefabs> Register = new HashSet<PrefabSpawnerMultiplePrefabs>();



    /// <summary>
    /// Restarts the timer of each enabled spawner using the delay and interval it last drew.
    /// </summary>
    private static void ResetSpawners()

    {

        foreach (var spawner in Register)

        {

            if (spawner.spawningHasBegun == false) continue; // one waiting for its alarm keeps waiting

            spawner.CancelInvoke("CheckSpawnPrefabs");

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



    void StartSpawning()

    {

        // Float Range includes both bounds, so with min 2 and max 4 the delay lands anywhere from
        // 2 to 4 seconds.
        delayUntilSpawnerBecomesActiveInSeconds = UnityEngine.Random.Range(minDelayUntilSpawnerBecomesActiveInSeconds, maxDelayUntilSpawnerBecomesActiveInSeconds);

        spawnFrequencyInSeconds = UnityEngine.Random.Range(minSpawnFrequencyInSeconds, maxSpawnFrequencyInSeconds);

        lengthOfSpawningInSeconds = UnityEngine.Random.Range(minLengthOfSpawningInSeconds, maxLengthOfSpawningInSeconds);

        spawningHasBegun = true;



        // CheckSpawnPrefabs first runs after the delay and then every spawnFrequencyInSeconds.
        // Nothing cancels an earlier call here, so starting twice would schedule two repeating
        // calls.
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



    void Update()

    {

        if (stopSpawningAfterTime == true && spawningHasBegun)

        {

            secondsSinceSpawningBegan += Time.deltaTime;

        }



        // Polled every frame until spawning begins, and the alarmed object must carry a Sandbag
        // component.
        if (spawningHasBegun == false && startSpawningOnlyIfGameobjectIsAlarmed == true)

        {

            if (gameobjectThatGetsAlarmed != null)

            {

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

            // Needs a MoveMeToSpawnPoints component on this object. It runs before every check
            // below, so it happens even on ticks that spawn nothing.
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

        // With a delay of 2 and a length of 10, spawning stops once more than 12 counted seconds
        // have passed. The length was just drawn again, so this cutoff can move between ticks.
        if (secondsSinceSpawningBegan > lengthOfSpawningInSeconds + delayUntilSpawnerBecomesActiveInSeconds)

        {

            return;

        }





        var prefab = prefabsToSpawn[UnityEngine.Random.Range(0, prefabsToSpawn.Length)];

        // rotation is the exclusive upper bound of the z angle. A value of 360 gives 0 to 359
        // degrees, and 0 makes Range(0, 0) return 0.
        int rotation = 0;

        if (spawnWithRandomRotation == true)

        {

            rotation = 360;

        }



        if (isSpawnedPrefabPooled == true)

        {

            // Pooled spawns come from the pool named "JPSOn" and are tracked the same way as
            // instantiated ones.
            Transform explosion = PoolManager.Pools["JPSOn"].Spawn(prefab, transform.position, Quaternion.Euler(0, 0, UnityEngine.Random.Range(0, rotation)));

            _activeInstances.Add(explosion);

        }

        else

        {

            var instance = Instantiate(prefab, transform.position, Quaternion.Euler(0, 0, UnityEngine.Random.Range(0, rotation)));

            _activeInstances.Add(instance);

        }



        spawnFrequencyInSeconds = UnityEngine.Random.Range(minSpawnFrequencyInSeconds, maxSpawnFrequencyInSeconds);



        // Counts only ticks that actually spawned, since every early return comes before this
        // line.
        lifetimeSpawnCount++;

    }

}
