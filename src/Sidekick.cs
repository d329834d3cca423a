/*
 * Drives a companion character that moves with the left stick, turns toward the player's reticule,
 * fires the selected weapon on a cooldown, takes damage and breaks apart on death, and may begin
 * the level as a prisoner who joins when touched. Awake registers the static instance and sets HP,
 * and Start records the default weapon, its fire rate and the saved difficulty, and hides a
 * prisoner's gun and health bar. FixedUpdate chooses one movement mode per physics step, and the
 * stick-driven mode switches to following a computed path, or teleports, once the player is too
 * far away. Update applies skill bonuses once the player is ready, handles aiming and firing, runs
 * the power-up timers kept in static fields and scales the health bar. Damage flows through
 * TakeDamage into the HP setter, which plays hurt effects and calls Die at zero, while rescue and
 * death adjust XP and LevelControl counters by difficulty.
 */
#pragma warning disable 0618

using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using InControl;
using PathologicalGames;
using Rotorz.FreeScripts;


public class Sidekick : MonoBehaviour, Damageable
{

	/// <summary>
	/// Both references are fetched in Awake. Each physics step in the moving modes writes a new
	/// TargetVelocity to the motor and zeroes the body's angular velocity.
	/// </summary>
	private Rigidbody _rigidbody;
	private SimpleMotor _motor;
	[Space(0, order = 0)]
	[Header("-------------------- BASIC", order = 1)]
	[Space(5, order = 2)]
	[SerializeField] protected bool sidekickHasNoWeapons;
	/// <summary>
	/// Copied into HP and maxHP by SetUpStartingHP. SetSidekickSkillPointBonuses scales it first,
	/// so the bonuses must run before that copy.
	/// </summary>
	[SerializeField] protected int startingHP;
	/// <summary>
	/// Subtracted from every hit in TakeDamage, which floors the result at zero.
	/// </summary>
	[SerializeField] protected int armorBonus;
	/// <summary>
	/// Only the Gun weapon hands this bonus to its bullet.
	/// </summary>
	[SerializeField] protected int damageBonus;
	/// <summary>
	/// Read from PlayerPrefs in Start. Values 4, 3 and 1 pick the Impossible, Hard and Easy XP
	/// fields. Any other value, including 0 or 2, falls through to Medium.
	/// </summary>
	private int currentDifficulty;
	[SerializeField] protected LineRenderer lineRenderer;
	[Space(10, order = 0)]
	[Header("-------------------- XP GAIN BY FREEING PRISONERS", order = 1)]
	[Space(5, order = 2)]
	[SerializeField] protected int XpGainFreeSidekickEasy;
	[SerializeField] protected int XpGainFreeSidekickMedium;
	[SerializeField] protected int XpGainFreeSidekickHard;
	[SerializeField] protected int XpGainFreeSidekickImpossible;
	/// <summary>
	/// Passed unchanged to the same IncrementXPTotal call by XPLossOnDeath, so the sign stored here
	/// decides the direction of the change.
	/// </summary>
	[SerializeField] protected int XpLossDeadSidekickEasy;
	[SerializeField] protected int XpLossDeadSidekickMedium;
	[SerializeField] protected int XpLossDeadSidekickHard;
	[SerializeField] protected int XpLossDeadSidekickImpossible;
	[SerializeField] protected bool ShowXpNumberPrefab;
	[SerializeField] protected GameObject xpNumberPrefab;
	/// <summary>
	/// Hold the last amount awarded or charged, so the floating XP number can display it.
	/// </summary>
	private int XpAmountOnRescue;
	private int XpAmountOnDeath;
	[Space(10, order = 0)]
	[Header("-------------------- SPAWN POINTS", order = 1)]
	[Space(5, order = 2)]
	[SerializeField] protected ParticleSystem muzzleSmoke;
	/// <summary>
	/// Single-projectile weapons use the centre point. Shotgun adds the two centre offsets,
	/// SuperShotgun uses all five, and SuperMachineGun uses only the two Double points.
	/// </summary>
	[SerializeField] protected Transform bulletSpawnPointLeft;
	[SerializeField] protected Transform bulletSpawnPointLeftCenter;
	[SerializeField] protected Transform bulletSpawnPoint;
	[SerializeField] protected Transform bulletSpawnPointRightCenter;
	[SerializeField] protected Transform bulletSpawnPointRight;
	[SerializeField] protected Transform bulletSpawnPointDoubleLeft;
	[SerializeField] protected Transform bulletSpawnPointDoubleRight;
	[SerializeField] protected Transform brassSpawnPoint;
	[Space(10, order = 0)]
	[Header("-------------------- PREFABS", order = 1)]
	[Space(5, order = 2)]
	[SerializeField] protected GameObject sidekickGunGameObject;
	[SerializeField] protected bool isBloodPrefabPooled;
	[SerializeField] protected GameObject bloodPrefab;
	[SerializeField] protected bool isDeathPrefabPooled;
	[SerializeField] protected GameObject deathPrefab;
	public bool isBrassBitPrefabPooled;
	[SerializeField] protected GameObject brassBit;
	[Space(10, order = 0)]
	[Header("-------------------- SOUND FX", order = 1)]
	[Space(5, order = 2)]
	[SerializeField] protected AudioClip[] hurtSFX;
	[SerializeField] protected AudioSource hurtSource;
	private float secondsSinceLastDamage;
	[Space(10, order = 0)]
	[Header("-------------------- WEAPONS", order = 1)]
	[Space(5, order = 2)]
	public WeaponType weaponType;
	/// <summary>
	/// Start copies weaponType into both of these. When a timed weapon change expires, Update
	/// restores currentWeaponType from defaultWeaponType.
	/// </summary>
	private WeaponType defaultWeaponType;
	private WeaponType currentWeaponType;
	[SerializeField] protected Bullet bulletPrefab;
	[SerializeField] protected AudioSource gunFireSFX;
	[SerializeField] protected Bullet shotgunBulletPrefab;
	[SerializeField] protected AudioSource shotgunFireSFX;
	[SerializeField] protected Bullet machineGunBulletPrefab;
	[SerializeField] protected AudioSource machineGunFireSFX;
	public float knifeKickBack;
	[SerializeField] protected Bullet knifeBulletPrefab;
	[SerializeField] protected AudioSource knifeFireSFX;
	public float ninjaStarKickBack;
	[SerializeField] protected Bullet ninjaStarBulletPrefab;
	[SerializeField] protected AudioSource ninjaStarFireSFX;
	public float flamethrowerKickBack;
	[SerializeField] protected Bullet flamethrowerBulletPrefab;
	[SerializeField] protected AudioSource flamethrowerFireSFX;
	public float throwingAxeKickBack;
	[SerializeField] protected Bullet throwingAxeBulletPrefab;
	[SerializeField] protected AudioSource throwingAxeFireSFX;
	[SerializeField] protected Bullet grenadeBulletPrefab;
	[SerializeField] protected AudioSource grenadeFireSFX;
	[SerializeField] protected Bullet rocketLauncherBulletPrefab;
	[SerializeField] protected AudioSource rocketLauncherFireSFX;
	[SerializeField] protected Bullet heavyMachineGunBulletPrefab;
	[SerializeField] protected AudioSource heavyMachineGunFireSFX;
	[SerializeField] protected Bullet superShotgunBulletPrefab;
	[SerializeField] protected AudioSource superShotgunFireSFX;
	[SerializeField] protected Bullet superMachineGunBulletPrefab;
	[SerializeField] protected AudioSource superMachineGunFireSFX;
	[SerializeField] protected Bullet lightningBulletPrefab;
	[SerializeField] protected AudioSource lightningFireSFX;
	[Space(10, order = 0)]
	[Header("-------------------- PRISONER", order = 1)]
	[Space(5, order = 2)]
	public bool isPrisoner;
	/// <summary>
	/// Set by any of the three freeing cases in OnCollisionEnter. Together with isPrisoner it
	/// decides whether FixedUpdate idles and whether Update lets the sidekick fire.
	/// </summary>
	private bool sidekickHasBeenFreedByPlayerTouch;
	[SerializeField] protected GameObject prisonerFreedPrefab;
	[SerializeField] protected GameObject prisonerPopupPrefab;
	[SerializeField] protected AudioSource prisonerFreedSFX;
	/// <summary>
	/// When true, FixedUpdate takes the exit branch, which applies no movement.
	/// </summary>
	public bool sidekickHasMadeItToTheExit;
	[Space(10, order = 0)]
	[Header("-------------------- HEALTH METER", order = 1)]
	[Space(5, order = 2)]
	[SerializeField] protected bool showHealthMeter;
	[SerializeField] protected GameObject healthMeterGameObject;
	private float percentHP;
	/// <summary>
	/// Latch that makes Update apply the skill bonuses and refill HP only once, on the first frame
	/// where the player exists and has its bonuses set up.
	/// </summary>
	private bool playerIsActive;
	/// <summary>
	/// Guard so the player's skill multiplier is applied only once per instance.
	/// checkValorBonusFromSidekick does the same for the valor booster.
	/// </summary>
	private bool checkValorBonusFromPlayer;
	private bool checkValorBonusFromSidekick;
	/// <summary>
	/// True while the sidekick follows _pathToPlayer. FixedUpdate then runs the navigation mode
	/// instead of reading the stick.
	/// </summary>
	private bool isNavigatingToPlayer;


