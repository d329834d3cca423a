/*
 * Builds mission 3 in code, spawns a soldier through SpawnPlayerOnStartLevel, then drives him with
 * a fake InControl device, the mouse and direct TakeDamage calls, reading the results from static
 * counters on LevelControl and Player. Mission resets that static state, sets PlayerPrefs,
 * registers the scene and steps two frames, so every test calls it first and gets back
 * Player.Current. The HUD name text, the game-over text and the key object are kept in static
 * fields while the scene is built, and the assertions read them afterwards. Soldier and Round
 * build prefabs whose field names must match Player and Bullet.
 */
using System;
using System.Linq;
using InControl;
using PathologicalGames;
using Rotorz.FreeScripts;
using Rotorz.PixelCameraKit;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// J15 and J16: the soldier spawns in mission 3, moves, aims and fires; he is hurt and dies.
public class PlayerTests
{
    // Spawn point codes: the Player field each names, and where it sits on the soldier.
    static readonly (string code, string field, float x)[] Points =
    {
        ("L", "bulletSpawnPointLeft", -2f), ("LC", "bulletSpawnPointLeftCenter", -1f), ("C", "bulletSpawnPoint", 0f),
        ("RC", "bulletSpawnPointRightCenter", 1f), ("R", "bulletSpawnPointRight", 2f),
        ("DL", "bulletSpawnPointDoubleLeft", -0.5f), ("DR", "bulletSpawnPointDoubleRight", 0.5f),
    };

    /// <summary>
    /// Set inside the Mission3 scene build and replaced on every Mission call, so they only refer
    /// to the current test's scene after Mission has returned.
    /// </summary>
    static Text gameOverText, playerNameText;
    /// <summary>
    /// The single key in KeyInventory.keyList. The death test checks that it is switched off when
    /// the soldier dies.
    /// </summary>
    static GameObject key;

    /// <summary>
    /// Makes a child object at a local offset. The spawn points and sound sources are built with
    /// it, so a shot's world position can be checked against the point it came from.
    /// </summary>
    static Transform Child(GameObject parent, string name, float x = 0f, float y = 0f)
    {
        var t = new GameObject(name).transform;
        t.parent = parent.transform;
        t.localPosition = new Vector3(x, y, 0f);
        return t;
    }

    static T Make<T>(string name) where T : Component => new GameObject(name).AddComponent<T>();

    /// <summary>
    /// Turns a weapon name into the prefix of the Player field names by lowering the first letter,
    /// so MachineGun becomes machineGun, giving machineGunBulletPrefab and machineGunFireSFX.
    /// </summary>
    static string Camel(WeaponType w) => char.ToLower(w.ToString()[0]) + w.ToString().Substring(1);

    // A soldier prefab: body and shadow sprites, the spawn points, one projectile prefab and one
    // sound per weapon, 10 starting HP and the skill point values.
    static GameObject Soldier(string name, Bullet[] rounds) => Host.Prefab(name, g =>
    {
        g.tag = "Player";
        g.AddComponent<Rigidbody>();
        g.AddComponent<CapsuleCollider>();
        g.AddComponent<SimpleMotor>();
        g.AddComponent<Animator>();
        g.AddComponent<AudioSource>();
        var p = g.AddComponent<Player>();
        // Ten is the base HP before difficulty and skills. At the default difficulty it comes out
        // as 13, the value the damage tests start from.
        Host.Set(p, "startingHP", 10);
        p.SkillHpPerSkillPoint = 5; p.SkillArmorPerSkillPoint = 1.5f; p.SkillFireRatePerSkillPoint = 0.1f;
        p.SkillDamagePerSkillPoint = 1.5f; p.SkillValorPerSkillPoint = 0.5f;
        Child(g, "Body").gameObject.AddComponent<SpriteRenderer>();
        var shadow = Child(g, "Shadow").gameObject;
        shadow.AddComponent<SpriteRenderer>();
        shadow.AddComponent<Shadow>();
        Host.Set(p, "reticule", Child(g, "Reticule"));
        Host.Set(p, "lineRenderer", Child(g, "Sight").gameObject.AddComponent<LineRenderer>());
        Host.Set(p, "muzzleSmoke", Child(g, "Smoke").gameObject.AddComponent<ParticleSystem>());
        // Each spawn point sits one unit in front of the body at the x offset in Points, so every
        // muzzle has a different world position.
        foreach (var pt in Points) Host.Set(p, pt.field, Child(g, pt.code, pt.x, 1f));
        Host.Set(p, "bloodSpawnPoint", Child(g, "BloodPoint"));
        Host.Set(p, "bloodPrefab", Host.Prefab("Blood"));
        Host.Set(p, "deathPrefab", Host.Prefab("Splat"));
        Host.Set(p, "hurtSFX", new[] { new AudioClip() });
        Host.Set(p, "hurtSource", g.GetComponent<AudioSource>());
        // Every weapon gets its own projectile and its own fire sound. Gun is the one case whose
        // prefab field is bulletPrefab and not gunBulletPrefab.
        foreach (WeaponType w in Enum.GetValues(typeof(WeaponType)))
        {
            // rounds is indexed by the enum value, which only works if the WeaponType values run
            // 0, 1, 2 and so on in the order Enum.GetValues returns them.
            Host.Set(p, w == WeaponType.Gun ? "bulletPrefab" : Camel(w) + "BulletPrefab", rounds[(int)w]);
            Host.Set(p, Camel(w) + "FireSFX", Child(g, w + "Sfx").gameObject.AddComponent<AudioSource>());
        }
    });

