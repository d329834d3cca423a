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

	private int flipCoin = 1;

	private bool stopDoingThis;

	public float offsetPosition;

	private void Start()
	{
		// Random.Range with int arguments excludes the maximum, so flipCoin is 1 to 4 and picks N,
		// S, E or W once for the object's lifetime.
		flipCoin = Random.Range(1, 5);
	}

	/// <summary>
	/// The position is re-rolled every frame around the chosen spawn point, so the object jitters
	/// inside that area rather than settling.
	/// </summary>
	private void Update()
	{
		if (flipCoin == 1)
		{
			Transform transform = spawnPointN;
			// The lower bound is itself random, between the point and point minus offsetPosition,
			// and the upper bound likewise on the plus side. With x = 10 and offset 2, num is in
			// [8,10], max in [10,12], and the final x in [8,12], weighted toward 10.
			float num = Random.Range(transform.transform.position.x, transform.transform.position.x - offsetPosition);
			float max = Random.Range(transform.transform.position.x, transform.transform.position.x + offsetPosition);
			float x = Random.Range(num, max);
			float num2 = Random.Range(transform.transform.position.y, transform.transform.position.y - offsetPosition);
			float max2 = Random.Range(transform.transform.position.y, transform.transform.position.y + offsetPosition);
			float y = Random.Range(num2, max2);
			// Z is taken straight from the spawn point; only X and Y are scattered.
			base.transform.position = new Vector3(x, y, transform.transform.position.z);
			base.transform.position = base.transform.position;
		}
		if (flipCoin == 2)
		{
			Transform transform2 = spawnPointS;
			float num3 = Random.Range(transform2.transform.position.x, transform2.transform.position.x - offsetPosition);
			float max3 = Random.Range(transform2.transform.position.x, transform2.transform.position.x + offsetPosition);
			float x2 = Random.Range(num3, max3);
			float num4 = Random.Range(transform2.transform.position.y, transform2.transform.position.y - offsetPosition);
			float max4 = Random.Range(transform2.transform.position.y, transform2.transform.position.y + offsetPosition);
			float y2 = Random.Range(num4, max4);
			base.transform.position = new Vector3(x2, y2, transform2.transform.position.z);
			base.transform.position = base.transform.position;
		}
		if (flipCoin == 3)
		{
			Transform transform3 = spawnPointE;
			float num5 = Random.Range(transform3.transform.position.x, transform3.transform.position.x - offsetPosition);
			float max5 = Random.Range(transform3.transform.position.x, transform3.transform.position.x + offsetPosition);
			float x3 = Random.Range(num5, max5);
			float num6 = Random.Range(transform3.transform.position.y, transform3.transform.position.y - offsetPosition);
			float max6 = Random.Range(transform3.transform.position.y, transform3.transform.position.y + offsetPosition);
			float y3 = Random.Range(num6, max6);
			base.transform.position = new Vector3(x3, y3, transform3.transform.position.z);
			base.transform.position = base.transform.position;
		}
		// Values 1 to 3 were handled above, so this early return only skips the W block when
		// flipCoin is not 4.
		if (flipCoin != 4)
		{
			return;
		}
		Transform transform4 = spawnPointW;
		float num7 = Random.Range(transform4.transform.position.x, transform4.transform.position.x - offsetPosition);
		float max7 = Random.Range(transform4.transform.position.x, transform4.transform.position.x + offsetPosition);
		float x4 = Random.Range(num7, max7);
		float num8 = Random.Range(transform4.transform.position.y, transform4.transform.position.y - offsetPosition);
		float max8 = Random.Range(transform4.transform.position.y, transform4.transform.position.y + offsetPosition);
		float y4 = Random.Range(num8, max8);
		base.transform.position = new Vector3(x4, y4, transform4.transform.position.z);
		base.transform.position = base.transform.position;
	}

	/// <summary>
	/// stopDoingThis makes this a one-shot call: only the first call places a marker, and later
	/// calls do nothing. The marker sits on the spawn point itself, not the scattered position.
	/// </summary>
	public void InstantiateSpawnIdentifier()
	{
		if (flipCoin == 1 && !stopDoingThis)
		{
			stopDoingThis = true;
			Transform transform = spawnPointN;
			Object.Instantiate(spawnIdentifierN, transform.transform.position, transform.transform.rotation);
		}
		if (flipCoin == 2 && !stopDoingThis)
		{
			stopDoingThis = true;
			Transform transform2 = spawnPointS;
			Object.Instantiate(spawnIdentifierS, transform2.transform.position, transform2.transform.rotation);
		}
		if (flipCoin == 3 && !stopDoingThis)
		{
			stopDoingThis = true;
			Transform transform3 = spawnPointE;
			Object.Instantiate(spawnIdentifierE, transform3.transform.position, transform3.transform.rotation);
		}
		if (flipCoin == 4 && !stopDoingThis)
		{
			stopDoingThis = true;
			Transform transform4 = spawnPointW;
			Object.Instantiate(spawnIdentifierW, transform4.transform.position, transform4.transform.rotation);
		}
	}
}
