/*
 * Builds mission 1 in code: a camera, stats, a LevelControl and a hand-made "PLAYER" at the
 * origin, plus whatever pickups and hazards each test adds through the build callback. Mission
 * resets the static state of power-ups and the player before loading, because those flags outlive
 * a test. The player and gameOverText fields are only set while the scene loads. Tests then move
 * the player by teleporting him with Walk, step frames or seconds, and check HP, tag counts and
 * whether objects were destroyed.
 */
using System;
using Rotorz.FreeScripts;
using Rotorz.PixelCameraKit;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>J20 power-ups and J21 hazards, in mission 1 built in code around a player at the origin.</summary>
public class PowerUpHazardTests
{
    /// <summary>
    /// Set inside the scene build, so these fields are null until Mission has loaded the scene.
    /// </summary>
    Player player;
    Text gameOverText;

    void Mission(Action build)
    {
        Host.Reset();
        InControl.InputManager.ActiveDevice = new InControl.InputDevice();
        // Speed, scale and invincibility boosts are all off with their timers at zero, and the
        // speed and scale multipliers are back to 1, so each test starts unboosted.
        Player.rapidSpeedEnabled = Player.playerScaleEnabled = Player.invincibilityEnabled = false;
        Player.secondsSinceRapidSpeedBegan = Player.secondsSincePlayerScaleBegan = 0;
        Player.adjustableSpeedRate = Player.newPlayerScale = 1;
        MeleeAttack.isAttacking = true;
        // The stats singleton is cleared so the StatsLevelComplete in the new scene can take its
        // place.
        StatsLevelComplete.instance = null;
        Host.AddScene("Mission1", 1, () =>
        {
            var cam = new GameObject("Main Camera") { tag = "MainCamera" };
            cam.AddComponent<Camera>(); cam.AddComponent<PixelCamera>(); cam.AddComponent<CameraMovement>();
            new GameObject("Stats").AddComponent<StatsLevelComplete>();
            var level = new GameObject("LevelControl").AddComponent<LevelControl>();
            level.dragMainCameraHere = level.gameObject.AddComponent<AudioSource>();
            level.gameOverTextUI = gameOverText = new GameObject("GameOverText").AddComponent<Text>();
            Host.Set(level, "waves", new Wave[0]);

            // Built directly rather than spawned, with a sphere collider, so his triggers hit the
            // pickups and hazards he is teleported onto.
            var p = new GameObject("PLAYER") { tag = "Player" };
            p.AddComponent<Rigidbody>(); p.AddComponent<SphereCollider>(); p.AddComponent<SimpleMotor>(); p.AddComponent<Animator>();
            player = p.AddComponent<Player>();
            Host.Set(player, "startingHP", 10); // 13 HP on medium
            Host.Set(player, "reticule", new GameObject("Reticule").transform);
            Host.Set(player, "lineRenderer", p.AddComponent<LineRenderer>());
            Host.Set(player, "hurtSource", p.AddComponent<AudioSource>());
            Host.Set(player, "hurtSFX", new[] { new AudioClip() });
            Host.Set(player, "bloodPrefab", Host.Prefab("Blood"));
            // The player's own transform is the blood spawn point, and the blood prefab also
            // serves as his death prefab.
            Host.Set(player, "bloodSpawnPoint", p.transform);
            Host.Set(player, "deathPrefab", Host.Prefab("Blood"));
            build();
        });
        Host.LoadScene("Mission1");
    }

    /// <summary>
    /// Makes a tagged object with a sphere collider. Pickups use it as a trigger, while hazards,
    /// enemies and props keep it solid.
    /// </summary>
    static GameObject Thing(string name, Vector3 at, bool trigger = false, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.position = at;
        go.AddComponent<SphereCollider>().isTrigger = trigger;
        return go;
    }

    /// <summary>
    /// The pickup object is named after its component type.
    /// </summary>
    static T Pickup<T>(Vector3 at) where T : Component => Thing(typeof(T).Name, at, true).AddComponent<T>();

    /// <summary>
    /// A 50 HP enemy that neither moves nor shoots. The 1.5 radius collider lets shots and tiles
    /// reach it.
    /// </summary>
    static GenericEnemy Enemy(Vector3 at)
    {
        var go = Thing("Enemy", at, tag: "Enemy");
        go.AddComponent<Rigidbody>();
        var enemy = go.AddComponent<GenericEnemy>();
        Host.Set(enemy, "startingHP", 50);
        Host.Set(enemy, "isEnemyStationary", true);
        Host.Set(enemy, "shoots", false);
        Host.Set(enemy, "bloodPrefab", Host.Prefab("Blood"));
        go.GetComponent<SphereCollider>().radius = 1.5f;
        return enemy;
    }

