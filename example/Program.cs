// The start: plays Unity's part for one playthrough. It registers the scenes in code (what the
// Unity editor would hold), loads the main menu, picks mission 1 on difficulty 2 through its
// MissionButton, then steps frames while holding the InControl device's right stick toward the
// nearest enemy and the fire button down. When the mission summary scene has loaded it prints the
// result text and the progress the game saved. PlayerPrefs are kept in example.playerprefs in the
// working folder, so a second run starts from the saved progress.
using System;
using System.Collections.Generic;
using System.IO;
using InControl;
using PathologicalGames;
using Rotorz.FreeScripts;
using Rotorz.PixelCameraKit;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Runs one scripted playthrough as a console program. Main registers a builder for each scene with
/// Host, then moves time forward only through Host.Step. Each builder creates its scene's objects
/// when that scene loads, and wires their fields by name through Host.Set and SetAll, as the
/// Inspector would. Between steps, AimAtNearestEnemy writes the shared InControl device, so the
/// input a frame reads is whatever was set before its Step. Main returns 0 once the summary is
/// shown and 1 if the frame limit runs out first.
/// </summary>
static class Program
{
    const string MenuScene = "F2P-Main-Menu";
    const string MissionScene = "Mission-001";
    const string SummaryScene = "LevelComplete-001";
    const int MaxFrames = 60 * 60; // one minute of game time at 60 frames a second

    static int Main()
    {
        // Set first, before any scene is registered or loaded, so every PlayerPrefs read and write
        // in the run uses this file.
        PlayerPrefs.FilePath = Path.Combine(Directory.GetCurrentDirectory(), "example.playerprefs");
        // Each scene is registered under its name with the builder that creates its objects;
        // LoadScene and the win condition later find scenes by these names.
        Host.AddScene(MenuScene, 0, BuildMenu);
        Host.AddScene(MissionScene, 1, BuildMission);
        Host.AddScene(SummaryScene, 2, BuildSummary);

        Host.LoadScene(MenuScene);
        // A frame is stepped before the button is used, so the loaded menu has run its first
        // frame.
        Host.Step();
        MissionButton button = GameObject.Find("Mission1Button").GetComponent<MissionButton>();
        // 2 is the value of GameManager.EnemyDifficulty.Medium.
        button.SetDifficulty(2);
        button.GoToMission();

        // The same device object is written before every frame, and its stick and button values
        // are the input the game reads.
        InputDevice device = InputManager.ActiveDevice;
        int frame = 0;
        // The loop ends when the active scene is the one BuildMission set as
        // LevelControl.gotoSceneNameOnComplete.
        while (SceneManager.GetActiveScene().name != SummaryScene)
        {
            // Pre-increment, so frames 1 to 3600 run and the 3601st pass returns 1; after the
            // loop, frame is the number of frames stepped in it.
            if (++frame > MaxFrames)
            {
                Console.Error.WriteLine("The mission summary was not reached within " + MaxFrames + " frames.");
                return 1;
            }
            // Input is written before Step so this frame sees it.
            AimAtNearestEnemy(device);
            Host.Step();
        }
        // Stick and fire are released so the summary frame runs without input.
        device.RightStick.Value = new Vector2(0, 0);
        device.Action1.IsPressed = false;
        Host.Step(); // the summary's Start shows the result

        var summary = GameObject.Find("MissionSummaryManager").GetComponent<MissionSummaryManager>();
        // Selects which per-soldier XP key is printed; with playerSelected unset, Unity's GetInt
        // gives 0 and the key is "player0XP".
        int soldier = PlayerPrefs.GetInt("playerSelected");
        Console.WriteLine("Reached " + SummaryScene + " after " + frame + " frames.");
        Console.WriteLine(summary.HeaderTextUI.text + " - " + summary.SubheaderTextUI.text);
        // Unity's GetInt returns 0 for a missing key, so keys never saved print 0.
        foreach (string key in new[] { "level1", "highestLevel", "lastLevelResult", "totalEnemiesKilled", "player" + soldier + "XP" })
            Console.WriteLine(key + " = " + PlayerPrefs.GetInt(key));
        return 0;
    }