    /// <summary>
    /// Builds a projectile prefab with a small trigger sphere and the given shooter, type and
    /// damage. It returns the Bullet on the prefab, not a copy in the scene.
    /// </summary>
    static Bullet Round(string name, Bullet.Shooter shooter, Bullet.BulletType type, int damage)
    {
        // The Bullet is captured from inside the build callback. The returned value is only
        // non-null if Host.Prefab runs that callback before it returns.
        Bullet b = null;
        Host.Prefab(name, g =>
        {
            g.tag = "Projectile";
            g.AddComponent<SphereCollider>().radius = 0.1f;
            g.GetComponent<SphereCollider>().isTrigger = true;
            b = g.AddComponent<Bullet>();
            Host.Set(b, "shotBy", shooter);
            Host.Set(b, "bulletType", type);
            Host.Set(b, "damageInflicted", damage);
        });
        return b;
    }

    // Mission 3: camera, HUD, LevelControl, stats, keys, the "Projectiles" pool and the spawner of
    // soldiers Alpha and Bravo with the given weapon. Returns the spawned Player.
    static Player Mission(WeaponType weapon = WeaponType.Gun, params (string key, int value)[] prefs)
    {
        // Static game state outlives a test, so Mission clears input, cheat flags, the fire-rate
        // multiplier, the level-complete flag and the PlayerData singleton before anything is
        // built.
        Host.Reset();
        InputManager.ActiveDevice = new InputDevice();
        Player.invincibilityEnabled = Player.rapidFireEnabled = Player.rapidSpeedEnabled = false;
        Player.changeWeaponEnabled = Player.playerScaleEnabled = false;
        Player.adjustableFireRate = 1f;
        LevelControl.isLevelComplete = false;
        PlayerData.Instance = null;
        // The prefs are written before the scene loads, so the difficulty, the selected soldier
        // and the skill points are read when the soldier spawns.
        foreach (var (k, v) in prefs) PlayerPrefs.SetInt(k, v);

        // One one-damage player round per weapon, named after the weapon plus "Round". The weapon
        // test matches shot names by that prefix.
        var rounds = Enum.GetValues(typeof(WeaponType)).Cast<WeaponType>()
            .Select(w => Round(w + "Round", Bullet.Shooter.Player, Bullet.BulletType.Bullet, 1)).ToArray();
        var soldiers = new[] { Soldier("Alpha", rounds).transform, Soldier("Bravo", rounds).transform };

        // Registered empty so that finishing the level has a scene to load.
        Host.AddScene("LevelComplete-001", 20, () => { });
        Host.AddScene("Mission3", 3, () =>
        {
            var cam = new GameObject("Main Camera") { tag = "MainCamera" };
            cam.transform.position = new Vector3(0f, 0f, -10f);
            cam.AddComponent<Camera>();
            cam.AddComponent<PixelCamera>();
            cam.AddComponent<CameraMovement>();
            var music = cam.AddComponent<AudioSource>();

            var hud = Make<HUD>("HUD");
            // Each HUD text is made on its own object named after its field. Only playerNameText
            // is kept for the assertions.
            foreach (var f in new[] { "waveText", "levelObjectiveText", "playerNameText" }) Host.Set(hud, f, Make<Text>(f));
            playerNameText = Host.Get<Text>(hud, "playerNameText");

            Make<StatsLevelComplete>("Stats");
            var level = Make<LevelControl>("LevelControl");
            level.dragMainCameraHere = music;
            level.gameOverTextUI = gameOverText = Make<Text>("GameOverText");
            Host.Set(level, "gameOverSfx", music);
            Host.Set(level, "hud", hud);
            // No waves, so the level itself spawns nothing during a test.
            Host.Set(level, "waves", new Wave[0]);

            key = new GameObject("Key1");
            Host.Set(Make<KeyInventory>("Keys"), "keyList", new[] { key });

            var pool = Make<SpawnPool>("Pool");
            pool.poolName = "Projectiles";
            // The "Projectiles" pool is given every round prefab, so the player's weapons can
            // spawn their shots from it.
            pool.prefabList.AddRange(rounds.Select(r => r.transform));

            var spawn = Make<SpriteRenderer>("PlayerSpawn");
            var spawner = spawn.gameObject.AddComponent<SpawnPlayerOnStartLevel>();
            spawner.playerPrefabs = soldiers;
            // The names line up with soldiers by index, so playerSelected 1 spawns Bravo and shows
            // "Bravo" on the HUD.
            spawner.playerNames = new[] { "Alpha", "Bravo" };
            spawner.WeaponType = weapon;
        });
        Host.LoadScene("Mission3");
        // Two frames let the spawner run and the spawned soldier register as Player.Current before
        // the test goes on.
        Host.Step(2);
        return Player.Current;
    }

