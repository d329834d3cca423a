using UnityEngine;

/// <summary>
/// A projectile: bullet, pellet, rocket, grenade, flame, thrown knife, star or axe. It flies
/// along its up axis at speed and is destroyed after lifetimeInSeconds. When it touches
/// something on a layer in layerMask that is not on the shooter's side, it hurts it if it is
/// Damageable (and counts the hit for the shooter), tells a DoorTouchToOpen it was shot, and is
/// destroyed, unless it hit something Damageable and bulletSurvivesEnemyHit is set. Other
/// projectiles and trigger zones are flown through.
/// </summary>
public class Bullet : MonoBehaviour
{
    /// <summary>
    /// Who fires this prefab. The name is passed to TakeDamage as whoDidTheDamage, and the
    /// number is the shooter code DoorTouchToOpen reads.
    /// </summary>
    public enum Shooter { Player = 1, Sidekick = 2, Enemy = 3 }

    /// <summary>
    /// The kind of projectile. The number is the whatTypeOfBullet code that TakeDamage, the
    /// statistics and DoorTouchToOpen read.
    /// </summary>
    public enum BulletType { Bullet = 1, Rocket = 2, Grenade = 3, Flame = 4, Knife = 5 }

    [SerializeField]
    protected Shooter shotBy = Shooter.Player;

    [SerializeField]
    protected BulletType bulletType = BulletType.Bullet;

    /// <summary>
    /// World units per second along the up axis.
    /// </summary>
    [SerializeField]
    protected float speed = 20f;

    /// <summary>
    /// The layers this projectile can hit; everything by default.
    /// </summary>
    [SerializeField]
    protected LayerMask layerMask = ~0;

    [SerializeField]
    protected int damageInflicted = 1;

    /// <summary>
    /// When set, the projectile goes on through whatever it hurts, and only walls and doors
    /// stop it.
    /// </summary>
    [SerializeField]
    protected bool bulletSurvivesEnemyHit;

    [SerializeField]
    protected float lifetimeInSeconds = 2f;

    /// <summary>
    /// Extra damage set by the Sidekick that fired this projectile; added only to sidekick shots.
    /// </summary>
    [HideInInspector]
    public int receivedSidekickDamageBonus;

    /// <summary>
    /// Set when the projectile is used up, so further contacts before the deferred Destroy do
    /// nothing.
    /// </summary>
    private bool _spent;

    void Start()
    {
        Destroy(gameObject, lifetimeInSeconds);
    }

    void Update()
    {
        transform.position = transform.position + transform.up * speed * Time.deltaTime;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.isTrigger)
        {
            return;
        }
        Hit(other.gameObject);
    }

    void OnCollisionEnter(Collision collisionInfo)
    {
        Hit(collisionInfo.gameObject);
    }

    /// <summary>
    /// Player and sidekick shots pass through the player and sidekicks, and enemy shots through
    /// enemies.
    /// </summary>
    private bool IsOnShootersSide(GameObject other)
    {
        if (shotBy == Shooter.Enemy)
        {
            return other.CompareTag("Enemy");
        }
        return other.CompareTag("Player") || other.CompareTag("Sidekick");
    }

    private void Hit(GameObject other)
    {
        if (_spent)
        {
            return;
        }
        if (((int)layerMask & (1 << other.layer)) == 0)
        {
            return;
        }
        if (other.GetComponent<Bullet>() != null || IsOnShootersSide(other))
        {
            return;
        }

        Damageable target = other.GetComponent<Damageable>();
        if (target != null)
        {
            target.TakeDamage(transform.position, transform.up * speed, Damage(), shotBy.ToString(), (int)bulletType);
            CountHit();
            if (bulletSurvivesEnemyHit)
            {
                return;
            }
        }
        else
        {
            DoorTouchToOpen door = other.GetComponent<DoorTouchToOpen>();
            if (door != null)
            {
                door.CheckIfDoorCanBeOpened((int)bulletType, (int)shotBy);
            }
        }

        _spent = true;
        Destroy(gameObject);
    }

    /// <summary>
    /// The projectile's own damage, plus the player's damage skill bonus for a player's shot or
    /// the sidekick's bonus for a sidekick's.
    /// </summary>
    private int Damage()
    {
        if (shotBy == Shooter.Player)
        {
            return damageInflicted + Player.playerSkill4TotalBonusForBullets;
        }
        if (shotBy == Shooter.Sidekick)
        {
            return damageInflicted + receivedSidekickDamageBonus;
        }
        return damageInflicted;
    }

    private void CountHit()
    {
        switch (shotBy)
        {
            case Shooter.Player:
                switch (bulletType)
                {
                    case BulletType.Bullet: LevelControl.IncrementPlayerBulletsHitTotal(); break;
                    case BulletType.Rocket: LevelControl.IncrementPlayerRocketsHitTotal(); break;
                    case BulletType.Grenade: LevelControl.IncrementPlayerGrenadesHitTotal(); break;
                    case BulletType.Flame: LevelControl.IncrementPlayerFlamesHitTotal(); break;
                    case BulletType.Knife: LevelControl.IncrementPlayerKnifeHitTotal(); break;
                }
                break;
            case Shooter.Sidekick:
                switch (bulletType)
                {
                    case BulletType.Bullet: LevelControl.IncrementSidekickBulletsHitTotal(); break;
                    case BulletType.Rocket: LevelControl.IncrementSidekickRocketsHitTotal(); break;
                    case BulletType.Grenade: LevelControl.IncrementSidekickGrenadesHitTotal(); break;
                    case BulletType.Flame: LevelControl.IncrementSidekickFlamesHitTotal(); break;
                    case BulletType.Knife: LevelControl.IncrementSidekickKnifeHitTotal(); break;
                }
                break;
            case Shooter.Enemy:
                switch (bulletType)
                {
                    case BulletType.Bullet: LevelControl.IncrementEnemyBulletsHitTotal(); break;
                    case BulletType.Rocket: LevelControl.IncrementEnemyRocketsHitTotal(); break;
                    case BulletType.Grenade: LevelControl.IncrementEnemyGrenadesHitTotal(); break;
                    case BulletType.Flame: LevelControl.IncrementEnemyFlamesHitTotal(); break;
                    case BulletType.Knife: LevelControl.IncrementEnemyKnifeHitTotal(); break;
                }
                break;
        }
    }
}
