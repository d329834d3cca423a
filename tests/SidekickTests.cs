/*
 * Builds a one-scene mission in code and checks that a bought sidekick joins, moves with the pad,
 * aims at the player's reticule and fires. It also checks that the sidekick's HP takes the
 * player's valor skill, that a stray sidekick is pulled back, and that a prisoner is freed and its
 * medic drops items. Mission resets the host, the static flags and the per-level counters the
 * tests read. It then builds the shared bullet and knife prefabs before any soldier, because
 * Soldier wires them into each one, and finally registers and loads the scene. Tests then advance
 * frames with Host.Step and read state through GameObject.Find and Player.Current.
 */
using System;
using System.Reflection;
using InControl;
using PathologicalGames;
using Rotorz.FreeScripts;
using Rotorz.PixelCameraKit;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// J19: a sidekick in a mission, as a mission scene built in code joins SpawnSidekickOnLevelStart,
// Sidekick, SidekickMedic and the speech bubbles to the player.
public class SidekickTests
{
    /// <summary>
    /// Set by Mission before any soldier is built. Soldier wires these same two prefabs into the
    /// player and every sidekick, and the scene's Projectiles pool lists them too.
    /// </summary>
    static Bullet bullet, knife;
    /// <summary>
    /// The input device installed as InputManager.ActiveDevice. Tests drive the player by setting
    /// its left stick and its Action1 button.
    /// </summary>
    static InputDevice pad;

    // A mission: camera, projectile pool, the player at the origin, the sidekick spawner at (1,0)
    // with a Gun sidekick (0) and a Knife sidekick (1); extra adds to the scene.
    static void Mission(Action extra = null)
    {
        // Starts from an empty host. The statics on the next lines are zeroed by hand, so the
        // counters asserted later start at 0 whatever an earlier test left.
        Host.Reset();
        InputManager.ActiveDevice = pad = new InputDevice();
        LevelControl.isLevelComplete = Player.invincibilityEnabled = Player.rapidSpeedEnabled = Player.changeWeaponEnabled = false;
        Sidekick.rapidFireEnabled = Sidekick.rapidSpeedEnabled = Sidekick.changeWeaponEnabled = Sidekick.playerScaleEnabled = false;
        LevelControl.sidekickBulletsFiredOnThisLevel = LevelControl.sidekickKnifeStabsOnThisLevel = LevelControl.playerKnifeStabsOnThisLevel = 0;
        LevelControl.rescuesOnThisLevel = LevelControl.xpOnThisLevel = 0;
        // Both prefabs carry only a Bullet. The gun shot and the knife differ by name and by which
        // soldier field they are set into.
        bullet = Host.Prefab("Bullet", g => g.AddComponent<Bullet>()).GetComponent<Bullet>();
        knife = Host.Prefab("Knife", g => g.AddComponent<Bullet>()).GetComponent<Bullet>();
        // The prefab order is the index the sidekickN keys select: the tests expect index 0 to
        // join with a Gun and index 1 with a Knife.
        Transform[] sidekicks = {
            Host.Prefab("Gunner", g => Buddy(g, WeaponType.Gun)).transform,
            Host.Prefab("Stabber", g => Buddy(g, WeaponType.Knife)).transform };
        // Registered here and built by the LoadScene call at the end, so every object inside,
        // including those from extra, belongs to the loaded scene.
        Host.AddScene("Mission1", 1, () =>
        {
            var cam = new GameObject("Main Camera") { tag = "MainCamera" };
            cam.AddComponent<Camera>(); cam.AddComponent<PixelCamera>(); cam.AddComponent<CameraMovement>();
            var pool = new GameObject("Pool").AddComponent<SpawnPool>();
            pool.poolName = "Projectiles";
            pool.prefabList.AddRange(new[] { bullet.transform, knife.transform });
            var player = Soldier<Player>(new GameObject("PLAYER"), "Player");
            // The first test reads the aim target through Player.Current.ReticuleTransform, so the
            // player needs this reticule object.
            Host.Set(player, "reticule", new GameObject("Reticule").transform);
            // With player0Skill5 set to 2 in the valor tests, 2 points at 0.1 each add 20%:
            // startingHP 10 becomes 12, and the tests expect 15 when a ValorBooster is also
            // present.
            player.SkillValorPerSkillPoint = 0.1f;
            var point = new GameObject("SidekickSpawnPoint");
            point.AddComponent<SpriteRenderer>();
            // The sidekick is expected to appear exactly here. When no sidekick is bought, this
            // point's renderer is expected to be turned off.
            point.transform.position = new Vector3(1, 0, 0);
            var spawner = new GameObject("Spawner").AddComponent<SpawnSidekickOnLevelStart>();
            Host.Set(spawner, "SidekickSpawnPoint", point);
            Host.Set(spawner, "sidekickPrefabs", sidekicks);
            // Runs after the spawner exists but still inside the build, so the PlayerPrefs keys or
            // player changes it makes are in place before a test's first Host.Step.
            extra?.Invoke();
        });
        Host.LoadScene("Mission1");
    }