	[Space(10, order = 0)]
	[Header("-------------------- GAME OVER IS OVER IF THIS SIDEKICK DIES?", order = 1)]
	[Space(5, order = 2)]
	public bool gameIsOverIfThisSidekickDies;

	/// <summary>
	/// Stored by TakeDamage before HP changes, because Die reads it to push the debris in the
	/// direction of the killing hit.
	/// </summary>
	protected Vector3 lastDamageVelocity;
	protected int _hp;

	/// <summary>
	/// Each Awake overwrites it, so with several sidekicks it refers to the last one awakened.
	/// Transform and StaticHP read it.
	/// </summary>
	protected static Sidekick instance;
	protected Animator animator;
	[SerializeField] protected float moveSpeed = 5f;
	[SerializeField] protected float timeObjectTurnsRedOnTakeDamage = 0.05f;
	[SerializeField] protected float timeTillDestroyDeathPrefab = 1.0f;

	[Space(10, order = 0)]
	[Header("-------------------- TOUCH DAMAGE", order = 1)]
	[Space(5, order = 2)]
	public int maxHP = 10;
	public float damageInterval = 2f;

	public float reticleMultiplier = 1;
	public float reticleZ = -1;
	public float lineLength = 8;
	/// <summary>
	/// Seconds between shots for the current weapon, refreshed by setFireRate just before each
	/// shot.
	/// </summary>
	private float fireRate = 0.5f;



	[Space(10, order = 0)]
	public float gunFireRate = 0.5f;
	public float gunKickBack = 0.1f;

	[Space(10, order = 0)]
	public float shotgunFireRate = 0.5f;
	public float shotgunKickBack = 0.2f;

	[Space(10, order = 0)]
	public float machineGunFireRate = 0.1f;
	public float machineGunKickBack = 0.1f;

	[Space(10, order = 0)]
	public float knifeFireRate = 0.15f;

	[Space(10, order = 0)]
	public float ninjaStarFireRate = 0.1f;

	[Space(10, order = 0)]
	public float flamethrowerFireRate = 0.1f;
	public float flameArc = 30;

	[Space(10, order = 0)]
	public float throwingAxeFireRate = 0.15f;

	[Space(10, order = 0)]
	public float grenadeFireRate = 0.5f;
	public float grenadeKickBack = 0.1f;
	public float grenadeArc = 30;

	[Space(10, order = 0)]
	public float rocketLauncherFireRate = 0.5f;
	public float rocketLauncherKickBack = 0.1f;

	[Space(10, order = 0)]
	public float heavyMachineGunFireRate = 0.05f;
	public float heavyMachineGunKickBack = 0.125f;

	[Space(10, order = 0)]
	public float superShotgunFireRate = 0.5f;
	public float superShotgunKickBack = 0.3f;

	[Space(10, order = 0)]
	public float superMachineGunFireRate = 0.05f;
	public float superMachineGunKickBack = 0.15f;

	[Space(10, order = 0)]
	public float lightningFireRate = 0.5f;
	public float lightningKickBack = 0.1f;
	public float lightningArc = 15;

	/// <summary>
	/// While rapid fire is on, the cooldown is fireRate divided by adjustableFireRate, e.g. Gun 0.5
	/// s with a value of 2 gives 0.25 s. While rapid speed is on, adjustableSpeedRate multiplies
	/// move speed.
	/// </summary>
	public static float adjustableFireRate = 1f;
	public static float adjustableSpeedRate = 1f;

	/// <summary>
	/// The flags and durations are static, so one activation applies to every sidekick. The elapsed
	/// counters for fire, speed and invincibility belong to each instance, but the scale and
	/// weapon-change counters are static too.
	/// </summary>
	public static bool rapidFireEnabled = false;
	public static float lengthOfRapidFireInSeconds;
	private float secondsSinceRapidFireBegan = 0f;

	public static bool rapidSpeedEnabled = false;
	public static float lengthOfRapidSpeedInSeconds;
	private float secondsSinceRapidSpeedBegan = 0f;

	public static bool invincibilityEnabled = false;
	public static float lengthOfInvincibilityInSeconds;
	private float secondsSinceInvincibilityBegan = 0f;

	public static float newPlayerScale = 1f;
	public static float defaultPlayerScale = 1f;
	public static bool playerScaleEnabled = false;
	public static float lengthOfPlayerScaleInSeconds;
	public static float secondsSincePlayerScaleBegan = 0f;

