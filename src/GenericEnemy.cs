/// <summary>
/// Enemy.
/// </summary>
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Runs one enemy's life from spawn to death: the Start coroutine loops forever, stepping the enemy
/// toward or away from a visible player, turning to face them, firing a weapon and then waiting out
/// a delay. Hits come in through TakeDamage, which spawns effects, alarms the enemy and lowers HP.
/// The HP setter calls Die as soon as HP reaches zero, and Die spawns death effects, item drops and
/// physics-driven body parts before destroying the object. Update handles the timed item drop and
/// the health meter, the collision callbacks deal touch damage on a shared cooldown, and
/// FixedUpdate can take over movement with a grid path to the player once the enemy is alarmed.
/// Difficulty is read once in Start and then picks the move-speed modifier and the XP values that
/// kills award.
/// </summary>
public class GenericEnemy : MonoBehaviour, Damageable
{
	/// <summary>
	/// Cached in Awake. Both the Start loop and the FixedUpdate path-following methods write its
	/// TargetVelocity, and the Start loop null-checks it before every write.
	/// </summary>
	private Rotorz.FreeScripts.SimpleMotor _motor;

	[Space (20, order = 0), Header ("-------------------- BASIC", order = 1), Space (20, order = 2)]
	[SerializeField]
    protected int startingHP = 2;
	[SerializeField]
    protected bool showHealthMeter = false;
	[SerializeField]
    protected GameObject healthMeterGameObject = null;
	/// <summary>
	/// Fraction of full health, recomputed every frame in Update only while showHealthMeter is on;
	/// 1 of 2 HP gives 0.5.
	/// </summary>
	private float percentHP = 0.0f;

	[SerializeField]
    protected bool isEnemyStationary = false;

	[SerializeField]
    protected float timeObjectTurnsRedOnTakeDamage = 0.05f; //time the object takes to turn red once hit and back to white

	[SerializeField]
    protected float timeTillDestroyDeathPrefab = 1.0f; //time till the death animation is destroyed

	/// <summary>
	/// Only consulted when enemyVisionLimitedToDistanceOfPlayer is true. AlarmMe replaces it with
	/// maxDistanceEnhanced, which Awake sets to double the inspector value.
	/// </summary>
	[SerializeField]
    protected float maxDisatanceEnemyCanSeePlayer = 10.0f; //max distance the enemy can see the player with the cool proximity effects

	[Space (20, order = 0)]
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
	/// <summary>
	/// Set by SetXpNumber on every hit and shown by the XP popup in Die; it stays 0 if no Player or
	/// Sidekick hit ever landed.
	/// </summary>
	private int XpAmountOnDeath;
	
	[Space (20, order = 0)]
	[SerializeField]
    protected GameObject healthBoostPrefab;

	
	[SerializeField]
    protected bool isBloodPrefabPooled = false;
	[SerializeField]
    protected GameObject bloodPrefab;
	
	[SerializeField]
    protected bool isDeathPrefabPooled = false;
	[SerializeField]
    protected GameObject deathPrefab;
	
	[Space (20, order = 0)]
	[SerializeField]
    protected bool isEnemyAggressive = false; //this enemy will get closer to the player
	[SerializeField]
    protected bool isEnemyDefensive = false; //this enemy will maintain a distance from the player
	
	[Space (20, order = 0)]
	[SerializeField]
    protected bool seeThroughObjects = false; //if true, the player can see through objects for this enemy
	[SerializeField]
	protected bool enemyVisionLimitedToDistanceOfPlayer = false; //if you want enemy vision to be restricted to a set distance
	[Space (20, order = 0)]
	private        bool thisEnemyHasAlreadyBeenAlarmed = false;
	[SerializeField]
	protected bool soundAlarmWhenHit = false;
	[SerializeField]
    protected bool isSoundAlarmPrefabPooled = false;
	[SerializeField]
    protected GameObject soundAlarmPrefab;
	
	[Space (20, order = 0)]
	[SerializeField]
    protected bool leaveDeadBodyBehind = false; //leave the exploded pieces of the enemy lying around instead of destroying it
	
	[SerializeField]
    protected bool bodyPartsDisappearAfterSomeTime = false; //this gives the body parts a script to randomly destroy it
	
	[SerializeField]
    protected bool dontMakeExplodedPartsRed = false; //this adds a script to all the body parts that makes them turn red
	
	[SerializeField]
    protected float radiusOfTheDeadBodyPartsCollider = 0.1f; //how big the collider is around the exploded body parts
	
	[SerializeField]
    protected float dragOnBodyParts = 1.0f; //how much drag on the body parts is after it's spawned to the corpse
	
	[SerializeField]
    protected bool leaveGibletsBehind = false; //drop giblets bits on death
	[SerializeField]
    protected GameObject gibletsPrefab;
	
	[SerializeField]
    protected bool leaveHeadBehind = false; //drop head on death
	[SerializeField]
    protected GameObject headPrefab; 
	
	[Space (20, order = 0)]
	[SerializeField]
    protected GameObject legacyCharacter;
	
	[Space (20, order = 0)]
	[SerializeField]
    protected bool addToKillTotalOnDeath; //this applies to things that don't need to deduct from killTotal
	
	/// <summary>
	/// Integer read from PlayerPrefs in Start and compared against GameManager.EnemyDifficulty
	/// values. It is 0 until Start runs.
	/// </summary>
	private int currentDifficulty;
	
	[SerializeField]
    protected AudioClip shootSfx; //enemy's sound for firing the bullet from the turret
	[SerializeField]
    protected Transform muzzle; //point the bullet is coming out of
	[SerializeField]
    protected SpriteRenderer mainSpriteforMultiShotColorChange; //sprite to strobe red white yellow on multi-shot enemies
	[SerializeField]
    protected AudioClip[] speakSFX; //enemy's sounds when in the Think appendage mode, it can use variable sounds
	/// <summary>
	/// Total degrees the muzzle turns over one volley, split evenly across the bullets.
	/// </summary>
	[SerializeField]
    protected float multiShotRadius; //how wide in degrees the multi-shot is
	[SerializeField]
    protected Bullet bulletPrefab; //default bullet
	[Tooltip("'Time Move Between Shots' is the length in seconds the enemy will attempt to move towards the player, if within sight and agressive. For something like rapid-fire machinegun, this should be very small like 0.05 - note: this is further affected by each weapon's fire rate")]
	[SerializeField]
	public float timeMoveBetweenShots; //the amount of time the enemy will try to run to the player if he can see him
	/// <summary>
	/// Grows by deltaTime in Update and is reset by both collision callbacks, so touch damage
	/// happens at most once per damageInterval seconds.
	/// </summary>
	private float secondsSinceLastDamage = 0f;
	/// <summary>
	/// When true, a successful touch hit fires the FireKnife animator trigger.
	/// </summary>
	public bool playFireAnimationOnTouch = false;
	
	[Space (20, order = 0), Header ("-------------------- DROPS", order = 1), Space (20, order = 2)]
	[SerializeField]
    protected bool dropItemAfterSomeTime = false;
	[SerializeField]
    protected bool repeatDropingItem = false;
	[SerializeField]
    protected bool isDropItemPrefabPooled = false;
	[SerializeField]
    protected GameObject dropItemAfterSomeTimePrefab;
	
	[SerializeField]
    protected float secondsItemInSeconds = 5.0f;
	
	/// <summary>
	/// Counts up in Update toward secondsItemInSeconds and goes back to 0 after each drop.
	/// </summary>
	private float secondsSinceLastItemDrop;
	/// <summary>
	/// Set to false after the first timed drop when repeatDropingItem is off, which ends timed
	/// drops for good.
	/// </summary>
	private bool keepRepeatingTheItemDrop = true;
	
	[SerializeField]
    protected bool dropItemOnDeath = false;
	
	[SerializeField]
    protected bool isDropItemDeathPrefabPooled = false;
	[SerializeField]
    protected GameObject dropItemOnDeathPrefab;
	
	/// <summary>
	/// Percent chance from 0 to 100, checked against a roll of 1 to 100 in Die.
	/// </summary>
	[SerializeField]
    protected int chanceToDropItemOnDeath = 25;
	
	[Space (20, order = 0), Header ("-------------------- SPAWN POINTS", order = 1), Space (20, order = 2)]
	[SerializeField]
    protected bool enemyFiresPlayerWeapon;
	[SerializeField]
    protected Transform bulletSpawnPointLeft;
	[SerializeField]
    protected Transform bulletSpawnPointLeftCenter;
	[SerializeField]
    protected Transform bulletSpawnPoint;
	[SerializeField]
    protected Transform bulletSpawnPointRightCenter;
	[SerializeField]
    protected Transform bulletSpawnPointRight;
	[SerializeField]
    protected Transform bulletSpawnPointDoubleLeft;
	[SerializeField]
    protected Transform bulletSpawnPointDoubleRight;
	