    // What the player and a sidekick share: body, motor, sight line, muzzle, gun and knife.
    static T Soldier<T>(GameObject go, string tag) where T : MonoBehaviour
    {
        go.tag = tag;
        go.AddComponent<Rigidbody>(); go.AddComponent<SphereCollider>(); go.AddComponent<SimpleMotor>(); go.AddComponent<Animator>();
        var s = go.AddComponent<T>();
        // A single muzzle child carries the line renderer, the smoke, the shot origin and one
        // AudioSource used for both gun and knife sounds.
        var muzzle = new GameObject("Muzzle");
        muzzle.transform.parent = go.transform;
        var sound = muzzle.AddComponent<AudioSource>();
        Host.Set(s, "lineRenderer", muzzle.AddComponent<LineRenderer>());
        Host.Set(s, "muzzleSmoke", muzzle.AddComponent<ParticleSystem>());
        Host.Set(s, "bulletSpawnPoint", muzzle.transform);
        Host.Set(s, "bulletPrefab", bullet); Host.Set(s, "knifeBulletPrefab", knife);
        Host.Set(s, "gunFireSFX", sound); Host.Set(s, "knifeFireSFX", sound);
        // The base HP the valor tests scale: 12 with two valor points, 15 with the booster as
        // well.
        Host.Set(s, "startingHP", 10);
        return s;
    }

    /// <summary>
    /// Builds a sidekick on go, armed with weapon. With prisoner true it is a captive waiting to be
    /// freed. Used both for the spawner's prefabs and for the prisoner placed in the scene.
    /// </summary>
    static Sidekick Buddy(GameObject go, WeaponType weapon, bool prisoner = false)
    {
        var s = Soldier<Sidekick>(go, "Sidekick");
        s.weaponType = weapon;
        s.isPrisoner = prisoner;
        // The knife fire rate is set equal to the gun's, so both cases of the first theory expect
        // the same two attacks in 59 frames.
        s.knifeFireRate = s.gunFireRate;
        // PlayerFreesAPrisoner expects this child hidden while the sidekick is captive and shown
        // once it is free.
        var gun = new GameObject("Gun");
        gun.transform.parent = go.transform;
        Host.Set(s, "sidekickGunGameObject", gun);
        Host.Set(s, "prisonerFreedPrefab", Host.Prefab("Freed"));
        // This is the muzzle's AudioSource, the first in children. The rescue test counts its
        // plays.
        Host.Set(s, "prisonerFreedSFX", go.GetComponentInChildren<AudioSource>());
        // The rescue test expects exactly this 50 in xpOnThisLevel.
        Host.Set(s, "XpGainFreeSidekickMedium", 50);
        return s;
    }