    /// <summary>
    /// Reads a static int field of LevelControl by name. A name that doesn't exist makes GetField
    /// return null and the call throws.
    /// </summary>
    static int Stat(string field) => (int)typeof(LevelControl).GetField(field).GetValue(null);

    static GameObject[] Shots() => GameObject.FindGameObjectsWithTag("Projectile");

    [Fact]
    public void SoldierSpawnsMovesAimsWithTheStickAndShootsATarget()
    {
        // Selects soldier 1 and gives him 2 points in skill 4, the skill read as the bullet damage
        // bonus.
        Player p = Mission(WeaponType.Gun, ("playerSelected", 1), ("player1Skill4", 2));
        // The spawned soldier is renamed "PLAYER", and this is how the tests find him.
        GameObject soldier = GameObject.Find("PLAYER");
        Assert.Same(p.gameObject, soldier);
        Assert.Equal("Bravo", playerNameText.text);
        Assert.Equal(WeaponType.Gun, Player.currentWeaponType);

        var target = Make<Sandbag>("Target");
        target.transform.position = new Vector3(0f, 4f, 0f);
        target.gameObject.AddComponent<SphereCollider>();
        Host.Set(target, "startingHP", 10);
        Host.Set(target, "bloodPrefab", Host.Prefab("SandbagBlood"));
        Host.Set(target, "deathPrefab", Host.Prefab("SandbagDust"));

        // Holding the left stick down for a quarter of a second sets the Moving bool. After the
        // stick is released the soldier comes to rest between -2.5 and -1.5 on y, with x
        // unchanged.
        InputManager.ActiveDevice.LeftStick.Value = new Vector2(0f, -1f);
        Host.StepSeconds(0.25f);
        Assert.True(p.GetComponent<Animator>().bools[AnimatorPropertyKeys.Moving]);
        InputManager.ActiveDevice.LeftStick.Value = new Vector2();
        Host.Step(2);
        Assert.InRange(p.transform.position.y, -2.5f, -1.5f);
        Assert.Equal(0f, p.transform.position.x, 3);

        // With the right stick held up, the soldier keeps firing until a hit is counted, checked
        // for up to 120 frames. The Step result is false if no hit lands in that time.
        InputManager.ActiveDevice.RightStick.Value = new Vector2(0f, 1f);
        Assert.True(Host.Step(120, () => LevelControl.playerBulletsHitOnThisLevel > 0));
        InputManager.ActiveDevice.RightStick.Value = new Vector2();
        // The reticule sits 4 units along the aim from the soldier at z -1. Here that means
        // straight up, which is also where the soldier's up vector points.
        Assert.Equal(new Vector3(0f, p.transform.position.y + 4f, -1f), p.ReticuleTransform.position);
        Assert.Equal(1f, p.transform.up.y, 3);
        Assert.True(LevelControl.playerBulletsFiredOnThisLevel >= 2);
        // Each hit does the Gun round's 1 plus the damage bonus of 2 skill points at 1.5.
        Assert.Equal(10 - 4 * LevelControl.playerBulletsHitOnThisLevel, Host.Get<int>(target, "_hp"));
    }