	[Space (20, order = 0)]
	public bool isBrassBitPrefabPooled = false;
	[SerializeField]
    protected GameObject brassBit;
	
	[SerializeField]
    protected Transform brassSpawnPoint;
	
	[Space (20, order = 0), Header ("-------------------- WEAPONS", order = 1), Space (20, order = 2)]
	[SerializeField]
    protected bool enemyHasNoWeapons = false;
	
	/// <summary>
	/// Inspector choice of weapon. Start copies it into currentWeaponType only when
	/// enemyFiresPlayerWeapon is true, so changing it later has no effect.
	/// </summary>
	public WeaponType weaponType;
	private WeaponType currentWeaponType;
	
	public bool enemyHasWeaponKickBack = false;
	public float weaponCameraShake;
	public float lengthOfCameraShakeInSeconds;
	
	[SerializeField]
    protected Bullet gunBulletPrefab;
	[SerializeField]
    protected AudioSource gunFireSFX;
	[Space (10, order = 0)]
	public float gunFireRate = 0.5f;
	
	[SerializeField]
    protected Bullet shotgunBulletPrefab;
	[SerializeField]
    protected AudioSource shotgunFireSFX;
	[Space (10, order = 0)]
	public float shotgunFireRate = 0.5f;
	
	[SerializeField]
    protected Bullet machineGunBulletPrefab;
	[SerializeField]
    protected AudioSource machineGunFireSFX;
	[Space (10, order = 0)]
	public float machineGunFireRate = 0.1f;
	
	[SerializeField]
    protected Bullet knifeBulletPrefab;
	[SerializeField]
    protected AudioSource knifeFireSFX;
	[Space (10, order = 0)]
	public float knifeFireRate = 0.15f;
	
	[SerializeField]
    protected Bullet ninjaStarBulletPrefab;
	[SerializeField]
    protected AudioSource ninjaStarFireSFX;
	[Space (10, order = 0)]
	public float ninjaStarFireRate = 0.1f;
	
	[SerializeField]
    protected Bullet flamethrowerBulletPrefab;
	[SerializeField]
    protected AudioSource flamethrowerFireSFX;
	[Space (10, order = 0)]
	public float flamethrowerFireRate = 0.1f;
	public float flameArc = 30f;
	
	[SerializeField]
    protected Bullet throwingAxeBulletPrefab;
	[SerializeField]
    protected AudioSource throwingAxeFireSFX;
	[Space (10, order = 0)]
	public float throwingAxeFireRate = 0.15f;
	
	[SerializeField]
    protected Bullet grenadeBulletPrefab;
	[SerializeField]
    protected AudioSource grenadeFireSFX;
	[Space (10, order = 0)]
	public float grenadeFireRate = 0.5f;
	public float grenadeArc = 30f;
	
	[SerializeField]
    protected Bullet rocketLauncherBulletPrefab;
	[SerializeField]
    protected AudioSource rocketLauncherFireSFX;
	[Space (10, order = 0)]
	public float rocketLauncherFireRate = 0.5f;
	
	[SerializeField]
    protected Bullet heavyMachineGunBulletPrefab;
	[SerializeField]
    protected AudioSource heavyMachineGunFireSFX;
	[Space (10, order = 0)]
	public float heavyMachineGunFireRate = 0.05f;
	
	[SerializeField]
    protected Bullet superShotgunBulletPrefab;
	[SerializeField]
    protected AudioSource superShotgunFireSFX;
	[Space (10, order = 0)]
	public float superShotgunFireRate = 0.5f;
	
	[SerializeField]
    protected Bullet superMachineGunBulletPrefab;
	[SerializeField]
    protected AudioSource superMachineGunFireSFX;
	[Space (10, order = 0)]
	public float superMachineGunFireRate = 0.05f;
	
	[SerializeField]
    protected Bullet lightningBulletPrefab;
	[SerializeField]
    protected AudioSource lightningFireSFX;
	[Space (10, order = 0)]
	public float lightningFireRate = 0.5f;
	public float lightningArc = 15f;
	
	[Space (20, order = 0), Header ("-------------------- DAMAGE", order = 1), Space (20, order = 2)]
	[SerializeField]
	protected int damageInflictedOnTouch = 1; //how much damage this enemy does when touching the player
	/// <summary>
	/// Cooldown in seconds between touch hits, shared by OnCollisionEnter and OnCollisionStay.
	/// </summary>
	public float damageInterval = 2.0f;
	
	[Space (20, order = 0), Header ("-------------------- MOVEMENT", order = 1), Space (20, order = 2)]
	[SerializeField]
    protected float turnRate = 90.0f; //how fast the enemy faces things
	[SerializeField]
    protected float moveSpeed = 5.0f; //how fast the enemy moves
	[SerializeField]
    protected float minMoveSpeed = 5.0f;
	/// <summary>
	/// Start picks the base speed uniformly between these two; equal values, as by default, give a
	/// fixed speed.
	/// </summary>
	[SerializeField]
    protected float maxMoveSpeed = 5.0f;
	
	/// <summary>
	/// Multipliers applied once in Start after the random base speed is picked; base 5 with a Hard
	/// modifier of 1.5 gives 7.5.
	/// </summary>
	[SerializeField]
    protected float easyMoveSpeedModifier = 1f;
	[SerializeField]
    protected float mediumMoveSpeedModifier = 1f;
	[SerializeField]
    protected float hardMoveSpeedModifier = 1f;
	[SerializeField]
    protected float impossibleMoveSpeedModifier = 1f;
	
	[SerializeField]
    protected float timeToWaitBeforeFacingPlayer = 0.25f; // how long the character will wait before facing the player, so they're not a sitting duck
	[SerializeField]
    protected float wallStopDistance = 1.0f; // how close to a wall the enemy can get facing the player before it stops moving
	/// <summary>
	/// Bitmask of layers the movement raycast treats as walls; the default of 1 selects only layer
	/// 0.
	/// </summary>
	[SerializeField]
    protected LayerMask wallLayerMask = 1; // what counts as a wall
	
	[Space (20, order = 0), Header ("-------------------- SHOOTING", order = 1), Space (20, order = 2)]
	[SerializeField]
    protected bool shoots = true; // does the enemy shoot after he does his move towards the player?
	/// <summary>
	/// Values above 1 make the plain bullet path fire a spread volley; 1 or less fires a single
	/// bullet.
	/// </summary>
	[SerializeField]
    protected int bulletsToShoot = 1;
	[SerializeField]
    protected bool useMultiShotDelay = true;
	[SerializeField]
    protected float multiShotDelay = 0.5f;
	
	[SerializeField]
    protected float timeMoveBetweenShotsMin = 0.125f; //a random amount of time the enemy will try to travel towards the player when it sees him
	[SerializeField]
    protected float timeMoveBetweenShotsMax = 1f;
	
	[SerializeField]
    protected float delayInSecondsBetweenShots = 0.5f;
	
	/// <summary>
	/// Cached WaitForSeconds objects and the delay values they were built for, so the shooting loop
	/// does not allocate a new wait object every cycle.
	/// </summary>
	private object _delayInSecondsBetweenShotsEntry;
	private object _multiShotDelayEntry;
	private float _delayInSecondsBetweenShotsEntryValue;
	private float _multiShotDelayEntryValue;
	
	/// <summary>
	/// Rebuilds the cached wait only when delayInSecondsBetweenShots differs from the value it was
	/// built with, such as after setFireRate changes it. If the delay is 0, the cache value already
	/// matches, the entry stays null, and yielding it waits a single frame.
	/// </summary>
	private object DelayInSecondsBetweenShotsEntry
	{
		get
		{
			// With a delay of 0.5 the first read sees 0 != 0.5, stores 0.5 and builds a 0.5 s
			// wait. Later reads return that same object.
			if(_delayInSecondsBetweenShotsEntryValue != delayInSecondsBetweenShots)
			{
				_delayInSecondsBetweenShotsEntryValue = delayInSecondsBetweenShots;
				_delayInSecondsBetweenShotsEntry = new WaitForSeconds(delayInSecondsBetweenShots);
			}

			return _delayInSecondsBetweenShotsEntry;
		}
	}
	
	/// <summary>
	/// Same caching scheme as DelayInSecondsBetweenShotsEntry, keyed on multiShotDelay and yielded
	/// between the bullets of a volley.
	/// </summary>
	private object MultiShotDelayEntry
	{
		get
		{
			if(_multiShotDelayEntryValue != multiShotDelay)
			{
				_multiShotDelayEntryValue = multiShotDelay;
				_multiShotDelayEntry = new WaitForSeconds(multiShotDelay);
			}
			
			return _multiShotDelayEntry;
		}
	}
	
	protected Vector3 lastDamageVelocity; //send force to the pieces as they're exploded
      /// <summary>
      /// Stays 0 until Start assigns startingHP, so the HP guard in TakeDamage ignores any hit that
      /// arrives before Start runs.
      /// </summary>
      protected int _hp;
	