	public static bool changeWeaponEnabled = false;
	public static float lengthOfChangeWeaponInSeconds;
	public static float secondsSinceChangeWeaponBegan = 0f;

	/// <summary>
	/// Time.time at which the next shot becomes allowed.
	/// </summary>
	private float nextFire;

	[HideInInspector]
	public bool sidekickIsFree = true;

	/// <summary>
	/// Beyond maximumRangeFromPlayer the sidekick paths to the player. Within
	/// interruptNavigatingToPlayerWithinRange, stick input cancels that path.
	/// </summary>
	public float maximumRangeFromPlayer = 6.0f;
	public float interruptNavigatingToPlayerWithinRange = 3.0f;
	public float navigatingToPlayerSpeed = 5.0f;

	/// <summary>
	/// Waypoints filled by Pathfinder.FindPath and consumed from the front. The first entry is
	/// removed as soon as a path is found, since it is the sidekick's own position.
	/// </summary>
	private List<Vector3> _pathToPlayer = new List<Vector3>();


	/// <summary>
	/// Returns null rather than throwing when no sidekick has awakened.
	/// </summary>
	public static Transform Transform
	{
		get
		{
			if (instance == null)
			{
				return null;
			}
			return instance.transform;
		}
	}


	/// <summary>
	/// Ignores every hit while the player is invincible, the level is complete or the main camera
	/// reports it is moving; the camera is looked up by tag on each call. whatTypeOfBullet codes 0
	/// to 7 pick which sidekick-death counter rises. Codes 0 to 5 also raise an enemy-kill counter,
	/// but only when whoDidTheDamage is exactly "Enemy". Other codes count nothing.
	/// </summary>
	public void TakeDamage(Vector3 position, Vector3 velocity, int damageReceived, string whoDidTheDamage = "Nobody", int whatTypeOfBullet = 0)
	{
		if (Player.invincibilityEnabled == false && LevelControl.isLevelComplete == false && GameObject.FindWithTag("MainCamera").GetComponent<CameraMovement>().IsMoving == false)
		{

			// Armor is a flat reduction per hit, never below 0. For example, 5 damage with
			// armorBonus 2 removes 3 HP, and 1 damage removes none.
			damageReceived = Mathf.Max(0, damageReceived - armorBonus);

			// Blood appears one unit lower on z than the hit point. A pooled instance is returned
			// by the pool, while a non-pooled one is destroyed after one second.
			if (isBloodPrefabPooled)
			{
				Transform bloodInstance = PoolManager.Pools["Projectiles"].Spawn(bloodPrefab, position - Vector3.forward, Quaternion.identity);
			}
			else
			{
				GameObject bloodInstance = Instantiate(bloodPrefab, position - Vector3.forward, Quaternion.identity);
				Destroy(bloodInstance.gameObject, 1.0f);
			}

			lastDamageVelocity = velocity;

			// Negative results are clamped before assignment, so the setter only ever receives 0
			// or more.
			int newHP = HP - damageReceived;

			if (newHP < 0)
			{
				HP = 0;
			}
			else
			{
				HP = newHP;
			}

			
			// If the setter has just called Die, this bookkeeping still runs this frame, because
			// Unity defers Destroy until the frame's updates finish.
			if (HP <= 0)
			{
				Debug.Log("Killed by " + (whoDidTheDamage));

				XPLossOnDeath();

				if (whatTypeOfBullet == 0)
				{
					LevelControl.IncrementSidekickDeathsByEnemyTouchTotal();
				}
				else if (whatTypeOfBullet == 1)
				{
					LevelControl.IncrementSidekickDeathsByBulletTotal();
				}
				else if (whatTypeOfBullet == 2)
				{
					LevelControl.IncrementSidekickDeathsByRocketsTotal();
				}
				else if (whatTypeOfBullet == 3)
				{
					LevelControl.IncrementSidekickDeathsByGrenadesTotal();
				}
				else if (whatTypeOfBullet == 4)
				{
					LevelControl.IncrementSidekickDeathsByFlamesTotal();
				}
				else if (whatTypeOfBullet == 5)
				{
					LevelControl.IncrementSidekickDeathsByKnifeTotal();
				}
				else if (whatTypeOfBullet == 6)
				{
					LevelControl.IncrementSidekickDeathsByMineTotal();
				}
				else if (whatTypeOfBullet == 7)
				{
					LevelControl.IncrementSidekickDeathsByExplosionTotal();
				}

				if (whoDidTheDamage == "Enemy")
				{
					if (whatTypeOfBullet == 0)
					{
						LevelControl.IncrementEnemyTouchedKillsTotal();
					}
					else if (whatTypeOfBullet == 1)
					{
						LevelControl.IncrementEnemyBulletsKillsTotal();
					}
					else if (whatTypeOfBullet == 2)
					{
						LevelControl.IncrementEnemyRocketsKillsTotal();
					}
					else if (whatTypeOfBullet == 3)
					{
						LevelControl.IncrementEnemyGrenadesKillsTotal();
					}
					else if (whatTypeOfBullet == 4)
					{
						LevelControl.IncrementEnemyFlamesKillsTotal();
					}
					else if (whatTypeOfBullet == 5)
					{
						LevelControl.IncrementEnemyKnifeKillsTotal();
					}
				}
			}
		}
	}


	/// <summary>
	/// Reads and writes the static instance, not necessarily the object this is called on.
	/// </summary>
	public int StaticHP
	{
		get { return instance.HP; }
		set { instance.HP = value; }
	}

	public int HP
	{
		get { return _hp; }
		// Hurt sound and flash only play when HP drops. When Awake raises HP from 0 to startingHP,
		// nothing plays. Any assignment that ends at 0 calls Die, so a startingHP of 0 would kill
		// the sidekick as soon as it awakes.
		set
		{
			if (value < _hp)
			{
				hurtSource.clip = hurtSFX[UnityEngine.Random.Range(0, hurtSFX.Length)];
				hurtSource.Play();
				StartCoroutine(flashHurt());

			}

			_hp = Mathf.Max(0, value);




			if (_hp == 0)
			{
				Die();
			}

		}
	}

	/// <summary>
	/// Five cycles of red for timeObjectTurnsRedOnTakeDamage, then white for 0.033 s. With the
	/// default 0.05 that lasts about 5 × 0.083 = 0.415 s. Parts tagged DestroyThisBodyPartOnDeath
	/// keep their colour.
	/// </summary>
	protected IEnumerator flashHurt()
	{
		SpriteRenderer[] spriteRendererComponents = GetComponentsInChildren<SpriteRenderer>();
		for (int i = 0; i < 5; i += 1)
		{
			foreach (SpriteRenderer spriteRenderer in spriteRendererComponents)
			{
				if (spriteRenderer.gameObject.CompareTag("DestroyThisBodyPartOnDeath") == false)
				{
					spriteRenderer.color = Color.red;
				}
			}
			yield return new WaitForSeconds(timeObjectTurnsRedOnTakeDamage);
			foreach (SpriteRenderer spriteRenderer in spriteRendererComponents)
			{
				if (spriteRenderer.gameObject.CompareTag("DestroyThisBodyPartOnDeath") == false)
				{
					spriteRenderer.color = Color.white;
				}
			}
			yield return new WaitForSeconds(0.033f);
		}

	}