    /// <summary>
    /// Reads the private _hp field. It is used for enemies and props, which show no public HP here.
    /// </summary>
    static int HP(object o) => Host.Get<int>(o, "_hp");
    static int Count(string tag) => GameObject.FindGameObjectsWithTag(tag).Length;

    /// <summary>A bullet prefab tagged tag, harmless unless hurts.</summary>
    static Bullet Shot(string tag, bool hurts = false)
    {
        Bullet b = null;
        Host.Prefab(tag, go => { go.tag = tag; go.AddComponent<SphereCollider>().isTrigger = true; b = go.AddComponent<Bullet>(); });
        // A mask of ~0 covers every layer and 0 covers none, so only "hurts" bullets deal damage
        // through the mask.
        Host.Set(b, "layerMask", (LayerMask)(hurts ? ~0 : 0));
        // The bullet is kept after it hits an enemy, so the tag counts in the tests don't drop
        // when a shot lands.
        Host.Set(b, "bulletSurvivesEnemyHit", true);
        return b;
    }

    /// <summary>A grenade prefab: FireShrapnel fanning min..max-1 "Shrapnel" bullets.</summary>
    static GameObject Grenade(int min, int max) => Host.Prefab("Grenade", go =>
    {
        var muzzle = new GameObject("Muzzle");
        muzzle.transform.parent = go.transform;
        // With min 8 and max 9 the grenade fires exactly 8 Shrapnel bullets, and with min 1 and
        // max 1 it fires none.
        var fire = go.AddComponent<FireShrapnel>();
        Host.Set(fire, "muzzle", muzzle.transform);
        Host.Set(fire, "speakSFX", new AudioClip[0]);
        Host.Set(fire, "bulletPrefab", Shot("Shrapnel"));
        Host.Set(fire, "explodePrefab", Host.Prefab("Boom", b => b.tag = "Boom"));
        Host.Set(fire, "minBulletsToShoot", min);
        Host.Set(fire, "maxBulletsToShoot", max);
    });

    void Walk(Vector3 to)
    {
        player.transform.position = to;
        // Two frames let the physics triggers at the new position fire before the test checks.
        Host.Step(2);
    }

    [Fact]
    public void J20_PickupsBoostAndArmThePlayer()
    {
        PowerUpSpeed speed = null; PowerUpScalePlayer scale = null; PowerUpShuriken star = null; GenericEnemy enemy = null;
        Mission(() =>
        {
            speed = Pickup<PowerUpSpeed>(new Vector3(2, 0, 0));
            // The speed pickup doubles the rate for 30 seconds, and the scale pickup sets a scale
            // of 1.5 for 30 seconds.
            speed.SpeedRateMultiplier = 2; speed.LengthOfPowerupInSeconds = 30;
            scale = Pickup<PowerUpScalePlayer>(new Vector3(-2, 0, 0));
            scale.NewPlayerScale = 1.5f; scale.LengthOfPowerupInSeconds = 30;
            star = Pickup<PowerUpShuriken>(new Vector3(0, 2, 0));
            star.DamagerPrefab = Host.Prefab("Shurikens", go =>
            {
                var center = new GameObject("Center");
                center.transform.parent = go.transform;
                var s = go.AddComponent<Shurikens>();
                Host.Set(s, "centerPoint", center.transform);
                // Shuriken bullets hurt every layer, so the orbiting stars can damage the enemy
                // placed on their path.
                Host.Set(s, "shurikenPrefab", Shot("Shuriken", hurts: true).transform);
            });
            // The first shuriken flies at 72 degrees.
            enemy = Enemy(new Vector3(0, 2, 0) + Quaternion.Euler(0, 0, 72) * Vector3.up * 2.5f);
            var spawner = new GameObject("Spawner").AddComponent<PowerUpSpawner>();
            spawner.transform.position = new Vector3(3, -3, 0);
            spawner.myPrefabs = new[] { Host.Prefab("Gift", g => g.tag = "Gift").transform };
            // The gift spawner starts after 0.5 seconds and ticks every 0.5 seconds, but may spawn
            // at most two gifts.
            spawner.delayUntilSpawnerBecomesActiveInSeconds = spawner.spawnFrequencyInSeconds = 0.5f;
            spawner.maximumSpawnCount = 2;
        });
        Host.Step(2);
        Assert.True(speed && scale && star);

        // Walking onto a pickup destroys it, which Unity's bool conversion of a destroyed object
        // reports as false.
        Walk(speed.transform.position);
        Assert.False(speed);
        InControl.InputManager.ActiveDevice.LeftStick.Value = new Vector2(1, 0);
        Host.Step(1);
        // With the stick held right, the doubled speed rate shows up as a TargetSpeed of 16.
        Assert.Equal(16f, player.GetComponent<SimpleMotor>().TargetSpeed, 3);
        InControl.InputManager.ActiveDevice.LeftStick.Value = new Vector2(0, 0);

        Walk(scale.transform.position);
        Assert.False(scale);
        Assert.Equal(new Vector3(1.5f, 1.5f, 1), player.transform.localScale);

        Walk(star.transform.position);
        Assert.False(star);
        // Half a second after the pickup, five Shuriken bullets exist. Their Shurikens object sits
        // on the player, and one of them has already hurt the enemy.
        Host.StepSeconds(0.5f);
        Assert.Equal(5, Count("Shuriken"));
        Assert.Equal(player.transform.position, GameObject.Find("Shurikens(Clone)").transform.position);
        Assert.True(HP(enemy) < 50);

        Host.StepSeconds(1.5f); // four ticks, capped at two
        Assert.Equal(2, Count("Gift"));
    }