    [Fact]
    public void MouseMovedAfterTheStickAimsAtTheCursor()
    {
        Player p = Mission();
        // The mouse is parked first, so the next stick input is a clean switch to stick aiming.
        Host.SetMouse(new Vector3(640f, 360f, 0f));
        Host.Step(1);
        InputManager.ActiveDevice.RightStick.Value = new Vector2(1f, 0f);
        Host.Step(10);
        InputManager.ActiveDevice.RightStick.Value = new Vector2();
        // Stick right puts the reticule 4 units to the soldier's right, the same reach as stick
        // aiming upward.
        Assert.Equal(4f, p.ReticuleTransform.position.x, 3);

        // Bottom centre of the screen is 5 units below the camera at the origin; a move down
        // selects the mouse as well as one up.
        Host.SetMouse(new Vector3(640f, 0f, 0f));
        Host.SetAxis("Mouse Y", -1f);
        Host.Step(1);
        Host.SetAxis("Mouse Y", 0f);
        Assert.Equal(new Vector3(0f, -5f, -1f), p.ReticuleTransform.position);

        // The mode stays on the mouse once it rests.
        Host.SetMouse(new Vector3(640f, 720f, 0f));
        Host.Step(1);
        // Top centre of the screen maps to 5 units above the camera, so the reticule follows the
        // cursor up even though no Mouse Y movement was given this time.
        Assert.Equal(new Vector3(0f, 5f, -1f), p.ReticuleTransform.position);
        Assert.Equal(1f, p.transform.up.y, 3);
    }

    [Theory]
    [InlineData(WeaponType.Gun, "Gun@C", "playerBulletsFiredOnThisLevel", "Fire")]
    [InlineData(WeaponType.MachineGun, "MachineGun@C", "playerBulletsFiredOnThisLevel", "Fire")]
    [InlineData(WeaponType.HeavyMachineGun, "HeavyMachineGun@C", "playerBulletsFiredOnThisLevel", "Fire")]
    [InlineData(WeaponType.SuperMachineGun, "SuperMachineGun@DL SuperMachineGun@DR", "playerBulletsFiredOnThisLevel", "Fire")]
    [InlineData(WeaponType.Shotgun, "Shotgun@C Shotgun@LC Shotgun@RC", "playerBulletsFiredOnThisLevel", "Fire")]
    [InlineData(WeaponType.SuperShotgun, "SuperShotgun@C Shotgun@L Shotgun@LC Shotgun@RC Shotgun@R", "playerBulletsFiredOnThisLevel", "Fire")]
    [InlineData(WeaponType.RocketLauncher, "RocketLauncher@C", "playerRocketsFiredOnThisLevel", "Fire")]
    [InlineData(WeaponType.Knife, "Knife@C", "playerKnifeStabsOnThisLevel", "FireKnife")]
    [InlineData(WeaponType.NinjaStar, "NinjaStar@C", null, "FireThrow")]
    [InlineData(WeaponType.ThrowingAxe, "ThrowingAxe@C", null, "FireThrow")]
    [InlineData(WeaponType.Flamethrower, "Flamethrower@C", "playerFlamesFiredOnThisLevel", null)]
    [InlineData(WeaponType.Grenade, "Grenade@C", "playerGrenadesThrownOnThisLevel", null)]
    [InlineData(WeaponType.Lightning, "Lightning@C", null, "Fire")]
    public void EachWeaponFiresItsProjectilesAndCountsThem(WeaponType weapon, string shots, string counter, string trigger)
    {
        // Holding Action1 for a single frame fires exactly one volley of the selected weapon.
        Player p = Mission(weapon);
        InputManager.ActiveDevice.Action1.IsPressed = true;
        Host.Step(1);
        InputManager.ActiveDevice.Action1.IsPressed = false;

        // "Name@Code" turns into "NameRound(Clone)@position of that spawn point". Both lists are
        // sorted so the order of spawning doesn't matter. SuperShotgun, for example, expects its
        // own round at C plus four Shotgun rounds at L, LC, RC and R.
        var expected = shots.Split(' ').Select(s => s.Split('@'))
            .Select(s => s[0] + "Round(Clone)@" + Host.Get<Transform>(p, Points.First(pt => pt.code == s[1]).field).position).OrderBy(s => s);
        Assert.Equal(expected, Shots().Select(g => g.name + "@" + g.transform.position).OrderBy(s => s));
        var counters = new[] { "playerBulletsFiredOnThisLevel", "playerRocketsFiredOnThisLevel", "playerFlamesFiredOnThisLevel", "playerGrenadesThrownOnThisLevel", "playerKnifeStabsOnThisLevel" };
        // Only the weapon's own counter may equal the number of shots. Every other counter, and
        // every counter when counter is null, must stay 0.
        Assert.Equal(counters.Select(c => c == counter ? Shots().Length : 0), counters.Select(Stat));
        Assert.Equal(1, Host.Get<AudioSource>(p, Camel(weapon) + "FireSFX").plays);
        // A null trigger means the Animator got no trigger at all for this weapon.
        Assert.Equal(trigger == null ? new string[0] : new[] { trigger }, p.GetComponent<Animator>().triggers);
    }