	/// <summary>
	/// Spawns the death effect, shakes the camera, turns the sprites into loose physics debris,
	/// optionally ends the game, and finally destroys the sidekick.
	/// </summary>
	protected void Die()
	{

		if(isDeathPrefabPooled){
			Transform deathInstance = PoolManager.Pools["Projectiles"].Spawn(deathPrefab,transform.position - Vector3.forward,Quaternion.identity);
		}else{
			GameObject deathInstance = Instantiate(deathPrefab,transform.position - Vector3.forward,Quaternion.identity);
			Destroy(deathInstance.gameObject, timeTillDestroyDeathPrefab);
		}

		CameraController.AddScreenShakeOverTime (0.5f, 1.0f);

		SpriteRenderer[] spriteRendererComponents = GetComponentsInChildren<SpriteRenderer>();
		foreach (SpriteRenderer spriteRenderer in spriteRendererComponents)
		{
			// A sprite with no Shadow component and no DestroyThisBodyPartOnDeath tag becomes
			// debris. Random.Range(0, 3) returns 0, 1 or 2, so one part in three is queued for
			// destruction. That part still gets the physics setup below, because Destroy is
			// deferred.
			if (spriteRenderer.GetComponent<Shadow>() == false && !spriteRenderer.gameObject.CompareTag("DestroyThisBodyPartOnDeath"))
			{

				int chanceToDestroySprite = Random.Range(0, 3);
				if (chanceToDestroySprite > 1)
				{
					Destroy(spriteRenderer.gameObject);
				}

				// Unparenting is what lets the debris survive the Destroy(gameObject) at the end
				// of Die.
				spriteRenderer.transform.parent = null;
				spriteRenderer.gameObject.AddComponent(typeof(SphereCollider));
				Rigidbody body = (Rigidbody)spriteRenderer.gameObject.AddComponent(typeof(Rigidbody));
				body.gameObject.layer = LayerMask.NameToLayer("Brass");
				body.angularDrag = 1.0f;
				// Freezing X and Y rotation keeps each piece spinning only in the 2D plane. The
				// push is a random direction of magnitude 100 plus ten times the killing hit's
				// velocity.
				body.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
				body.AddForce(Random.onUnitSphere * 100 + (lastDamageVelocity * 10));

				spriteRenderer.color = Color.red;
			}
		}

		if (gameIsOverIfThisSidekickDies == true)
		{
			LevelControlPlaceScriptOnTouchToWinObject.instance.CallGameOverFromSidekick();

		}

		Destroy(gameObject);
	}

	/// <summary>
	/// Also works as a full heal, since rescue and the player-ready latch call it again after the
	/// bonuses raise startingHP.
	/// </summary>
	void SetUpStartingHP()
	{
		HP = startingHP;
		maxHP = startingHP;
	}

	void Awake()
	{
		// Set before SetUpStartingHP so StaticHP and Transform are usable from the first frame.
		instance = this;
		SetUpStartingHP();
		_rigidbody = GetComponent<Rigidbody>();
		_motor = GetComponent<SimpleMotor>();
	}


	void Start()
	{
		animator = GetComponent<Animator>();
		defaultWeaponType = weaponType;
		currentWeaponType = weaponType;

		setFireRate();

		currentDifficulty = PlayerPrefs.GetInt("currentDifficulty");

		// A prisoner hides its gun and the health meter's parent object. Both are shown again when
		// it is freed.
		if (isPrisoner == true)
		{
			sidekickGunGameObject.SetActive(false);
			if (healthMeterGameObject != null)
			{
				healthMeterGameObject.transform.parent.gameObject.SetActive(false);
			}

		}

		if (isPrisoner == true)
		{
			// Prisoners move to layer 18, and freeing moves them to layer 11.
			this.gameObject.layer = 18;
			sidekickIsFree = false;
		}

	}

	/// <summary>
	/// Example: startingHP 10 with a player bonus of 0.2 becomes (int)12.0 = 12, and a valor
	/// booster then makes (int)15.0 = 15. Casting truncates. For a prisoner, the Update latch
	/// applies only the player part. The valor part waits until freeing sets sidekickIsFree.
	/// </summary>
	public void SetSidekickSkillPointBonuses()
	{

		if (checkValorBonusFromPlayer == false)
		{
			startingHP = (int)(startingHP * (1f + Player.playerSkill5TotalBonusForSidekicks));
			checkValorBonusFromPlayer = true;
		}

		if (sidekickIsFree == true && checkValorBonusFromSidekick == false)
		{
			// Only the presence of an object tagged ValorBooster matters; its contents are not
			// read.
			GameObject valorBoosterViaTag = GameObject.FindWithTag("ValorBooster");

			if (valorBoosterViaTag != null)
			{
				Debug.Log("Found Valor Booster!");
				Debug.Log("Starting HP for " + this.name + " before sidekick valor boost = " + startingHP);
				startingHP = (int)(startingHP * 1.25f);
				Debug.Log("New HP for " + this.name + " after sidekick valor boost = " + startingHP);

			}
			else
			{
				Debug.Log("NoValor Booster :-(");
			}
			checkValorBonusFromSidekick = true;
		}
	}

	/// <summary>
	/// An unlisted weapon type logs an error and keeps the previous fireRate.
	/// </summary>
	private void setFireRate()
	{
		switch (currentWeaponType)
		{
			case WeaponType.Gun:
				fireRate = gunFireRate;
				break;
			case WeaponType.Shotgun:
				fireRate = shotgunFireRate;
				break;
			case WeaponType.MachineGun:
				fireRate = machineGunFireRate;
				break;
			case WeaponType.Knife:
				fireRate = knifeFireRate;
				break;
			case WeaponType.NinjaStar:
				fireRate = ninjaStarFireRate;
				break;
			case WeaponType.Flamethrower:
				fireRate = flamethrowerFireRate;
				break;
			case WeaponType.ThrowingAxe:
				fireRate = throwingAxeFireRate;
				break;
			case WeaponType.Grenade:
				fireRate = grenadeFireRate;
				break;
			case WeaponType.RocketLauncher:
				fireRate = rocketLauncherFireRate;
				break;
			case WeaponType.HeavyMachineGun:
				fireRate = heavyMachineGunFireRate;
				break;
			case WeaponType.SuperShotgun:
				fireRate = superShotgunFireRate;
				break;
			case WeaponType.SuperMachineGun:
				fireRate = superMachineGunFireRate;
				break;
			case WeaponType.Lightning:
				fireRate = lightningFireRate;
				break;
			default:
				Debug.LogError(string.Format("Unexpected gun type '{0}.", currentWeaponType));
				break;
		}
	}


