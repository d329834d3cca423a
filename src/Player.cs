/*
 * Drives the controllable character: it reads InControl and mouse input, moves through a
 * SimpleMotor, aims a reticule and turns toward it, fires pooled projectiles for the current
 * weapon type, and takes and deals damage. Awake registers the instance as Current, loads
 * skill-point bonuses from PlayerPrefs and sets HP scaled by difficulty. Start then detaches the
 * reticule and sets the fire rate for the weapon. Each Update fires when input and the cooldown
 * allow, runs down the timed effects kept in public static fields, and then moves the reticule and
 * the facing. Damage goes from TakeDamage into the HP setter, which plays hurt effects and calls
 * Die at zero; Die scatters the sprites, destroys the object and calls LevelControl.GameOver.
 */
using PathologicalGames;
using Rotorz.FreeScripts;
using Rotorz.PixelCameraKit;
using System.Collections;
using UnityEngine;

// Provides means to track player position.
public class Player : MonoBehaviour, Damageable {
    /// <summary>
    /// Set in Awake to the newest Player. The static SetPlayerWeapon reaches the instance only
    /// through this, so it must not run before Awake.
    /// </summary>
    private static Player s_Current;

    /// <summary>
    /// Cached in Awake. FixedUpdate writes the target velocity or speed here and reads IsMoving
    /// back for animation.
    /// </summary>
    private SimpleMotor _motor;
    [Space(0, order = 0)]
    [Header("-------------------- BASIC", order = 1)]
    [Space(5, order = 2)]
    [SerializeField]
    protected int startingHP; // Initial HP for player.

    /// <summary>
    /// Read from PlayerPrefs in Awake. Only 4, 3 and 1 get their own HP multipliers; every other
    /// value, including a missing key read as 0, takes the Medium branch.
    /// </summary>
    int currentDifficulty;
    int currentPlayerSelected;

    [SerializeField]
    protected GameObject legacyCharacter; // Used for player facing direction in Editor mode because of smaller 16x16 size.

    [SerializeField]
    protected LineRenderer lineRenderer;

    /// <summary>
    /// Each per-point value below is multiplied by the matching skill points that
    /// SetPlayerSkillPointBonuses reads from PlayerPrefs.
    /// </summary>
    [Space(10, order = 0)]
    [Header("-------------------- SKILL POINT BONUSES", order = 1)]
    [Space(5, order = 2)]

    public int SkillHpPerSkillPoint;
    public float SkillArmorPerSkillPoint;
    public float SkillFireRatePerSkillPoint;
    public float SkillDamagePerSkillPoint;
    public float SkillValorPerSkillPoint;

    /// <summary>
    /// Raw skill points for the selected player, loaded from PlayerPrefs keys built as "player" +
    /// index + "SkillN".
    /// </summary>
    private int playerSkill1;
    private int playerSkill2;
    private int playerSkill3;
    private int playerSkill4;
    private int playerSkill5;

    /// <summary>
    /// Points times per-point value. The armor (2) and damage (4) totals are truncated to int, so 3
    /// points at 0.5 armor each gives 1, not 1.5.
    /// </summary>
    private int playerSkill1TotalBonus;
    private int playerSkill2TotalBonus;
    private float playerSkill3TotalBonus;
    private int playerSkill4TotalBonus;
    private float playerSkill5TotalBonus;
    /// <summary>
    /// Static copies of the damage and valor totals, so they can be read without a Player reference
    /// once playerBonusesHaveBeenSetup is true.
    /// </summary>
    public static int playerSkill4TotalBonusForBullets;
    public static float playerSkill5TotalBonusForSidekicks;

    /// <summary>
    /// Set true at the end of SetPlayerSkillPointBonuses and never cleared in this class, so it
    /// stays true across later Player instances.
    /// </summary>
    public static bool playerBonusesHaveBeenSetup;

    [Space(10, order = 0)]
    [Header("-------------------- SPAWN POINTS", order = 1)]
    [Space(5, order = 2)]
    [SerializeField]
    protected ParticleSystem muzzleSmoke; // Auto fired from code.

    [SerializeField]
    protected Transform bulletSpawnPointLeft;

    [SerializeField]
    protected Transform bulletSpawnPointLeftCenter;

    [SerializeField]
    protected Transform bulletSpawnPoint; // Where bullets appear.

    [SerializeField]
    protected Transform bulletSpawnPointRightCenter;

    [SerializeField]
    protected Transform bulletSpawnPointRight;

    [SerializeField]
    protected Transform bulletSpawnPointDoubleLeft;

    [SerializeField]
    protected Transform bulletSpawnPointDoubleRight;
    [SerializeField]
    protected Transform bloodSpawnPoint; // Where blood appears.

    [SerializeField]
    protected Transform brassSpawnPoint; // Where brass center point is - usually slightly in front of Player

    [Space(10, order = 0)]
    [Header("-------------------- PREFABS", order = 1)]
    [Space(5, order = 2)]
    [SerializeField]
    protected bool isBloodPrefabPooled;
    [SerializeField]
    protected GameObject bloodPrefab; // Collection of positions where bloody items appear.
    [SerializeField]
    protected bool isDeathPrefabPooled;
    [SerializeField]
    protected GameObject deathPrefab; // Blood splat after player dies.
    [SerializeField]
    protected GameObject brassBit; // First brass item tumbling from muzzle.

    [Space(10, order = 0)]
    [Header("-------------------- SOUND FX", order = 1)]
    [Space(5, order = 2)]
    [SerializeField]
    protected AudioClip[] hurtSFX; // Player can have multiple.

    [SerializeField]
    protected AudioSource hurtSource; // Play the sound effects for our hurt SFX.
    /// <summary>
    /// maxHP below is static and gets the same difficulty-scaled value that Awake gives the
    /// starting HP.
    /// </summary>
    [Space(10, order = 0)]
    [Header("-------------------- TOUCH DAMAGE", order = 1)]
    [Space(5, order = 2)]
    public static int maxHP;

    [SerializeField]
    protected int damageInflictedOnTouch; // Damage to do when we collide with something deadly.

    /// <summary>
    /// Seconds since touch damage was last applied. It only grows while damageInflictedOnTouch is
    /// above zero, so with zero touch damage the collision handlers never pass their interval
    /// check.
    /// </summary>
    private float secondsSinceLastDamage;

    /// <summary>
    /// Each timed effect uses an enabled flag, a length and an elapsed counter. Update adds
    /// deltaTime to the counter until it reaches the length, then clears the flag and resets the
    /// fields.
    /// </summary>
    public static bool rapidFireEnabled;
    public static float lengthOfRapidFireInSeconds;
    public static float secondsSinceRapidFireBegan;

