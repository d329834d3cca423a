/*
 * Picks one of four spawn points (N, S, E, W) once at start, then every frame moves the object to
 * a fresh random spot near that point, and can spawn a matching identifier prefab at that point
 * one time. Start draws flipCoin, and both Update and InstantiateSpawnIdentifier read it, so they
 * agree on the same direction. stopDoingThis limits the identifier spawn to a single call. The
 * jitter is redrawn each frame, so the object never settles at one position.
 */
using UnityEngine;

public class MoveMeToSpawnPoints : MonoBehaviour
{
	[SerializeField]
	protected Transform spawnPointN;

	[SerializeField]
	protected Transform spawnPointS;

	[SerializeField]
	protected Transform spawnPointE;

	[SerializeField]
	protected Transform spawnPointW;

	[SerializeField]
	protected Transform spawnIdentifierN;

	[SerializeField]
	protected Transform spawnIdentifierS;

	[SerializeField]
	protected Transform spawnIdentifierE;

	[SerializeField]
	protected Transform spawnIdentifierW;

	/// <summary>
	/// Direction selector: 1 north, 2 south, 3 east, 4 west. The initial 1 matters only if
	/// InstantiateSpawnIdentifier runs before Start, in which case north is used.
	/// </summary>
	private int flipCoin = 1;

	/// <summary>
	/// Set by the first InstantiateSpawnIdentifier call that spawns and never cleared, so later
	/// calls create nothing.
	/// </summary>
	private bool stopDoingThis;

	/// <summary>
	/// Largest distance from the spawn point on x and y; z is copied from the point unchanged.
	/// </summary>
	public float offsetPosition;

	private void Start()
	{
		// The int overload excludes the upper bound, so this yields 1, 2, 3 or 4 with equal
		// chance.
		flipCoin = Random.Range(1, 5);
	}

	private void Update()
	{
		if (flipCoin == 1)
		{
			Transform northPoint = spawnPointN;
			// The lower bound is itself random, between the point and point minus offsetPosition,
			// and the upper bound likewise on the plus side. With x = 10 and offset 2, northMinX
			// is in [8,10], northMaxX in [10,12], and the final x in [8,12], weighted toward 10.
			float northMinX = Random.Range(northPoint.position.x, northPoint.position.x - offsetPosition);
			float northMaxX = Random.Range(northPoint.position.x, northPoint.position.x + offsetPosition);
			float northX = Random.Range(northMinX, northMaxX);
			float northMinY = Random.Range(northPoint.position.y, northPoint.position.y - offsetPosition);
			float northMaxY = Random.Range(northPoint.position.y, northPoint.position.y + offsetPosition);
			float northY = Random.Range(northMinY, northMaxY);
			// Every frame draws new x and y, so the object jitters inside the square around the
			// point rather than staying put.
			transform.position = new Vector3(northX, northY, northPoint.position.z);
		}
		if (flipCoin == 2)
		{
			Transform southPoint = spawnPointS;
			float southMinX = Random.Range(southPoint.position.x, southPoint.position.x - offsetPosition);
			float southMaxX = Random.Range(southPoint.position.x, southPoint.position.x + offsetPosition);
			float southX = Random.Range(southMinX, southMaxX);
			float southMinY = Random.Range(southPoint.position.y, southPoint.position.y - offsetPosition);
			float southMaxY = Random.Range(southPoint.position.y, southPoint.position.y + offsetPosition);
			float southY = Random.Range(southMinY, southMaxY);
			transform.position = new Vector3(southX, southY, southPoint.position.z);
		}
		if (flipCoin == 3)
		{
			Transform eastPoint = spawnPointE;
			float eastMinX = Random.Range(eastPoint.position.x, eastPoint.position.x - offsetPosition);
			float eastMaxX = Random.Range(eastPoint.position.x, eastPoint.position.x + offsetPosition);
			float eastX = Random.Range(eastMinX, eastMaxX);
			float eastMinY = Random.Range(eastPoint.position.y, eastPoint.position.y - offsetPosition);
			float eastMaxY = Random.Range(eastPoint.position.y, eastPoint.position.y + offsetPosition);
			float eastY = Random.Range(eastMinY, eastMaxY);
			transform.position = new Vector3(eastX, eastY, eastPoint.position.z);
		}
		// Values 1 to 3 return here after their block has run; only 4 falls through to the west
		// block.
		if (flipCoin != 4)
		{
			return;
		}
		Transform westPoint = spawnPointW;
		float westMinX = Random.Range(westPoint.position.x, westPoint.position.x - offsetPosition);
		float westMaxX = Random.Range(westPoint.position.x, westPoint.position.x + offsetPosition);
		float westX = Random.Range(westMinX, westMaxX);
		float westMinY = Random.Range(westPoint.position.y, westPoint.position.y - offsetPosition);
		float westMaxY = Random.Range(westPoint.position.y, westPoint.position.y + offsetPosition);
		float westY = Random.Range(westMinY, westMaxY);
		transform.position = new Vector3(westX, westY, westPoint.position.z);
	}

	/// <summary>
	/// Creates the identifier for the chosen direction at that spawn point's exact position and
	/// rotation, not at this object's jittered position.
	/// </summary>
	public void InstantiateSpawnIdentifier()
	{
		if (flipCoin == 1 && !stopDoingThis)
		{
			stopDoingThis = true;
			Transform spawnPoint = spawnPointN;
			Object.Instantiate(spawnIdentifierN, spawnPoint.position, spawnPoint.rotation);
		}
		if (flipCoin == 2 && !stopDoingThis)
		{
			stopDoingThis = true;
			Transform spawnPoint = spawnPointS;
			Object.Instantiate(spawnIdentifierS, spawnPoint.position, spawnPoint.rotation);
		}
		if (flipCoin == 3 && !stopDoingThis)
		{
			stopDoingThis = true;
			Transform spawnPoint = spawnPointE;
			Object.Instantiate(spawnIdentifierE, spawnPoint.position, spawnPoint.rotation);
		}
		if (flipCoin == 4 && !stopDoingThis)
		{
			stopDoingThis = true;
			Transform spawnPoint = spawnPointW;
			Object.Instantiate(spawnIdentifierW, spawnPoint.position, spawnPoint.rotation);
		}
	}
}