    [Fact]
    public void ArmorTakesItsSkillBonusOffEachHit()
    {
        // 3 points at 1.5 armor is 4 (truncated); 10 HP at Medium is 13.
        Player p = Mission(WeaponType.Gun, ("player0Skill2", 3));
        // A hit of 4 against 4 armor does no damage, so HP stays 13 and no blood is spawned.
        p.TakeDamage(Vector3.zero, Vector3.zero, 4);
        Assert.Equal(13, p.HP);
        Assert.Null(GameObject.Find("Blood(Clone)"));

        // 7 minus 4 armor leaves 3 damage, so 13 becomes 10. Only this hit spawns blood, plays the
        // hurt sound and turns the body sprite red.
        p.TakeDamage(Vector3.zero, Vector3.zero, 7);
        Assert.Equal(10, p.HP);
        Assert.NotNull(GameObject.Find("Blood(Clone)"));
        Assert.Equal(1, p.GetComponent<AudioSource>().plays);
        Assert.Equal(Color.red, p.transform.GetChild(0).GetComponent<SpriteRenderer>().color);
    }

    [Theory]
    [InlineData("invincible")]
    [InlineData("level complete")]
    [InlineData("camera moving")]
    public void HitsAreIgnoredWhile(string state)
    {
        Player p = Mission();
        // Each case switches on one state before the hit. A 5-point hit must then leave the
        // default 13 HP untouched.
        if (state == "invincible") Player.invincibilityEnabled = true;
        if (state == "level complete") LevelControl.isLevelComplete = true;
        if (state == "camera moving")
        {
            // Moving the soldier 20 units away makes CameraMovement start following. One frame is
            // enough for IsMoving to be true.
            p.transform.position = new Vector3(20f, 0f, 0f);
            Host.Step(1);
            Assert.True(Camera.main.GetComponent<CameraMovement>().IsMoving);
        }
        p.TakeDamage(Vector3.zero, Vector3.zero, 5);
        Assert.Equal(13, p.HP);
    }

    [Fact]
    public void SelectedSoldiersSkillPointsGiveHisBonuses()
    {
        // Soldier 1 is selected, so soldier 0's 9 points in skill 1 must not count.
        Player p = Mission(WeaponType.Gun, ("playerSelected", 1), ("player0Skill1", 9),
            ("player1Skill1", 4), ("player1Skill3", 2), ("player1Skill4", 3), ("player1Skill5", 2));
        // Skill 1 adds 4 × 5 = 20 HP to the base 10, and the default difficulty scales the 30 by
        // 1.3, giving 39. maxHP is set to the same value.
        Assert.Equal((int)((10 + 4 * 5) * 1.3f), p.HP);
        Assert.Equal(p.HP, Player.maxHP);
        Assert.Equal(0.4f, Host.Get<float>(p, "fireRate"), 4);
        // Skill 4 gives 3 × 1.5 = 4.5, stored as 4. Skill 5 gives 2 × 0.5 = 1.
        Assert.Equal(4, Player.playerSkill4TotalBonusForBullets);
        Assert.Equal(1f, Player.playerSkill5TotalBonusForSidekicks);
    }

