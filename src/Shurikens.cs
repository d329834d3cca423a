/*
 * Shuriken effect that stays pinned to the player's position. On start it spawns five copies of
 * shurikenPrefab fanned around centerPoint, and any GenericEnemy it collides with takes
 * damageInflicted.
 */
using UnityEngine;
using System.Collections;

public class Shurikens : MonoBehaviour {
	
	[SerializeField]
	protected float speed = 20f;
	
	public float Speed {
		get { return speed; }
		set { speed = value; }
	}
	
	[SerializeField]
	protected LayerMask layerMask;
	
	[SerializeField]
	protected int damageInflicted = 1;
	
	[SerializeField]
	protected TrailRenderer tracer;
	
	[SerializeField]
	protected bool bulletSurvivesEnemyHit;
	
	[SerializeField]
	protected Transform centerPoint;
	
	[SerializeField]
	protected Transform shurikenPrefab;
	
	
	GameObject findPlayer;
	
	void Start()
	{
		// Requires an object tagged Player, whose position Update copies every frame.
		findPlayer = GameObject.FindWithTag ("Player");
		
		StartCoroutine(SpawnMultiples());
	}
	
	void OnCollisionEnter(Collision collisionInfo)
	{
		print("Detected collision between " + gameObject.name + " and " + collisionInfo.collider.name);
		// Only an object carrying GenericEnemy takes damage; walls, floors and the player are passed.
		if(collisionInfo.gameObject.GetComponent<GenericEnemy>())
			collisionInfo.gameObject.GetComponent<GenericEnemy>().TakeDamage(transform.position, collisionInfo.relativeVelocity, damageInflicted, "Nobody", 0);
	}
	
	IEnumerator SpawnMultiples()
	{
		int shurikens = 5;
	
		for(int i = 0; i < shurikens; i++)
		{
			// 360/5 is 72, so each copy is turned 72 degrees further than the last. The five
			// copies cover a full circle and spawn 0.05 seconds apart.
			centerPoint.Rotate(new Vector3(0,0,360/shurikens));
			Instantiate(shurikenPrefab, this.transform.position, centerPoint.rotation);
			yield return new WaitForSeconds(.05f);
		}
	}
	
	void Update() 
	{
		transform.position = findPlayer.transform.position;
		
		
	}
}