    public static bool rapidSpeedEnabled;
    public static float lengthOfRapidSpeedInSeconds;
    public static float secondsSinceRapidSpeedBegan;

    public static bool invincibilityEnabled;
    public static float lengthOfInvincibilityInSeconds;
    public static float secondsSinceInvincibilityBegan;

    public static bool playerScaleEnabled;
    public static float lengthOfPlayerScaleInSeconds;
    public static float secondsSincePlayerScaleBegan;
    /// <summary>
    /// Divisor on the shot interval while rapid fire is on. For example, 2.0 turns a 0.5 s interval
    /// into 0.25 s.
    /// </summary>
    public static float adjustableFireRate = 1.0f;
    /// <summary>
    /// Multiplier on the motor's target speed while rapid speed is on, applied in FixedUpdate.
    /// </summary>
    public static float adjustableSpeedRate = 1.0f;
    /// <summary>
    /// Applied to x and y on the first scaled frame; z keeps defaultPlayerScale.
    /// </summary>
    public static float newPlayerScale = 1.0f;
    public static float defaultPlayerScale = 1.0f;

    public static bool changeWeaponEnabled;
    public static float lengthOfChangeWeaponInSeconds;
    public static float secondsSinceChangeWeaponBegan;

    /// <summary>
    /// Time.time at or after which the next shot may fire. Update sets it from fireRate when a shot
    /// goes out.
    /// </summary>
    private float nextFire;

    [Space(10, order = 0)]
    [Header("-------------------- WEAPONS", order = 1)]
    [Space(5, order = 2)]
    public WeaponType weaponType;

    /// <summary>
    /// Captured from the Inspector weaponType by SetPlayerWeapon. Update restores currentWeaponType
    /// to it when the change-weapon timer runs out.
    /// </summary>
    private WeaponType defaultWeaponType;

    /// <summary>
    /// The weapon that setFireRate and Fire actually use. It is static, so it stays set after this
    /// instance is destroyed.
    /// </summary>
    public static WeaponType currentWeaponType;

    [SerializeField]
    protected Bullet bulletPrefab; // Default

    [SerializeField]
    protected AudioSource gunFireSFX;

    [SerializeField]
    protected Bullet shotgunBulletPrefab; // Shotgun (3 shells per fire)

    [SerializeField]
    protected AudioSource shotgunFireSFX;

    [SerializeField]
    protected Bullet machineGunBulletPrefab; // Machine Gun (10 shots per second)

    [SerializeField]
    protected AudioSource machineGunFireSFX;

    /// <summary>
    /// Like every KickBack field, this scales transform.up to give the direction and size of the
    /// screen shake sent to CameraController when the weapon fires.
    /// </summary>
    public float knifeKickBack;

    [SerializeField]
    protected Bullet knifeBulletPrefab; // Knife (10 shots per second)

    [SerializeField]
    protected AudioSource knifeFireSFX;

    public float ninjaStarKickBack;

    [SerializeField]
    protected Bullet ninjaStarBulletPrefab; // Ninja Star (12.5 shots per second)

    [SerializeField]
    protected AudioSource ninjaStarFireSFX;

    public float flamethrowerKickBack;

    [SerializeField]
    protected Bullet flamethrowerBulletPrefab; // Flamethrower (10 shots per second)

    [SerializeField]
    protected AudioSource flamethrowerFireSFX;

    public float throwingAxeKickBack;

    [SerializeField]
    protected Bullet throwingAxeBulletPrefab; // Throwing Axe (6 shots per second)

    [SerializeField]
    protected AudioSource throwingAxeFireSFX;

    [SerializeField]
    protected Bullet grenadeBulletPrefab; // Grenade (2 shots per second, arc spread)

    [SerializeField]
    protected AudioSource grenadeFireSFX;

    [SerializeField]
    protected Bullet rocketLauncherBulletPrefab; // Rocket Launcher (2 shots per second)

    [SerializeField]
    protected AudioSource rocketLauncherFireSFX;

    [SerializeField]
    protected Bullet heavyMachineGunBulletPrefab; // Machine Gun (2 shots per second)

    [SerializeField]
    protected AudioSource heavyMachineGunFireSFX;

    [SerializeField]
    protected Bullet superShotgunBulletPrefab; // Super Shotgun (20 shots per second, 5 shells per fire)

    [SerializeField]
    protected AudioSource superShotgunFireSFX;

    [SerializeField]
    protected Bullet superMachineGunBulletPrefab; // Super Machine Gun (20 shots per second, 2 bullets per fire)

    [SerializeField]
    protected AudioSource superMachineGunFireSFX;

    [SerializeField]
    protected Bullet lightningBulletPrefab; // Lightning Bullet (2 shots per second, arc spread)

    [SerializeField]
    protected AudioSource lightningFireSFX;

    [Space(10, order = 0)]
    [Header("-------------------- RETICLE", order = 1)]
    [Space(5, order = 2)]
    [SerializeField]
    protected Transform reticule;

    protected Animator animator;

    /// <summary>
    /// Guard that lets the death effects in Die run once, even though the HP setter calls Die
    /// whenever HP is set to 0.
    /// </summary>
    private bool stopDoingThis;

    /// <summary>
    /// Velocity of the last hit that got past the armor bonus. Die uses it to push the scattered
    /// sprite pieces along the direction of the blow.
    /// </summary>
    protected Vector3 lastDamageVelocity;

    /// <summary>
    /// Backing field for HP. It starts at 0, so the first assignment in Awake raises HP and plays
    /// no hurt effect.
    /// </summary>
    protected int _hp;
    private ReticuleMode _reticuleMode;
    /// <summary>
    /// Reticule position relative to the player. It carries over between frames, which lets
    /// analogue input build it up step by step.
    /// </summary>
    private Vector2 _reticuleOffset;

    [HideInInspector]
    public float _minimumAnalogueThresholdForSidekick;

    /// <summary>
    /// Stick direction times this gives the motor's target velocity. A full stick at 8 gives 8
    /// units per second before any rapid-speed multiplier.
    /// </summary>
    [SerializeField]
    protected float moveSpeed = 8.0f;

    /// <summary>
    /// Multiplies the mouse viewport point before it is turned into a world position in
    /// UpdateInput.
    /// </summary>
    [SerializeField]
    protected float ugly64x64JamHack = 1.0f;

    /// <summary>
    /// Each of the five red flashes in flashHurt lasts this long, followed by a fixed 0.033 s of
    /// white. At 0.05 the whole flash takes about 0.415 s.
    /// </summary>
    [SerializeField]
    protected float timeObjectTurnsRedOnTakeDamage = 0.05f;