	private Animator _animator;
	private AudioSource _audio;
	private Rigidbody _rigidbody;

	/// <summary>
	/// Every assignment clamps to at least 0 and calls Die as soon as the stored value is 0. This
	/// is the only place death starts, whether from damage, from a zero or negative health boost,
	/// or from a startingHP of 0 or less in Start.
	/// </summary>
	protected int HP
	{
		get
		{
			return _hp;
		}
		set
		{
			_hp = Mathf.Max(0,value);
			if(_hp == 0)
				Die();
		}
	}

	/// <summary>
	/// Handles one hit: it spawns blood and an optional alarm effect, records the XP the killer
	/// would earn, alarms the enemy and lowers HP, which may run Die. If HP reached 0, it then
	/// bumps the kill counters and awards XP. whoDidTheDamage must be exactly "Player" or
	/// "Sidekick" for XP and per-shooter counts; any other string, including the default "Nobody",
	/// only feeds the overall death-by-type counters.
	/// </summary>
	public void TakeDamage(Vector3 position,Vector3 velocity,int damageReceived,string whoDidTheDamage = "Nobody",int whatTypeOfBullet = 0)
	{
		// Already dead: Die() has run and the Destroy is pending, so a later hit in the same frame
		// awards nothing again.
		if(HP <= 0)
			return;

		if(isBloodPrefabPooled == true)
		{
			// Pooled effects are left for the pool to reclaim. Non-pooled copies are destroyed
			// after 1 second. Both are spawned one unit along negative Z from the hit point.
			Transform instantiatedProjectile = PathologicalGames.PoolManager.Pools["Projectiles"].Spawn(bloodPrefab, position-Vector3.forward, transform.rotation);
		}else{
			GameObject instantiatedProjectile = Instantiate(bloodPrefab, position-Vector3.forward, transform.rotation);
			Destroy(instantiatedProjectile.gameObject, 1);
		}
		
		if(soundAlarmWhenHit == true)
		{
			if(isSoundAlarmPrefabPooled == true)
			{
				Transform instantiatedProjectile = PathologicalGames.PoolManager.Pools["Projectiles"].Spawn(soundAlarmPrefab, this.transform.position, Quaternion.identity);
			}else{
				GameObject instantiatedProjectile = Instantiate(soundAlarmPrefab, this.transform.position, Quaternion.identity);
				Destroy(instantiatedProjectile.gameObject, 1);
			}
		}
		
		// Must run before HP changes, because the HP setter calls Die on the killing hit and Die's
		// XP popup reads XpAmountOnDeath.
		SetXpNumber(whoDidTheDamage);
		// Runs on every hit. For a weaponless enemy each call doubles moveSpeed again, so three
		// hits take a speed of 5 to 40.
		AlarmMe();

		// Stored so Die can push the loose body parts along the direction of the last hit.
		lastDamageVelocity = velocity;
		// For example, 3 HP minus 5 damage gives -2, which is stored as 0 and triggers Die inside
		// the HP setter.
		int newHP = HP - damageReceived;
		if(newHP < 0)
			HP = 0;
		else
			HP = newHP;
		// Die has already run by this point, but Unity only destroys the object at the end of the
		// frame, so these counter updates still execute.
		if(HP <= 0)
		{
			// Bullet type codes 1 to 7 each feed one death-by-type counter; 0, the default, and
			// any other value count nothing here.
			if(whatTypeOfBullet == 1)
			{
				LevelControl.IncrementEnemyDeathsByBulletTotal();	
			}else if(whatTypeOfBullet == 2)
			{
				LevelControl.IncrementEnemyDeathsByRocketsTotal();	
			}else if(whatTypeOfBullet == 3)
			{
				LevelControl.IncrementEnemyDeathsByGrenadesTotal();	
			}else if(whatTypeOfBullet == 4)
			{
				LevelControl.IncrementEnemyDeathsByFlamesTotal();	
			}else if(whatTypeOfBullet == 5)
			{
				LevelControl.IncrementEnemyDeathsByKnifeTotal();	
			}else if(whatTypeOfBullet == 6)
			{
				LevelControl.IncrementEnemyDeathsByMineTotal();	
			}else if(whatTypeOfBullet == 7)
			{
				LevelControl.IncrementEnemyDeathsByExplosionTotal();	
			}
			

			// Per-shooter counters only cover codes 1 to 5, so mine and explosion kills (6 and 7)
			// still award XP but add no per-weapon kill.
			if(whoDidTheDamage == "Player")
			{
				if(whatTypeOfBullet == 1)
				{
					LevelControl.IncrementPlayerBulletsKillsTotal();	
				}else if(whatTypeOfBullet == 2)
				{
					LevelControl.IncrementPlayerRocketsKillsTotal();	
				}else if(whatTypeOfBullet == 3)
				{
					LevelControl.IncrementPlayerGrenadesKillsTotal();	
				}else if(whatTypeOfBullet == 4)
				{
					LevelControl.IncrementPlayerFlamesKillsTotal();	
				}else if(whatTypeOfBullet == 5)
				{
					LevelControl.IncrementPlayerKnifeKillsTotal();	
				}
				
				if(currentDifficulty == (int)GameManager.EnemyDifficulty.Ascended)
				{
					LevelControl.IncrementXPTotal(XpPlayerImpossible);
				}else if(currentDifficulty == (int)GameManager.EnemyDifficulty.Hard)
				{
					LevelControl.IncrementXPTotal(XpPlayerHard);
				}else if(currentDifficulty == (int)GameManager.EnemyDifficulty.Easy)
				{
					LevelControl.IncrementXPTotal(XpPlayerEasy);
				}else{
					LevelControl.IncrementXPTotal(XpPlayerMedium);
				}
				
			}else if(whoDidTheDamage == "Sidekick")
			{
				if(whatTypeOfBullet == 1)
				{
					LevelControl.IncrementSidekickBulletsKillsTotal();	
				}else if(whatTypeOfBullet == 2)
				{
					LevelControl.IncrementSidekickRocketsKillsTotal();	
				}else if(whatTypeOfBullet == 3)
				{
					LevelControl.IncrementSidekickGrenadesKillsTotal();	
				}else if(whatTypeOfBullet == 4)
				{
					LevelControl.IncrementSidekickFlamesKillsTotal();	
				}else if(whatTypeOfBullet == 5)
				{
					LevelControl.IncrementSidekickKnifeKillsTotal();	
				}
				
				if(currentDifficulty == (int)GameManager.EnemyDifficulty.Ascended)
				{
					LevelControl.IncrementXPTotal(XpSidekickImpossible);
				}else if(currentDifficulty == (int)GameManager.EnemyDifficulty.Hard)
				{
					LevelControl.IncrementXPTotal(XpSidekickHard);
				}else if(currentDifficulty == (int)GameManager.EnemyDifficulty.Easy)
				{
					LevelControl.IncrementXPTotal(XpSidekickEasy);
				}else{
					LevelControl.IncrementXPTotal(XpSidekickMedium);
				}
			}
		}

		// Starts the red flash even on the killing hit; its first step runs right away, before the
		// pending destroy removes the object.
		StartCoroutine(changeColorOnTakeDamage()); //used in the case of taking damage and not dying for the flash
	}

	/// <summary>
	/// Adds HealthBoost but caps the result at startingHP. The heal effect spawns only when HP was
	/// not already full: with startingHP 5, HP 3 and a boost of 4, the effect plays and HP becomes
	/// 5, not 7. A boost that takes HP to 0 or below kills the enemy through the HP setter.
	/// </summary>
	public void EnemyReceiveHealth(int HealthBoost)
	{
		int newHP = HP + HealthBoost;
		
		if(HP != startingHP)
		{
			if(healthBoostPrefab != null)
			{
				GameObject instantiatedGainHealth = Instantiate(healthBoostPrefab, transform.position-Vector3.forward, Quaternion.identity);
			}
		}
		
		if(newHP > startingHP)
		{
			HP = startingHP;
		}else{
			HP = newHP;
		}
	}
	
	/// <summary>
	/// Picks the XP value for the current difficulty and the given killer, using the same mapping
	/// as the awards in TakeDamage. For any other killer it leaves the previous value in place.
	/// </summary>
	public void SetXpNumber(string whoDidTheDamage)
	{
		if(whoDidTheDamage == "Player")
		{
			
			if(currentDifficulty == (int)GameManager.EnemyDifficulty.Ascended)
			{
				XpAmountOnDeath = XpPlayerImpossible;
			}else if(currentDifficulty == (int)GameManager.EnemyDifficulty.Hard)
			{
				XpAmountOnDeath = XpPlayerHard;
			}else if(currentDifficulty == (int)GameManager.EnemyDifficulty.Easy)
			{
				XpAmountOnDeath = XpPlayerEasy;
			}else{
				XpAmountOnDeath = XpPlayerMedium;
			}
			
		}else if(whoDidTheDamage == "Sidekick")
		{
			
			if(currentDifficulty == (int)GameManager.EnemyDifficulty.Ascended)
			{
				XpAmountOnDeath = XpSidekickImpossible;
			}else if(currentDifficulty == (int)GameManager.EnemyDifficulty.Hard)
			{
				XpAmountOnDeath = XpSidekickHard;
			}else if(currentDifficulty == (int)GameManager.EnemyDifficulty.Easy)
			{
				XpAmountOnDeath = XpSidekickEasy;
			}else{
				XpAmountOnDeath = XpSidekickMedium;
			}
			
		}
	}
	