	/// <summary>
	/// Checked in priority order: reached exit, held prisoner, navigating, then stick control. Only
	/// one mode runs per physics step.
	/// </summary>
	void FixedUpdate()
	{
		if (sidekickHasMadeItToTheExit)
		{
			FixedUpdate_WhilstHasReachedExit();
			return;
		}

		if (isPrisoner && !sidekickHasBeenFreedByPlayerTouch)
		{
			FixedUpdate_WhilstHeldPrisoner();
			return;
		}

		if (isNavigatingToPlayer)
		{
			FixedUpdate_WhilstNavigatingToPlayer();
			return;
		}

		FixedUpdate_WhilstUnderPlayerControl();
	}



	private void FixedUpdate_WhilstHasReachedExit()
	{

	}


	private void FixedUpdate_WhilstHeldPrisoner()
	{

	}


	/// <summary>
	/// Moves toward the front waypoint at navigatingToPlayerSpeed. A waypoint counts as reached
	/// within 3 units and is then removed, and an empty list ends navigation. Standing inside solid
	/// geometry teleports the sidekick to the player.
	/// </summary>
	private void FixedUpdate_WhilstNavigatingToPlayer()
	{
		InputDevice inputDevice = InputManager.ActiveDevice;

		if (Player.Current == null)
		{
			return;
		}

		Vector3 position = transform.position;

		Vector3 nextPoint = _pathToPlayer[0];
		if (Vector3.Distance(position, nextPoint) < 3)
		{
			_pathToPlayer.RemoveAt(0);
			// Reached player.
			if (_pathToPlayer.Count == 0)
			{
				isNavigatingToPlayer = false;
				return;
			}

			nextPoint = _pathToPlayer[0];
		}

		if (Pathfinder.IsPointSolid(position))
		{
			TeleportToPlayer();
		}

		Vector3 forward = (nextPoint - position).normalized;

		_rigidbody.angularVelocity = Vector3.zero;
		_motor.TargetVelocity = forward * navigatingToPlayerSpeed;

		// Near the player, any left-stick input hands control back to the stick mode.
		if (Vector3.Distance(position, Player.Current.transform.position) <= interruptNavigatingToPlayerWithinRange)
		{
			if (
				!Mathf.Approximately(inputDevice.LeftStickX, 0) ||
				!Mathf.Approximately(inputDevice.LeftStickY, 0)
				)
			{
				isNavigatingToPlayer = false;
				return;
			}
		}
	}


	/// <summary>
	/// The stick vector becomes the velocity, e.g. full right with moveSpeed 5 gives (5, 0, 0), or
	/// (10, 0, 0) with a rapid speed rate of 2. If the sidekick is more than maximumRangeFromPlayer
	/// away, it tries to path to the player.
	/// </summary>
	private void FixedUpdate_WhilstUnderPlayerControl()
	{
		if (Player.Current == null)
		{
			return;
		}

		Vector3 position = transform.position;
		Vector3 playerPosition = Player.Current.transform.position;

		InputDevice inputDevice = InputManager.ActiveDevice;
		Vector2 direction = inputDevice.LeftStick.Value;
		if (rapidSpeedEnabled == true)
		{
			_motor.TargetVelocity = direction * moveSpeed * adjustableSpeedRate;
			_rigidbody.angularVelocity = Vector3.zero;
		}
		else
		{
			_motor.TargetVelocity = direction * moveSpeed;
			_rigidbody.angularVelocity = Vector3.zero;
		}
		animator.SetBool(AnimatorPropertyKeys.Moving, _motor.IsMoving);

		// Resolve new position of the bot when player lags behind.
		if (Vector3.Distance(position, playerPosition) > maximumRangeFromPlayer)
		{
			// Path to the player.
			isNavigatingToPlayer = Pathfinder.FindPath(position, playerPosition, _pathToPlayer);
			// FindPath's result decides the mode. A path switches to navigation next step, and no
			// path falls back to teleporting.
			if (isNavigatingToPlayer)
			{
				// Remove the first step; this is where the bot is now.
				_pathToPlayer.RemoveAt(0);
			}
			else
			{
				// Fallback for when path to player is lost.
				// Path determination can sometimes lose track of player.
				TeleportToPlayer();
			}
		}

	}

	/// <summary>
	/// Also clears navigation, so the next physics step returns to stick control.
	/// </summary>
	private void TeleportToPlayer()
	{
		transform.position = Player.Current.transform.position;
		isNavigatingToPlayer = false;
	}