    /// <summary>
    /// Least time in seconds between two touch-damage hits, shared by OnCollisionEnter and
    /// OnCollisionStay.
    /// </summary>
    public float damageInterval = 2.0f;

    /// <summary>
    /// Seconds between shots. setFireRate overwrites it before every shot with the current weapon's
    /// rate, less the fire-rate skill bonus.
    /// </summary>
    private float fireRate = 0.5f;

    /// <summary>
    /// Every FireRate field below is seconds between shots; setFireRate copies the one for
    /// currentWeaponType into fireRate.
    /// </summary>
    [Space(10, order = 0)]
    public float gunFireRate = 0.5f; // Default (2 shots per second)
    public float gunKickBack = 0.1f;

    [Space(10, order = 0)]
    public float shotgunFireRate = 0.5f; // Shotgun (2 shots per second)
    public float shotgunKickBack = 0.2f;

    [Space(10, order = 0)]
    public float machineGunFireRate = 0.1f; // Machine Gun (10 shots per second)
    public float machineGunKickBack = 0.1f;

    [Space(10, order = 0)]
    public float knifeFireRate = 0.1f; // Knife (10 shots per second)

    [Space(10, order = 0)]
    public float ninjaStarFireRate = 0.08f; // Ninja Star (12.5 shots per second)

    [Space(10, order = 0)]
    public float flamethrowerFireRate = 0.1f; // Flame thrower (10 shots per second)
    /// <summary>
    /// Half-width in degrees of the random spread about z given to each flame.
    /// </summary>
    public float flameArc = 30.0f;

    [Space(10, order = 0)]
    public float throwingAxeFireRate = 0.15f; // Throwing Axe (6 shots per second)

    [Space(10, order = 0)]
    public float grenadeFireRate = 0.5f; // Grenade (2 shots per second)
    public float grenadeKickBack = 0.1f;
    public float grenadeArc = 30.0f;

    [Space(10, order = 0)]
    public float rocketLauncherFireRate = 0.5f; // Rocket Launcher (2 shots per second)
    public float rocketLauncherKickBack = 0.1f;

    [Space(10, order = 0)]
    public float heavyMachineGunFireRate = 0.5f; // Heavy Machine Gun (2 shots per second)
    public float heavyMachineGunKickBack = 0.2f;

    [Space(10, order = 0)]
    public float superShotgunFireRate = 0.05f; // Super Shotgun (20 shots per second)
    public float superShotgunKickBack = 0.3f;

    [Space(10, order = 0)]
    public float superMachineGunFireRate = 0.05f; // Super MachineGun (+20 shots per second)
    public float superMachineGunKickBack = 0.5f;

    [Space(10, order = 0)]
    public float lightningFireRate = 0.5f; // Lightning Bolt (2 shots per second)
    public float lightningKickBack = 0.1f;
    public float lightningArc = 15.0f;

    /// <summary>
    /// Scales the mouse's world position before the player position is subtracted in UpdateInput.
    /// </summary>
    public float reticleMultiplier = 1.0f;
    /// <summary>
    /// Z that UpdateInput forces on the reticule each frame, whatever z the offset or player has.
    /// </summary>
    public float reticleZ = -1.0f;

    /// <summary>
    /// Length of the aim line drawn each Update from the line renderer along transform.up.
    /// </summary>
    public float lineLength = 8.0f;

    /// <summary>
    /// Stick magnitude above which the right stick fires in Update and moves the reticule in
    /// analogue mode.
    /// </summary>
    [SerializeField]
    private float _minimumAnalogueThreshold = 0.35f;

    /// <summary>
    /// Largest offset from the player allowed in analogue mode; longer offsets are scaled back to
    /// this length along the same direction.
    /// </summary>
    [SerializeField]
    private float _maximumAnalogueDistanceToReticule = 4.0f;

    /// <summary>
    /// World units per second per unit of stick deflection used to move the analogue reticule
    /// offset.
    /// </summary>
    [SerializeField]
    private float _analogueReticuleMovementSpeed = 100.0f;

    /// <summary>
    /// Mouse-mode offsets are limited to the shorter viewport side times this value.
    /// </summary>
    [SerializeField]
    private float _finalMouseLimiter = 1.4f;  // added to fix for standalone form.
    /// <summary>
    /// Global handle to the newest Player. It keeps pointing at that instance after its GameObject
    /// is destroyed.
    /// </summary>
    public static Player Current { get { return s_Current; } }

    // Transform of player reticule used to indicate weapon sight.
    public Transform ReticuleTransform { get { return reticule; } }