    [Fact]
    public void J21_HazardsHurtBlastAndSlowThePlayer()
    {
        Mine mine = null, old = null; GenericEnemy enemy = null; Sandbag prop = null; ShrapnelExplodeAfterSomeTime fuse = null;
        GameObject delayed = null, dud = null;
        Mission(() =>
        {
            // A 3-damage mine to the right and a killer tile to the left of the player's start.
            mine = Thing("Mine", new Vector3(2, 0, 0)).AddComponent<Mine>();
            Host.Set(mine, "explodeAnimPrefab", Host.Prefab("MineBoom"));
            Host.Set(mine, "damageInflicted", 3);
            Thing("Tile", new Vector3(-2, 0, 0)).AddComponent<KillerTile>();
            // This mine is set to disappear after 0.5 seconds, so it is gone before the player
            // could reach it.
            old = Thing("OldMine", new Vector3(5, 0, 0)).AddComponent<Mine>();
            Host.Set(old, "disappearAfterSomeTime", true);
            old.DestroyInSeconds = 0.5f;
            enemy = Enemy(new Vector3(-5, 2, 0));
            // A killer tile under the enemy, to show that tiles also hurt enemies.
            Thing("EnemyTile", new Vector3(-5, 2, 0)).AddComponent<KillerTile>();
            prop = Thing("Crate", new Vector3(0, -2, 0), tag: "Prop").AddComponent<Sandbag>();
            Host.Set(prop, "bloodPrefab", Host.Prefab("Blood"));
            var zone = new GameObject("Mud");
            zone.transform.position = new Vector3(0, 3, 0);
            zone.AddComponent<BoxCollider>().isTrigger = true;
            // A trigger zone that changes the player's motor acceleration to 4 while he is inside
            // it.
            Host.Set(zone.AddComponent<SimpleMotorModifier>(), "_acceleration", 4f);

            fuse = Thing("Fuse", new Vector3(4, -3, 0)).AddComponent<ShrapnelExplodeAfterSomeTime>();
            fuse.gameObject.AddComponent<SpriteRenderer>();
            // The fuse fires after exactly 1 second and starts warning 0.5 seconds earlier, then
            // releases an 8-shrapnel grenade.
            fuse.minDelayUntilSpawnerBecomesActive = fuse.maxDelayUntilSpawnerBecomesActive = 1;
            fuse.warnBlink = 0.5f;
            fuse.myPrefabs1 = Grenade(8, 9).transform;

            delayed = Thing("Delayed", new Vector3(-4, -3, 0));
            var muzzle = new GameObject("Muzzle");
            muzzle.transform.parent = delayed.transform;
            var fire = delayed.AddComponent<FireShrapnelDelay>();
            Host.Set(fire, "muzzle", muzzle.transform);
            Host.Set(fire, "speakSFX", new AudioClip[0]);
            Host.Set(fire, "bulletPrefab", Shot("Shard"));
            Host.Set(fire, "explodePrefab", Host.Prefab("DelayBoom"));
            // With min 4 and max 5 the delayed emitter fires 4 shards, one per frame, and then
            // destroys itself.
            Host.Set(fire, "minBulletsToShoot", 4);
            Host.Set(fire, "maxBulletsToShoot", 5);

            dud = Thing("Dud", new Vector3(4, 3, 0));
            // The dud is destroyed after 0.5 seconds. Its Smoke effect appears at once and is gone
            // again by the time the fuse goes off.
            dud.AddComponent<ExplodeAfterSomeTimeOut>().DestroyInSeconds = 0.5f;
            Host.Set(dud.GetComponent<ExplodeAfterSomeTimeOut>(), "deathPrefab", Host.Prefab("Smoke"));
        });
        Host.Step(2);
        // After two frames the killer tile has taken 1 HP from the enemy, leaving 49 of 50.
        Assert.Equal(49, HP(enemy));
        Assert.NotNull(GameObject.Find("Smoke(Clone)"));
        Assert.Equal(2, Count("Shard")); // one a frame
        Host.Step(3);
        Assert.Equal(4, Count("Shard"));
        // Two more shards after three more frames makes 4, and then the emitter is gone.
        Assert.False(delayed);

        Walk(mine.transform.position);
        Assert.False(mine);
        Assert.NotNull(GameObject.Find("MineBoom(Clone)"));
        // The mine does 3 damage, so 13 becomes 10, and it explodes and is destroyed. The tile
        // then takes one more HP.
        Assert.Equal(10, player.HP);
        Walk(new Vector3(-2, 0, 0));
        Assert.Equal(9, player.HP);

        var motor = player.GetComponent<SimpleMotor>();
        Walk(new Vector3(0, 3, 0));
        // Inside the mud the acceleration is switched on at 4. Walking back out switches it off.
        Assert.True(motor.EnableAcceleration && motor.Acceleration == 4);
        Walk(Vector3.zero);
        Assert.False(motor.EnableAcceleration);

        // A melee slash is spawned on the crate. Afterwards the crate's private HP reads 1.
        UnityEngine.Object.Instantiate(Host.Prefab("Slash", go =>
        {
            go.AddComponent<Rigidbody>();
            go.AddComponent<SphereCollider>();
            go.AddComponent<MeleeAttack>();
        }), prop.transform.position, Quaternion.identity);
        Host.Step(2);
        Assert.Equal(1, HP(prop));

        // This steps to the absolute time 0.6 whatever time has already passed. That is just after
        // the fuse's 0.5-second warning begins and after the dud and the old mine have expired.
        Host.StepSeconds(0.6f - Time.time);
        Assert.Equal(Color.red, fuse.colorStart);
        Assert.False(dud || old);
        Host.StepSeconds(0.5f);
        // At 1.1 seconds the fuse has fired. The grenade it spawned has burst into 8 shrapnel and
        // destroyed itself.
        Assert.False(fuse);
        Assert.Equal(8, Count("Shrapnel"));
        Assert.Null(GameObject.Find("Grenade(Clone)"));
        Assert.Null(GameObject.Find("Smoke(Clone)"));
    }