    /// <summary>
    /// Finds the spawned sidekick by object name. Returns null when none joined, which
    /// NoSidekickJoinsWhenNoneIsRecruited asserts.
    /// </summary>
    static Sidekick Joined() => GameObject.Find("SIDEKICK")?.GetComponent<Sidekick>();

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    public void RecruitedSidekickJoinsMovesAimsAndFires(int selected)
    {
        Mission(() => { PlayerPrefs.SetInt("sidekick" + selected + "Purchased", 1); PlayerPrefs.SetInt("sidekickSelected", selected); });
        // One frame is enough for the spawner to place the sidekick at the spawn point (1, 0, 0).
        Host.Step();
        Sidekick sidekick = Joined();
        Assert.Equal(selected == 0 ? WeaponType.Gun : WeaponType.Knife, sidekick.weaponType);
        Assert.Equal(new Vector3(1, 0, 0), sidekick.transform.position);

        // Stick right and fire held for 59 frames. The sidekick is expected to follow the player
        // past x = 2.
        pad.LeftStick.Value = new Vector2(1, 0);
        pad.Action1.IsPressed = true;
        Host.Step(59);
        Assert.True(sidekick.transform.position.x > 2);
        Vector3 aim = Player.Current.ReticuleTransform.position - sidekick.transform.position;
        // Depth is dropped before normalising, so only the XY direction to the reticule counts.
        // The sidekick's up axis must lie within about 8 degrees of it.
        Assert.True(Vector3.Dot(sidekick.transform.up, new Vector3(aim.x, aim.y, 0).normalized) > 0.99f);
        // Two shots in the second (0.5 s apart), counted as the sidekick's own, the knife too.
        Assert.Equal(selected == 0 ? 2 : 0, LevelControl.sidekickBulletsFiredOnThisLevel);
        Assert.Equal(selected == 1 ? 2 : 0, LevelControl.sidekickKnifeStabsOnThisLevel);
        // Stabs by the sidekick must not be counted as the player's.
        Assert.Equal(0, LevelControl.playerKnifeStabsOnThisLevel);
    }

    [Fact]
    public void NoSidekickJoinsWhenNoneIsRecruited()
    {
        // Only the selection is written. sidekick1Purchased is never set, so nothing may join.
        Mission(() => PlayerPrefs.SetInt("sidekickSelected", 1));
        Host.Step(5);
        Assert.Null(Joined());
        Assert.False(GameObject.Find("SidekickSpawnPoint").GetComponent<SpriteRenderer>().enabled);
    }

    [Theory]
    [InlineData(false, 12)]
    [InlineData(true, 15)]
    public void SidekickGetsThePlayersValorBonus(bool valorBooster, int hp)
    {
        Mission(() =>
        {
            PlayerPrefs.SetInt("sidekick0Purchased", 1);
            PlayerPrefs.SetInt("player0Skill5", 2);
            // Only the tag matters. The booster object has no components.
            if (valorBooster) new GameObject("Booster") { tag = "ValorBooster" };
        });
        Host.Step(2);
        Assert.Equal(hp, Joined().HP);
        Assert.Equal(hp, Joined().maxHP);
    }

    // Before any player has woken (a fresh start), the sidekick waits, then takes the player's bonus.
    [Fact]
    public void SidekickWaitsForThePlayer()
    {
        GameObject player = null;
        Mission(() =>
        {
            PlayerPrefs.SetInt("sidekick0Purchased", 1);
            PlayerPrefs.SetInt("player0Skill5", 2);
            (player = GameObject.Find("PLAYER")).SetActive(false);
        });
        // Clears Player.s_Current by reflection, as at a fresh start, so no current player exists
        // while the real one is inactive.
        typeof(Player).GetField("s_Current", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null); // no Player has woken
        // Three frames with no player, then two after it wakes. An HP of 12 shows the bonus was
        // still applied once the player appeared.
        Host.Step(3);
        player.SetActive(true);
        Host.Step(2);
        Assert.Equal(12, Joined().HP);
    }

    // Far from the origin and 19 from the player, past maxDistanceFromPlayer 10 (its own path back
    // kept out of the way): it lands 19 / 1.9 from him.
    [Fact]
    public void StrayingSidekickIsPulledTowardThePlayer()
    {
        Mission(() => PlayerPrefs.SetInt("sidekick0Purchased", 1));
        Host.Step();
        Sidekick sidekick = Joined();
        // Raised so only TeleportSidekickToPlayer moves the sidekick in this frame.
        sidekick.maximumRangeFromPlayer = 100;
        sidekick.gameObject.AddComponent<TeleportSidekickToPlayer>();
        Player.Current.transform.position = new Vector3(100, 0, 0);
        sidekick.transform.position = new Vector3(119, 0, 0);
        Host.Step();
        // Expected x = 100 + 10 = 110, to within 0.001.
        Assert.True(Vector3.Distance(new Vector3(110, 0, 0), sidekick.transform.position) < 1e-3f);
    }

