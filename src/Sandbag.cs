/*
 * Gives a sprite object hit points that hits wear down, with blood, alarm, death and drop effects
 * and experience rewards. TakeDamage is the entry point. It spawns effects, records the hit
 * velocity, and lowers HP through the HP property, whose setter clamps at zero and calls Die. It
 * then awards XP based on the attacker and the stored difficulty. Die spawns the death effect,
 * rolls for item drops, can scatter child sprites as loose physics pieces, and destroys the
 * object. Start must seed HP before hits arrive. Update and the collision callbacks share a timer
 * that limits touch damage to one hit per damageInterval.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using PathologicalGames;

public class Sandbag : MonoBehaviour, Damageable
{
	protected Animator animator;
	
	Rigidbody _rigidbody;
	
	/// <summary>
	/// Backing field for HP; the other members write through HP so that the clamp and the death
	/// call take effect.
	/// </summary>
	protected int _hp;
	protected int HP
	{
		get
		{
			return _hp;
		}
		// Any value at or below zero is stored as 0 and calls Die every time it is assigned, not
		// only when HP first reaches zero. A startingHP of 0 or less therefore makes Start kill
		// the object at once.
		set
		{
			_hp = Mathf.Max(0, value);
			if (_hp == 0) {
				Die();
			}
		}
	}
	
	[SerializeField]
	protected int startingHP = 2;
	
	[SerializeField]
	protected bool isBloodPrefabPooled = false;
	[SerializeField]
	protected GameObject bloodPrefab;
	
	[SerializeField]
	protected bool isDeathPrefabPooled = false;
	[SerializeField]
	protected GameObject deathPrefab;
	
	[Space(0)]
	[Header("-------------------- MISC")]
	[Space(5)]
	[SerializeField]
	protected float wallStopDistance = 1f;
	[SerializeField]
	protected LayerMask wallLayerMask = 1;
	
	//How long the object stays red after taking damage
	[SerializeField]
	protected float timeObjectTurnsRedOnTakeDamage = 0.05f;
	
	//Change this if you want to change the time the death prefab stays before it is destroyed.
	[SerializeField]
	protected float timeTillDestroyDeathPrefab = 1f;
	
	//Radius of the colliders placed on the dead body pieces
	[SerializeField]
	protected float radiusOfTheDeadBodyPartsCollider = 0.1f;
	
	//Drag on the body parts when they get blasted
	[SerializeField]
	protected float dragOnBodyParts = 1f;
	
	//The color to change the sprite back to after it flashed red.
	[SerializeField]
	protected Color defaultSpriteColor = new Color32(255, 255, 255, 255);
	
	//Our Xp booleans and integers
	[Space(0)]
	[Header("-------------------- XP")]
	[Space(5)]
	[SerializeField]
	protected bool EarnXpOnDeath = false;
	
	/// <summary>
	/// Read from PlayerPrefs on each killing hit, so a difficulty change takes effect on the next
	/// kill.
	/// </summary>
	int currentDifficulty;
	
	[SerializeField]
	protected int XpPlayerEasy;
	[SerializeField]
	protected int XpPlayerMedium;
	[SerializeField]
	protected int XpPlayerHard;
	[SerializeField]
	protected int XpPlayerImpossible;
	
	[SerializeField]
	protected int XpSidekickEasy;
	[SerializeField]
	protected int XpSidekickMedium;
	[SerializeField]
	protected int XpSidekickHard;
	[SerializeField]
	protected int XpSidekickImpossible;
	
	[SerializeField]
	protected bool ShowXpNumberPrefabOnDeath = false;
	
	[SerializeField]
	protected GameObject xpNumberPrefab;
	
	int XpAmountOnRescue;
	/// <summary>
	/// Stays 0 until a killing hit from "Player" or "Sidekick" with EarnXpOnDeath on sets it, so
	/// the XP number below only appears for such a kill.
	/// </summary>
	int XpAmountOnDeath;
	//Our Xp booleans and integers
	
	public void TakeDamage(Vector3 position, Vector3 velocity, int damageReceived, string whoDidTheDamage = "Nobody", int whatTypeOfBullet = 0)
	{
		// Already dead: Die has run and the Destroy is pending, so a later hit in the same frame
		// drops and awards nothing again.
		if (HP <= 0) {
			return;
		}
		
		// Blood is offset one unit along negative Z. The pooled copy is left to the pool, while
		// the instantiated one is destroyed after one second.
		if (isBloodPrefabPooled) {	
			Transform blood = PoolManager.Pools ["Projectiles"].Spawn (bloodPrefab, position - Vector3.forward, Quaternion.identity);
		} else {
			GameObject blood = Instantiate(bloodPrefab, position - Vector3.forward, Quaternion.identity);
			Destroy (blood.gameObject, 1f);	
		}
		
		// Each hit spawns a new alarm while soundAlarmWhenHit is set; the flag below is raised
		// here but not checked in this method.
		if (soundAlarmWhenHit) {
			if (isSoundAlarmPrefabPooled) {	
				Transform alarm = PoolManager.Pools ["Projectiles"].Spawn (soundAlarmPrefab, transform.position, Quaternion.identity);
				
			} else {
				GameObject alarm = Instantiate(soundAlarmPrefab, transform.position, Quaternion.identity);
				Destroy (alarm.gameObject, 1f);
			}
			thisSandbagHasAlreadyBeenAlarmed = true;
		}
		
		// Kept for Die, which pushes the scattered body parts along this velocity; it is recorded
		// even when the object is indestructible.
		lastDamageVelocity = velocity;
		if(!isIndestructible)
		{
			// Example: HP 2 and 3 damage give -1, which is stored as 0 and runs Die inside the
			// setter. Die's Destroy only takes effect at the end of the frame, so the XP code
			// below still runs.
			int hp = HP - damageReceived;
			if(hp < 0)
			{
				HP = 0;		
			}
			else
			{
				HP = hp;
			}
			
			if(HP <= 0 && EarnXpOnDeath == true)
			{
				// Ascended pays the Impossible amounts, and Hard and Easy pay their own. Any value
				// matching none of those three pays the Medium amount.
				currentDifficulty = PlayerPrefs.GetInt("currentDifficulty");
				// Attacker names other than these two earn no XP and leave XpAmountOnDeath at 0.
				if(whoDidTheDamage == "Player")
				{
					if(currentDifficulty == (int)GameManager.EnemyDifficulty.Ascended)
					{
						LevelControl.IncrementXPTotal(XpPlayerImpossible);
						
						XpAmountOnDeath = XpPlayerImpossible;
					}
					else if (currentDifficulty == (int)GameManager.EnemyDifficulty.Hard)
					{
						LevelControl.IncrementXPTotal(XpPlayerHard);
						
						XpAmountOnDeath = XpPlayerHard;
					}
					else if (currentDifficulty == (int)GameManager.EnemyDifficulty.Easy)
					{
						LevelControl.IncrementXPTotal(XpPlayerEasy);
						
						XpAmountOnDeath = XpPlayerEasy;
					}
					else
					{
						LevelControl.IncrementXPTotal(XpPlayerMedium);
						
						XpAmountOnDeath = XpPlayerMedium;
					}
				}
				
				else if (whoDidTheDamage == "Sidekick"){
					if(currentDifficulty == (int)GameManager.EnemyDifficulty.Ascended)
					{
						LevelControl.IncrementXPTotal(XpSidekickImpossible);
						
						XpAmountOnDeath = XpSidekickImpossible;
					}
					else if (currentDifficulty == (int)GameManager.EnemyDifficulty.Hard)
					{
						LevelControl.IncrementXPTotal(XpSidekickHard);
						
						XpAmountOnDeath = XpSidekickHard;
					}
					else if (currentDifficulty == (int)GameManager.EnemyDifficulty.Easy)
					{
						LevelControl.IncrementXPTotal(XpSidekickEasy);
						
						XpAmountOnDeath = XpSidekickEasy;
					}
					else
					{
						LevelControl.IncrementXPTotal(XpSidekickMedium);
						
						XpAmountOnDeath = XpSidekickMedium;
					}
				}
			}
			
			// Needs a "Projectiles" pool and an XpNumber component on the prefab's root; the
			// number shown is the amount just awarded.
			if(xpNumberPrefab != null && XpAmountOnDeath > 0 && ShowXpNumberPrefabOnDeath == true )
			{
				Transform xpNumber = PoolManager.Pools ["Projectiles"].Spawn (xpNumberPrefab, transform.position, Quaternion.identity);
				
				xpNumber.gameObject.GetComponent<XpNumber>().UpdateGetXP(XpAmountOnDeath);
			}
			
			// Only destructible objects flash. Indestructible ones still bleed, raise alarms and
			// record velocity, but keep their color.
			StartCoroutine(changeColorOnTakeDamage());
		}	
	}
	
	//Don't see how this would be in a sandbag, but put it here for compatiblity  :)
	[HideInInspector]
	public bool thisSandbagHasAlreadyBeenAlarmed = false;
	
	[Space(10)]
	[Header("-------------------- SOUND ALARM")]
	[Space(10)]
	[SerializeField]
	protected bool soundAlarmWhenHit = false;
	[SerializeField]
	protected bool isSoundAlarmPrefabPooled = false;
	[SerializeField]
	protected GameObject soundAlarmPrefab;
	
	protected Vector3 lastDamageVelocity;
	
	[SerializeField]
	protected bool bodyPartsDisappearAfterSomeTime = false;
	
	//Will disable body parts from blasting off red if true, good for drawers or other objects that shouldn't bleed red
	[SerializeField]
	protected bool dontMakeExplodedPartsRed = false;
	
	[SerializeField]
	protected bool isIndestructible = false;
	
	//Controlling whether the sandbag can see the player through objects
	[Space(0)]
	[Header("-------------------- AI")]
	[Space(5)]
	[SerializeField]
	protected bool seeThroughObjects = false;
	
	[SerializeField]
	protected bool leaveDeadBodyBehind = false;
	
	/// <summary>
	/// Grows in Update and resets after each touch check. Because it starts at 0, no touch damage
	/// is dealt during the first damageInterval seconds after spawn.
	/// </summary>
	private float secondsSinceLastDamage;
	[SerializeField]
	protected int damageInflictedOnTouch = 1;
	public float damageInterval = 2f; //make sure to set it low so we can recieve the damage on the first collider we hit.
	
	//Option to drop an item after some time
	[Space(10)]
	[Header("-------------------- DROP ITEMS AFTER SOME TIME")]
	[Space(10)]
	[SerializeField]
	protected bool dropItemAfterSomeTime = false;
	[SerializeField]
	protected bool repeatDropingItem = false;
	[SerializeField]
	protected float secondsItemInSeconds = 5f;
	[SerializeField]
	protected bool isDropItemPrefabPooled = false;
	[SerializeField]
	protected GameObject dropItemAfterSomeTimePrefab;
	/// <summary>
	/// Cleared after the first timed drop when repeatDropingItem is off, which ends timed drops for
	/// this object.
	/// </summary>
	private bool keepRepeatingTheItemDrop = true;
	private float secondsSinceLastItemDrop;
	
	//Option to drop an item after it being destroyed
	[Space(10)]
	[Header("-------------------- DROP ITEM ON DEATH")]
	[Space(10)]
	[SerializeField]
	protected bool dropItemOnDeath = false;

	[SerializeField]
	protected bool isDropItemDeathPrefabPooled = false;
	
	//What item gets dropped on death
	[SerializeField]
	protected GameObject dropItemOnDeathPrefab;
	
	/// <summary>
	/// Percent chance compared against a roll of 1 to 100: 0 never drops, and 100 or more always
	/// drops.
	/// </summary>
	[SerializeField]
	protected int chanceToDropItemOnDeath = 25;
	
	//Option to drop an item after it being destroyed
	[Space(10)]
	[Header("-------------------- DROP RANDOM ITEM FROM LIST ON DEATH")]
	[Space(10)]
	[SerializeField]
	protected bool dropRandomItemOnDeath = false;
	[SerializeField]
	protected bool isRandomDropItemsDeathPrefabPooled = false;
	
	//What item gets dropped on death
	[SerializeField]
	protected GameObject[] dropRandomItemsOnDeathPrefab;
	[SerializeField]
	protected int chanceToDropRandomItemOnDeath = 25;
	
	/// <summary>
	/// Tints every child sprite red except those tagged DestroyThisBodyPartOnDeath, waits
	/// timeObjectTurnsRedOnTakeDamage, then sets them to defaultSpriteColor. Overlapping hits start
	/// separate coroutines, so an earlier one can reset the color while a later flash is still
	/// timing.
	/// </summary>
	IEnumerator changeColorOnTakeDamage()
	{
		foreach(SpriteRenderer renderer in GetComponentsInChildren<SpriteRenderer>())
		{
			if(!renderer.gameObject.CompareTag("DestroyThisBodyPartOnDeath"))
			{
				if(!dontMakeExplodedPartsRed)
				{
					renderer.color = Color.red;
				}
				else
				{
					renderer.color = Color.red;
				}
			}
		}
		
		yield return new WaitForSeconds(timeObjectTurnsRedOnTakeDamage);
		
		foreach(SpriteRenderer renderer in GetComponentsInChildren<SpriteRenderer>())
		{
			if(!renderer.gameObject.CompareTag("DestroyThisBodyPartOnDeath"))
			{
				renderer.color = defaultSpriteColor;
			}		
		}
	} 
	
	public void Die()
	{
		// The death effect uses the same negative-Z offset as blood; only the instantiated copy is
		// timed out by timeTillDestroyDeathPrefab.
		if (isDeathPrefabPooled) {	
			Transform death = PoolManager.Pools ["Projectiles"].Spawn (deathPrefab, transform.position - Vector3.forward, Quaternion.identity);
			
		} else {
			GameObject clone = Instantiate(deathPrefab, transform.position - Vector3.forward, Quaternion.identity);
			Destroy (clone.gameObject, timeTillDestroyDeathPrefab);
		}
		
		if(dropItemOnDeath == true || dropRandomItemOnDeath == true)
		{
			// The random-list drop takes precedence: with both options on, the single-item drop is
			// never rolled.
			if(dropRandomItemOnDeath)
			{
				// Random.Range with ints excludes the maximum, so the roll is 1 to 100. With a
				// chance of 25, a roll of 1 to 25 drops, which is a 25 percent chance.
				int randomNumber = Random.Range(1, 101);
				
				if(chanceToDropRandomItemOnDeath >= randomNumber)
				{
					if (isRandomDropItemsDeathPrefabPooled) {	
						// Picks an index from 0 to Length-1, so the array needs at least one entry
						// whenever this branch can run.
						Transform drop = PoolManager.Pools ["Projectiles"].Spawn (dropRandomItemsOnDeathPrefab[Random.Range(0, dropRandomItemsOnDeathPrefab.Length)], transform.position - Vector3.forward, Quaternion.identity);
					} else {
						GameObject drop = Instantiate(dropRandomItemsOnDeathPrefab[Random.Range(0, dropRandomItemsOnDeathPrefab.Length)], transform.position - Vector3.forward, Quaternion.identity);
					}
					
					secondsSinceLastItemDrop = 0f;
				}
			}
			else if (dropItemOnDeath)
			{
				int randomNumber = Random.Range(1, 101);
				
				if(chanceToDropItemOnDeath >= randomNumber)
				{
					if (isDropItemDeathPrefabPooled) {	
						Transform drop = PoolManager.Pools ["Projectiles"].Spawn (dropItemOnDeathPrefab, transform.position - Vector3.forward, Quaternion.identity);
					} else {
						GameObject drop = Instantiate(dropItemOnDeathPrefab, transform.position - Vector3.forward, Quaternion.identity);
						
					}
					
					secondsSinceLastItemDrop = 0f;
				}
				
			}
			
		}
		
		if(leaveDeadBodyBehind)
		{
			foreach(SpriteRenderer deadBodyPart in GetComponentsInChildren<SpriteRenderer>())
			{
				// Renderers with a Shadow component and parts tagged DestroyThisBodyPartOnDeath
				// are skipped and go down with the object.
				if(!deadBodyPart.GetComponent<Shadow>() && !deadBodyPart.gameObject.CompareTag("DestroyThisBodyPartOnDeath"))
				{
					// Gives 0, 1 or 2, and only 2 passes, so about one part in three is destroyed.
					int flipCoin = Random.Range(0, 3);
					if(flipCoin > 1)
					{
						Destroy(deadBodyPart.gameObject);
					}
						
					// Unparenting lets the part outlive the Destroy of this object at the end of
					// Die.
					deadBodyPart.transform.parent = null;
					
					SphereCollider sphereColliders = (SphereCollider)deadBodyPart.gameObject.AddComponent(typeof(SphereCollider));
					sphereColliders.radius = radiusOfTheDeadBodyPartsCollider;
					
					Rigidbody clonedRigidBody = (Rigidbody)deadBodyPart.gameObject.AddComponent(typeof(Rigidbody));
					clonedRigidBody.gameObject.layer = LayerMask.NameToLayer("Brass");
					
					clonedRigidBody.angularDrag = 1f;
					clonedRigidBody.drag = dragOnBodyParts;
					
					// Only Z rotation stays free, so pieces spin in the sprite plane.
					clonedRigidBody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
					
					// Adds a push of magnitude 10 in a random direction plus ten times the last
					// hit velocity. A hit at (2,0,0) gives (20,0,0) plus up to 10 in any
					// direction, so pieces mostly fly the way the shot travelled.
					clonedRigidBody.AddForce(Random.onUnitSphere * -10f + lastDamageVelocity * 10f);
					
					if(!dontMakeExplodedPartsRed)
					{
						deadBodyPart.color = Color.red;
					}
					else
					{
						deadBodyPart.color = Color.white;
					}
						
					if(bodyPartsDisappearAfterSomeTime)
					{
						deadBodyPart.gameObject.AddComponent<DestroyBodyPartsAfterSomeRandomTimeOut>();
					}
				}
			}
		}				

		Destroy (gameObject);
	}
	
	/// <summary>
	/// True when the ray to Player.Current hits nothing, when the first collider hit carries a
	/// Player component, or when seeThroughObjects is on. It is false only when some other collider
	/// is hit first, and Player.Current must exist before this is read.
	/// </summary>
	protected bool canSeePlayer {
		get {
			Vector3 distance = Player.Current.transform.position - transform.position;
			RaycastHit hit;
			if (Physics.Raycast (transform.position, distance, out hit, distance.magnitude)) {
				if (hit.collider.gameObject.GetComponent<Player> () || seeThroughObjects) {
					return true;
				} else {
					return false;
				}
			}

			return true;
		}
	}
	
	void Start ()
	{
		// Assigning through HP applies the clamp and the death check to the starting value.
		HP = startingHP;
		animator = GetComponent<Animator> ();
		_rigidbody = GetComponent<Rigidbody>();
	}
	
	void Update()
	{
		// Zeroing angular velocity every frame keeps a physics-driven sandbag from spinning.
		if(_rigidbody != null)
		{
			_rigidbody.angularVelocity = Vector3.zero;
		}
		
		secondsSinceLastDamage += Time.deltaTime;
		
		// The counter only advances while waiting, and the drop fires on the first frame it
		// exceeds secondsItemInSeconds. With 5 seconds, the item appears just after 5 seconds and,
		// when repeating, about every 5 seconds after that.
		if(dropItemAfterSomeTime == true && keepRepeatingTheItemDrop)
		{
			if(secondsSinceLastItemDrop > secondsItemInSeconds)
			{
				if(isDropItemPrefabPooled)
				{
					Transform drop = PoolManager.Pools["Projectiles"].Spawn(dropItemAfterSomeTimePrefab, transform.position - Vector3.forward, Quaternion.identity);
				}
				else
				{
					GameObject drop = Instantiate(dropItemAfterSomeTimePrefab, transform.position - Vector3.forward, Quaternion.identity);
				}
				
				secondsSinceLastItemDrop = 0f;
				
				if(!repeatDropingItem)
				{
					keepRepeatingTheItemDrop = false;	
				}	
			}
			else
			{
				secondsSinceLastItemDrop += Time.deltaTime;
			}	
		}
	}
	
	void OnCollisionEnter(Collision collisionInfo)
	{
		// Enter and Stay share one timer, so a held contact deals touch damage at most once per
		// damageInterval. The timer resets after any collision that passes this check, even one
		// with a wall that deals nothing.
		if(secondsSinceLastDamage > damageInterval)
		{
			// Damage is reported as coming from "Nobody", and the target must carry the component
			// that matches its tag.
			if(collisionInfo.gameObject.CompareTag("Player") && damageInflictedOnTouch > 0)
			{
				Debug.Log ("Damage Enemy Touched Player!!!");
				collisionInfo.gameObject.GetComponent<Player>().TakeDamage(transform.position, collisionInfo.relativeVelocity, damageInflictedOnTouch, "Nobody", 0);
			}
			else if (collisionInfo.gameObject.CompareTag("Sidekick") && damageInflictedOnTouch > 0)
			{
				Debug.Log ("Damage Enemy Touched Sidekick!!!");
				collisionInfo.gameObject.GetComponent<Sidekick>().TakeDamage(transform.position, collisionInfo.relativeVelocity, damageInflictedOnTouch, "Nobody", 0);
			}
			
			else if (collisionInfo.gameObject.CompareTag("ArmorShard") && damageInflictedOnTouch > 0)
			{
				Debug.Log ("Damage Enemy Touched Sidekick!!!");
				collisionInfo.gameObject.GetComponent<ArmorShardDamager>().TakeDamage(transform.position, collisionInfo.relativeVelocity, damageInflictedOnTouch, "Nobody", 0);
			}
			
			secondsSinceLastDamage = 0f;
		}
	}
	
	void OnCollisionStay(Collision collisionInfo)
	{
		// Same checks as OnCollisionEnter, repeated each physics step while the contact lasts.
		if(secondsSinceLastDamage > damageInterval)
		{
			if(collisionInfo.gameObject.CompareTag("Player") && damageInflictedOnTouch > 0)
			{
				Debug.Log ("Damage Enemy Touched Player!!!");
				collisionInfo.gameObject.GetComponent<Player>().TakeDamage(transform.position, collisionInfo.relativeVelocity, damageInflictedOnTouch, "Nobody", 0);
			}
			else if (collisionInfo.gameObject.CompareTag("Sidekick") && damageInflictedOnTouch > 0)
			{
				Debug.Log ("Damage Enemy Touched Sidekick!!!");
				collisionInfo.gameObject.GetComponent<Sidekick>().TakeDamage(transform.position, collisionInfo.relativeVelocity, damageInflictedOnTouch, "Nobody", 0);
			}
			
			else if (collisionInfo.gameObject.CompareTag("ArmorShard") && damageInflictedOnTouch > 0)
			{
				Debug.Log ("Damage Enemy Touched Sidekick!!!");
				collisionInfo.gameObject.GetComponent<ArmorShardDamager>().TakeDamage(transform.position, collisionInfo.relativeVelocity, damageInflictedOnTouch, "Nobody", 0);
			}
			
			secondsSinceLastDamage = 0f;
		}
	}
	
	void OnCollisionExit(Collision collisionInfo)
	{
	
	}
}
