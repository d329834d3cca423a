using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using PathologicalGames;
using Rotorz.FreeScripts;
using UnityEngine;
using Xunit;

/// <summary>J17 enemies and J18 destructible props, in a mission scene built in code.</summary>
public class EnemyTests
{
    /// <summary>
    /// Set inside the scene callback by Mission, so it is only valid after Mission has returned;
    /// the same holds for the other statics below.
    /// </summary>
    static Player player;
    /// <summary>
    /// Every sprite made by Parts in the current test, in creation order, so parts[0] is the first
    /// part of the first body built; shadows are not added.
    /// </summary>
    static List<SpriteRenderer> parts;
    static GameObject bloodPrefab, deathPrefab, xpPrefab, enemyBullet;
    static SpawnPool pool;

    /// <summary>Mission 1: camera, "Projectiles" pool, and the player (script off: he stands at
    /// playerAt as Player.Current and takes hits), then what build adds.</summary>
    static void Mission(Action build, int difficulty = 2, Vector3 playerAt = default)
    {
        Host.Reset();
        UnityEngine.Random.InitState(7);
        // Zeroes every public static int field on LevelControl, because these counters outlive
        // Host.Reset and the tests assert exact totals such as killsOnThisLevel == 1 or an exact
        // set of nonzero kill counters.
        foreach (var f in typeof(LevelControl).GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
            f.SetValue(null, 0);
        LevelControl.isLevelComplete = false;
        Player.invincibilityEnabled = false;
        // The difficulty picks which XP field pays out: at the default 2 a player kill is worth
        // XpPlayerMedium, which is 2 in Enemy's defaults, the "+2 XP" the first test expects.
        PlayerPrefs.SetInt("currentDifficulty", difficulty);
        parts = new List<SpriteRenderer>();
        Host.AddScene("Mission1", 1, () =>
        {
            var cam = new GameObject("Main Camera") { tag = "MainCamera" };
            cam.AddComponent<Camera>();
            cam.AddComponent<CameraMovement>();
            bloodPrefab = Host.Prefab("Blood");
            deathPrefab = Host.Prefab("Death");
            // Its XpNumber gets its Animator and TextMesh through Host.Set, and the tests read
            // that TextMesh on "XpNumber(Clone)" for the shown XP text.
            xpPrefab = Host.Prefab("XpNumber", g =>
            {
                var x = g.AddComponent<XpNumber>();
                Host.Set(x, "XpNumberAnimator", g.AddComponent<Animator>());
                Host.Set(x, "GetXpText", g.AddComponent<TextMesh>());
            });
            // The enemy bullet is a plain prefab passed to enemies as bulletPrefab. Only the
            // player bullet goes into the pool, since Shoot spawns it by name from "Projectiles".
            enemyBullet = BulletPrefab("EnemyBullet", Bullet.Shooter.Enemy);
            pool = new GameObject("Pool").AddComponent<SpawnPool>();
            pool.poolName = "Projectiles";
            pool.prefabList.Add(BulletPrefab("PlayerBullet", Bullet.Shooter.Player).transform);

            var p = new GameObject("PLAYER") { tag = "Player" };
            p.transform.position = playerAt;
            p.AddComponent<Rigidbody>();
            p.AddComponent<SphereCollider>();
            player = p.AddComponent<Player>();
            player.enabled = false;
            Host.Set(player, "startingHP", 10);
            Host.Set(player, "bloodPrefab", bloodPrefab);
            Host.Set(player, "bloodSpawnPoint", p.transform);
            Host.Set(player, "hurtSource", p.AddComponent<AudioSource>());
            Host.Set(player, "hurtSFX", new[] { new AudioClip() });
            build();
        });
        Host.LoadScene("Mission1");
    }

    /// <summary>
    /// Bullets are trigger spheres of radius 0.1, so their hits arrive as OnTrigger messages;
    /// shotBy records which side fired them.
    /// </summary>
    static GameObject BulletPrefab(string name, Bullet.Shooter by) => Host.Prefab(name, g =>
    {
        var c = g.AddComponent<SphereCollider>();
        c.isTrigger = true;
        c.radius = 0.1f;
        Host.Set(g.AddComponent<Bullet>(), "shotBy", by);
    });

    /// <summary>An enemy with a body of three sprites and a shadow; fields as the Inspector sets them.</summary>
    static GenericEnemy Enemy(Vector3 at, params (string field, object value)[] fields)
    {
        var e = new GameObject("Enemy") { tag = "Enemy" };
        e.transform.position = at;
        e.AddComponent<Rigidbody>();
        e.AddComponent<SphereCollider>();
        var enemy = e.AddComponent<GenericEnemy>();
        e.AddComponent<SimpleMotor>();
        e.AddComponent<Animator>();
        Parts(e, 6);
        var settings = new (string, object)[]
        {
            ("bloodPrefab", bloodPrefab), ("deathPrefab", deathPrefab), ("xpNumberPrefab", xpPrefab),
            ("ShowXpNumberPrefabOnDeath", true), ("addToKillTotalOnDeath", true), ("leaveDeadBodyBehind", true),
            ("bodyPartsDisappearAfterSomeTime", true), ("bulletPrefab", enemyBullet.GetComponent<Bullet>()),
            ("muzzle", e.transform), ("XpPlayerEasy", 1), ("XpPlayerMedium", 2), ("XpPlayerHard", 3),
            ("XpPlayerImpossible", 4), ("XpSidekickEasy", 10), ("XpSidekickMedium", 20),
            ("XpSidekickHard", 30), ("XpSidekickImpossible", 40), ("minMoveSpeed", 2f), ("maxMoveSpeed", 2f),
            ("turnRate", 360f), ("timeMoveBetweenShotsMin", 0.5f), ("timeMoveBetweenShotsMax", 0.5f),
        };
        // The defaults are set first and the caller's pairs after them, so a caller's value for
        // the same field replaces the default. Equal min and max move speeds and shot gaps take
        // the randomness out of speed and timing.
        foreach (var (field, value) in settings.Concat(fields)) Host.Set(enemy, field, value);
        return enemy;
    }

    static void Parts(GameObject owner, int count)
    {
        for (int i = 0; i < count; i++)
        {
            // The object initializer sets transform.parent, so each part is a child of owner until
            // something detaches it.
            var part = new GameObject("Part") { transform = { parent = owner.transform } };
            parts.Add(part.AddComponent<SpriteRenderer>());
        }
        var shadow = new GameObject("Shadow") { transform = { parent = owner.transform } };
        shadow.AddComponent<SpriteRenderer>();
        shadow.AddComponent<Shadow>();
    }

    /// <summary>
    /// Fires one pooled player bullet from the player's position, rotated to face the target in 2D.
    /// </summary>
    static void Shoot(Vector3 at) => PoolManager.Pools["Projectiles"].Spawn("PlayerBullet", player.transform.position,
        player.transform.GetLookAt2DRotation(at));

    /// <summary>
    /// Counts only objects tagged "Untagged" with that exact name, such as "Death(Clone)".
    /// </summary>
    static int Count(string name) => GameObject.FindGameObjectsWithTag("Untagged").Count(g => g.name == name);

    /// <summary>
    /// A flung part has been detached from its body, given a Rigidbody and given a timed destroyer.
    /// </summary>
    static bool Flung(SpriteRenderer p) => p.transform.parent == null && p.GetComponent<Rigidbody>() != null
        && p.GetComponent<DestroyBodyPartsAfterSomeRandomTimeOut>() != null;

    [Fact]
    public void EnemyClosesInFacesShootsAndDiesToThePlayersBullets()
    {
        GenericEnemy enemy = null;
        Mission(() => enemy = Enemy(new Vector3(0, 5, 0), ("isEnemyAggressive", true)));
        Host.StepSeconds(1.5f);
        // The player stands at the origin, so moving below 4.5 on y and facing with transform.up.y
        // below -0.9 both mean the enemy turned and advanced toward him.
        Assert.True(enemy.transform.position.y < 4.5f);
        Assert.True(enemy.transform.up.y < -0.9f);
        Assert.True(LevelControl.enemyBulletsHitOnThisLevel >= 1);
        Assert.True(player.HP < 13);

        Shoot(enemy.transform.position);
        // Step(60, condition) is asserted true, so it reports whether the condition held within up
        // to 60 steps. A destroyed enemy compares equal to null, which is how the kill is detected
        // at 611.
        Assert.True(Host.Step(60, () => Host.Get<int>(enemy, "_hp") == 1));
        Assert.Equal(Color.red, parts[0].color);
        Shoot(enemy.transform.position);
        Assert.True(Host.Step(60, () => enemy == null));

        Assert.Empty(GameObject.FindGameObjectsWithTag("Enemy"));
        Assert.Equal(1, LevelControl.killsOnThisLevel);
        Assert.Equal(2, LevelControl.xpOnThisLevel);
        Assert.Equal("+2 XP", GameObject.Find("XpNumber(Clone)").GetComponent<TextMesh>().text);
        Assert.Equal(2, LevelControl.playerBulletsHitOnThisLevel);
        Assert.Equal(1, Count("Death(Clone)"));
        // Some parts may already be gone, so only the remaining ones are checked for being flung.
        // The 8.5 further seconds at 623 must clear every part and the death effect.
        var left = parts.Where(p => p != null).ToList();
        Assert.NotEmpty(left);
        Assert.All(left, p => Assert.True(Flung(p)));
        Assert.Null(GameObject.Find("Shadow"));
        Host.StepSeconds(8.5f);
        Assert.All(parts, p => Assert.True(p == null));
        Assert.Equal(0, Count("Death(Clone)"));
    }

    [Fact]
    public void EnemyWithAPlayerWeaponFiresItFromThePool()
    {
        GenericEnemy enemy = null;
        Mission(() =>
        {
            pool.prefabList.Add(BulletPrefab("EnemyGun", Bullet.Shooter.Enemy).transform);
            enemy = Enemy(new Vector3(0, 5, 0), ("isEnemyStationary", true), ("enemyFiresPlayerWeapon", true),
                ("gunBulletPrefab", pool.prefabList[1].GetComponent<Bullet>()), ("gunFireRate", 0.5f));
            Host.Set(enemy, "gunFireSFX", enemy.gameObject.AddComponent<AudioSource>());
            Host.Set(enemy, "bulletSpawnPoint", enemy.transform);
            enemy.transform.rotation = Quaternion.Euler(0, 0, 180);
        });
        // A stationary enemy turned 180 degrees about z faces the player below it. In 2 seconds it
        // must fire the pooled "EnemyGun" 3 times, with one sound and one Fire trigger per shot.
        Host.StepSeconds(2f);
        Assert.Equal(0.5f, Host.Get<float>(enemy, "delayInSecondsBetweenShots"));
        Assert.Equal(3, LevelControl.enemyBulletsFiredOnThisLevel);
        Assert.Equal(3, enemy.GetComponent<AudioSource>().plays);
        Assert.Equal(3, enemy.GetComponent<Animator>().triggers.Count(t => t == AnimatorPropertyKeys.Fire));
        Assert.True(LevelControl.enemyBulletsHitOnThisLevel >= 2);
    }

    [Theory]
    [InlineData("Player", 1, 1)]
    [InlineData("Player", 2, 2)]
    [InlineData("Player", 3, 3)]
    [InlineData("Player", 4, 4)]
    [InlineData("Sidekick", 1, 10)]
    [InlineData("Sidekick", 2, 20)]
    [InlineData("Sidekick", 3, 30)]
    [InlineData("Sidekick", 4, 40)]
    [InlineData("Nobody", 4, 0)]
    public void KillXpFollowsTheKillerAndDifficulty(string killer, int difficulty, int xp)
    {
        GenericEnemy enemy = null;
        Mission(() => enemy = Enemy(new Vector3(0, 5, 0), ("startingHP", 1)), difficulty);
        Host.Step(1);
        // The killer string selects the XP table: "Player" gives XpPlayer values 1 to 4 and
        // "Sidekick" gives 10 to 40 by difficulty. Any other name gives 0, yet a "+0 XP" number
        // still appears.
        enemy.TakeDamage(enemy.transform.position, Vector3.zero, 1, killer, 1);
        Host.Step(1);
        Assert.Equal(xp, LevelControl.xpOnThisLevel);
        Assert.Equal("+" + xp + " XP", GameObject.Find("XpNumber(Clone)").GetComponent<TextMesh>().text);
    }

    [Fact]
    public void TwoHitsInOneFrameKillTheEnemyOnce()
    {
        GenericEnemy enemy = null;
        Mission(() => enemy = Enemy(new Vector3(0, 5, 0), ("startingHP", 1)));
        Host.Step(1);
        // Both hits land before any frame runs; the asserts require a single kill, one XP award
        // and one death effect despite the second call.
        enemy.TakeDamage(enemy.transform.position, Vector3.zero, 1, "Player", 1);
        enemy.TakeDamage(enemy.transform.position, Vector3.zero, 1, "Player", 1);
        Host.Step(1);
        Assert.Equal(1, LevelControl.killsOnThisLevel);
        Assert.Equal(1, LevelControl.playerBulletsThatKilledOnThisLevel);
        Assert.Equal(2, LevelControl.xpOnThisLevel);
        Assert.Equal(1, Count("Death(Clone)"));
    }

    /// <summary>
    /// Both arrays are indexed by bullet type, with nothing at 0. Types 1 to 7 bump a death
    /// counter, while only types 1 to 5 also bump a killer-specific counter.
    /// </summary>
    static readonly string[] DeathBy = { null, "enemyBulletDeaths", "enemyRocketDeaths", "enemyGrenadeDeaths",
        "enemyFlameDeaths", "enemyKnifeStabDeaths", "enemyMineDeaths", "enemyExplosionDeaths" };
    static readonly string[] KilledWith = { null, "Bullets", "Rockets", "Grenades", "Flames", "KnifeStabs" };

    [Theory]
    [InlineData(1, "Player")]
    [InlineData(2, "Sidekick")]
    [InlineData(3, "Player")]
    [InlineData(4, "Sidekick")]
    [InlineData(5, "Player")]
    [InlineData(5, "Sidekick")]
    [InlineData(6, "Player")]
    [InlineData(7, "Sidekick")]
    [InlineData(0, "Player")]
    public void KillStatsFollowTheBulletType(int type, string killer)
    {
        GenericEnemy enemy = null;
        Mission(() => enemy = Enemy(new Vector3(0, 5, 0), ("startingHP", 1)));
        Host.Step(1);
        enemy.TakeDamage(enemy.transform.position, Vector3.zero, 3, killer, type);
        var expected = new List<string>();
        if (type >= 1) expected.Add(DeathBy[type]);
        // Type 3 with "Player" expects enemyGrenadeDeaths and playerGrenadesThatKilledOnThisLevel;
        // type 0 expects no counter at all.
        if (type >= 1 && type <= 5) expected.Add(killer.ToLower() + KilledWith[type] + "ThatKilledOnThisLevel");
        // Every nonzero matching counter is gathered, so the equality also fails if any other
        // death or kill counter moved. This works only because Mission zeroed them all.
        var counted = typeof(LevelControl).GetFields(BindingFlags.Public | BindingFlags.Static)
            .Where(f => f.FieldType == typeof(int) && (f.Name.EndsWith("Deaths") || f.Name.Contains("ThatKilled")))
            .Where(f => (int)f.GetValue(null) != 0).Select(f => f.Name);
        Assert.Equal(expected.OrderBy(n => n), counted.OrderBy(n => n));
        Assert.Equal(1, LevelControl.killsOnThisLevel);
    }

    [Theory]
    [InlineData(0, 0)]
    [InlineData(100, 10)]
    public void DeathDropFollowsTheChance(int chance, int drops)
    {
        var enemies = new List<GenericEnemy>();
        Mission(() =>
        {
            var medkit = Host.Prefab("Medkit", g => g.tag = "Pickup");
            for (int i = 0; i < 10; i++)
                enemies.Add(Enemy(new Vector3(i, 5, 0), ("dropItemOnDeath", true), ("dropItemOnDeathPrefab", medkit),
                    ("chanceToDropItemOnDeath", chance), ("startingHP", 1)));
        });
        Host.Step(1);
        foreach (var e in enemies) e.TakeDamage(e.transform.position, Vector3.zero, 1, "Player", 1);
        Host.Step(1);
        Assert.Equal(drops, GameObject.FindGameObjectsWithTag("Pickup").Length);
    }

    [Fact]
    public void HealthOverTimeStopsAtStartingHP()
    {
        GenericEnemy enemy = null;
        Mission(() =>
        {
            enemy = Enemy(new Vector3(0, 5, 0), ("startingHP", 3), ("shoots", false),
                ("healthBoostPrefab", Host.Prefab("Heal", g => g.tag = "Heal")));
            var healer = new GameObject("Healer").AddComponent<GiveEnemyHealthOverTime>();
            healer.enemyGameObject = enemy.gameObject;
            healer.numberOfSecondsBetweenHealthBoost = 1;
        });
        Host.Step(1);
        enemy.TakeDamage(enemy.transform.position, Vector3.zero, 2, "Player", 1);
        // Starting HP 3 minus a 2-point hit leaves 1. The healer acts each second, but after two
        // intervals the HP must still be exactly 3, with a single "Heal" object present.
        Assert.Equal(1, Host.Get<int>(enemy, "_hp"));
        Host.StepSeconds(1.2f);
        Assert.Equal(3, Host.Get<int>(enemy, "_hp"));
        Host.StepSeconds(1.2f);
        Assert.Equal(3, Host.Get<int>(enemy, "_hp"));
        Assert.Single(GameObject.FindGameObjectsWithTag("Heal"));
    }

    [Fact]
    public void AlarmedJpsEnemyOutOfSightWandersTowardThePlayer()
    {
        GenericEnemy enemy = null;
        Mission(() =>
        {
            // The player at x = 10 is 4 units away, beyond the 1-unit sight limit, so only the
            // alarm can make the enemy aggressive. Moving below x = 13 means it closed at least
            // one unit.
            enemy = Enemy(new Vector3(14, 0, 0), ("useJPS", true), ("enemyVisionLimitedToDistanceOfPlayer", true),
                ("maxDisatanceEnemyCanSeePlayer", 1f), ("shoots", false));
            var alarm = new GameObject("Alarm") { tag = "Alarm" };
            alarm.transform.position = new Vector3(14, 0, 0);
            // A default trigger sphere of radius 0.5 at the enemy's own position overlaps the
            // enemy's sphere from the first step.
            alarm.AddComponent<SphereCollider>().isTrigger = true;
        }, playerAt: new Vector3(10, 0, 0));
        Host.StepSeconds(0.8f);
        Assert.True(Host.Get<bool>(enemy, "isEnemyAggressive"));
        Assert.True(enemy.transform.position.x < 13f, "x = " + enemy.transform.position.x);
    }

    [Fact]
    public void JpsEnemyPathsAroundAWallToThePlayer()
    {
        GenericEnemy enemy = null;
        Mission(() =>
        {
            enemy = Enemy(new Vector3(0, 12, 0), ("useJPS", true), ("alwaysUseJPS", true), ("shoots", false));
            var wall = new GameObject("Wall");
            wall.transform.position = new Vector3(0, 6, 0);
            // The wall spans x from -4 to 4 at y = 6, straight between the enemy at y = 12 and the
            // player at the origin. Reaching within 5 units of the origin after swinging wider
            // than 2 on x shows it went around the wall.
            wall.AddComponent<BoxCollider>().size = new Vector3(8, 1, 1);
        });
        float widest = 0;
        Assert.True(Host.Step(300, () =>
        {
            widest = Math.Max(widest, Math.Abs(enemy.transform.position.x));
            return enemy.transform.position.magnitude < 5f;
        }));
        Assert.True(widest > 2f, "widest = " + widest);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void TouchHurtsThePlayerOncePerInterval(bool byEnemy)
    {
        Mission(() =>
        {
            // Two spheres of radius 0.5 whose centres are 0.8 apart overlap from the start, so
            // touch damage can begin at once. Both branches must end at the same HP, whether the
            // enemy or EnemyHurtsPlayerOnTouch deals the damage.
            Enemy(new Vector3(0, 0.8f, 0), ("isEnemyStationary", true), ("shoots", false),
                ("damageInflictedOnTouch", byEnemy ? 1 : 0), ("damageInterval", 1f));
            if (byEnemy) return;
            var hurts = player.gameObject.AddComponent<EnemyHurtsPlayerOnTouch>();
            hurts.damageInterval = 1;
            Host.Set(hurts, "bloodPrefab", bloodPrefab);
        });
        Host.StepSeconds(2.5f);
        Assert.Equal(11, player.HP);
    }

    [Fact]
    public void SandbagTakesHitsDiesWithDropsAndHurtsAnArmorShard()
    {
        Sandbag bag = null;
        ArmorShardDamager shard = null;
        Mission(() =>
        {
            Sandbag Bag(Vector3 at, params (string, object)[] fields)
            {
                var g = new GameObject("Sandbag") { tag = "Prop" };
                g.transform.position = at;
                g.AddComponent<Rigidbody>();
                g.AddComponent<BoxCollider>();
                var s = g.AddComponent<Sandbag>();
                // The prefabs are appended after the caller's fields, so they are always set last.
                foreach (var (f, v) in fields.Append(("bloodPrefab", bloodPrefab)).Append(("deathPrefab", deathPrefab)))
                    Host.Set(s, f, v);
                return s;
            }
            bag = Bag(new Vector3(0, 5, 0), ("startingHP", 2), ("soundAlarmWhenHit", true),
                ("soundAlarmPrefab", Host.Prefab("Alarm")), ("EarnXpOnDeath", true), ("XpPlayerHard", 3),
                ("ShowXpNumberPrefabOnDeath", true), ("xpNumberPrefab", xpPrefab), ("dropItemOnDeath", true),
                ("chanceToDropItemOnDeath", 100), ("dropItemOnDeathPrefab", Host.Prefab("Medkit")),
                ("leaveDeadBodyBehind", true));
            Parts(bag.gameObject, 3);
            // The second bag carries no parts, so parts holds only the first bag's three.
            Bag(new Vector3(10, 0, 0), ("startingHP", 5), ("damageInterval", 0.5f));
            var s = new GameObject("Shard") { tag = "ArmorShard" };
            // The box's half height is 0.5, so the shard's centre sits 0.4 above the box's top
            // face, inside its 0.5 radius, and the two touch from the start; its _hp must be 2
            // after 0.6 seconds.
            s.transform.position = new Vector3(10, 0.9f, 0);
            s.AddComponent<SphereCollider>();
            shard = s.AddComponent<ArmorShardDamager>();
        }, difficulty: 3);

        Host.StepSeconds(0.6f);
        Assert.Equal(2, Host.Get<int>(shard, "_hp"));
        Shoot(bag.transform.position);
        Assert.True(Host.Step(60, () => Count("Blood(Clone)") == 1));
        Assert.True(bag.thisSandbagHasAlreadyBeenAlarmed);
        Assert.Equal(1, Count("Alarm(Clone)"));
        Assert.Equal(Color.red, parts[0].color);
        Host.Step(10);
        // The red hit tint must be back to white within 10 steps.
        Assert.Equal(Color.white, parts[0].color);
        Shoot(bag.transform.position);
        Shoot(bag.transform.position); // both shots land in the same frame
        Assert.True(Host.Step(60, () => bag == null));
        // Difficulty 3 pays XpPlayerHard, 3, exactly once even though two shots landed together.
        Assert.Equal(3, LevelControl.xpOnThisLevel);
        Assert.Equal("+3 XP", GameObject.Find("XpNumber(Clone)").GetComponent<TextMesh>().text);
        Assert.Equal(1, Count("Medkit(Clone)"));
        Assert.Equal(1, Count("Death(Clone)"));
        Assert.All(parts.Where(p => p != null), p => Assert.True(p.transform.parent == null && p.GetComponent<Rigidbody>() != null));
        Assert.True(Host.Step(90, () => shard == null));
    }
}