    [Theory]
    [InlineData(1, 16)]
    [InlineData(2, 13)]
    [InlineData(3, 9)]
    [InlineData(4, 6)]
    public void DifficultyScalesStartingHP(int difficulty, int hp)
    {
        // Difficulty is read from prefs when the soldier spawns. Each row pairs a difficulty with
        // the HP that 10 starting HP becomes, and maxHP must match it.
        Player p = Mission(WeaponType.Gun, ("currentDifficulty", difficulty));
        Assert.Equal(hp, p.HP);
        Assert.Equal(hp, Player.maxHP);
    }

    [Fact]
    public void EnemyRocketKillsTheSoldierAndEndsTheMission()
    {
        Player p = Mission();
        // The key is held and a speed boost is running, so the death can be shown to clear both.
        KeyInventory.myListOfKeyValues[0] = true;
        key.SetActive(true);
        Player.lengthOfRapidSpeedInSeconds = 5f;
        // Body and Shadow are the first two children made in Soldier. They are kept before the
        // death, which detaches or destroys them.
        Transform body = p.transform.GetChild(0), shadow = p.transform.GetChild(1);

        var rocket = Round("EnemyRocket", Bullet.Shooter.Enemy, Bullet.BulletType.Rocket, 50);
        // Rotated 180 degrees and 3 units above, the enemy rocket heads at the soldier at the
        // origin. Its 50 damage is more than his 13 HP.
        UnityEngine.Object.Instantiate(rocket, new Vector3(0f, 3f, 0f), Quaternion.Euler(0f, 0f, 180f));
        // The soldier object is gone within 60 frames. Step returns false if that never happens.
        Assert.True(Host.Step(60, () => GameObject.Find("PLAYER") == null));

        // On death the body is unparented, given a Rigidbody, moved to the Brass layer and tinted
        // red, while the shadow is destroyed.
        Assert.Null(body.parent);
        Assert.NotNull(body.GetComponent<Rigidbody>());
        Assert.Equal(LayerMask.NameToLayer("Brass"), body.gameObject.layer);
        Assert.Equal(Color.red, body.GetComponent<SpriteRenderer>().color);
        Assert.True(shadow == null);
        Assert.NotNull(GameObject.Find("Splat(Clone)"));
        Assert.False(KeyInventory.myListOfKeyValues[0] || key.activeSelf);
        Assert.Equal(0f, Player.lengthOfRapidSpeedInSeconds);
        Assert.Equal(1, LevelControl.playerRocketDeaths);
        Assert.Equal(1, LevelControl.enemyRocketsHitOnThisLevel);
        Assert.Equal(1, LevelControl.enemyRocketsThatKilledOnThisLevel);
        // The game-over state and message only appear a short time after the death, so the test
        // waits 0.1 seconds.
        Host.StepSeconds(0.1f);
        Assert.True(LevelControl.hasPlayerLostTheGame);
        Assert.Equal("Death by Rocket!", gameOverText.text);
    }

    [Theory]
    [InlineData(0, "playerTouchedByEnemyDeaths", "enemyTouchesThatKilledOnThisLevel", "You've been Bitch Slapped!")]
    [InlineData(1, "playerBulletDeaths", "enemyBulletsThatKilledOnThisLevel", "Shot down in a Blaze of Glory!")]
    [InlineData(2, "playerRocketDeaths", "enemyRocketsThatKilledOnThisLevel", "Death by Rocket!")]
    [InlineData(3, "playerGrenadeDeaths", "enemyGrenadesThatKilledOnThisLevel", "Hit by Shrapnel!")]
    [InlineData(4, "playerFlameDeaths", "enemyFlamesThatKilledOnThisLevel", "You Burned Alive!")]
    [InlineData(5, "playerKnifeStabDeaths", "enemyKnifeStabsThatKilledOnThisLevel", "You've been Knifed to Death!")]
    [InlineData(6, "playerMineDeaths", null, "You stepped on a Landmine!")]
    [InlineData(7, "playerExplosionDeaths", null, "Ouch that's gotta hurt!")]
    public void DeathIsRecordedByTheKillersType(int type, string death, string enemyKill, string message)
    {
        Player p = Mission();
        // 99 damage from "Enemy" kills at once. The last argument picks the kind of death, which
        // decides the counter and the message.
        p.TakeDamage(Vector3.zero, Vector3.up, 99, "Enemy", type);
        Host.StepSeconds(0.1f);
        Assert.Equal(1, Stat(death));
        // Types 6 and 7 have no enemy kill counter to check.
        if (enemyKill != null) Assert.Equal(1, Stat(enemyKill));
        Assert.Equal(message, gameOverText.text);
    }
}