	/// <summary>
	/// Armed enemies widen their sight range to maxDistanceEnhanced, turn aggressive, see through
	/// objects and are flagged as alarmed, which enables the path-following code. Weaponless
	/// enemies only double their speed, and since they never set the flag, every alarm trigger or
	/// hit doubles it again.
	/// </summary>
	public void AlarmMe()
	{
		if(enemyHasNoWeapons == false)
		{
			maxDisatanceEnemyCanSeePlayer = maxDistanceEnhanced;
			isEnemyAggressive = true;
			seeThroughObjects = true;
			thisEnemyHasAlreadyBeenAlarmed = true;
		}else{
			moveSpeed = moveSpeed * 2f;
		}
	}
	
	/// <summary>
	/// Awake overwrites this with twice the inspector sight distance, so a value of 10 becomes 20
	/// when the enemy is alarmed.
	/// </summary>
	float maxDistanceEnhanced = 1.23f;

	/// <summary>
	/// Flashes every SpriteRenderer on the enemy and its children, except parts tagged
	/// DestroyThisBodyPartOnDeath, to red for timeObjectTurnsRedOnTakeDamage seconds. It then sets
	/// them to white rather than back to whatever colour they had before. Overlapping hits each run
	/// their own copy of this coroutine.
	/// </summary>
	IEnumerator changeColorOnTakeDamage()
	{
		SpriteRenderer[] spriteRendererComponents = GetComponentsInChildren<SpriteRenderer>();

		foreach(SpriteRenderer spriteChildObject in spriteRendererComponents)
		{ //turn children of enemy red too
			if (spriteChildObject.gameObject.CompareTag("DestroyThisBodyPartOnDeath") == false)
			{
				if(dontMakeExplodedPartsRed == false)
				{
					spriteChildObject.color = Color.red;
				}else{
					spriteChildObject.color = Color.red;
				}
			}
			
		}

		yield return new WaitForSeconds (timeObjectTurnsRedOnTakeDamage);

		foreach(SpriteRenderer spriteChildObject in spriteRendererComponents)
		{ //turn children of enemy back to white
			if (spriteChildObject.gameObject.CompareTag("DestroyThisBodyPartOnDeath") == false)
			{
				spriteChildObject.color = Color.white;
			}
			
		}
	}

	/// <summary>
	/// Runs from the HP setter when HP reaches 0. It spawns the death effect and optional XP popup,
	/// counts the kill, rolls for an item drop, turns child sprites into loose physics pieces when
	/// leaveDeadBodyBehind is set, spawns giblets and a head, then destroys the enemy.
	/// </summary>
	public void Die()
	{
		if(isDeathPrefabPooled == true)
		{
			// A non-pooled death effect is destroyed after timeTillDestroyDeathPrefab seconds; a
			// pooled one is left to the pool.
			Transform instantiatedProjectile = PathologicalGames.PoolManager.Pools["Projectiles"].Spawn(deathPrefab, transform.position-Vector3.forward, Quaternion.identity);
		}else{
			GameObject instantiatedProjectile = Instantiate(deathPrefab, transform.position-Vector3.forward, Quaternion.identity);
			Destroy (instantiatedProjectile.gameObject, timeTillDestroyDeathPrefab);
		}
		
		if(xpNumberPrefab != null && ShowXpNumberPrefabOnDeath == true)
		{
			// Always goes through the "Projectiles" pool, whatever the pooled flags say, and needs
			// an XpNumber component on the spawned object.
			Transform instantiatedProjectile = PathologicalGames.PoolManager.Pools["Projectiles"].Spawn(xpNumberPrefab, transform.position, Quaternion.identity);
			instantiatedProjectile.gameObject.GetComponent<XpNumber>().UpdateGetXP(XpAmountOnDeath);
		}
		
		if(addToKillTotalOnDeath == true)
		{
			LevelControl.IncrementKillTotal();
		}

		if(dropItemOnDeath == true)
		{
			// The integer Range upper bound is exclusive, so the roll is 1 to 100. A chance of 25
			// drops on rolls 1 to 25 (25%), 0 never drops, and 100 always drops.
			int dropItemChance = UnityEngine.Random.Range(1,101);
			if(chanceToDropItemOnDeath >= dropItemChance)
			{
				
				if(isDropItemDeathPrefabPooled == true)
				{
					Transform instantiatedProjectile = PathologicalGames.PoolManager.Pools["Projectiles"].Spawn(dropItemOnDeathPrefab, transform.position-Vector3.forward, Quaternion.identity);
				}else{
					GameObject instantiatedProjectile = Instantiate(dropItemOnDeathPrefab, transform.position-Vector3.forward, Quaternion.identity);
				}
				secondsSinceLastItemDrop = 0;
			}
		}

		if(leaveDeadBodyBehind == true) 
		{
			SpriteRenderer[] randomExplodedEnemyBodyPart = GetComponentsInChildren<SpriteRenderer>();
			foreach(SpriteRenderer spriteChildObject in randomExplodedEnemyBodyPart)
			{
				// Skips sprites that carry a Shadow component and parts tagged
				// DestroyThisBodyPartOnDeath; everything else becomes a separate physics piece.
				if(spriteChildObject.gameObject.GetComponent<Shadow>() == false)
				{
					
					if (!spriteChildObject.gameObject.CompareTag("DestroyThisBodyPartOnDeath"))
					{
						
						// Rolls 0, 1 or 2, so about one piece in three is queued for destruction.
						// Destroy is deferred, so the setup below still runs on it for this frame.
						int chanceToRemoveSomeBodys = UnityEngine.Random.Range(0,3);
						if(chanceToRemoveSomeBodys > 1)
						{
							Destroy(spriteChildObject.gameObject);
						}
						
						// Unparenting keeps the piece in the scene after the enemy object is
						// destroyed at the end of Die.
						spriteChildObject.transform.parent = null;
						spriteChildObject.GetComponent<Renderer>().enabled = true;
						SphereCollider sphereBodyPartAdded = (SphereCollider) spriteChildObject.gameObject.AddComponent(typeof(SphereCollider));
						sphereBodyPartAdded.radius = radiusOfTheDeadBodyPartsCollider;
						Rigidbody rigidbodyBodyPartAdded = (Rigidbody) spriteChildObject.gameObject.AddComponent(typeof(Rigidbody));
						// Each piece is moved to the "Brass" layer.
						rigidbodyBodyPartAdded.gameObject.layer = LayerMask.NameToLayer("Brass");
						rigidbodyBodyPartAdded.angularDrag = 1.0f;
						rigidbodyBodyPartAdded.drag = dragOnBodyParts;
						// Freezing X and Y rotation leaves the piece free to spin only around Z,
						// keeping it flat in the 2D view.
						rigidbodyBodyPartAdded.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
						// A random push of length 10, pointing in a random direction, plus ten
						// times the last hit's velocity. A hit moving at (1,0,0) adds a force of
						// (10,0,0) on top of the random part.
						rigidbodyBodyPartAdded.AddForce(UnityEngine.Random.onUnitSphere * -10.0f + lastDamageVelocity*10); 
						
						// Pieces tagged BlownOffHead are always white.
						if(spriteChildObject.gameObject.CompareTag("BlownOffHead"))
						{
							spriteChildObject.color = Color.white;
						}else{
							
							if(dontMakeExplodedPartsRed == false)
							{
								spriteChildObject.color = Color.red;
							}else{
								spriteChildObject.color = Color.white;
							}
						}
						
						
						if(bodyPartsDisappearAfterSomeTime == true)
						{
							spriteChildObject.gameObject.AddComponent<DestroyBodyPartsAfterSomeRandomTimeOut>(); 
						}
					}
				}
			}
		}
		
		// Giblets and head always come from the "Projectiles" pool and are never destroyed here.
		if(leaveGibletsBehind == true)
		{
			Transform instantiatedProjectile = PathologicalGames.PoolManager.Pools["Projectiles"].Spawn(gibletsPrefab, transform.position-Vector3.forward, Quaternion.identity);
			
		}
		
		if(leaveHeadBehind == true)
		{
			Transform instantiatedProjectile = PathologicalGames.PoolManager.Pools["Projectiles"].Spawn(headPrefab, transform.position-Vector3.forward, Quaternion.identity);
			
		}
		
		Destroy (gameObject); //destroy the actual enemy
	}