	/// <summary>
	/// Runs in order: the bonus latch, the aim line, facing, firing, the power-up timers, then the
	/// health bar.
	/// </summary>
	void Update()
	{
		if (playerIsActive == false)
		{
			if (Player.Current != null)
			{
				if (Player.playerBonusesHaveBeenSetup == true)
				{
					playerIsActive = true;
					SetSidekickSkillPointBonuses();
					SetUpStartingHP();
				}
			}
		}

		InputDevice inputDevice = InputManager.ActiveDevice;


		// The aim line runs lineLength units from the renderer along the sidekick's facing
		// direction.
		lineRenderer.SetPosition(0, lineRenderer.transform.position);
		lineRenderer.SetPosition(1, lineRenderer.transform.position + transform.up * lineLength);

		// The sidekick always faces the player's reticule, so shots aim where the player aims.
		// With no player it neither turns nor fires, and the rest of Update still runs.
		if (Player.Current != null)
		{
			transform.rotation = TransformExt.GetLookAt2DRotation(transform, Player.Current.ReticuleTransform.position);
		}

		// Firing needs a player and a sidekick that is not held prisoner. Any of the action
		// button, either trigger, or the right stick beyond the player's threshold starts it.
		if (Player.Current != null && (isPrisoner == false || sidekickHasBeenFreedByPlayerTouch == true))
		{
			if (
				inputDevice.Action1.IsPressed ||
				inputDevice.LeftTrigger.IsPressed ||
				inputDevice.RightTrigger ||
				inputDevice.RightStick.Value.magnitude > Player.Current._minimumAnalogueThresholdForSidekick
			)
			{
				

				// setFireRate runs before the cooldown is set, so a weapon change takes effect on
				// the next shot. Example: Gun at Time 10.0 allows the next shot at 10.5, or at
				// 10.25 with an adjustableFireRate of 2. The cooldown still advances when
				// sidekickHasNoWeapons stops Fire.
				if (Time.time > nextFire)
				{
					setFireRate();
					if (rapidFireEnabled == true)
					{
						nextFire = Time.time + fireRate / adjustableFireRate;
					}
					else
					{
						nextFire = Time.time + fireRate;
					}

					if (sidekickHasNoWeapons == false)
					{
						Fire();
					}
				}
			}
		}


		secondsSinceLastDamage += Time.deltaTime;



		// Each timer counts up while under its length. On expiry it clears its flag and restores
		// its default. Speed, fire and scale reset their length to 5 s, while invincibility and
		// weapon change reset theirs to 0.
		if (rapidSpeedEnabled == true)
		{
			if (lengthOfRapidSpeedInSeconds > secondsSinceRapidSpeedBegan)
			{
				secondsSinceRapidSpeedBegan += Time.deltaTime;
			}
			else
			{
				rapidSpeedEnabled = false;
				adjustableSpeedRate = 1.0f;
				lengthOfRapidSpeedInSeconds = 5f;
				secondsSinceRapidSpeedBegan = 0f;
			}
		}

		if (rapidFireEnabled == true)
		{
			if (lengthOfRapidFireInSeconds > secondsSinceRapidFireBegan)
			{
				secondsSinceRapidFireBegan += Time.deltaTime;
			}
			else
			{
				rapidFireEnabled = false;
				adjustableFireRate = 1.0f;
				lengthOfRapidFireInSeconds = 5f;
				secondsSinceRapidFireBegan = 0f;
			}
		}

		if (invincibilityEnabled == true)
		{
			if (lengthOfInvincibilityInSeconds > secondsSinceInvincibilityBegan)
			{
				secondsSinceInvincibilityBegan += Time.deltaTime;
			}
			else
			{
				invincibilityEnabled = false;
				// When invincibility ends, the first object found with the Damager tag is
				// destroyed.
				GameObject damager = GameObject.FindWithTag("Damager");
				Destroy(damager);
				lengthOfInvincibilityInSeconds = 0f;
				secondsSinceInvincibilityBegan = 0f;
			}
		}

		if (playerScaleEnabled == true)
		{
			// The new scale is applied only while the counter is still exactly 0, that is on the
			// first frame of the effect. The z scale stays at the default.
			if (secondsSincePlayerScaleBegan == 0)
			{
				transform.localScale = new Vector3(newPlayerScale, newPlayerScale, defaultPlayerScale);
			}

			if (lengthOfPlayerScaleInSeconds > secondsSincePlayerScaleBegan)
			{
				secondsSincePlayerScaleBegan += Time.deltaTime;
			}
			else
			{
				transform.localScale = new Vector3(defaultPlayerScale, defaultPlayerScale, defaultPlayerScale);
				playerScaleEnabled = false;
				newPlayerScale = 1.0f;
				lengthOfPlayerScaleInSeconds = 5f;
				secondsSincePlayerScaleBegan = 0f;

			}
		}


		if (changeWeaponEnabled == true)
		{
			if (lengthOfChangeWeaponInSeconds > secondsSinceChangeWeaponBegan)
			{
				secondsSinceChangeWeaponBegan += Time.deltaTime;
			}
			else
			{
				currentWeaponType = defaultWeaponType;
				changeWeaponEnabled = false;
				lengthOfChangeWeaponInSeconds = 0f;
				secondsSinceChangeWeaponBegan = 0f;
			}
		}



		if (showHealthMeter == true)
		{
			// Multiplying by 1f avoids integer division, e.g. HP 7 of maxHP 10 gives an x-scale of
			// 0.7. The fraction is capped at 1 when HP exceeds maxHP.
			percentHP = (HP * 1f / maxHP) * 1f;
			if (percentHP > 1f)
			{
				percentHP = 1f;
			}

			if (healthMeterGameObject != null)
			{
				healthMeterGameObject.transform.localScale = new Vector3(percentHP, 1f, 1f);
			}
		}
	}