    // Player takes specified amount of damage.
    public void TakeDamage(Vector3 position, Vector3 velocity, int damageReceived, string whoDidTheDamage = "Nobody", int whatTypeOfBullet = 0) {
        // Damage is ignored completely, with no blood and no stats, unless invincibility is off,
        // the level is not complete and the main camera's CameraMovement is not moving. The camera
        // lookup runs on every call.
        if (invincibilityEnabled == false) { // Used for level transitions to ensure player can't be hurt.
            if (LevelControl.isLevelComplete == false) {
                if (GameObject.FindWithTag("MainCamera").GetComponent<CameraMovement>().IsMoving == false) {
                    // Armor is flat: with armor total 3, a hit of 10 deals 7. A hit of 3 or less
                    // does nothing at all, not even blood.
                    damageReceived -= playerSkill2TotalBonus; // Remove Armor skill point bonus.
                    if (damageReceived > 0) {
                        if (isBloodPrefabPooled) {
                            // The pooled path returns the blood to the "Projectiles" pool for that
                            // pool to manage. The non-pooled path destroys the instance after 1
                            // second.
                            Transform blood = PoolManager.Pools["Projectiles"].Spawn(bloodPrefab, bloodSpawnPoint.position, bloodSpawnPoint.rotation);
                        } else {
                            GameObject blood = Instantiate(bloodPrefab, bloodSpawnPoint.position, bloodSpawnPoint.rotation);
                            Destroy(blood.gameObject, 1.0f);
                        }
                        lastDamageVelocity = velocity;
                        // Clamps below zero: with HP 5 and 7 damage this gives -2, so HP becomes 0
                        // and the setter calls Die right away.
                        int damageAmount = HP - damageReceived;
                        if (damageAmount < 0) {
                            HP = 0;
                        } else {
                            HP = damageAmount;
                        }
                        // When this runs, the HP setter has already called Die and, through it,
                        // LevelControl.GameOver. The counters below are updated after that.
                        if (HP <= 0) {
                            Debug.Log("Killed by " + whoDidTheDamage);
                            // Bullet type codes 0 to 7 each map to one death counter; any other
                            // code increments nothing but still goes to SetGameOverText.
                            if (whatTypeOfBullet == 0) { // Touch
                                LevelControl.IncrementPlayerDeathsByEnemyTouchTotal();
                            } else if (whatTypeOfBullet == 1) { // Bullets/Knives/Throwing Items
                                LevelControl.IncrementPlayerDeathsByBulletTotal();
                            } else if (whatTypeOfBullet == 2) { // Rockets
                                LevelControl.IncrementPlayerDeathsByRocketsTotal();
                            } else if (whatTypeOfBullet == 3) { // Bombs
                                LevelControl.IncrementPlayerDeathsByGrenadesTotal();
                            } else if (whatTypeOfBullet == 4) { // Flames
                                LevelControl.IncrementPlayerDeathsByFlamesTotal();
                            } else if (whatTypeOfBullet == 5) { // Knife (Throw)
                                LevelControl.IncrementPlayerDeathsByKnifeTotal();
                            } else if (whatTypeOfBullet == 6) { // Mine
                                LevelControl.IncrementPlayerDeathsByMineTotal();
                            } else if (whatTypeOfBullet == 7) { // Explosion/C4
                                LevelControl.IncrementPlayerDeathsByExplosionTotal();
                            }
                            LevelControl.SetGameOverText(whatTypeOfBullet);
                            // Kill credit goes to the enemy only when the source string is exactly
                            // "Enemy", and only for codes 0 to 5. Mines (6) and explosions (7)
                            // count as deaths but give no enemy kill.
                            if (whoDidTheDamage == "Enemy") {
                                if (whatTypeOfBullet == 0) { // Touch
                                    LevelControl.IncrementEnemyTouchedKillsTotal();
                                } else if (whatTypeOfBullet == 1) { // Bullets/Knives/Throwing Items
                                    LevelControl.IncrementEnemyBulletsKillsTotal();
                                } else if (whatTypeOfBullet == 2) { // Rockets
                                    LevelControl.IncrementEnemyRocketsKillsTotal();
                                } else if (whatTypeOfBullet == 3) { // Bombs
                                    LevelControl.IncrementEnemyGrenadesKillsTotal();
                                } else if (whatTypeOfBullet == 4) { // Flames
                                    LevelControl.IncrementEnemyFlamesKillsTotal();
                                } else if (whatTypeOfBullet == 5) { // Knife (Throw)
                                    LevelControl.IncrementEnemyKnifeKillsTotal();
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Lowering HP plays a random hurt clip and starts the red flash. Any value is clamped to 0 or
    /// more, and reaching 0 calls Die. Raising HP plays nothing.
    /// </summary>
    public int HP {
        get {
            return _hp;
        }
        set {
            if (value < _hp) { // Took damage
                // Random.Range with int arguments excludes the upper bound, so this picks a valid
                // index; hurtSFX needs at least one clip.
                hurtSource.clip = hurtSFX[Random.Range(0, hurtSFX.Length)];
                hurtSource.Play();

                StartCoroutine(flashHurt());
            }

            // Die is called on every set that lands on 0, not only on the first; Die's own guard
            // keeps the death effects to once.
            _hp = Mathf.Max(0, value);
            if (_hp == 0) {
                Die();
            }
        }
    }

    /// <summary>
    /// Flashes the player's sprites red after taking damage.
    /// </summary>
    protected IEnumerator flashHurt() {
        // The array is collected once. Renderers added or removed during the flash are not picked
        // up.
        SpriteRenderer[] spriteRendererComponents = GetComponentsInChildren<SpriteRenderer>(); // Apply to any prefabs first then the parent.

        // Five red-and-white cycles. The flash always ends on white, not on whatever color each
        // sprite had before.
        for (int i = 0; i < 5; i++) {
            foreach (SpriteRenderer spriteRenderer in spriteRendererComponents) {
                // Parts tagged DestroyThisBodyPartOnDeath keep their own color throughout the
                // flash.
                if (!spriteRenderer.gameObject.CompareTag("DestroyThisBodyPartOnDeath")) {
                    spriteRenderer.color = Color.red;
                }
            }

            yield return new WaitForSeconds(timeObjectTurnsRedOnTakeDamage);

            foreach (SpriteRenderer spriteRenderer in spriteRendererComponents) {
                if (!spriteRenderer.gameObject.CompareTag("DestroyThisBodyPartOnDeath")) {
                    spriteRenderer.color = Color.white;
                }
            }

            yield return new WaitForSeconds(0.033f);
        }
    }

    // Called when player dies.
    protected void Die() {
        // These resets run on every call, before the once-only guard, so later calls still zero
        // the static effect timers.
        lengthOfChangeWeaponInSeconds = 0.0f;
        lengthOfRapidFireInSeconds = 0.0f;
        lengthOfInvincibilityInSeconds = 0.0f;
        lengthOfRapidSpeedInSeconds = 0.0f;
        KeyInventory.ResetAllKeys();
        if (!stopDoingThis) {
            stopDoingThis = true;
            Debug.Log("------------------DIED!");
            // Placed one unit toward negative z from the player so it sits in front along the view
            // axis. This instance is not destroyed here.
            GameObject blood = Instantiate(deathPrefab, transform.position - Vector3.forward, Quaternion.identity); // Blood

            CameraController.AddScreenShakeOverTime(0.5f, 1.0f);

            SpriteRenderer[] piecesOfPlayer = GetComponentsInChildren<SpriteRenderer>();

            // Each sprite not on a Shadow object is detached and given a sphere collider and a
            // rigidbody on the Brass layer. Rotation is frozen on x and y so pieces spin only in
            // the 2D plane. The push is random plus ten times the last hit velocity, and each
            // piece is tinted red.
            foreach (SpriteRenderer pop in piecesOfPlayer) {
                if (pop.GetComponent<Shadow>() == false) {
                    pop.transform.parent = null;
                    pop.gameObject.AddComponent(typeof(SphereCollider));
                    Rigidbody r = pop.gameObject.AddComponent(typeof(Rigidbody)) as Rigidbody;
                    r.gameObject.layer = LayerMask.NameToLayer("Brass");
                    r.angularDrag = 1;
                    r.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
                    r.AddForce(Random.onUnitSphere * 100 + lastDamageVelocity * 10);

                    pop.color = Color.red;
                }
            }
            // Destroy takes effect at the end of the frame, so the static assignments and GameOver
            // below still run in this call.
            Destroy(gameObject);
            rapidFireEnabled = true;
            adjustableFireRate = 0.000666f;
            lengthOfRapidFireInSeconds = 666.0f;
            LevelControl.GameOver();
        }
    }

    private void OnEnable() {
        // The cursor is hidden while the player is active and shown again when it is disabled or
        // destroyed.
        Cursor.visible = false;
    }

    private void OnDisable() {
        Cursor.visible = true;
    }
    /// <summary>
    /// Awake calls this. Each call adds the HP bonus to startingHP again and overwrites the static
    /// bonus copies. For example, 2 HP points at 10 per point raises startingHP by 20 before the
    /// difficulty multiplier.
    /// </summary>
    public void SetPlayerSkillPointBonuses() {
        currentPlayerSelected = PlayerPrefs.GetInt("playerSelected");
        playerSkill1 = PlayerPrefs.GetInt("player" + currentPlayerSelected + "Skill1");
        playerSkill2 = PlayerPrefs.GetInt("player" + currentPlayerSelected + "Skill2");
        playerSkill3 = PlayerPrefs.GetInt("player" + currentPlayerSelected + "Skill3");
        playerSkill4 = PlayerPrefs.GetInt("player" + currentPlayerSelected + "Skill4");
        playerSkill5 = PlayerPrefs.GetInt("player" + currentPlayerSelected + "Skill5");
        playerSkill1TotalBonus = playerSkill1 * SkillHpPerSkillPoint;
        playerSkill2TotalBonus = (int)(playerSkill2 * SkillArmorPerSkillPoint);
        playerSkill3TotalBonus = playerSkill3 * SkillFireRatePerSkillPoint;
        playerSkill4TotalBonus = (int)(playerSkill4 * SkillDamagePerSkillPoint);
        playerSkill5TotalBonus = playerSkill5 * SkillValorPerSkillPoint;

        startingHP = startingHP + playerSkill1TotalBonus; // Start game with bonus HP
        playerSkill4TotalBonusForBullets = playerSkill4TotalBonus;
        playerSkill5TotalBonusForSidekicks = playerSkill5TotalBonus;
        playerBonusesHaveBeenSetup = true;
        Debug.Log("Player Bonuses have been setup!");
    }
    private void AddFireRateBonus() {
        // Fractional reduction: with fireRate 0.5 and a total of 0.1, the interval becomes 0.45 s.
        // setFireRate resets fireRate first, so the reduction never compounds across shots.
        fireRate = fireRate - (fireRate * playerSkill3TotalBonus);
    }
    void Awake() {
        // Must come before SetPlayerSkillPointBonuses and the HP setup, and before Start's
        // SetPlayerWeapon, which reaches this instance through Current.
        s_Current = this;
        _motor = GetComponent<SimpleMotor>();
        SetPlayerSkillPointBonuses();
        currentDifficulty = PlayerPrefs.GetInt("currentDifficulty");
        if (currentDifficulty == 4) { // Joke
            // HP and maxHP get the same scaled value; the cast truncates. For example, startingHP
            // 100 gives 60 for difficulty 4, 90 for 3, 160 for 1 and 130 otherwise.
            HP = (int)(startingHP * 0.6f);
            maxHP = (int)(startingHP * 0.6f);
        } else if (currentDifficulty == 3) { // Easy
            HP = (int)(startingHP * 0.9f);
            maxHP = (int)(startingHP * 0.9f);
        } else if (currentDifficulty == 1) { // Hard
            HP = (int)(startingHP * 1.6f);
            maxHP = (int)(startingHP * 1.6f);
        } else { // Medium
            HP = (int)(startingHP * 1.3f);
            maxHP = (int)(startingHP * 1.3f);
        }
        Debug.Log("Adjusted Player HP=" + HP);

        // Only rapid fire is cleared here; the other static effect flags keep whatever value they
        // already had when a new Player wakes.
        rapidFireEnabled = false;
    }

    private void Start() {
        animator = GetComponent<Animator>();
        // Detaching lets UpdateInput place the reticule in world space. As a child it would be
        // carried around when the player's rotation is set after the reticule's position.
        reticule.parent = null;
        SetPlayerWeapon();
        _minimumAnalogueThresholdForSidekick = _minimumAnalogueThreshold;
    }

    /// <summary>
    /// Records the Inspector weapon as the default and makes it current. If SetPlayerWeapon is
    /// called while a temporary weapon is active, that temporary weapon is replaced at once.
    /// </summary>
    public static void SetPlayerWeapon() {
        Debug.Log(Current.weaponType);
        Current.defaultWeaponType = Current.weaponType;
        currentWeaponType = Current.weaponType;
        Debug.Log("DefaultWeaponType=" + Current.defaultWeaponType);
        Current.setFireRate();
    }

    private void setFireRate() {
        // An unhandled weapon type only logs an error and keeps the previous fireRate, which still
        // gets the skill reduction.
        switch (currentWeaponType) {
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

        AddFireRateBonus();
    }

    private void FixedUpdate() {
        InControl.InputDevice inputDevice = InControl.InputManager.ActiveDevice;
        Vector2 motionDirection = inputDevice.LeftStick.Value;

        // A 0.4 deadzone on the left stick. Below it the motor is asked to stop, not just to slow
        // down.
        if (motionDirection.magnitude > 0.4f) {
            _motor.TargetVelocity = motionDirection * moveSpeed;
        } else {
            _motor.TargetSpeed = 0.0f;
        }
        // Applied after the branch, so it scales both the new velocity and a zero stop speed.
        if (rapidSpeedEnabled) {
            _motor.TargetSpeed = _motor.TargetSpeed * adjustableSpeedRate;
        }
        animator.SetBool(AnimatorPropertyKeys.Moving, _motor.IsMoving);
        // Clears any spin from physics every step, so only UpdateInput sets the player's rotation.
        GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        if (_motor.IsMoving) {
            if (legacyCharacter != null) {
                legacyCharacter.GetComponent<Animation>().CrossFade(rapidSpeedEnabled ? "Run" : "Walk"); // For "EditorOnly" ILLUSIONS SDK.
            }
        } else if (inputDevice.Action1.IsPressed || inputDevice.LeftTrigger.IsPressed || inputDevice.RightTrigger) { // Stabbing
            if (legacyCharacter != null) {
                legacyCharacter.GetComponent<Animation>().CrossFade("Dagger Strike 1"); // For "EditorOnly" ILLUSIONS SDK.
            }
        } else {
            if (legacyCharacter != null) {
                legacyCharacter.GetComponent<Animation>().CrossFade("Idle"); // For "EditorOnly" ILLUSIONS SDK.
            }
        }
    }

    void Update() {

        InControl.InputDevice inputDevice = InControl.InputManager.ActiveDevice;

        lineRenderer.SetPosition(0, lineRenderer.transform.position);
        lineRenderer.SetPosition(1, lineRenderer.transform.position + transform.up * lineLength);

        // Pushing the right stick past the analogue threshold both aims and fires; mouse aiming
        // alone does not fire.
        if (inputDevice.Action1.IsPressed || inputDevice.LeftTrigger.IsPressed || inputDevice.RightTrigger.IsPressed || inputDevice.RightStick.Value.magnitude > _minimumAnalogueThreshold) {
            if (Time.time > nextFire) { // Bullets per second.
                // Done before every shot, so a weapon changed by a timed effect uses its own rate
                // from the very next shot.
                setFireRate();
                if (rapidFireEnabled) {
                    // Example: fireRate 0.5 with adjustableFireRate 4 sets the next shot 0.125 s
                    // later.
                    nextFire = Time.time + (fireRate / adjustableFireRate);
                } else {
                    nextFire = Time.time + fireRate;
                }

                Fire();
            }
        }

        if (damageInflictedOnTouch > 0) {
            secondsSinceLastDamage += Time.deltaTime;
        }

        if (rapidSpeedEnabled == true) {
            // The effect stays on while elapsed time is below the length and ends on the first
            // frame that reaches it. With 5 s at 0.02 s frames, that is about 250 frames.
            if (lengthOfRapidSpeedInSeconds > secondsSinceRapidSpeedBegan) {
                secondsSinceRapidSpeedBegan += Time.deltaTime;
            } else {
                rapidSpeedEnabled = false;
                adjustableSpeedRate = 1.0f;
                // On expiry the length is reset to 5 s, so the next start uses 5 s unless
                // something else sets a length first.
                lengthOfRapidSpeedInSeconds = 5.0f;
                secondsSinceRapidSpeedBegan = 0.0f;
            }
        }

        if (rapidFireEnabled == true) {
            if (lengthOfRapidFireInSeconds > secondsSinceRapidFireBegan) {
                secondsSinceRapidFireBegan += Time.deltaTime;
            } else {
                rapidFireEnabled = false;
                adjustableFireRate = 1.0f;
                lengthOfRapidFireInSeconds = 5.0f;
                secondsSinceRapidFireBegan = 0.0f;
            }
        }

        if (invincibilityEnabled == true) {
            if (lengthOfInvincibilityInSeconds > secondsSinceInvincibilityBegan) {
                secondsSinceInvincibilityBegan += Time.deltaTime;
            } else {
                invincibilityEnabled = false;
                // When invincibility ends, the first object found with the Damager tag is
                // destroyed.
                GameObject damager = GameObject.FindWithTag("Damager");
                Destroy(damager);
                lengthOfInvincibilityInSeconds = 0.0f;
                secondsSinceInvincibilityBegan = 0.0f;
            }
        }

        if (playerScaleEnabled == true) {
            // The new scale is applied only on the first frame, while the elapsed counter is still
            // exactly 0.
            if (secondsSincePlayerScaleBegan == 0) {
                this.transform.localScale = new Vector3(newPlayerScale, newPlayerScale, defaultPlayerScale);
            }
            if (lengthOfPlayerScaleInSeconds > secondsSincePlayerScaleBegan) {
                secondsSincePlayerScaleBegan += Time.deltaTime;
            } else {
                this.transform.localScale = new Vector3(defaultPlayerScale, defaultPlayerScale, defaultPlayerScale);
                playerScaleEnabled = false;
                newPlayerScale = 1.0f;
                lengthOfPlayerScaleInSeconds = 5.0f;
                secondsSincePlayerScaleBegan = 0.0f;
            }
        }
        if (changeWeaponEnabled == true) {
            if (lengthOfChangeWeaponInSeconds > secondsSinceChangeWeaponBegan) {
                secondsSinceChangeWeaponBegan += Time.deltaTime;
            } else {
                // Reverts to the default from SetPlayerWeapon; the matching fire rate is picked up
                // at the next shot through setFireRate.
                currentWeaponType = defaultWeaponType;
                changeWeaponEnabled = false;
                lengthOfChangeWeaponInSeconds = 0.0f;
                secondsSinceChangeWeaponBegan = 0.0f;
            }
        }
        // Runs after firing, so a shot uses the facing from the previous frame's aim.
        UpdateInput();
    }

    private enum ReticuleMode {
        MouseInput, AnalogueInput
    }

    private void UpdateInput() {
        InControl.InputDevice inputDevice = InControl.InputManager.ActiveDevice;

        // Mouse movement selects MouseInput and the stick AnalogueInput, each once past 0.2 in any
        // direction; the mode stays until the other one moves. MouseInput is the starting default.
        if (Mathf.Abs(Input.GetAxis("Mouse X")) > 0.2f || Mathf.Abs(Input.GetAxis("Mouse Y")) > 0.2f) {
            _reticuleMode = ReticuleMode.MouseInput;
        } else if (inputDevice.RightStick.Value.magnitude > 0.2f) {
            _reticuleMode = ReticuleMode.AnalogueInput;
        }

        // The shorter side of the pixel camera's world-space viewport limits how far the mouse
        // reticule can be from the player.
        Vector2 viewportSize = PixelCamera.MainInstance.ViewportSizeInWorld;
        float minSize = Mathf.Min(viewportSize.x, viewportSize.y);

        switch (_reticuleMode) {
            case ReticuleMode.MouseInput:
            default: {
                    // The mouse path converts screen to viewport, scales by ugly64x64JamHack,
                    // converts to world, then scales by reticleMultiplier. Assigning to a Vector2
                    // drops z.
                    Vector3 viewportPoint = Camera.main.ScreenToViewportPoint(Input.mousePosition) * ugly64x64JamHack;
                    Vector3 worldMousePosition = Camera.main.ViewportToWorldPoint(viewportPoint) * reticleMultiplier;
                    _reticuleOffset = worldMousePosition - transform.position;

                    // Example: a 16 by 9 world viewport gives minSize 9, so the offset is capped
                    // at 12.6 units with the 1.4 limiter.
                    if (_reticuleOffset.magnitude >= minSize * _finalMouseLimiter) {
                        _reticuleOffset = _reticuleOffset.normalized * minSize * _finalMouseLimiter;
                    }
                    break;
                }
            case ReticuleMode.AnalogueInput:
                // In analogue mode the offset changes only while the stick is past the threshold.
                // Released, the reticule stays at its offset and keeps following the player.
                if (inputDevice.RightStick.Value.magnitude > _minimumAnalogueThreshold) {
                    // At speed 100 with a full stick and 0.016 s frames, the offset grows 1.6
                    // units per frame and reaches the 4-unit cap in three frames.
                    _reticuleOffset += (Vector2)inputDevice.RightStick.Value * _analogueReticuleMovementSpeed * Time.deltaTime;
                    if (_reticuleOffset.magnitude >= _maximumAnalogueDistanceToReticule) {
                        _reticuleOffset = _reticuleOffset.normalized * _maximumAnalogueDistanceToReticule;
                    }
                }
                break;
        }

        Vector3 reticulePosition = transform.position + (Vector3)_reticuleOffset;
        reticulePosition.z = reticleZ;
        reticule.position = reticulePosition;

        // The player turns to face the reticule every frame, which also fixes the direction that
        // bullets, the aim line and kickback use.
        transform.rotation = TransformExt.GetLookAt2DRotation(transform, reticulePosition);
    }

    private void Fire() {
        // Ten smoke particles are emitted on every shot, whatever the weapon.
        muzzleSmoke.Emit(10);
        // Knife and thrown weapons use their own animation triggers, flamethrower and grenade use
        // none, and every other weapon uses the generic Fire trigger.
        if (currentWeaponType == WeaponType.Knife) {
            animator.SetTrigger(AnimatorPropertyKeys.FireKnife);
        } else if (currentWeaponType == WeaponType.NinjaStar || currentWeaponType == WeaponType.ThrowingAxe) {
            animator.SetTrigger(AnimatorPropertyKeys.FireThrow);
        } else if (currentWeaponType == WeaponType.Flamethrower || currentWeaponType == WeaponType.Grenade) {
            // Do nothing.
        } else {
            animator.SetTrigger(AnimatorPropertyKeys.Fire);
        }

        switch (currentWeaponType) {
            case WeaponType.Gun:
                gunFireSFX.Play();
                CameraController.AddScreenShake(transform.up * gunKickBack);
                // Every spawn looks its prefab up in the "Projectiles" pool by the assigned
                // prefab's name, so each prefab must be registered there under that name.
                Transform gunBullets = PoolManager.Pools["Projectiles"].Spawn(PoolManager.Pools["Projectiles"].prefabs[bulletPrefab.name], bulletSpawnPoint.position, bulletSpawnPoint.rotation);
                LevelControl.IncrementPlayerBulletsFiredTotal(1);
                break;
            case WeaponType.MachineGun:
                machineGunFireSFX.Play();
                CameraController.AddScreenShake(transform.up * machineGunKickBack);
                Transform machineGunBullets = PoolManager.Pools["Projectiles"].Spawn(PoolManager.Pools["Projectiles"].prefabs[machineGunBulletPrefab.name], bulletSpawnPoint.position, bulletSpawnPoint.rotation);
                LevelControl.IncrementPlayerBulletsFiredTotal(1);
                break;
            case WeaponType.HeavyMachineGun:
                heavyMachineGunFireSFX.Play();
                CameraController.AddScreenShake(transform.up * heavyMachineGunKickBack);
                Transform heavyMachineGunBullets = PoolManager.Pools["Projectiles"].Spawn(PoolManager.Pools["Projectiles"].prefabs[heavyMachineGunBulletPrefab.name], bulletSpawnPoint.position, bulletSpawnPoint.rotation);
                LevelControl.IncrementPlayerBulletsFiredTotal(1);
                break;
            case WeaponType.SuperMachineGun:
                superMachineGunFireSFX.Play();
                CameraController.AddScreenShake(transform.up * superMachineGunKickBack);
                // Two bullets, from the double left and double right spawn points, counted as 2
                // fired.
                Transform lSuperMachineGunBullets = PoolManager.Pools["Projectiles"].Spawn(PoolManager.Pools["Projectiles"].prefabs[superMachineGunBulletPrefab.name], bulletSpawnPointDoubleLeft.position, bulletSpawnPointDoubleLeft.rotation);
                Transform rSuperMachineGunBullets = PoolManager.Pools["Projectiles"].Spawn(PoolManager.Pools["Projectiles"].prefabs[superMachineGunBulletPrefab.name], bulletSpawnPointDoubleRight.position, bulletSpawnPointDoubleRight.rotation);
                LevelControl.IncrementPlayerBulletsFiredTotal(2);
                break;
            case WeaponType.Shotgun:
                shotgunFireSFX.Play();
                CameraController.AddScreenShake(transform.up * shotgunKickBack);
                // Three pellets, from the center, left-center and right-center points, counted as
                // 3.
                Transform sbulletSpawnPoint = PoolManager.Pools["Projectiles"].Spawn(PoolManager.Pools["Projectiles"].prefabs[shotgunBulletPrefab.name], bulletSpawnPoint.position, bulletSpawnPoint.rotation);
                Transform lCShotgunBullets = PoolManager.Pools["Projectiles"].Spawn(PoolManager.Pools["Projectiles"].prefabs[shotgunBulletPrefab.name], bulletSpawnPointLeftCenter.position, bulletSpawnPointLeftCenter.rotation);
                Transform rCShotgunBullets = PoolManager.Pools["Projectiles"].Spawn(PoolManager.Pools["Projectiles"].prefabs[shotgunBulletPrefab.name], bulletSpawnPointRightCenter.position, bulletSpawnPointRightCenter.rotation);
                LevelControl.IncrementPlayerBulletsFiredTotal(3);
                break;
            case WeaponType.SuperShotgun:
                superShotgunFireSFX.Play();
                CameraController.AddScreenShake(transform.up * superShotgunKickBack);
                // Only the center shot uses the super shotgun prefab; the four side shots use the
                // plain shotgun prefab. All five are counted.
                Transform superShotgunsBulletSpawnPoint = PoolManager.Pools["Projectiles"].Spawn(PoolManager.Pools["Projectiles"].prefabs[superShotgunBulletPrefab.name], bulletSpawnPoint.position, bulletSpawnPoint.rotation);
                Transform lCSuperShotgunBullets = PoolManager.Pools["Projectiles"].Spawn(PoolManager.Pools["Projectiles"].prefabs[shotgunBulletPrefab.name], bulletSpawnPointLeft.position, bulletSpawnPointLeft.rotation);
                Transform lSuperShotgunBulletSpawnPoint = PoolManager.Pools["Projectiles"].Spawn(PoolManager.Pools["Projectiles"].prefabs[shotgunBulletPrefab.name], bulletSpawnPointLeftCenter.position, bulletSpawnPointLeftCenter.rotation);
                Transform rCSuperShotgunBullets = PoolManager.Pools["Projectiles"].Spawn(PoolManager.Pools["Projectiles"].prefabs[shotgunBulletPrefab.name], bulletSpawnPointRightCenter.position, bulletSpawnPointRightCenter.rotation);
                Transform rSuperShotgunBulletSpawnPoint = PoolManager.Pools["Projectiles"].Spawn(PoolManager.Pools["Projectiles"].prefabs[shotgunBulletPrefab.name], bulletSpawnPointRight.position, bulletSpawnPointRight.rotation);
                LevelControl.IncrementPlayerBulletsFiredTotal(5);
                break;
            case WeaponType.RocketLauncher:
                rocketLauncherFireSFX.Play();
                CameraController.AddScreenShake(transform.up * rocketLauncherKickBack);
                Transform rocketLauncher = PoolManager.Pools["Projectiles"].Spawn(PoolManager.Pools["Projectiles"].prefabs[rocketLauncherBulletPrefab.name], bulletSpawnPoint.position, bulletSpawnPoint.rotation);
                LevelControl.IncrementPlayerRocketsFiredTotal(1);
                break;
            case WeaponType.Knife:
                knifeFireSFX.Play();
                CameraController.AddScreenShake(transform.up * knifeKickBack);
                Transform knife = PoolManager.Pools["Projectiles"].Spawn(PoolManager.Pools["Projectiles"].prefabs[knifeBulletPrefab.name], bulletSpawnPoint.position, bulletSpawnPoint.rotation);
                LevelControl.IncrementPlayerKnifeStabsTotal(1);
                break;
            case WeaponType.NinjaStar:
                ninjaStarFireSFX.Play();
                CameraController.AddScreenShake(transform.up * ninjaStarKickBack);
                Transform ninjaStarBullet = PoolManager.Pools["Projectiles"].Spawn(PoolManager.Pools["Projectiles"].prefabs[ninjaStarBulletPrefab.name], bulletSpawnPoint.position, bulletSpawnPoint.rotation);
                // Ninja stars, throwing axes and lightning update no LevelControl fire counter.
                break;
            case WeaponType.ThrowingAxe:
                throwingAxeFireSFX.Play();
                CameraController.AddScreenShake(transform.up * throwingAxeKickBack);
                Transform throwingAxeBullet = PoolManager.Pools["Projectiles"].Spawn(PoolManager.Pools["Projectiles"].prefabs[throwingAxeBulletPrefab.name], bulletSpawnPoint.position, bulletSpawnPoint.rotation);
                break;
            case WeaponType.Flamethrower:
                // Below a 0.1 s interval the flame sound plays on only part of the shots, with
                // chance fireRate / 0.1. At 0.05 that is about half the shots.
                if (fireRate < 0.1) {
                    float ransound = Random.Range(0.0f, 0.1f);
                    if (ransound < fireRate) {
                        flamethrowerFireSFX.Play();
                    }
                } else {
                    flamethrowerFireSFX.Play();
                }
                CameraController.AddScreenShake(transform.up * flamethrowerKickBack);
                // Random spread of up to flameArc degrees either side, applied about z on top of
                // the spawn point's rotation. Grenades and lightning use the same method with
                // their own arcs.
                Quaternion flameArcOffset = Quaternion.Euler(0, 0, Random.Range(-flameArc, flameArc));
                Quaternion flameArcRotation = bulletSpawnPoint.rotation * flameArcOffset;

                Transform flamethrower = PoolManager.Pools["Projectiles"].Spawn(PoolManager.Pools["Projectiles"].prefabs[flamethrowerBulletPrefab.name], bulletSpawnPoint.position, flameArcRotation);
                LevelControl.IncrementPlayerFlamesFiredTotal(1);
                break;
            case WeaponType.Grenade:
                grenadeFireSFX.Play();
                CameraController.AddScreenShake(transform.up * grenadeKickBack);
                Quaternion grenadeArcOffset = Quaternion.Euler(0, 0, Random.Range(-grenadeArc, grenadeArc));
                Quaternion grenadeArcRotation = bulletSpawnPoint.rotation * grenadeArcOffset;

                Transform grenade = PoolManager.Pools["Projectiles"].Spawn(PoolManager.Pools["Projectiles"].prefabs[grenadeBulletPrefab.name], bulletSpawnPoint.position, grenadeArcRotation);
                LevelControl.IncrementPlayerGrenadesThrownTotal(1);
                break;
            case WeaponType.Lightning:
                lightningFireSFX.Play();
                CameraController.AddScreenShake(transform.up * lightningKickBack);
                Quaternion lightningArcOffset = Quaternion.Euler(0, 0, Random.Range(-lightningArc, lightningArc));
                Quaternion lightningArcRotation = bulletSpawnPoint.rotation * lightningArcOffset;
                Transform lightningBullet = PoolManager.Pools["Projectiles"].Spawn(PoolManager.Pools["Projectiles"].prefabs[lightningBulletPrefab.name], bulletSpawnPoint.position, lightningArcRotation);
                break;
        }
    }
    void OnCollisionEnter(Collision collisionInfo) {
        // Touch damage is rate-limited by damageInterval. The timer is reset on any collision once
        // the interval has passed, even when the other object has neither tag.
        if (secondsSinceLastDamage > damageInterval) {
            if (collisionInfo.gameObject.CompareTag("Enemy") && damageInflictedOnTouch > 0) {
                // Tagged objects must carry the matching component: GenericEnemy for Enemy and
                // Sandbag for Prop.
                collisionInfo.gameObject.GetComponent<GenericEnemy>().TakeDamage(transform.position, collisionInfo.relativeVelocity, damageInflictedOnTouch, "Nobody");
            } else if (collisionInfo.gameObject.CompareTag("Prop") && damageInflictedOnTouch > 0) {
                collisionInfo.gameObject.GetComponent<Sandbag>().TakeDamage(transform.position, collisionInfo.relativeVelocity, damageInflictedOnTouch, "Nobody");
            }
            secondsSinceLastDamage = 0.0f;
        }
    }
    void OnCollisionStay(Collision collisionInfo) {
        // Keeps damaging while contact lasts, once per interval. It shares the timer with
        // OnCollisionEnter, so entering and staying cannot both hit within one interval.
        if (secondsSinceLastDamage > damageInterval) {
            if (collisionInfo.gameObject.CompareTag("Enemy") && damageInflictedOnTouch > 0) {
                collisionInfo.gameObject.GetComponent<GenericEnemy>().TakeDamage(transform.position, collisionInfo.relativeVelocity, damageInflictedOnTouch, "Nobody");
            } else if (collisionInfo.gameObject.CompareTag("Prop") && damageInflictedOnTouch > 0) {
                collisionInfo.gameObject.GetComponent<Sandbag>().TakeDamage(transform.position, collisionInfo.relativeVelocity, damageInflictedOnTouch, "Nobody");
            }
            secondsSinceLastDamage = 0.0f;
        }
    }
}