	/// <summary>
	/// Casts a ray from the enemy to the player, exactly as long as the gap between them. A clear
	/// ray counts as seen, and the distance limit is not checked in that case. If something is hit,
	/// the enemy sees the player only when the hit collider's own transform is the player's, or
	/// when seeThroughObjects is on. Then, if vision is distance-limited, the gap must be under
	/// maxDisatanceEnemyCanSeePlayer.
	/// </summary>
	protected bool canSeePlayer
	{
		get
		{
			if(Player.Current == null)
			{
				return false; //this line added to remove null exceptions during level end console logs
			}

			// Enemy-minus-player negated is the offset from the enemy to the player; its length
			// doubles as the ray length.
			Vector3 lineOfSightCheck = (transform.position - Player.Current.transform.position)*-1.0f; //way toward player
			RaycastHit hitInfo;
			bool objectBlockingLineOfSight = Physics.Raycast(transform.position, lineOfSightCheck, out hitInfo, lineOfSightCheck.magnitude); 
			if (objectBlockingLineOfSight) 
			{
				if(hitInfo.collider.transform == Player.Current.transform || seeThroughObjects == true)
				{
					if(enemyVisionLimitedToDistanceOfPlayer == true)
					{
						if(lineOfSightCheck.magnitude < maxDisatanceEnemyCanSeePlayer)
						{
							return true;
						}else{
							return false;
						}
					}else{
						return true;
					}
				}else
				{
					return false;
				}
			}else{
				return true;
			}
		}
	}

	/// <summary>
	/// Turns toward the player at up to turnRate degrees per second. At 90 degrees per second and a
	/// 0.02 s frame, that is 1.8 degrees per call. With no player the target is the current
	/// rotation, so the enemy stays still. The Moving flag stays true while any angle gap remains.
	/// </summary>
	protected void FacePlayer()
	{
		Quaternion desiredRotation = transform.rotation;
		if (Player.Current != null)
		{
			desiredRotation = transform.GetLookAt2DRotation(Player.Current.transform.position);
		}

		float angleDifference = Quaternion.Angle(desiredRotation, transform.rotation);
		if(_animator != null)
		{
			if (angleDifference > 0f)
			{
				_animator.SetBool(AnimatorPropertyKeys.Moving, true);
			}
			else
			{
				_animator.SetBool(AnimatorPropertyKeys.Moving, false);
			}
		}

		transform.rotation = Quaternion.RotateTowards(transform.rotation, desiredRotation, turnRate * Time.deltaTime);
	}

	/// <summary>
	/// Caches components and derives the alarmed sight range before Start's loop reads any of them.
	/// </summary>
	void Awake()
	{
		_animator = GetComponent<Animator>();
		_audio = GetComponent<AudioSource>();
		_rigidbody = GetComponent<Rigidbody>();
		_motor = GetComponent<Rotorz.FreeScripts.SimpleMotor>();
		
		maxDistanceEnhanced = maxDisatanceEnemyCanSeePlayer*2f;
	}