    /// <summary>Right stick toward the nearest enemy (the player faces and fires that way), fire held.</summary>
    static void AimAtNearestEnemy(InputDevice device)
    {
        // Cleared every frame, so the stick stays centred when there is no player or no enemy.
        device.RightStick.Value = new Vector2(0, 0);
        // Fire is held only while a player exists.
        device.Action1.IsPressed = Player.Current != null;
        if (Player.Current == null) return;
        Vector3 from = Player.Current.transform.position;
        float best = float.MaxValue;
        foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("Enemy"))
        {
            Vector3 offset = enemy.transform.position - from;
            // The stick is overwritten each time a closer enemy turns up, so it ends on the
            // nearest one. With the player at the origin, Enemy1 at (6,3) is about 6.71 away and
            // Enemy2 at (-5,-2) about 5.39, so the stick ends near (-0.93,-0.37).
            if (offset.magnitude < best)
            {
                best = offset.magnitude;
                // The cast to Vector2 drops z, and normalizing gives the stick unit length
                // whatever the distance.
                device.RightStick.Value = ((Vector2)offset).normalized;
            }
        }
    }

    // Scenes -----------------------------------------------------------------------------------

    static void BuildMenu()
    {
        var playerData = new GameObject("PlayerData").AddComponent<PlayerData>();
        // The soldier's name matches the playerNames given to the spawner in BuildMission.
        playerData.playerList = new[] { new PlayerList { playerNames = "Private Miller", playerDescription = "A rookie.", playerPortraitSprites = new Sprite(), UnlockOnLevel = 0 } };
        // Rank names, rank sprites and XPLevels are parallel arrays of three entries each: rank 0
        // from 0 XP, rank 1 from 100 and rank 2 from 300.
        playerData.playerRankNames = new[] { "Private", "Corporal", "Sergeant" };
        playerData.playerRankSprites = new[] { new Sprite(), new Sprite(), new Sprite() };
        playerData.XPLevels = new[] { 0, 100, 300 };

        new GameObject("MissionData").AddComponent<MissionData>().missionNames = new[] { "Beach Landing" };
        var campaignData = new GameObject("CampaignData").AddComponent<CampaignData>();
        campaignData.campaignList = new[] { new CampaignList { CampaignName = "Campaign 1", UnlockOnLevel = 0 } };
        // Empty arrays are set rather than none, so code that walks these lists sees zero entries.
        campaignData.campaignRankUnlockIcons = new Sprite[0];
        new GameObject("SidekickData").AddComponent<SidekickData>().sidekickList = new SidekickList[0];

        var go = new GameObject("Mission1Button");
        var button = go.AddComponent<MissionButton>();
        // Host.Set assigns fields by name, including ones that are not public.
        Host.Set(button, "missionNum", 1);
        Host.Set(button, "sceneName", MissionScene);
        Host.Set(button, "MissionSprite", new Sprite());
        // make runs once per name, so each field gets its own child object, named after the field.
        SetAll(button, f => Child(go, f), "LoadingAnimation", "ActiveGameobject", "LockedGameobject", "CompleteGameobject",
            "Difficulty1UnlockedGameobject", "Difficulty2UnlockedGameobject", "Difficulty3UnlockedGameobject", "Difficulty4UnlockedGameobject",
            "Difficulty1Gameobject", "Difficulty2Gameobject", "Difficulty3Gameobject", "Difficulty4Gameobject",
            "Select1Gameobject", "Select2Gameobject", "Select3Gameobject", "Select4Gameobject");
        SetAll(button, f => Child(go, f).AddComponent<Image>(), "MissionImageActive", "MissionImageComplete");
        SetAll(button, f => Child(go, f).AddComponent<Text>(), "MissionNumText", "MissionActiveText", "MissionLockedText", "MissionCompleteText");
        // The loading animation starts hidden.
        Host.Get<GameObject>(button, "LoadingAnimation").SetActive(false);
    }

    static void BuildMission()
    {
        // The main camera, with the music source LevelControl plays through.
        var cameraObject = new GameObject("Main Camera") { tag = "MainCamera" };
        cameraObject.transform.position = new Vector3(0, 0, -10);
        cameraObject.AddComponent<Camera>();
        cameraObject.AddComponent<PixelCamera>();
        cameraObject.AddComponent<CameraMovement>();
        cameraObject.AddComponent<CameraController>();
        // This source is handed to LevelControl as dragMainCameraHere below.
        AudioSource music = cameraObject.AddComponent<AudioSource>();

        var hudObject = new GameObject("HUD");
        HUD hud = hudObject.AddComponent<HUD>();
        SetAll(hud, f => Child(hudObject, f).AddComponent<Text>(), "waveText", "levelObjectiveText", "playerNameText");
        SetAll(hud, f => Child(hudObject, f).AddComponent<Image>(), "playerPortraitImage", "playerRankImage");

        var levelObject = new GameObject("LevelControl");
        LevelControl level = levelObject.AddComponent<LevelControl>();
        level.thisLevelNumberIs = 1;
        // With this win condition, the mission is made up of the two enemies placed at the end of
        // this method.
        level.winConditionType = LevelControl.WinConditions.KillAllEnemies;
        level.timeToWaitBeforeCountingBegins = 1f;
        level.gotoSceneNameOnComplete = SummaryScene;
        level.dragMainCameraHere = music;
        level.normalMusic = new AudioClip();
        level.successMusic = new AudioClip();
        level.failureMusic = new AudioClip();
        level.gameOverTextUI = Child(levelObject, "GameOverText").AddComponent<Text>();
        Host.Set(level, "hud", hud);
        // No waves are given, so the only enemies are the two created directly.
        Host.Set(level, "waves", new Wave[0]);
        SetAll(level, f => Child(levelObject, f).AddComponent<Animator>(), "levelCompleteAnimation", "gameOverAnimation");
        SetAll(level, f => Child(levelObject, f).AddComponent<AudioSource>(), "levelCompleteSfx", "gameOverSfx", "msgSFX");

        // The level statistics panel; it outlives the mission (DontDestroyOnLoad), so its texts are its children.
        var statsObject = new GameObject("StatsLevelComplete");
        StatsLevelComplete stats = statsObject.AddComponent<StatsLevelComplete>();
        stats.EnemiesKilledTextUI = Child(statsObject, "EnemiesKilled").AddComponent<Text>();
        stats.PlayerEnemyKillTextUI = Child(statsObject, "PlayerEnemyKill").AddComponent<Text>();
        stats.PlayerEnemyKillPercentageTextUI = Child(statsObject, "PlayerEnemyKillPercentage").AddComponent<Text>();
        stats.SidekickEnemyKillTextUI = Child(statsObject, "SidekickEnemyKill").AddComponent<Text>();
        stats.SidekickEnemyKillPercentageTextUI = Child(statsObject, "SidekickEnemyKillPercentage").AddComponent<Text>();
        stats.SidekickRescuedUI = Child(statsObject, "SidekickRescued").AddComponent<Text>();
        stats.SidekickKilledUI = Child(statsObject, "SidekickKilled").AddComponent<Text>();
        stats.SidekickSurvivalPercentageUI = Child(statsObject, "SidekickSurvivalPercentage").AddComponent<Text>();

        // The key inventory starts with no keys.
        Host.Set(new GameObject("KeyInventory").AddComponent<KeyInventory>(), "keyList", new GameObject[0]);

        GameObject blood = Host.Prefab("Blood", g => g.AddComponent<SpriteRenderer>());
        GameObject corpse = Host.Prefab("Corpse", g => g.AddComponent<SpriteRenderer>());
        Bullet playerBullet = BulletPrefab("PlayerBullet", Bullet.Shooter.Player);
        Bullet enemyBullet = BulletPrefab("EnemyBullet", Bullet.Shooter.Enemy);

        // Only the player's bullet is added to this pool's prefab list.
        var pool = new GameObject("Projectiles").AddComponent<SpawnPool>();
        pool.poolName = "Projectiles";
        pool.prefabList.Add(playerBullet.transform);

        var spawnerObject = new GameObject("SpawnPlayerOnStartLevel");
        spawnerObject.AddComponent<SpriteRenderer>();
        var spawner = spawnerObject.AddComponent<SpawnPlayerOnStartLevel>();
        // The spawner's name list has the same single entry as PlayerData.playerList in the menu.
        spawner.playerPrefabs = new[] { PlayerPrefab(playerBullet, blood, corpse).transform };
        spawner.playerNames = new[] { "Private Miller" };

        Enemy("Enemy1", new Vector3(6, 3, 0), enemyBullet, blood, corpse);
        Enemy("Enemy2", new Vector3(-5, -2, 0), enemyBullet, blood, corpse);
    }

    static void BuildSummary()
    {
        var go = new GameObject("MissionSummaryManager");
        var summary = go.AddComponent<MissionSummaryManager>();
        summary.buttonNext = Child(go, "ButtonNext");
        summary.buttonReplay = Child(go, "ButtonReplay");
        summary.HeaderTextUI = Child(go, "Header").AddComponent<Text>();
        summary.SubheaderTextUI = Child(go, "Subheader").AddComponent<Text>();
        summary.HeaderWin = "MISSION COMPLETE";
        summary.SubheaderWin = "All enemies down.";
        summary.HeaderFail = "MISSION FAILED";
        summary.SubheaderFail = "Try again, soldier.";
    }

    // Prefabs and scene objects ----------------------------------------------------------------

    static Bullet BulletPrefab(string name, Bullet.Shooter shooter)
    {
        // bullet is assigned inside the callback, so it holds the component once Host.Prefab has
        // run that callback.
        Bullet bullet = null;
        Host.Prefab(name, g =>
        {
            var collider = g.AddComponent<SphereCollider>();
            collider.radius = 0.1f;
            // A trigger collider makes contacts reach Bullet.OnTriggerEnter, which skips other
            // triggers, so bullets pass through trigger zones.
            collider.isTrigger = true;
            bullet = g.AddComponent<Bullet>();
            // shotBy decides which side the shot passes through: enemy shots pass through objects
            // tagged Enemy, player shots through Player and Sidekick.
            Host.Set(bullet, "shotBy", shooter);
        });
        return bullet;
    }

    static GameObject PlayerPrefab(Bullet bullet, GameObject blood, GameObject corpse) => Host.Prefab("Player", g =>
    {
        // The Player tag lets the player's own shots pass through him while enemy shots hit.
        g.tag = "Player";
        g.AddComponent<Rigidbody>();
        g.AddComponent<SphereCollider>().radius = 0.5f;
        g.AddComponent<SimpleMotor>();
        g.AddComponent<Animator>();
        g.AddComponent<SpriteRenderer>();
        var player = g.AddComponent<Player>();
        Host.Set(player, "startingHP", 100);
        Host.Set(player, "bulletPrefab", bullet);
        Host.Set(player, "bloodPrefab", blood);
        Host.Set(player, "deathPrefab", corpse);
        Host.Set(player, "hurtSFX", new[] { new AudioClip() });
        Host.Set(player, "hurtSource", g.AddComponent<AudioSource>());
        Host.Set(player, "gunFireSFX", g.AddComponent<AudioSource>());
        Host.Set(player, "muzzleSmoke", g.AddComponent<ParticleSystem>());
        Host.Set(player, "lineRenderer", g.AddComponent<LineRenderer>());
        Host.Set(player, "reticule", Child(g, "Reticule").transform);
        Host.Set(player, "bloodSpawnPoint", Child(g, "BloodSpawnPoint").transform);
        Transform muzzle = Child(g, "BulletSpawnPoint").transform;
        // Placed 0.7 along local up, the direction Bullet flies, and beyond the player's collider
        // radius of 0.5.
        muzzle.localPosition = new Vector3(0, 0.7f, 0);
        Host.Set(player, "bulletSpawnPoint", muzzle);
    });

    static void Enemy(string name, Vector3 position, Bullet bullet, GameObject blood, GameObject corpse)
    {
        // The Enemy tag is what AimAtNearestEnemy searches for, and what lets enemy shots pass
        // through fellow enemies.
        var g = new GameObject(name) { tag = "Enemy" };
        g.transform.position = position;
        g.AddComponent<Rigidbody>();
        g.AddComponent<SphereCollider>().radius = 0.5f;
        g.AddComponent<SimpleMotor>();
        g.AddComponent<Animator>();
        g.AddComponent<SpriteRenderer>();
        var enemy = g.AddComponent<GenericEnemy>();
        Host.Set(enemy, "addToKillTotalOnDeath", true);
        Host.Set(enemy, "XpPlayerEasy", 10);
        Host.Set(enemy, "XpPlayerMedium", 20);
        Host.Set(enemy, "XpPlayerHard", 30);
        Host.Set(enemy, "XpPlayerImpossible", 40);
        Host.Set(enemy, "bulletPrefab", bullet);
        Host.Set(enemy, "bloodPrefab", blood);
        Host.Set(enemy, "deathPrefab", corpse);
        // Each enemy waits one second between shots.
        Host.Set(enemy, "delayInSecondsBetweenShots", 1f);
    }

    static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        // Parenting keeps the child with its parent, so a parent kept across scene loads keeps its
        // children too.
        child.transform.parent = parent.transform;
        return child;
    }

    /// <summary>Sets each named field as the Inspector would, to a new object made for it.</summary>
    static void SetAll<T>(object target, Func<string, T> make, params string[] fields)
    {
        // An empty names list sets nothing.
        foreach (string field in fields) Host.Set(target, field, make(field));
    }
}