    [Fact]
    public void ShurikensHurtTheEnemyTheyTouchAndPassThePlayer()
    {
        GenericEnemy enemy = null;
        Mission(() =>
        {
            // The enemy sits 1.8 below the Shurikens centre, within reach of a shuriken even
            // though that shuriken's mask is empty.
            enemy = Enemy(new Vector3(0, -1.8f, 0));
            var s = Thing("Shurikens", Vector3.zero).AddComponent<Shurikens>();
            Host.Set(s, "centerPoint", s.transform);
            Host.Set(s, "shurikenPrefab", Shot("Shuriken").transform);
        });
        Host.Step(2);
        Assert.Equal(49, HP(enemy));
    }

    static Mine PlaceMine(int damage)
    {
        var mine = Thing("Mine", new Vector3(2, 0, 0)).AddComponent<Mine>();
        Host.Set(mine, "explodeAnimPrefab", Host.Prefab("MineBoom"));
        Host.Set(mine, "damageInflicted", damage);
        return mine;
    }

    [Fact]
    public void MineKillIsALandmineDeath()
    {
        Mine mine = null;
        // 20 damage is more than 13 HP, so the mine kills the player, and the death is counted as
        // a mine death rather than an enemy touch.
        Mission(() => mine = PlaceMine(20));
        Walk(mine.transform.position);
        Host.StepSeconds(0.1f);
        Assert.Equal(1, LevelControl.playerMineDeaths);
        Assert.Equal(0, LevelControl.playerTouchedByEnemyDeaths);
        Assert.Equal("You stepped on a Landmine!", gameOverText.text);
    }