	/// <summary>
	/// Sets up speed, difficulty and HP once, then loops forever. While the player is seen, each
	/// cycle moves, stops, turns, shoots and then waits delayInSecondsBetweenShots. Otherwise it
	/// idles. Every pass also yields one frame at the end, so a cycle never takes zero time.
	/// </summary>
	IEnumerator Start()
	{
		if(isEnemyStationary == true)
		{
			moveSpeed = 0;
		}else{
			// The float overload of Range can return either bound.
			moveSpeed = UnityEngine.Random.Range(minMoveSpeed,maxMoveSpeed);
		}

		// GetInt returns 0 when the key has never been saved.
		currentDifficulty = PlayerPrefs.GetInt("currentDifficulty");
		
		if(currentDifficulty == (int)GameManager.EnemyDifficulty.Ascended)
		{
			moveSpeed = moveSpeed * impossibleMoveSpeedModifier;
		}else if(currentDifficulty == (int)GameManager.EnemyDifficulty.Hard)
		{
			moveSpeed = moveSpeed * hardMoveSpeedModifier;
		}else if(currentDifficulty == (int)GameManager.EnemyDifficulty.Easy)
		{
			moveSpeed = moveSpeed * easyMoveSpeedModifier;
		}else{
			moveSpeed = moveSpeed * mediumMoveSpeedModifier;
		}

		// Assigning through the property means a startingHP of 0 or less calls Die immediately.
		HP = startingHP; //set initial HP

		
		
		if(enemyFiresPlayerWeapon == true)
		{
			currentWeaponType = weaponType;
			// Overwrites delayInSecondsBetweenShots with the chosen weapon's fire rate; the cached
			// wait object picks up the new value on its next read.
			setFireRate();
		}
		
		while (true)
		{
			// See if the player is close enough to the enemy to notice
			if (canSeePlayer == true) 
			{ //enemy detects player and runs toward player briefly
				Vector3 targetPosition = transform.position;
				if(Player.Current != null)
				{
					// Offset from the enemy to the player, not a world position; the direction
					// formulas below depend on that.
					targetPosition = Player.Current.transform.position -transform.position;
				}
				
				// The first assignment is always replaced by one of the three branches below.
				Vector3 dir = ((Vector3)UnityEngine.Random.insideUnitCircle  + transform.up).normalized; //random segment of the direction towards the player
				if(isEnemyAggressive == true)
				{ //run faster at the player
					// Subtracting the negated offset adds it, so the enemy heads toward the
					// player. The random part only sways the direction when the player is close:
					// at 10 units away, the unit-circle jitter barely changes it.
					dir = ((Vector3)UnityEngine.Random.insideUnitCircle - targetPosition * -1f).normalized;
				}else if(isEnemyDefensive == true){ //back off - needs to come back to meet the player
					// Subtracting twice the offset points away from the player, so defensive
					// enemies retreat.
					dir = ((Vector3)UnityEngine.Random.insideUnitCircle - targetPosition * 2f).normalized;
				}else{ //wander aimlessly- default
					// Wandering enemies drift along their own up direction with some random
					// spread.
					dir = ((Vector3)UnityEngine.Random.insideUnitCircle  + transform.up).normalized; //random segment of the direction towards the player
				}
				
				timeMoveBetweenShots = UnityEngine.Random.Range(timeMoveBetweenShotsMin, timeMoveBetweenShotsMax);
				if(isEnemyStationary == true)
				{
					// Range(0,0) is always 0, so stationary enemies skip the movement phase and go
					// straight to turning and shooting.
					timeMoveBetweenShots = UnityEngine.Random.Range(0f,0f);
				}
				
				// Runs once per frame until the elapsed time reaches timeMoveBetweenShots. The
				// direction chosen above is kept for the whole phase.
				for (float t = 0; t < timeMoveBetweenShots; t += Time.deltaTime)
				{ //do this for the amount of time a in the timeMoveBetweenShots float var

					// A wall within wallStopDistance along the move direction stops the enemy for
					// that frame. It keeps turning, and resumes moving if the wall is no longer in
					// the ray.
					if (Physics.Raycast(transform.position, dir, wallStopDistance, wallLayerMask))
					{
						if(_motor != null)
						{
							_motor.TargetVelocity = Vector3.zero;
						}
						if(_animator != null)
						{
							_animator.SetBool(AnimatorPropertyKeys.Moving, false);
						}
						if(_audio != null)
						{
							_audio.enabled = false;
						}
						if(legacyCharacter != null)
						{
							legacyCharacter.GetComponent<Animation>().CrossFade("Idle");
						}
					}
					else
					{
						if(_motor != null)
						{
							_motor.TargetVelocity = dir *moveSpeed;
						}
						if(_animator != null)
						{
							_animator.SetBool(AnimatorPropertyKeys.Moving, true);
						}
						if(_audio != null)
						{
							_audio.enabled = true;
						}
						if(legacyCharacter != null)
						{
							legacyCharacter.GetComponent<Animation>().CrossFade("Walk");
						}
					}
					FacePlayer();
					yield return null;
				}

				// Movement phase over: clear animation, footstep audio and velocity so the enemy
				// stands still while it turns and fires.
				if(_animator != null)
				{
					_animator.SetBool(AnimatorPropertyKeys.Moving, false);
				}
				if(_audio != null)
				{
					_audio.enabled = false;
				}
				if(legacyCharacter != null)
				{
					legacyCharacter.GetComponent<Animation>().CrossFade("Idle");
				}

				
				if(_motor != null)
				{
					_motor.TargetVelocity=Vector3.zero;
				}

				// Gives the enemy timeToWaitBeforeFacingPlayer seconds to rotate toward the player
				// before the shot.
				for (float t = 0; t < timeToWaitBeforeFacingPlayer; t += Time.deltaTime)
				{ //turn to face player
					FacePlayer();
					yield return null;
				}

				// Shoot at the player

				if (shoots == true)
				{
					// Animator triggers are set here without a null check on _animator.
					// Flamethrower and Grenade fire no trigger.
					if(enemyFiresPlayerWeapon == true)
					{
						if(currentWeaponType == WeaponType.Knife)
						{
							_animator.SetTrigger(AnimatorPropertyKeys.FireKnife);
						}else if(currentWeaponType == WeaponType.NinjaStar || currentWeaponType == WeaponType.ThrowingAxe)
						{
							_animator.SetTrigger(AnimatorPropertyKeys.FireThrow);
						}else if(currentWeaponType != WeaponType.Flamethrower && currentWeaponType != WeaponType.Grenade)
						{
							_animator.SetTrigger(AnimatorPropertyKeys.Fire);
						}
						
						if(legacyCharacter != null)
						{
							legacyCharacter.GetComponent<Animation>().CrossFade("Dagger Strike 1");
						}
						
						switch(currentWeaponType)
						{
						case WeaponType.Gun:
							
							gunFireSFX.Play();
							// Each pooled shot looks up the pool's prefab entry by the bullet
							// prefab's name and spawns it at the chosen spawn point with that
							// point's rotation.
							Transform instantiatedGunProjectile = PathologicalGames.PoolManager.Pools["Projectiles"].Spawn(PathologicalGames.PoolManager.Pools["Projectiles"].prefabs[gunBulletPrefab.name],
					                                 bulletSpawnPoint.position,
					                                 bulletSpawnPoint.rotation);
							LevelControl.IncrementEnemyBulletsFiredTotal(1);
							
							break;
							
						case WeaponType.MachineGun:
							
							machineGunFireSFX.Play();
							Transform instantiatedMachineGunProjectile = PathologicalGames.PoolManager.Pools["Projectiles"].Spawn(PathologicalGames.PoolManager.Pools["Projectiles"].prefabs[machineGunBulletPrefab.name],
					                                               bulletSpawnPoint.position,
					                                               bulletSpawnPoint.rotation);
							LevelControl.IncrementEnemyBulletsFiredTotal(1);
							
							break;
							
						case WeaponType.HeavyMachineGun:
							
							heavyMachineGunFireSFX.Play();
							Transform instantiatedHeavyMachineGunProjectile = PathologicalGames.PoolManager.Pools["Projectiles"].Spawn(PathologicalGames.PoolManager.Pools["Projectiles"].prefabs[heavyMachineGunBulletPrefab.name],
					                                                      bulletSpawnPoint.position,
					                                                      bulletSpawnPoint.rotation);
							LevelControl.IncrementEnemyBulletsFiredTotal(1);
							
							break;
							
						case WeaponType.SuperMachineGun:
							
							superMachineGunFireSFX.Play();
							Transform instantiatedSuperMachineGunProjectileLeft = PathologicalGames.PoolManager.Pools["Projectiles"].Spawn(PathologicalGames.PoolManager.Pools["Projectiles"].prefabs[superMachineGunBulletPrefab.name],
					                                                            bulletSpawnPointDoubleLeft.position,
					                                                            bulletSpawnPointDoubleLeft.rotation);
							Transform instantiatedSuperMachineGunProjectileRight = PathologicalGames.PoolManager.Pools["Projectiles"].Spawn(PathologicalGames.PoolManager.Pools["Projectiles"].prefabs[superMachineGunBulletPrefab.name],
					                                                             bulletSpawnPointDoubleRight.position,
					                                                             bulletSpawnPointDoubleRight.rotation);
							// Counts two bullets because one projectile is spawned at each of the
							// two double spawn points.
							LevelControl.IncrementEnemyBulletsFiredTotal(2);
							
							break;
							
						case WeaponType.Shotgun:
							
							shotgunFireSFX.Play();
							Transform instantiatedProjectile = PathologicalGames.PoolManager.Pools["Projectiles"].Spawn(PathologicalGames.PoolManager.Pools["Projectiles"].prefabs[shotgunBulletPrefab.name], bulletSpawnPoint.position, bulletSpawnPoint.rotation);
							Transform instantiatedProjectileLeft = PathologicalGames.PoolManager.Pools["Projectiles"].Spawn(PathologicalGames.PoolManager.Pools["Projectiles"].prefabs[shotgunBulletPrefab.name], bulletSpawnPointLeftCenter.position, bulletSpawnPointLeftCenter.rotation);
							Transform instantiatedProjectileRight = PathologicalGames.PoolManager.Pools["Projectiles"].Spawn(PathologicalGames.PoolManager.Pools["Projectiles"].prefabs[shotgunBulletPrefab.name], bulletSpawnPointRightCenter.position, bulletSpawnPointRightCenter.rotation);
							// Three pellets from the center, left-center and right-center points.
							LevelControl.IncrementEnemyBulletsFiredTotal(3);
							
							break;
							
						case WeaponType.SuperShotgun:
							
							superShotgunFireSFX.Play();
							Transform instantiatedSuperShotgunProjectile = PathologicalGames.PoolManager.Pools["Projectiles"].Spawn(PathologicalGames.PoolManager.Pools["Projectiles"].prefabs[superShotgunBulletPrefab.name], bulletSpawnPoint.position, bulletSpawnPoint.rotation);
							Transform instantiatedSuperShotgunProjectileLeft = PathologicalGames.PoolManager.Pools["Projectiles"].Spawn(PathologicalGames.PoolManager.Pools["Projectiles"].prefabs[superShotgunBulletPrefab.name], bulletSpawnPointLeft.position, bulletSpawnPointLeft.rotation);
							Transform instantiatedSuperShotgunProjectileLeftCenter = PathologicalGames.PoolManager.Pools["Projectiles"].Spawn(PathologicalGames.PoolManager.Pools["Projectiles"].prefabs[superShotgunBulletPrefab.name], bulletSpawnPointLeftCenter.position, bulletSpawnPointLeftCenter.rotation);
							Transform instantiatedSuperShotgunProjectileRightCenter = PathologicalGames.PoolManager.Pools["Projectiles"].Spawn(PathologicalGames.PoolManager.Pools["Projectiles"].prefabs[superShotgunBulletPrefab.name], bulletSpawnPointRightCenter.position, bulletSpawnPointRightCenter.rotation);
							Transform instantiatedSuperShotgunProjectileRight = PathologicalGames.PoolManager.Pools["Projectiles"].Spawn(PathologicalGames.PoolManager.Pools["Projectiles"].prefabs[superShotgunBulletPrefab.name], bulletSpawnPointRight.position, bulletSpawnPointRight.rotation);
							// Five pellets, one from each of the five single spawn points.
							LevelControl.IncrementEnemyBulletsFiredTotal(5);
							
							break;
							
						case WeaponType.RocketLauncher:
							
							rocketLauncherFireSFX.Play();
							Transform instantiatedRocket = PathologicalGames.PoolManager.Pools["Projectiles"].Spawn(PathologicalGames.PoolManager.Pools["Projectiles"].prefabs[rocketLauncherBulletPrefab.name], bulletSpawnPoint.position, bulletSpawnPoint.rotation);
							LevelControl.IncrementEnemyRocketsFiredTotal(1);
							
							break;
							
						case WeaponType.Knife:
							
							knifeFireSFX.Play();
							Transform instantiatedKnife = PathologicalGames.PoolManager.Pools["Projectiles"].Spawn(PathologicalGames.PoolManager.Pools["Projectiles"].prefabs[knifeBulletPrefab.name], bulletSpawnPoint.position, bulletSpawnPoint.rotation);
							LevelControl.IncrementEnemyKnifeStabsTotal(1);
							
							break;
							
						case WeaponType.NinjaStar:
							
							ninjaStarFireSFX.Play();
							// Ninja stars, throwing axes and lightning update no fired-shot
							// counter.
							Transform instantiatedNinjaStar = PathologicalGames.PoolManager.Pools["Projectiles"].Spawn(PathologicalGames.PoolManager.Pools["Projectiles"].prefabs[ninjaStarBulletPrefab.name], bulletSpawnPoint.position, bulletSpawnPoint.rotation);
							
							break;
							
						case WeaponType.ThrowingAxe:
							
							throwingAxeFireSFX.Play();
							Transform instantiatedThrowingAxe = PathologicalGames.PoolManager.Pools["Projectiles"].Spawn(PathologicalGames.PoolManager.Pools["Projectiles"].prefabs[throwingAxeBulletPrefab.name], bulletSpawnPoint.position, bulletSpawnPoint.rotation);
							
							break;
							
						case WeaponType.Flamethrower:
							
							// At fire delays under 0.1 s the sound plays only some of the time,
							// with a chance of delay divided by 0.1. A 0.05 s delay plays on
							// roughly half the shots.
							if(delayInSecondsBetweenShots < 0.1f)
							{
								
								float randDel = UnityEngine.Random.Range(0.0f,0.1f);
								
								if(randDel < delayInSecondsBetweenShots)
								{
									flamethrowerFireSFX.Play();
								}
								
							}else{
								flamethrowerFireSFX.Play();
							}
							
							
							// A random twist of up to flameArc degrees either way around Z,
							// applied on top of the spawn point's rotation; 30 gives a 60 degree
							// cone.
							Quaternion flameRandZRotation = Quaternion.Euler(0.0f, 0.0f, UnityEngine.Random.Range(-flameArc, flameArc));
							
							Quaternion flameRotationToFace = bulletSpawnPoint.rotation * flameRandZRotation;
							
							Transform instantiatedFlame = PathologicalGames.PoolManager.Pools["Projectiles"].Spawn(PathologicalGames.PoolManager.Pools["Projectiles"].prefabs[flamethrowerBulletPrefab.name], bulletSpawnPoint.position, flameRotationToFace);
							LevelControl.IncrementEnemyFlamesFiredTotal(1);
							
							break;
							
						case WeaponType.Grenade:
							
							grenadeFireSFX.Play();
							Quaternion grenadeRandZRotation = Quaternion.Euler(0.0f, 0.0f, UnityEngine.Random.Range(-grenadeArc, grenadeArc));
							
							Quaternion grenadeRotationToFace = bulletSpawnPoint.rotation * grenadeRandZRotation;
							
							
							Transform instantiatedGrenade = PathologicalGames.PoolManager.Pools["Projectiles"].Spawn(PathologicalGames.PoolManager.Pools["Projectiles"].prefabs[grenadeBulletPrefab.name], bulletSpawnPoint.position, grenadeRotationToFace);
							LevelControl.IncrementEnemyGrenadesThrownTotal(1);
							
							break;
							
							
						case WeaponType.Lightning:
							
							lightningFireSFX.Play();
							Quaternion lightningRandZRotation = Quaternion.Euler(0.0f, 0.0f, UnityEngine.Random.Range(-lightningArc, lightningArc));
							
							Quaternion lightningRotationToFace = bulletSpawnPoint.rotation * lightningRandZRotation;
							
							
							Transform instantiatedLightning = PathologicalGames.PoolManager.Pools["Projectiles"].Spawn(PathologicalGames.PoolManager.Pools["Projectiles"].prefabs[lightningBulletPrefab.name], bulletSpawnPoint.position, lightningRotationToFace);
							
							break;
							
						default:
							// Reached for any weapon type without a case above; no projectile is
							// spawned, but the kickback shake below still runs.
							Debug.LogError($"Unexpected weapon type '{currentWeaponType}'.");
							break;
						}
						
						if(enemyHasWeaponKickBack == true)
						{
							CameraController.AddScreenShakeOverTime(weaponCameraShake, lengthOfCameraShakeInSeconds);
						}
						
					}else
					{
					// Plain bullet path, used when enemyFiresPlayerWeapon is false.
					if(bulletsToShoot > 1)
					{
						for (int i = 0; i < bulletsToShoot; ++ i)
						{
							// Each bullet turns the muzzle a further multiShotRadius /
							// bulletsToShoot degrees, and the turn is never undone. With 90 and 3,
							// the bullets leave at +30, +60 and +90 degrees, and the next volley
							// carries on from there.
							muzzle.Rotate(new Vector3(0.0f, 0.0f, multiShotRadius/bulletsToShoot));
							// Bullets spawn at the enemy's position, not the muzzle's; only the
							// muzzle's rotation is used.
							Instantiate(bulletPrefab, transform.position, muzzle.rotation);
							if(useMultiShotDelay == true)
								yield return MultiShotDelayEntry;
							
							if(mainSpriteforMultiShotColorChange != null)
							{
								// Even-numbered bullets turn the sprite red and odd ones white,
								// and the sprite is set back to white after the volley.
								mainSpriteforMultiShotColorChange.color = (i % 2 == 0) ? Color.red : Color.white;
							}
							
							if(speakSFX.Length > 0)
								AudioSource.PlayClipAtPoint(speakSFX[UnityEngine.Random.Range(0, speakSFX.Length)], transform.position); //play random speak sfx
						}
						if(mainSpriteforMultiShotColorChange != null)
						{
							mainSpriteforMultiShotColorChange.color = Color.white;
						}
						
					}else{
						
						// Fire a bullet
						
						Instantiate(bulletPrefab, transform.position, transform.rotation);
						
						if(shootSfx != null)
							AudioSource.PlayClipAtPoint(shootSfx, transform.position); //play shoot sfx when firing bullet
					}
					}
					
				}
				

				// Waits the between-shot delay, using the cached object; a delay of 0 waits only
				// one frame.
				yield return DelayInSecondsBetweenShotsEntry; //This was made to be a serialized variable

			}
			else
			{
				if(_motor != null)
				{
					_motor.TargetVelocity=Vector3.zero;
				}
				if(legacyCharacter != null)
				{
					legacyCharacter.GetComponent<Animation>().CrossFade("Idle");
				}

				if(_animator != null)
				{
					_animator.SetBool(AnimatorPropertyKeys.Moving, false);
				}
				if(_audio != null)
				{
					_audio.enabled = false;
				}
			}
			
			yield return null;
		} //end of while loop
	}
	