	/// <summary>
	/// Emits 10 smoke particles and sets the animation trigger: knife, throw for stars and axes,
	/// none for flamethrower and grenade, the generic fire trigger otherwise. Then spawns
	/// projectiles from the Projectiles pool. Each prefab is looked up by name, so it must be
	/// registered there. Fire counters count every projectile spawned. NinjaStar, ThrowingAxe and
	/// Lightning record no count.
	/// </summary>
	private void Fire()
	{



		muzzleSmoke.Emit(10);

		if (currentWeaponType == WeaponType.Knife)
		{
			animator.SetTrigger(AnimatorPropertyKeys.FireKnife);
		}
		else if (currentWeaponType == WeaponType.NinjaStar || currentWeaponType == WeaponType.ThrowingAxe)
		{
			animator.SetTrigger(AnimatorPropertyKeys.FireThrow);
		}
		else if (currentWeaponType != WeaponType.Flamethrower && currentWeaponType != WeaponType.Grenade)
		{
			animator.SetTrigger(AnimatorPropertyKeys.Fire);
		}


		switch (currentWeaponType)
		{
			case (WeaponType.Gun):

				gunFireSFX.Play();
				CameraController.AddScreenShake(transform.up * gunKickBack);

				Transform bulletLeftAverageInstanceGun = PoolManager.Pools["Projectiles"].Spawn(PoolManager.Pools["Projectiles"].prefabs[bulletPrefab.name], bulletSpawnPoint.position, bulletSpawnPoint.rotation);
				bulletLeftAverageInstanceGun.GetComponent<Bullet>().receivedSidekickDamageBonus = this.damageBonus;

				LevelControl.IncrementSidekickBulletsFiredTotal(1);

				break;




			case (WeaponType.MachineGun):

				machineGunFireSFX.Play();
				CameraController.AddScreenShake(transform.up * machineGunKickBack);

				Transform bulletLeftAverageInstance = PoolManager.Pools["Projectiles"].Spawn(PoolManager.Pools["Projectiles"].prefabs[machineGunBulletPrefab.name], bulletSpawnPoint.position, bulletSpawnPoint.rotation);

				LevelControl.IncrementSidekickBulletsFiredTotal(1);

				break;




			case (WeaponType.HeavyMachineGun):

				heavyMachineGunFireSFX.Play();
				CameraController.AddScreenShake(transform.up * heavyMachineGunKickBack);

				Transform bulletLeftAverageInstanceHeavy = PoolManager.Pools["Projectiles"].Spawn(PoolManager.Pools["Projectiles"].prefabs[heavyMachineGunBulletPrefab.name], bulletSpawnPoint.position, bulletSpawnPoint.rotation);

				LevelControl.IncrementSidekickBulletsFiredTotal(1);

				break;



			case (WeaponType.SuperMachineGun):

				superMachineGunFireSFX.Play();
				CameraController.AddScreenShake(transform.up * superMachineGunKickBack);

				Transform bulletLeftAverageInstanceSuperLeft = PoolManager.Pools["Projectiles"].Spawn(PoolManager.Pools["Projectiles"].prefabs[superMachineGunBulletPrefab.name], bulletSpawnPointDoubleLeft.position, bulletSpawnPointDoubleLeft.rotation);
				Transform bulletLeftAverageInstanceSuperRight = PoolManager.Pools["Projectiles"].Spawn(PoolManager.Pools["Projectiles"].prefabs[superMachineGunBulletPrefab.name], bulletSpawnPointDoubleRight.position, bulletSpawnPointDoubleRight.rotation);

				LevelControl.IncrementSidekickBulletsFiredTotal(2);

				break;





			case (WeaponType.Shotgun):


				shotgunFireSFX.Play();
				CameraController.AddScreenShake(transform.up * shotgunKickBack);

				Transform bulletLeftAverageInstanceShotgunAverage = PoolManager.Pools["Projectiles"].Spawn(PoolManager.Pools["Projectiles"].prefabs[shotgunBulletPrefab.name], bulletSpawnPoint.position, bulletSpawnPoint.rotation);

				Transform bulletLeftAverageInstanceShotgunLeft = PoolManager.Pools["Projectiles"].Spawn(PoolManager.Pools["Projectiles"].prefabs[shotgunBulletPrefab.name], bulletSpawnPointLeftCenter.position, bulletSpawnPointLeftCenter.rotation);


				Transform bulletLeftAverageInstanceShotgunRight = PoolManager.Pools["Projectiles"].Spawn(PoolManager.Pools["Projectiles"].prefabs[shotgunBulletPrefab.name], bulletSpawnPointRightCenter.position, bulletSpawnPointRightCenter.rotation);

				LevelControl.IncrementSidekickBulletsFiredTotal(3);

				break;




			case (WeaponType.SuperShotgun):


				superShotgunFireSFX.Play();
				CameraController.AddScreenShake(transform.up * superShotgunKickBack);

				Transform bulletLeftAverageInstanceSuperShotgunAverage = PoolManager.Pools["Projectiles"].Spawn(PoolManager.Pools["Projectiles"].prefabs[superShotgunBulletPrefab.name], bulletSpawnPoint.position, bulletSpawnPoint.rotation);

				Transform bulletLeftAverageInstanceSuperShotgunLeft = PoolManager.Pools["Projectiles"].Spawn(PoolManager.Pools["Projectiles"].prefabs[superShotgunBulletPrefab.name], bulletSpawnPointLeft.position, bulletSpawnPointLeft.rotation);

				Transform bulletLeftAverageInstanceSuperShotgunLeftCenter = PoolManager.Pools["Projectiles"].Spawn(PoolManager.Pools["Projectiles"].prefabs[superShotgunBulletPrefab.name], bulletSpawnPointLeftCenter.position, bulletSpawnPointLeftCenter.rotation);

				Transform bulletLeftAverageInstanceSuperShotgunRightCenter = PoolManager.Pools["Projectiles"].Spawn(PoolManager.Pools["Projectiles"].prefabs[superShotgunBulletPrefab.name], bulletSpawnPointRightCenter.position, bulletSpawnPointRightCenter.rotation);

				Transform bulletLeftAverageInstanceSuperShotgunRight = PoolManager.Pools["Projectiles"].Spawn(PoolManager.Pools["Projectiles"].prefabs[superShotgunBulletPrefab.name], bulletSpawnPointRight.position, bulletSpawnPointRight.rotation);

				LevelControl.IncrementSidekickBulletsFiredTotal(5);

				break;




			case (WeaponType.RocketLauncher):

				rocketLauncherFireSFX.Play();
				CameraController.AddScreenShake(transform.up * rocketLauncherKickBack);

				Transform bulletLeftAverageInstancerocketLauncher = PoolManager.Pools["Projectiles"].Spawn(PoolManager.Pools["Projectiles"].prefabs[rocketLauncherBulletPrefab.name], bulletSpawnPoint.position, bulletSpawnPoint.rotation);

				LevelControl.IncrementSidekickRocketsFiredTotal(1);

				break;


			case (WeaponType.Knife):

				knifeFireSFX.Play();
				CameraController.AddScreenShake(transform.up * knifeKickBack);

				Transform bulletLeftAverageInstanceKnife = PoolManager.Pools["Projectiles"].Spawn(PoolManager.Pools["Projectiles"].prefabs[knifeBulletPrefab.name], bulletSpawnPoint.position, bulletSpawnPoint.rotation);

				LevelControl.IncrementSidekickKnifeStabsTotal(1);

				break;



			case (WeaponType.NinjaStar):

				ninjaStarFireSFX.Play();
				CameraController.AddScreenShake(transform.up * ninjaStarKickBack);

				Transform bulletLeftAverageInstanceNinjaStar = PoolManager.Pools["Projectiles"].Spawn(PoolManager.Pools["Projectiles"].prefabs[ninjaStarBulletPrefab.name], bulletSpawnPoint.position, bulletSpawnPoint.rotation);

				break;



			case (WeaponType.ThrowingAxe):

				throwingAxeFireSFX.Play();
				CameraController.AddScreenShake(transform.up * throwingAxeKickBack);

				Transform bulletLeftAverageInstanceThrowingAxe = PoolManager.Pools["Projectiles"].Spawn(PoolManager.Pools["Projectiles"].prefabs[throwingAxeBulletPrefab.name], bulletSpawnPoint.position, bulletSpawnPoint.rotation);

				break;



			case (WeaponType.Flamethrower):

				// Below 0.1 s per shot, the sound plays with probability fireRate / 0.1, e.g.
				// about half the shots at 0.05. The default 0.1 is not below that, so it plays on
				// every shot.
				if (fireRate < 0.1f)
				{
					float randomDelay = Random.Range(0.0f, 0.1f);
					if (randomDelay < fireRate)
					{
						flamethrowerFireSFX.Play();
					}
				}
				else
				{
					flamethrowerFireSFX.Play();
				}


				CameraController.AddScreenShake(transform.up * flamethrowerKickBack);
				// The spread is a random angle within ±flameArc degrees about z, applied in the
				// spawn point's own frame. Grenade and Lightning use the same scheme with their
				// own arcs.
				Quaternion flameAngle = Quaternion.Euler(0, 0, UnityEngine.Random.Range(-flameArc, flameArc));
				Quaternion flameDirection = bulletSpawnPoint.rotation * flameAngle;
				Transform bulletLeftAverageInstanceFlamethrower = PoolManager.Pools["Projectiles"].Spawn(PoolManager.Pools["Projectiles"].prefabs[flamethrowerBulletPrefab.name], bulletSpawnPoint.position, flameDirection);

				LevelControl.IncrementSidekickFlamesFiredTotal(1);

				break;



			case (WeaponType.Grenade):

				grenadeFireSFX.Play();
				CameraController.AddScreenShake(transform.up * grenadeKickBack);
				Quaternion grenadeAngle = Quaternion.Euler(0, 0, UnityEngine.Random.Range(-grenadeArc, grenadeArc));
				Quaternion grenadeDirection = bulletSpawnPoint.rotation * grenadeAngle;
				Transform bulletLeftAverageInstanceGrenade = PoolManager.Pools["Projectiles"].Spawn(PoolManager.Pools["Projectiles"].prefabs[grenadeBulletPrefab.name], bulletSpawnPoint.position, grenadeDirection);

				LevelControl.IncrementSidekickGrenadesThrownTotal(1);

				break;



			case (WeaponType.Lightning):

				lightningFireSFX.Play();
				CameraController.AddScreenShake(transform.up * lightningKickBack);

				Quaternion lightningAngle = Quaternion.Euler(0, 0, UnityEngine.Random.Range(-lightningArc, lightningArc));
				Quaternion lightningDirection = bulletSpawnPoint.rotation * lightningAngle;
				Transform bulletLeftAverageInstanceLightning = PoolManager.Pools["Projectiles"].Spawn(PoolManager.Pools["Projectiles"].prefabs[lightningBulletPrefab.name], bulletSpawnPoint.position, lightningDirection);

				break;
		}

	}