    [Fact]
    public void MineStaysArmedUnderAnInvinciblePlayer()
    {
        Mine mine = null;
        Mission(() => mine = PlaceMine(3));
        // Invincibility lasts 0.5 seconds. While it runs, stepping on the mine leaves it armed and
        // unexploded.
        Player.invincibilityEnabled = true;
        Player.lengthOfInvincibilityInSeconds = 0.5f;
        Walk(mine.transform.position);
        Assert.True(mine);
        Assert.Null(GameObject.Find("MineBoom(Clone)"));
        Assert.Equal(13, player.HP);
        Host.StepSeconds(0.6f);
        // Stepping off and back on gives a new contact. By now invincibility has ended, so the
        // mine goes off for 3 damage.
        Walk(Vector3.zero);
        Walk(mine.transform.position);
        Assert.False(mine);
        Assert.Equal(10, player.HP);
    }

    [Fact]
    public void RefusedSpeedPickupStaysUntilTheRunningBoostEnds()
    {
        PowerUpSpeed speed = null;
        Mission(() =>
        {
            speed = Pickup<PowerUpSpeed>(new Vector3(2, 0, 0));
            speed.SpeedRateMultiplier = 3; speed.LengthOfPowerupInSeconds = 9;
        });
        // A running boost at rate 2 makes the player refuse the pickup, which stays in place until
        // the boost runs out after 0.5 seconds.
        Player.rapidSpeedEnabled = true; Player.adjustableSpeedRate = 2; Player.lengthOfRapidSpeedInSeconds = 0.5f;
        Walk(speed.transform.position);
        Assert.True(speed);
        Assert.Equal(2f, Player.adjustableSpeedRate);
        Host.StepSeconds(0.6f);
        Walk(Vector3.zero);
        // Once the boost has ended, the pickup is taken and its rate of 3 replaces the old one.
        Walk(speed.transform.position);
        Assert.False(speed);
        Assert.Equal(3f, Player.adjustableSpeedRate);
    }

    [Fact]
    public void SpeedAndScaleBoostsEndOnTime()
    {
        Mission(() =>
        {
            // Both pickups keep their default multipliers, which the test then reads as a speed
            // rate of 2 and a scale of 1.5, each lasting 1 second.
            Pickup<PowerUpSpeed>(new Vector3(2, 0, 0)).LengthOfPowerupInSeconds = 1;
            Pickup<PowerUpScalePlayer>(new Vector3(2, 0, 0)).LengthOfPowerupInSeconds = 1;
        });
        Walk(new Vector3(2, 0, 0));
        Host.StepSeconds(0.8f);
        Assert.True(Player.rapidSpeedEnabled && Player.playerScaleEnabled);
        Assert.Equal(2f, Player.adjustableSpeedRate);
        Assert.Equal(1.5f, player.transform.localScale.x);
        // By 1.1 seconds both boosts have ended. The rate returns to 1 and the scale to one.
        Host.StepSeconds(0.3f);
        Assert.False(Player.rapidSpeedEnabled || Player.playerScaleEnabled);
        Assert.Equal(1f, Player.adjustableSpeedRate);
        Assert.Equal(Vector3.one, player.transform.localScale);
    }

    [Fact]
    public void GrenadeWithAShrapnelCountOfOneFiresNothing()
    {
        Mission(() => { });
        // A grenade whose min and max are both 1 fires no shrapnel, but it still spawns its Boom
        // and destroys itself.
        UnityEngine.Object.Instantiate(Grenade(1, 1), new Vector3(0, -3, 0), Quaternion.identity);
        Host.Step(1);
        Assert.Equal(0, Count("Shrapnel"));
        Assert.NotNull(GameObject.Find("Boom(Clone)"));
        Assert.Null(GameObject.Find("Grenade(Clone)"));
    }
}