	/// <summary>
	/// Maps currentWeaponType to its fire-rate field and stores it as the between-shot delay. It is
	/// called only from Start, and a type without a case keeps the inspector delay.
	/// </summary>
	private void setFireRate()
	{
		switch(currentWeaponType)
						{
						case WeaponType.Gun:
							delayInSecondsBetweenShots = gunFireRate;
							break;
							
						case WeaponType.Shotgun:
							delayInSecondsBetweenShots = shotgunFireRate;
							break;
							
						case WeaponType.MachineGun:
							delayInSecondsBetweenShots = machineGunFireRate;
							break;
							
						case WeaponType.Knife:
							delayInSecondsBetweenShots = knifeFireRate;
							break;
							
						case WeaponType.NinjaStar:
							delayInSecondsBetweenShots = ninjaStarFireRate;
							break;
							
						case WeaponType.Flamethrower:
							delayInSecondsBetweenShots = flamethrowerFireRate;
							break;
							
						case WeaponType.ThrowingAxe:
							delayInSecondsBetweenShots = throwingAxeFireRate;
							break;
							
						case WeaponType.Grenade:
							delayInSecondsBetweenShots = grenadeFireRate;
							break;
							
						case WeaponType.RocketLauncher:
							delayInSecondsBetweenShots = rocketLauncherFireRate;
							break;
							
						case WeaponType.HeavyMachineGun:
							delayInSecondsBetweenShots = heavyMachineGunFireRate;
							break;
							
						case WeaponType.SuperShotgun:
							delayInSecondsBetweenShots = superShotgunFireRate;
							break;
							
						case WeaponType.SuperMachineGun:
							delayInSecondsBetweenShots = superMachineGunFireRate;
							break;
							
						case WeaponType.Lightning:
							delayInSecondsBetweenShots = lightningFireRate;
							break;
		}
	}
	
	
	
	
	
	/// <summary>
	/// Runs every frame: clears spin on the rigidbody, advances the touch-damage cooldown, runs the
	/// timed item drop and resizes the health meter.
	/// </summary>
	private void Update()
	{
		// Requires a Rigidbody on the same object; it is cached in Awake without a null check.
		_rigidbody.angularVelocity = Vector3.zero;
        secondsSinceLastDamage += Time.deltaTime;
		
		if(dropItemAfterSomeTime == true)
		{
			if(keepRepeatingTheItemDrop == true)
			{
				// The timer only grows in frames where it is still under the limit. With a limit
				// of 5 s, the drop happens on the first frame after 5 s and the timer restarts at
				// 0.
				if(secondsSinceLastItemDrop > secondsItemInSeconds)
				{
					
					if(isDropItemPrefabPooled == true)
					{
						Transform instantiatedProjectile = PathologicalGames.PoolManager.Pools["Projectiles"].Spawn(dropItemAfterSomeTimePrefab, transform.position-Vector3.forward, Quaternion.identity);
					}else{
						GameObject instantiatedProjectile = Instantiate(dropItemAfterSomeTimePrefab, transform.position-Vector3.forward, Quaternion.identity);
					}
					
					secondsSinceLastItemDrop = 0;
					if(repeatDropingItem == false)
					{
						// A one-off drop turns off all later timed drops.
						keepRepeatingTheItemDrop = false;
					}
				}else{
					secondsSinceLastItemDrop = secondsSinceLastItemDrop + Time.deltaTime;
				}
			}
		}
		
		if(showHealthMeter == true)
		{
			// Scales the meter's X by the HP fraction: 2 of 4 HP halves its width.
			percentHP = HP*1.0f/startingHP*1.0f;
			if(healthMeterGameObject != null)
			{ //resize player health meter represented in rectangle at top left of level
				healthMeterGameObject.transform.localScale = new Vector3(percentHP, 1, 1);
			}else{
				// Logs on every frame while the meter is on but unassigned.
				Debug.Log("Hiding Enemy health meter because it was not assigned.");
			}
		}
	}
		/// <summary>
		/// Uses _animator without a null check when playFireAnimationOnTouch is set.
		/// </summary>
		void PlayTouchDamageAnimation()
		{
			if(playFireAnimationOnTouch)
			{
				_animator.SetTrigger(AnimatorPropertyKeys.FireKnife);
			}
		}

