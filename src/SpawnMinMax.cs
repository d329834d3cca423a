using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns at most one instance per check, and only while fewer of its spawned instances are alive
/// than a cap drawn at random each check.
/// </summary>
public class SpawnMinMax : MonoBehaviour
{
	public Transform[] myPrefabs;
	public int flipCoin;

	public float delayUntilSpawnerBecomesActiveInSeconds = 5.0f;
	public float spawnFrequencyInSeconds = 5.0f;
	public int spawnCount = 5;
	public int minSpawnCount = 5;
	public int maxSpawnCount = 5;

	// Montior spawned instances for this prefab
	private List<Transform> _activeInstances = new List<Transform>();

	
	void Awake ()
	{
		InvokeRepeating("CheckSpawnPowerUp", delayUntilSpawnerBecomesActiveInSeconds, spawnFrequencyInSeconds);
	}


    void CheckSpawnPowerUp()
	{
		// When min and max are equal, Range returns that value, so 5 and 5 give a cap of exactly
		// 5.
		spawnCount = UnityEngine.Random.Range(minSpawnCount, maxSpawnCount);

		// Destroyed objects compare equal to null, so pruning them frees their slots.
		_activeInstances.RemoveAll(instance => instance == null);

		if (_activeInstances.Count >= spawnCount)
		{
			return;
		}

		flipCoin = UnityEngine.Random.Range(0, myPrefabs.Length);
		// No spawn while any collider on the prefab's layer lies within 0.5 units.
		if (Physics2D.OverlapCircle(transform.position, 0.5f, 1 << myPrefabs[flipCoin].gameObject.layer) == null)
		{
            Transform spawnedInstance = Instantiate(myPrefabs[flipCoin], transform.position, Quaternion.Euler(0, 0, UnityEngine.Random.Range(0, 0)));
            _activeInstances.Add(spawnedInstance);
        }
	}

	/// <summary>
	/// Filled by OnEnable and emptied by OnDisable, so it holds only enabled spawners.
	/// </summary>
	public static readonly HashSet<SpawnMinMax> Register = new HashSet<SpawnMinMax>();

	/// <summary>
	/// Cancels and restarts the repeating spawn check on every registered
	/// spawner, so each one starts its delay and frequency timers anew.
	/// </summary>
	public static void ResetSpawners()
	{
		foreach (SpawnMinMax spawner in Register)
		{
			spawner.CancelInvoke("CheckSpawnPowerUp");

			spawner.InvokeRepeating("CheckSpawnPowerUp",
									spawner.delayUntilSpawnerBecomesActiveInSeconds,
									spawner.spawnFrequencyInSeconds);
		}
	}

	private void OnEnable()
    => Register.Add(this);

	private void OnDisable()
		=> Register.Remove(this);
}