    // A prisoner at (3,0), with a speech bubble and a medic drop; the player walks into it.
    static (Sidekick, GameObject) Prisoner(bool limited = true, int max = 3)
    {
        Sidekick prisoner = null;
        GameObject bubble = null;
        Mission(() =>
        {
            var go = new GameObject("Prisoner");
            go.transform.position = new Vector3(3, 0, 0);
            // The prisoner's own gun, AudioSource and freed prefab come from Buddy, like any
            // sidekick.
            prisoner = Buddy(go, WeaponType.Gun, prisoner: true);
            bubble = new GameObject("Bubble");
            var talk = go.AddComponent<sidekickSpeechBubbleTrueFalse>();
            Host.Set(talk, "speechBubblePrefab", bubble);
            // Both ends of each range are equal, so the bubble timing is fixed: it shows after 0.5
            // s and hides after 0.4 s.
            Host.Set(talk, "ActivateSecondsMin", 0.5f); Host.Set(talk, "ActivateSecondsMax", 0.5f);
            talk.DeactivateSecondsMin = talk.DeactivateSecondsMax = 0.4f;
            var medic = go.AddComponent<SidekickMedic>();
            medic.sidekickGameObject = go;
            var bar = new GameObject("Bar");
            var counter = new GameObject("Counter");
            Host.Set(medic, "ShowProgressbar", true); Host.Set(medic, "ShowNumberDropsRemaining", true);
            Host.Set(medic, "ProgressBarGameObject", bar); Host.Set(medic, "ProgressBarImage", bar.AddComponent<Image>());
            Host.Set(medic, "NumberDropsRemainingGameObject", counter); Host.Set(medic, "NumberDropsRemainingText", counter.AddComponent<Text>());
            // Once free, the medic drops one item every 0.5 s.
            Host.Set(medic, "dropItemAfterSomeTime", true); Host.Set(medic, "numberOfSecondsBetweenDrops", 0.5f);
            Host.Set(medic, "dropLimitedNumberOfItems", limited); Host.Set(medic, "maxItemsToDrop", max);
            // The Health tag on the medkit is how the tests count drops.
            Host.Set(medic, "dropItemAfterSomeTimePrefab", new[] { Host.Prefab("Medkit", g => g.tag = "Health") });
        });
        return (prisoner, bubble);
    }

    /// <summary>
    /// Walks the player right toward the prisoner at (3, 0) for up to 60 frames, stopping as soon
    /// as a rescue is counted, and asserts one happened. Releasing the stick afterwards keeps the
    /// player from walking on during later steps.
    /// </summary>
    static void Rescue()
    {
        pad.LeftStick.Value = new Vector2(1, 0);
        Assert.True(Host.Step(60, () => LevelControl.rescuesOnThisLevel > 0));
        pad.LeftStick.Value = new Vector2(0, 0);
    }

    [Fact]
    public void PlayerFreesAPrisoner()
    {
        var (prisoner, bubble) = Prisoner();
        // Waits, for at most 60 frames, for the bubble to show while the sidekick is still
        // captive.
        Assert.True(Host.Step(60, () => bubble.activeSelf));
        // Captive layer. After the rescue the layer is expected to be 11.
        Assert.Equal(18, prisoner.gameObject.layer);
        var gun = Host.Get<GameObject>(prisoner, "sidekickGunGameObject");
        Assert.False(gun.activeSelf);

        Rescue();
        Assert.True(prisoner.sidekickIsFree);
        Assert.Equal(11, prisoner.gameObject.layer);
        Assert.Equal(50, LevelControl.xpOnThisLevel);
        Assert.True(gun.activeSelf);
        // The freed sound plays exactly once.
        Assert.Equal(1, prisoner.GetComponentInChildren<AudioSource>().plays);
        Assert.NotNull(GameObject.Find("Freed(Clone)"));
        // After 120 more frames the bubble is off, and no second rescue has been counted.
        Host.Step(120);
        Assert.False(bubble.activeSelf);
        Assert.Equal(1, LevelControl.rescuesOnThisLevel);
    }

    [Theory]
    [InlineData(true, 3, 3)]
    [InlineData(false, 3, 1)]
    public void MedicDropsItsItemsOnceFree(bool limited, int max, int drops)
    {
        var medic = Prisoner(limited, max).Item1.GetComponent<SidekickMedic>();
        // 90 frames in captivity: a captive medic must drop nothing.
        Host.Step(90);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Health"));
        Rescue();
        Host.Step(240);
        Assert.Equal(drops, GameObject.FindGameObjectsWithTag("Health").Length);
        // In both cases the progress bar is expected hidden after 240 frames of freedom.
        Assert.False(Host.Get<GameObject>(medic, "ProgressBarGameObject").activeSelf);
    }
}