		/// <summary>
		/// Deals touch damage to a Player, Sidekick or ArmorShard once the cooldown has passed. The
		/// cooldown restarts after any collision once it has expired, not only after a successful
		/// hit. With an interval of 2 s, bumping a wall at 2.1 s means a player touch at 2.5 s
		/// deals nothing.
		/// </summary>
		void OnCollisionEnter(Collision collisionInfo)
		{
			if(secondsSinceLastDamage > damageInterval)
			{
				if(collisionInfo.gameObject.CompareTag("Player") && damageInflictedOnTouch > 0)
				{
					// Passes "Enemy" as the damage source and bullet type 0 to the target's
					// TakeDamage.
					collisionInfo.gameObject.GetComponent<Player>().TakeDamage(transform.position,collisionInfo.relativeVelocity,damageInflictedOnTouch, "Enemy",0);
					PlayTouchDamageAnimation();

				}else if(collisionInfo.gameObject.CompareTag("Sidekick") && damageInflictedOnTouch > 0)
				{
					collisionInfo.gameObject.GetComponent<Sidekick>().TakeDamage(transform.position,collisionInfo.relativeVelocity,damageInflictedOnTouch, "Enemy",0);
					PlayTouchDamageAnimation();

				}else if(collisionInfo.gameObject.CompareTag("ArmorShard") && damageInflictedOnTouch > 0)
				{
					collisionInfo.gameObject.GetComponent<ArmorShardDamager>().TakeDamage(transform.position,collisionInfo.relativeVelocity,damageInflictedOnTouch, "Nobody",0);
					PlayTouchDamageAnimation();
				}
				secondsSinceLastDamage = 0f; 
			}
		}
		
		/// <summary>
		/// Same cooldown and targets as OnCollisionEnter, so a player who stays in contact takes
		/// damage again every damageInterval seconds. Here an ArmorShard contact only logs.
		/// </summary>
		void OnCollisionStay(Collision collisionInfo)
		{
			if(secondsSinceLastDamage > damageInterval)
			{
				if(collisionInfo.gameObject.CompareTag("Player") && damageInflictedOnTouch > 0)
				{
					collisionInfo.gameObject.GetComponent<Player>().TakeDamage(transform.position,collisionInfo.relativeVelocity,damageInflictedOnTouch, "Enemy",0);
					PlayTouchDamageAnimation();

				}else if(collisionInfo.gameObject.CompareTag("Sidekick") && damageInflictedOnTouch > 0)
				{
					collisionInfo.gameObject.GetComponent<Sidekick>().TakeDamage(transform.position,collisionInfo.relativeVelocity,damageInflictedOnTouch, "Enemy",0);
					PlayTouchDamageAnimation();

				}else if(collisionInfo.gameObject.CompareTag("ArmorShard") && damageInflictedOnTouch > 0)
				{
					Debug.Log("Damage Enemy Touched Sidekick!!!");					
				}
				secondsSinceLastDamage = 0f; 
			}
		}
		
		void OnCollisionExit(Collision collisionInfo)
		{
		}

	#region JPS

	/// <summary>
	/// Optional grid pathfinding. While the enemy is alarmed, or always when alwaysUseJPS is set,
	/// FixedUpdate moves it directly or along a found path to the player.
	/// </summary>
	[Space (20, order = 0), Header ("-------------------- JPS", order = 1), Space (20, order = 2)]
	public bool useJPS;
	public bool alwaysUseJPS;
	/// <summary>
	/// True while _pathToPlayer holds waypoints that the enemy is following.
	/// </summary>
	bool isNavigatingToPlayer;
	/// <summary>
	/// Beyond this distance from the player, FixedUpdate_WhilstNotNavigatingToPlayer asks
	/// Pathfinder for a route.
	/// </summary>
	public float maximumRangeFromPlayer = 6f;
	public float interruptNavigatingToPlayerWithinRange = 3f;
	public float navigatingToPlayerSpeed = 5f;
	/// <summary>
	/// Waypoints filled by Pathfinder.FindPath and consumed from the front.
	/// </summary>
	List<Vector3> _pathToPlayer = new List<Vector3>();

	/// <summary>
	/// Runs the path-following code only when useJPS is set and the enemy is alarmed or forced into
	/// path mode.
	/// </summary>
	void FixedUpdate()
	{
		if(useJPS)
		{
			if(thisEnemyHasAlreadyBeenAlarmed||
			   alwaysUseJPS)
			{
				if(isNavigatingToPlayer)
					FixedUpdate_WhilstNavigatingToPlayer();
				else
					FixedUpdate_WhilstNotNavigatingToPlayer();
			}
		}
	}

	/// <summary>
	/// Steers toward the first waypoint at navigatingToPlayerSpeed. Once within 3 units it drops
	/// that waypoint and targets the next; when none are left, it returns to direct movement. It
	/// reads element 0 first, so the list must not be empty while isNavigatingToPlayer is true.
	/// </summary>
	void FixedUpdate_WhilstNavigatingToPlayer()
	{
		if(Player.Current == null)
			return;
		
		var position = transform.position;
		var currentTargetPosition = _pathToPlayer[0];
		if(Vector3.Distance(position, currentTargetPosition) < 3f)
		{
			_pathToPlayer.RemoveAt(0);
			
			if(_pathToPlayer.Count == 0)
			{
				isNavigatingToPlayer = false;
				return;
			}
			
			currentTargetPosition = _pathToPlayer[0];
		}
		
		var toTarget = (currentTargetPosition - position).normalized;
		// Angular velocity is cleared here too, because this runs in the physics step rather than
		// in Update.
		_rigidbody.angularVelocity = Vector3.zero; //this prevents the enemy from spinning out of control whilst following the JPS path
		_motor.TargetVelocity = toTarget * navigatingToPlayerSpeed;
	}

	/// <summary>
	/// Sets a velocity each physics step using the same aggressive, defensive and wander formulas
	/// as the Start loop. When the player is farther than maximumRangeFromPlayer, it tries to find
	/// a path and switches to following it if one is found.
	/// </summary>
	void FixedUpdate_WhilstNotNavigatingToPlayer()
	{
		if(Player.Current == null)
			return;

		var position = transform.position;
		var playerPosition = Player.Current.transform.position;
		// This local is never read; the velocity below uses moveSpeed directly.
		float distance = moveSpeed;
		Vector3 dir = ((Vector3)UnityEngine.Random.insideUnitCircle  + transform.up).normalized; //random segment of the direction towards the player
		if(isEnemyAggressive == true)
		{ //run faster at the player
			// Uses the offset from the enemy to the player, as the Start() loop does.
			dir = ((Vector3)UnityEngine.Random.insideUnitCircle - (playerPosition - position) * -1f).normalized;
		}else if(isEnemyDefensive == true){ //back off - needs to come back to meet the player
			// Twice the offset, subtracted, points away from the player.
			dir = ((Vector3)UnityEngine.Random.insideUnitCircle - (playerPosition - position) * 2f).normalized;
		}else{ //wander aimlessly- default
			dir = ((Vector3)UnityEngine.Random.insideUnitCircle  + transform.up).normalized; //random segment of the direction towards the player
		}
		// This runs every physics step and writes the same TargetVelocity that the Start coroutine
		// writes.
		_motor.TargetVelocity = dir *moveSpeed;
		
		if(_animator != null)
		{
			_animator.SetBool(AnimatorPropertyKeys.Moving, true);
		}
		
		// Check distance and navigate to player if too far away.
		if(Vector3.Distance(position, playerPosition) > maximumRangeFromPlayer)
		{
			// Attempt to find a path to the player.
			isNavigatingToPlayer = Pathfinder.FindPath(position, playerPosition, _pathToPlayer);
			
			if(isNavigatingToPlayer)
			{
				// First node in path is always this enemy's current position, ignore.
				_pathToPlayer.RemoveAt(0);
			}
		}
	}

	/// <summary>
	/// Moves the enemy onto the player's position and drops any path being followed.
	/// </summary>
	void TeleportToPlayer()
	{
		// Teleport to player.
		transform.position = Player.Current.transform.position;
		isNavigatingToPlayer = false;
	}

	#endregion JPS

	/// <summary>
	/// Entering a trigger tagged Alarm alarms the enemy once. Weaponless enemies never set the
	/// alarmed flag, so each Alarm trigger doubles their speed again.
	/// </summary>
	void OnTriggerEnter(Collider colliderInfo)
	{
		if(colliderInfo.gameObject.CompareTag("Alarm"))
		{
			if(thisEnemyHasAlreadyBeenAlarmed == false)
			{
				AlarmMe();
			}
		}
	}
}
