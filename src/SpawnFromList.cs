/*
 * On a repeating timer, spawns bursts of randomly picked prefabs at this object's position, one at
 * a time with a short wait between them. Each tick starts a new coroutine, so bursts can overlap
 * when a burst lasts longer than the frequency. With the lifetime cap on, the coroutine counts
 * instances and Update cancels the timer at the cap, but bursts already running still finish.
 */
using System.Collections;
using UnityEngine;

public class SpawnFromList : MonoBehaviour
{
    public bool stopSpawningAtLifetimeMax;
    public int lifetimeMaxSpawned;
	public int flipCoin;
	public Transform[] myPrefabs;

	public bool randomizeZRotation;
	public float delayUntilSpawnerBecomesActiveInSeconds = 5.0f;
	public float spawnFrequencyInSeconds = 5.0f;
	public int maximumSpawnCount = 5;
	public int mySpawned = 8;
	public int minSpawn = 5;
	public int maxSpawn = 15;
	public float spawnDelay = 0.03f;
	private int lifetimeSpawnCount;

	// Use this for initialization
	void Awake () {
		InvokeRepeating("CheckSpawnPowerUp", delayUntilSpawnerBecomesActiveInSeconds, spawnFrequencyInSeconds);
    }

    // Update is called once per frame
    void Update()
	{
        if (stopSpawningAtLifetimeMax && lifetimeSpawnCount >= lifetimeMaxSpawned)
        {
            CancelInvoke("CheckSpawnPowerUp");
        }
    }

	void CheckSpawnPowerUp()
	{
        flipCoin = UnityEngine.Random.Range(0, myPrefabs.Length);
        StartCoroutine(SpawnMultiples());
    }

	IEnumerator SpawnMultiples()
	{
		// The integer Range excludes maxSpawn, so the defaults 5 and 15 give 5 to 14 instances per
		// burst.
		mySpawned = UnityEngine.Random.Range(minSpawn, maxSpawn);

		for (int i = 0; i < mySpawned; i++)
		{
			flipCoin = UnityEngine.Random.Range(0, myPrefabs.Length);
			if (randomizeZRotation)
			{
				// The integer Range gives whole-degree angles from 0 to 359.
				Instantiate(myPrefabs[flipCoin], transform.position, Quaternion.Euler(0, 0, UnityEngine.Random.Range(0, 360)));
            }
			else
			{
                Instantiate(myPrefabs[flipCoin], transform.position, transform.rotation);
            }
			yield return new WaitForSeconds(spawnDelay);
            if (stopSpawningAtLifetimeMax)
            {
                lifetimeSpawnCount++;
            }
        }

	}
}