	private void XPGainOnFreed()
	{
		// Uses the same difficulty mapping as XPLossOnDeath. The floating number, if enabled,
		// comes from the Projectiles pool.
		if (currentDifficulty == 4)
		{
			LevelControl.IncrementXPTotal(XpGainFreeSidekickImpossible);
			XpAmountOnRescue = XpGainFreeSidekickImpossible;
		}
		else if (currentDifficulty == 3)
		{
			LevelControl.IncrementXPTotal(XpGainFreeSidekickHard);
			XpAmountOnRescue = XpGainFreeSidekickHard;
		}
		else if (currentDifficulty == 1)
		{
			LevelControl.IncrementXPTotal(XpGainFreeSidekickEasy);
			XpAmountOnRescue = XpGainFreeSidekickEasy;
		}
		else
		{
			LevelControl.IncrementXPTotal(XpGainFreeSidekickMedium);
			XpAmountOnRescue = XpGainFreeSidekickMedium;
		}

		if (xpNumberPrefab != null && ShowXpNumberPrefab == true)
		{
			Transform XpNumberInstance = PoolManager.Pools["Projectiles"].Spawn(xpNumberPrefab, this.transform.position, Quaternion.identity);
			XpNumberInstance.gameObject.GetComponent<XpNumber>().UpdateGetXP(XpAmountOnRescue);
		}

	}

	private void XPLossOnDeath()
	{
		if (currentDifficulty == 4)
		{
			LevelControl.IncrementXPTotal(XpLossDeadSidekickImpossible);
			XpAmountOnDeath = XpLossDeadSidekickImpossible;
		}
		else if (currentDifficulty == 3)
		{
			LevelControl.IncrementXPTotal(XpLossDeadSidekickHard);
			XpAmountOnDeath = XpLossDeadSidekickHard;
		}
		else if (currentDifficulty == 1)
		{
			LevelControl.IncrementXPTotal(XpLossDeadSidekickEasy);
			XpAmountOnDeath = XpLossDeadSidekickEasy;
		}
		else
		{
			LevelControl.IncrementXPTotal(XpLossDeadSidekickMedium);
			XpAmountOnDeath = XpLossDeadSidekickMedium;
		}

		if (xpNumberPrefab != null && ShowXpNumberPrefab == true)
		{
			Transform XpNumberInstance = PoolManager.Pools["Projectiles"].Spawn(xpNumberPrefab, this.transform.position, Quaternion.identity);
			XpNumberInstance.gameObject.GetComponent<XpNumber>().UpdateLoseXP(XpAmountOnDeath);
		}

	}



	/// <summary>
	/// Only a held prisoner reacts. It is freed by touching the player, a non-prisoner sidekick or
	/// an already freed prisoner, so rescues can chain through a line of prisoners. All three
	/// branches do the same work. The flags are set before SetSidekickSkillPointBonuses, because
	/// the valor booster requires sidekickIsFree, and before SetUpStartingHP, which refills HP with
	/// the boosted value.
	/// </summary>
	private void OnCollisionEnter(Collision collisionInfo)
	{
		if (isPrisoner && !sidekickHasBeenFreedByPlayerTouch)
		{
			if (collisionInfo.gameObject.CompareTag("Player"))
			{
				sidekickHasBeenFreedByPlayerTouch = true;
				sidekickIsFree = true;
				SetSidekickSkillPointBonuses();
				SetUpStartingHP();
				this.gameObject.layer = 11;


				XPGainOnFreed();

				LevelControl.IncrementRescueTotal();

				GameObject instance = Instantiate(prisonerFreedPrefab, transform.position - Vector3.forward, Quaternion.identity);
				if (prisonerPopupPrefab != null)
				{
					// This activates the referenced object itself rather than spawning a copy.
					prisonerPopupPrefab.SetActive(true);
				}
				Destroy(instance.gameObject, 1f);
				prisonerFreedSFX.Play();

				if (sidekickHasNoWeapons == false)
				{
					sidekickGunGameObject.SetActive(true);
				}

				if (healthMeterGameObject != null)
				{
					healthMeterGameObject.transform.parent.gameObject.SetActive(true);
				}

			}
			else if (collisionInfo.gameObject.CompareTag("Sidekick") &&
					 collisionInfo.gameObject.GetComponent<Sidekick>().isPrisoner == false)
			{
				sidekickHasBeenFreedByPlayerTouch = true;
				sidekickIsFree = true;
				SetSidekickSkillPointBonuses();
				SetUpStartingHP();
				this.gameObject.layer = 11;


				XPGainOnFreed();

				LevelControl.IncrementRescueTotal();

				GameObject instance = Instantiate(prisonerFreedPrefab, transform.position - Vector3.forward, Quaternion.identity);
				if (prisonerPopupPrefab != null)
				{
					prisonerPopupPrefab.SetActive(true);
				}
				Destroy(instance.gameObject, 1f);
				prisonerFreedSFX.Play();

				if (sidekickHasNoWeapons == false)
				{
					sidekickGunGameObject.SetActive(true);
				}

				if (healthMeterGameObject != null)
				{
					healthMeterGameObject.transform.parent.gameObject.SetActive(true);
				}

			}
			else if (collisionInfo.gameObject.CompareTag("Sidekick") &&
					 collisionInfo.gameObject.GetComponent<Sidekick>().sidekickHasBeenFreedByPlayerTouch == true)
			{
				sidekickHasBeenFreedByPlayerTouch = true;
				sidekickIsFree = true;
				SetSidekickSkillPointBonuses();
				SetUpStartingHP();
				this.gameObject.layer = 11;


				XPGainOnFreed();

				LevelControl.IncrementRescueTotal();

				GameObject instance = Instantiate(prisonerFreedPrefab, transform.position - Vector3.forward, Quaternion.identity);
				if (prisonerPopupPrefab != null)
				{
					prisonerPopupPrefab.SetActive(true);
				}
				Destroy(instance.gameObject, 1f);
				prisonerFreedSFX.Play();

				if (sidekickHasNoWeapons == false)
				{
					sidekickGunGameObject.SetActive(true);
				}

				if (healthMeterGameObject != null)
				{
					healthMeterGameObject.transform.parent.gameObject.SetActive(true);
				}
			}
		}

	}


}
