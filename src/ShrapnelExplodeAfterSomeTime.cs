/*
 * Spawner that waits a random delay, blinks its sprites red, and then releases one or two shrapnel
 * prefabs, destroying itself in that step when killGameObject is on. Awake rolls the delay and
 * repeat interval, scheduling WarningColor warnBlink seconds before CheckSpawnPowerUp. Update then
 * lerps every sprite between colorStart and colorEnd. Enabled spawners sit in the static Register
 * so ResetSpawners can reschedule their spawns.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShrapnelExplodeAfterSomeTime : MonoBehaviour
{
	public float delayUntilSpawnerBecomesActive = 3f;
	public float minDelayUntilSpawnerBecomesActive = 2.0f;
	public float maxDelayUntilSpawnerBecomesActive = 4.0f;

	/// <summary>
	/// Holds only enabled spawners, kept current by OnEnable and OnDisable.
	/// </summary>
	public static readonly HashSet<ShrapnelExplodeAfterSomeTime> Register = new HashSet<ShrapnelExplodeAfterSomeTime>();

	public float spawnFrequency = 2f;
	public float minSpawnFrequency = 1.0f;
	public float maxSpawnFrequency = 3.0f;

	public int maximumSpawnCount = 5;

	private List<Transform> _activeInstances = new List<Transform>();

	public Transform myPrefabs1;
	public Transform myPrefabs2; // add more if needed

	public static void ResetSpawners()
	{
		foreach (var spawner in Register)
		{
			spawner.CancelInvoke("CheckSpawnPowerUp");
			// Reschedules only the spawn, using the delay and interval already rolled; the warning
			// color is not rescheduled.
			spawner.InvokeRepeating("CheckSpawnPowerUp", spawner.delayUntilSpawnerBecomesActive, spawner.spawnFrequency);
		}
	}

	void Awake()
	{
		_spriteRenderer = GetComponent<SpriteRenderer>();

		spawnFrequency = Random.Range(minSpawnFrequency, maxSpawnFrequency);
		delayUntilSpawnerBecomesActive = Random.Range(minDelayUntilSpawnerBecomesActive, maxDelayUntilSpawnerBecomesActive);
		// Example: a delay of 3 with warnBlink 1.75 starts the warning at 1.25 seconds.
		InvokeRepeating("WarningColor", delayUntilSpawnerBecomesActive - warnBlink, spawnFrequency);
		InvokeRepeating("CheckSpawnPowerUp", delayUntilSpawnerBecomesActive, spawnFrequency);
	}


	void OnEnable()
	{
		Register.Add(this);
	}

	void OnDisable()
	{
		Register.Remove(this);
	}

	/// <summary>
	/// With killGameObject on, the list is already empty here, so released shrapnel survives;
	/// otherwise every live spawn is destroyed with the spawner.
	/// </summary>
	void OnDestroy()
	{
		// Clean up all instances of this power-up
		foreach (var instance in _activeInstances)
		{
			if (instance != null)
				Destroy(instance.gameObject);
		}
		_activeInstances.Clear();
	}

	public float warnBlink = 1.75f;

	void WarningColor()
	{
		// Until this runs both colors are white, so the blending in Update shows no change.
		colorStart = new Color(1, 0, 0, 1);
		colorEnd = new Color(1, 1, 1, 1);
	}


	public Color colorStart = new Color(1, 1, 1, 1);
	public Color colorEnd = new Color(1, 1, 1, 1);
	public float duration = 0.1f;
	public float startBlinking = 0.5f;
	public float blinkThisLong = 1.5f;


	private SpriteRenderer _spriteRenderer;

	/// <summary>
	/// t runs from 0 to 1 and back every 2 × duration seconds, which is 0.2 with the default, and
	/// every child sprite takes the same lerped color.
	/// </summary>
	void Update()
	{
		// Calculate the progress of the animation using Mathf.PingPong function.
		float t = Mathf.PingPong(Time.time, duration) / duration;

		// Set the sprite's color to the interpolated color between colorStart and colorEnd.
		_spriteRenderer.color = Color.Lerp(colorStart, colorEnd, t);

		foreach (SpriteRenderer renderer in GetComponentsInChildren<SpriteRenderer>())
		{
			renderer.color = Color.Lerp(colorStart, colorEnd, t);
			_spriteRenderer.color = Color.Lerp(colorStart, colorEnd, t);
		}
	}

	void CheckSpawnPowerUp()
	{
		// Remove dead references
		_activeInstances.RemoveAll(instance => instance == null);

		// Don't spawn if max reached
		if (_activeInstances.Count >= maximumSpawnCount)
			return;

		// Spawn first prefab if assigned
		if (myPrefabs1 != null)
		{
			Transform clone = Instantiate(myPrefabs1, transform.position,
				Quaternion.Euler(0, 0, Random.Range(0, 0)));
			_activeInstances.Add(clone);
		}

		// Spawn second prefab if assigned
		if (myPrefabs2 != null)
		{
			Transform clone = Instantiate(myPrefabs2, transform.position,
				Quaternion.Euler(0, 0, Random.Range(0, 0)));
			_activeInstances.Add(clone);
		}

		if (killGameObject)
		{
			// Let the released shrapnel outlive this spawner
			_activeInstances.Clear();
			Destroy(gameObject);
		}
	}

	[SerializeField]
	protected bool killGameObject = true;
	public int flipCoin;
}
