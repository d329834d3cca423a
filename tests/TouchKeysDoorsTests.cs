/*
 * Plays mission 3 in a scene built in code and checks how touching, keys, doors and projectiles
 * complete, fail or change the level. Mission resets the host, registers the mission and the
 * scenes it can move on to, and builds the camera, a LevelControl with the chosen win condition
 * and key list, a player at the origin and a four-icon key inventory, then runs the test's own
 * build step. Tests then move objects with Walk, advance frames or seconds, and read the static
 * flags on LevelControl and KeyInventory, PlayerPrefs, analytics events and the count of objects
 * tagged Fx. The static level and player fields are reassigned each time Mission loads and are
 * read only after that.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using InControl;
using Rotorz.FreeScripts;
using Rotorz.PixelCameraKit;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// J13 (touch to win, rescue, escort, the truck) and J14 (keys and doors), each through mission 3
/// built in code: camera, LevelControl, the key inventory, the player at the origin and the test's
/// own objects.
/// </summary>
public class TouchKeysDoorsTests
{
    /// <summary>
    /// Assigned when Mission3 loads, so each test sees the objects of its own load.
    /// </summary>
    static LevelControl level;
    static Player player;

    /// <summary>
    /// keys lists the key numbers that the CollectKeys win condition needs. The build callback runs
    /// while Mission3 loads, so the test's objects sit in the same scene as the player.
    /// </summary>
    static void Mission(LevelControl.WinConditions win, Action build, params int[] keys)
    {
        Host.Reset();
        // The input device and invincibility are static, so both are reset here to keep one test's
        // state out of the next.
        InputManager.ActiveDevice = new InputDevice();
        Player.invincibilityEnabled = false;
        // Empty scenes that a completed level and the helicopter door move on to, so those loads
        // have a target.
        Host.AddScene("LevelComplete-001", 20, () => { });
        Host.AddScene("Briefing", 21, () => { });
        Host.AddScene("Mission3", 3, () =>
        {
            var cam = new GameObject("Main Camera") { tag = "MainCamera" };
            cam.AddComponent<Camera>(); cam.AddComponent<PixelCamera>(); cam.AddComponent<CameraMovement>();
            new GameObject("Stats").AddComponent<StatsLevelComplete>().enabled = false;
            var lc = new GameObject("LevelControl");
            level = lc.AddComponent<LevelControl>();
            level.winConditionType = win;
            level.thisLevelNumberIs = 3;
            level.dragMainCameraHere = lc.AddComponent<AudioSource>();
            level.gameOverTextUI = lc.AddComponent<Text>();
            // An empty wave list puts no enemies in the level, leaving touches, keys and kills to
            // decide the outcome.
            Host.Set(level, "waves", new Wave[0]);
            Host.Set(level, "keyNumsToCollectList", keys);
            Host.Set(level, "levelCompleteAnimation", lc.AddComponent<Animator>());
            Host.Set(level, "levelCompleteSfx", lc.AddComponent<AudioSource>());
            Host.Set(level, "gameOverSfx", lc.AddComponent<AudioSource>());

            // The player stands at the origin; the exits sit at (4, 0) and are reached by walking
            // to (3, 0).
            var p = Body("PLAYER", "Player", Vector3.zero);
            p.AddComponent<SimpleMotor>();
            p.AddComponent<Animator>();
            player = p.AddComponent<Player>();
            Hurtable(player, p);
            Host.Set(player, "lineRenderer", p.AddComponent<LineRenderer>());
            Host.Set(player, "reticule", new GameObject("Reticule").transform);
            Inventory();
            build();
        });
        Host.LoadScene("Mission3");
    }

    /// <summary>
    /// Gives the tagged object a rigidbody and a capsule collider so it can touch other colliders
    /// in the scene.
    /// </summary>
    static GameObject Body(string name, string tag, Vector3 at)
    {
        var g = new GameObject(name) { tag = tag };
        g.transform.position = at;
        g.AddComponent<Rigidbody>();
        g.AddComponent<CapsuleCollider>();
        return g;
    }

    /// <summary>
    /// Sets 10 starting HP and the hurt and death effects; only the player also gets a blood spawn
    /// point.
    /// </summary>
    static void Hurtable(MonoBehaviour who, GameObject g)
    {
        Host.Set(who, "startingHP", 10);
        Host.Set(who, "hurtSFX", new AudioClip[1]);
        Host.Set(who, "hurtSource", g.AddComponent<AudioSource>());
        Host.Set(who, "bloodPrefab", Fx());
        Host.Set(who, "deathPrefab", Fx());
        if (who is Player) Host.Set(who, "bloodSpawnPoint", g.transform);
    }

    /// <summary>
    /// Effects are tagged Fx so spawned ones can be counted by tag; child adds a sprite holder,
    /// which the locked-door message uses to show its sprite.
    /// </summary>
    static GameObject Fx(string child = null) =>
        Host.Prefab("Fx", g => { g.tag = "Fx"; if (child != null) new GameObject(child).AddComponent<SpriteRenderer>().transform.parent = g.transform; });

    static int FxCount => GameObject.FindGameObjectsWithTag("Fx").Length;

    static Sidekick Mate(string name, Vector3 at)
    {
        var g = Body(name, "Sidekick", at);
        g.AddComponent<SimpleMotor>();
        g.AddComponent<Animator>();
        g.AddComponent<MiniMapMarker>();
        var s = g.AddComponent<Sidekick>();
        Hurtable(s, g);
        Host.Set(s, "lineRenderer", g.AddComponent<LineRenderer>());
        return s;
    }

    /// <summary>The touch-to-win exit at (4, 0), with the given fields set.</summary>
    static LevelControlPlaceScriptOnTouchToWinObject Exit(params (string field, object value)[] fields)
    {
        var g = new GameObject("Exit");
        g.transform.position = new Vector3(4, 0, 0);
        g.AddComponent<BoxCollider>();
        var exit = g.AddComponent<LevelControlPlaceScriptOnTouchToWinObject>();
        foreach (var (field, value) in fields) Host.Set(exit, field, value);
        return exit;
    }

    static void Walk(Component who, float x, float y) => who.transform.position = new Vector3(x, y, 0);

    /// <summary>
    /// 99 damage is well past the 10 HP set in Hurtable, so one call kills.
    /// </summary>
    static void Kill(Sidekick s) => s.TakeDamage(s.transform.position, Vector3.zero, 99, "Enemy", 1);

    /// <summary>
    /// Counts the analytics events sent under the given name.
    /// </summary>
    static int Sent(string name) => UnityEngine.Analytics.Analytics.Sent.Count(e => e.name == name);

    // J13 ------------------------------------------------------------------------------------

    [Fact]
    public void PlayerTouchesTheExitToWinAndTheTruckLeaves()
    {
        Animator truckAnimator = null;
        TruckMovesTowardsSomething truck = null;
        Sidekick mate = null;
        // The exit reacts to the player; the mate is hidden on win because
        // dontHideSidekickOnLevelComplete is left unset.
        Mission(LevelControl.WinConditions.TouchGameObject, () =>
        {
            Exit(("playerTouchesObjectToWin", true), ("sfxPrefab", Fx()));
            mate = Mate("Mate", new Vector3(-1.5f, 0, 0));
            var t = new GameObject("Truck");
            truckAnimator = t.AddComponent<Animator>();
            Host.Set(t.AddComponent<MoveTruckIfLevelComplete>(), "levelCompleteAnimator", truckAnimator);
            truck = t.AddComponent<TruckMovesTowardsSomething>();
            truck.speed = 6;
            truck.target = new GameObject("Road").transform;
            truck.target.position = new Vector3(0, 2, 0);
        });
        // Before any win the truck has not reached the road and its level-complete trigger has not
        // fired.
        Host.Step(10);
        Assert.Equal(1f, truck.transform.position.y, 1);
        Assert.False(LevelControl.touchToWinComplete);
        Assert.Empty(truckAnimator.triggers);

        // At (3, 0) the player touches the exit at (4, 0).
        Walk(player, 3, 0);
        Host.Step(2);
        // One win sets both flags, fires IsLevelComplete once, hides the mate and spawns one
        // effect.
        Assert.True(LevelControl.touchToWinComplete);
        Assert.True(LevelControl.isLevelComplete);
        Assert.Equal(new[] { "IsLevelComplete" }, truckAnimator.triggers);
        Assert.False(mate.gameObject.activeSelf);
        Assert.Equal(1, FxCount);
        Host.Step(20);
        Assert.Equal(new Vector3(0, 2, 0), truck.transform.position);
        // highestLevel takes thisLevelNumberIs, 3, and newMissionComplete 1 records the win for
        // the summary screen.
        Assert.Equal(3, PlayerPrefs.GetInt("highestLevel"));
        Assert.Equal(1, PlayerPrefs.GetInt("newMissionComplete"));
        // After its delay the level moves on to LevelComplete-001.
        Host.StepSeconds(1);
        Assert.Equal("LevelComplete-001", SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// The exit names the Medic: any sidekick may win with the first flag, but the player may not,
    /// and only the Medic may win with the second.
    /// </summary>
    [Theory]
    [InlineData("anySidekickTouchesObjectToWin", "Mate", true)]
    [InlineData("specificSidekickTouchesObjectToWin", "Medic", true)]
    [InlineData("specificSidekickTouchesObjectToWin", "Mate", false)]
    [InlineData("anySidekickTouchesObjectToWin", "PLAYER", false)]
    public void WhoMayTouchTheExit(string flag, string toucher, bool wins)
    {
        Mission(LevelControl.WinConditions.TouchGameObject, () =>
        {
            // dontHideSidekickOnLevelComplete keeps the toucher visible, so it can still be found
            // after a win.
            Exit((flag, true), ("specificSidekickGameObjectName", "Medic"), ("dontHideSidekickOnLevelComplete", true));
            Mate("Mate", new Vector3(-1.5f, 1, 0));
            Mate("Medic", new Vector3(-1.5f, -1, 0));
        });
        Host.Step(5);
        Walk(GameObject.Find(toucher).transform, 3, 0);
        Host.Step(2);
        Assert.Equal(wins, LevelControl.touchToWinComplete);
        Assert.Equal(wins, LevelControl.isLevelComplete);
        Assert.True(GameObject.Find(toucher)); // no rescue level: the exit takes nobody away
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void RescueEnoughSidekicksToWinOrLoseTooMany(bool rescue)
    {
        var mates = new List<Sidekick>();
        Mission(LevelControl.WinConditions.TouchGameObject, () =>
        {
            Exit(("rescueSidekicksOnThisLevel", true), ("minimumSidekicksToRescue", 2),
                 ("wantCustomGameOverMessage", true), ("customGameOverMessage", "The hostages are lost!"));
            // Three hostages stand at y = -1, 0 and 1, and two of them must reach the exit.
            for (int i = 0; i < 3; i++) mates.Add(Mate("Hostage" + i, new Vector3(-1.5f, i - 1, 0)));
        });
        Host.Step(5);
        // One rescue or one death leaves the outcome open: 1 of the 2 needed is out, or 2 are
        // still alive and could make it.
        if (rescue) Walk(mates[0], 3, 0); else Kill(mates[0]);
        Host.Step(2);
        Assert.False(LevelControl.touchToWinComplete || LevelControl.hasPlayerLostTheGame);
        if (rescue)
        {
            // A rescued hostage is hidden, flagged as having reached the exit and stripped of its
            // map marker.
            Assert.False(mates[0].gameObject.activeSelf);
            Assert.True(mates[0].sidekickHasMadeItToTheExit);
            Assert.Null(mates[0].GetComponent<MiniMapMarker>());
            Walk(mates[1], 3, 0);
            Host.Step(2);
            Assert.True(LevelControl.touchToWinComplete);
            Assert.True(LevelControl.isLevelComplete);
        }
        else
        {
            // A second death leaves 1 hostage, fewer than the 2 needed, so the game is lost with
            // the custom message and newMissionComplete is set to 2.
            Kill(mates[1]);
            Host.StepSeconds(3);
            Assert.Equal("The hostages are lost!", level.gameOverTextUI.text);
            Assert.Equal(2, PlayerPrefs.GetInt("newMissionComplete"));
        }
    }

    /// <summary>
    /// Naming the Medic as the escort, marking him as fatal, or both, all end the game on his
    /// death, and with both set missionFailed is still sent once.
    /// </summary>
    [Theory]
    [InlineData(true, false)]
    [InlineData(false, true)]
    [InlineData(true, true)]
    public void EscortedSidekickDiesAndTheGameIsOverOnce(bool escortByName, bool gameOverIfHeDies)
    {
        Sidekick medic = null;
        Mission(LevelControl.WinConditions.TouchGameObject, () =>
        {
            Exit(("specificSidekickTouchesObjectToWin", escortByName), ("specificSidekickGameObjectName", "Medic"),
                 ("wantCustomGameOverMessage", true), ("customGameOverMessage", "The medic is down!"));
            medic = Mate("Medic", new Vector3(-1.5f, 0, 0));
            medic.gameIsOverIfThisSidekickDies = gameOverIfHeDies;
        });
        Host.Step(5);
        Kill(medic);
        Host.StepSeconds(3);
        Assert.Equal("The medic is down!", level.gameOverTextUI.text);
        Assert.Equal(2, PlayerPrefs.GetInt("newMissionComplete"));
        Assert.Equal(1, Sent("missionFailed"));
    }

    [Fact]
    public void TouchObjectToWinLevelCompletesOnThePlayersTouchOnly()
    {
        Sidekick mate = null;
        // TouchObjectToWinLevel completes the level even though LevelControl has no win condition.
        Mission(LevelControl.WinConditions.None, () =>
        {
            var g = new GameObject("Flag");
            g.transform.position = new Vector3(4, 0, 0);
            g.AddComponent<BoxCollider>();
            Host.Set(g.AddComponent<TouchObjectToWinLevel>(), "sfxPrefab", Fx());
            mate = Mate("Mate", new Vector3(-1.5f, 0, 0));
        });
        Host.Step(5);
        // A sidekick on the flag does not complete the level.
        Walk(mate, 3, 0);
        Host.Step(2);
        Assert.False(LevelControl.isLevelComplete);
        // At (3, 0.3) the player still overlaps the flag and completes the level, with one effect
        // and newMissionComplete 1.
        Walk(player, 3, 0.3f);
        Host.Step(2);
        Assert.True(LevelControl.isLevelComplete);
        Assert.Equal(1, FxCount);
        Assert.Equal(1, PlayerPrefs.GetInt("newMissionComplete"));
    }

    [Fact]
    public void TouchObjectToGoToSceneLoadsItsSceneAfterItsDelay()
    {
        TouchObjectToGoToScene door = null;
        Mission(LevelControl.WinConditions.None, () =>
        {
            var g = new GameObject("Helicopter");
            g.transform.position = new Vector3(4, 0, 0);
            g.AddComponent<BoxCollider>();
            door = g.AddComponent<TouchObjectToGoToScene>();
            Host.Set(door, "sfxPrefab", Fx());
            door.gotoSceneNameOnComplete = "Briefing";
            door.secondsToWaitBeforeLevelComplete = 0.5f;
            door.turnOffColliderOnTouch = true;
        });
        Host.Step(5);
        Walk(player, 3, 0);
        Host.Step(2);
        // The touch completes the level and turns the collider off at once, but the scene stays
        // until the 0.5 s delay has passed.
        Assert.True(LevelControl.isLevelComplete);
        Assert.False(door.GetComponent<Collider>().enabled);
        Assert.Equal("Mission3", SceneManager.GetActiveScene().name);
        Host.StepSeconds(0.5f);
        Assert.Equal("Briefing", SceneManager.GetActiveScene().name);
    }

    // J14 ------------------------------------------------------------------------------------

    static GameObject[] icons;

    /// <summary>
    /// Key1 to Key4 under one parent form keyList, so icon index 0 is Key1.
    /// </summary>
    static void Inventory()
    {
        var g = new GameObject("KeyInventory");
        icons = Enumerable.Range(1, 4).Select(i => { var k = new GameObject("Key" + i); k.transform.parent = g.transform; return k; }).ToArray();
        Host.Set(g.AddComponent<KeyInventory>(), "keyList", icons);
    }

    /// <summary>
    /// Each pickup has a sphere collider and is named after its key type.
    /// </summary>
    static KeyPickup Key(KeyPickup.Keys type, Vector3 at)
    {
        var g = new GameObject(type.ToString());
        g.transform.position = at;
        g.AddComponent<SphereCollider>();
        var key = g.AddComponent<KeyPickup>();
        key.keyType = type;
        Host.Set(key, "sfxPrefab", Fx());
        return key;
    }

    [Fact]
    public void KeysPickedUpShowStackedAndWinCollectKeys()
    {
        Sidekick mate = null;
        var keys = new List<KeyPickup>();
        Mission(LevelControl.WinConditions.CollectKeys, () =>
        {
            keys.Add(Key(KeyPickup.Keys.RedKey, new Vector3(0, 3, 0)));
            keys.Add(Key(KeyPickup.Keys.GreenKey, new Vector3(3, 0, 0)));
            keys.Add(Key(KeyPickup.Keys.BlueKey, new Vector3(0, -3, 0)));
            mate = Mate("Mate", new Vector3(-1.5f, 0, 0));
        }, 1, 3);
        Host.Step(5);
        Assert.All(icons, i => Assert.False(i.activeSelf));
        // The mate takes the red key and the player takes the green one in the same steps, so
        // sidekicks can pick up keys too.
        Walk(mate, 0, 3);
        Walk(player, 3, 0);
        Host.Step(2);
        Assert.True(keys[0] == null && keys[1] == null && keys[2] != null);
        // Held keys light their icons, here indexes 1 and 2, and stack 45 units apart from 0
        // downwards.
        Assert.True(icons[1].activeSelf && icons[2].activeSelf && !icons[0].activeSelf);
        Assert.Equal(new[] { 0f, -45f }, new[] { icons[2], icons[1] }.Select(i => i.transform.localPosition.y).OrderDescending());
        // Two keys are not yet enough for the CollectKeys win.
        Assert.False(LevelControl.isLevelComplete);

        // The blue key ends the level, and every icon, key value and the active-key count are
        // reset.
        Walk(player, 0, -3);
        Host.Step(2);
        Assert.True(LevelControl.isLevelComplete);
        Assert.All(icons, i => Assert.False(i.activeSelf));
        Assert.All(KeyInventory.myListOfKeyValues, Assert.False);
        Assert.Equal(0, KeyInventory.numOfActiveKeys);
    }

    /// <summary>
    /// Builds a door with a box collider and an opening effect, then sets the given fields by name.
    /// </summary>
    static DoorTouchToOpen Door(Vector3 at, params (string field, object value)[] fields)
    {
        var g = new GameObject("Door");
        g.transform.position = at;
        g.AddComponent<BoxCollider>();
        var door = g.AddComponent<DoorTouchToOpen>();
        Host.Set(door, "doorOpenFXPrefab", Fx());
        foreach (var (field, value) in fields) Host.Set(door, field, value);
        return door;
    }

    [Fact]
    public void DoorWithoutKeyOpensOnTouchAfterItsInterval()
    {
        DoorTouchToOpen door = null;
        // The door at (1, 0) touches the player at the origin without any walking.
        Mission(LevelControl.WinConditions.None, () => door = Door(new Vector3(1, 0, 0)));
        // It is still there after 1.5 s, because opening waits for its interval.
        Host.StepSeconds(1.5f);
        Assert.NotNull(door);
        // Within 40 more steps the door is destroyed, with one effect spawned.
        Host.Step(40);
        Assert.True(door == null);
        Assert.Equal(1, FxCount);
    }

    [Fact]
    public void LockedDoorWarnsOncePerIntervalAndOpensWithItsKey()
    {
        DoorTouchToOpen door = null;
        Sidekick mate = null;
        var help = new Sprite();
        Mission(LevelControl.WinConditions.None, () =>
        {
            Key(KeyPickup.Keys.GreenKey, new Vector3(0, 3, 0));
            mate = Mate("Mate", new Vector3(-1.5f, 0, 0));
            door = Door(new Vector3(1, 0, 0), ("doorRequiresKey", true), ("showLockedDoorMessage", true),
                        ("lockedDoorMessagePrefab", Fx("Image")), ("helpMessageSprite", help), ("playAnimationOnOpen", true));
            door.keyTypeRequiredToOpen = DoorTouchToOpen.Keys.GreenKey;
            door.gameObject.AddComponent<Animator>();
        });
        var messages = new HashSet<GameObject>();
        // 270 steps of contact with the locked door produce exactly two message objects, one per
        // interval, and each shows helpMessageSprite.
        for (int i = 0; i < 270; i++)
        {
            Host.Step();
            foreach (var m in GameObject.FindGameObjectsWithTag("Fx"))
                if (messages.Add(m)) Assert.Same(help, m.GetComponentInChildren<SpriteRenderer>().sprite);
        }
        Assert.Equal(2, messages.Count);
        Assert.NotNull(door.GetComponent<Collider>());

        // Once the mate picks up the green key, the door drops its collider within 2.1 s and plays
        // its opening animation instead of being destroyed.
        Walk(mate, 0, 3);
        Host.StepSeconds(2.1f);
        Assert.Null(door.GetComponent<Collider>());
        var animator = door.GetComponent<Animator>();
        Assert.True(animator.bools["IsOpening"]);
        Assert.True(animator.bools["Open"]);
        Assert.NotNull(door);
    }

    /// <summary>
    /// Door at (0, 4) and shot at (0, 2): every shot is destroyed, and the door opens only when its
    /// flags accept that shooter and bullet type and no key is required.
    /// </summary>
    [Theory]
    [InlineData(Bullet.Shooter.Player, Bullet.BulletType.Bullet, "openWithBullet", false, true)]
    [InlineData(Bullet.Shooter.Player, Bullet.BulletType.Rocket, "openWithBullet", false, false)]
    [InlineData(Bullet.Shooter.Player, Bullet.BulletType.Bullet, "openWithBullet", true, false)]
    [InlineData(Bullet.Shooter.Enemy, Bullet.BulletType.Bullet, "openWithBullet", false, false)]
    [InlineData(Bullet.Shooter.Enemy, Bullet.BulletType.Flame, "openWithFlame,openWithEnemyFlame", false, true)]
    [InlineData(Bullet.Shooter.Enemy, Bullet.BulletType.Rocket, "openWithEnemyRocket", false, true)]
    public void DoorOpensForTheProjectilesItIsSetFor(Bullet.Shooter shooter, Bullet.BulletType type, string flags, bool keyed, bool opens)
    {
        DoorTouchToOpen door = null;
        Mission(LevelControl.WinConditions.None, () =>
        {
            door = Door(new Vector3(0, 4, 0), ("doorRequiresKey", keyed));
            // The comma-separated flags are all set to true; enemy flame is tested with both flame
            // flags set.
            foreach (var f in flags.Split(',')) Host.Set(door, f, true);
        });
        var shot = Host.Prefab("Shot", g =>
        {
            g.AddComponent<Rigidbody>();
            g.AddComponent<SphereCollider>().radius = 0.1f;
            var b = g.AddComponent<Bullet>();
            Host.Set(b, "shotBy", shooter);
            Host.Set(b, "bulletType", type);
        });
        Host.Step(5);
        var fired = UnityEngine.Object.Instantiate(shot, new Vector3(0, 2, 0), Quaternion.identity);
        Host.Step(10);
        // A destroyed Unity object compares equal to null.
        Assert.True(fired == null);
        Assert.Equal(opens, door == null);
    }
}
