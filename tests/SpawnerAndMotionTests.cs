// J22 spawners and J23 placement, motion and look, through mission scenes built in code.
using System;
using System.Collections.Generic;
using System.Linq;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SpawnerAndMotionTests
{
    // ---- the scene building the tests share ----
    static GameObject copy; // what the spawners copy; copies keep its "Spawned" tag

    /// <summary>
    /// Resets the host and creates the shared Copy prefab before registering the build, so build
    /// can refer to copy. Then loads Mission1.
    /// </summary>
    static void Mission(Action build)
    {
        Host.Reset();
        copy = Host.Prefab("Copy", g => g.tag = "Spawned");
        Host.AddScene("Mission1", 1, build);
        Host.LoadScene("Mission1");
    }

    /// <summary>
    /// Finds copies of Copy by their tag by default. Markers are counted under their own tag.
    /// </summary>
    static GameObject[] Spawned(string tag = "Spawned") => GameObject.FindGameObjectsWithTag(tag);

    // An object with the named script (some are internal), its fields set as the Inspector would;
    // a field the script lacks fails the test.
    static Component Make(string script, Vector3 at, params object[] fields)
    {
        // The type is found by name in the assembly that defines Bullet. The fields then come as
        // name and value pairs, read two at a time.
        var c = Obj(script, at).AddComponent(typeof(Bullet).Assembly.GetType(script));
        for (int i = 0; i < fields.Length; i += 2)
            Host.Set(c, (string)fields[i], fields[i + 1]);
        return c;
    }

    // A spawner at the origin that first checks at 1 s, then every second, each with the fields it has.
    static Component Spawner(string script, params object[] more)
    {
        // Fields for spawners with min/max ranges. Both ends are equal, so the activation delay
        // and the frequency are exactly 1 s, and copies stay where they spawn.
        object[] ranged = { "minDelayUntilSpawnerBecomesActiveInSeconds", 1f, "maxDelayUntilSpawnerBecomesActiveInSeconds", 1f,
            "minSpawnFrequencyInSeconds", 1f, "maxSpawnFrequencyInSeconds", 1f, "movePrefabsToSpawnPoints", false };
        // Each script gets its own prefab field: prefab, prefabsToSpawn or myPrefabs. The default
        // case, for the burst spawners, draws a burst of 1 from 1 to 2 with the max excluded.
        object[] own = script switch
        {
            "PrefabSpawner" => new object[] { "prefab", copy.transform },
            "PrefabSpawnerNew" => ranged.Concat(new object[] { "prefab", copy.transform }).ToArray(),
            "PrefabSpawnerMultiplePrefabs" => ranged.Concat(new object[] { "prefabsToSpawn", new[] { copy.transform } }).ToArray(),
            "SpawnMinMax" => new object[] { "myPrefabs", new[] { copy.transform } },
            _ => new object[] { "myPrefabs", new[] { copy.transform }, "minSpawn", 1, "maxSpawn", 2 },
        };
        // Plain fields come first, then the script's own, then the test's. Since pairs are set in
        // order, a test's value for the same field wins: the burst test's spawnFrequencyInSeconds
        // 10 replaces 1.
        return Make(script, default, new object[] { "delayUntilSpawnerBecomesActiveInSeconds", 1f, "spawnFrequencyInSeconds", 1f }
            .Concat(own).Concat(more).ToArray());
    }

    static Vector3 V(float x, float y, float z = 0) => new Vector3(x, y, z);

    static GameObject Obj(string name, Vector3 at, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.position = at;
        return go;
    }

    // ---- J22: the rules the spawners share ----
    [Theory]
    [InlineData("PrefabSpawner", true, "maximumSpawnCount", 3)]
    [InlineData("PrefabSpawnerNew", true, "maximumSpawnCount", 3, "ifDestroyedThenDestroyPrefabs", true)]
    [InlineData("PrefabSpawnerMultiplePrefabs", false, "maximumSpawnCount", 3)]
    [InlineData("SpawnMinMax", false, "minSpawnCount", 3, "maxSpawnCount", 4)] // its cap is drawn from 3 to 4, max excluded
    public void SpawnerKeepsToItsAliveCapAndClearsCopiesWhereItSaysSo(string script, bool clears, params object[] cap)
    {
        Component s = null;
        Mission(() => s = Spawner(script, cap));
        // Nothing may spawn before the first check at 1 s.
        Host.StepSeconds(0.9f);
        Assert.Empty(Spawned());
        // Six more seconds give six more checks, yet only 3 copies may be alive at once.
        Host.StepSeconds(6);
        Assert.Equal(3, Spawned().Length);
        GameObject.Destroy(Spawned()[0]);
        Host.StepSeconds(1);
        Assert.Equal(3, Spawned().Length); // the destroyed copy freed its slot
        // Destroying the spawner is expected to remove its copies only where clears is true:
        // PrefabSpawner, and PrefabSpawnerNew with ifDestroyedThenDestroyPrefabs.
        GameObject.Destroy(s.gameObject);
        Host.Step(2);
        Assert.Equal(clears ? 0 : 3, Spawned().Length);
    }

    [Theory]
    [InlineData("PrefabSpawnerNew")]
    [InlineData("PrefabSpawnerMultiplePrefabs")]
    [InlineData("SpawnFromList")]
    public void SpawnerStopsForGoodAtItsLifetimeCap(string script)
    {
        // The alive cap of 10 is high, so only the lifetime cap of 2 limits spawning.
        Mission(() => Spawner(script, "maximumSpawnCount", 10, "stopSpawningAtLifetimeMax", true, "lifetimeMaxSpawned", 2));
        // Checks run at 1, 2, 3 and 4 s. Only the first two spawn.
        Host.StepSeconds(4.5f);
        Assert.Equal(2, Spawned().Length);
        // Emptying the scene frees every alive slot, yet four more checks spawn nothing: the
        // lifetime count does not fall when copies die.
        foreach (var g in Spawned()) GameObject.Destroy(g);
        Host.StepSeconds(4);
        Assert.Empty(Spawned());
    }

    [Theory]
    [InlineData("PrefabSpawnerNew")]
    [InlineData("PrefabSpawnerMultiplePrefabs")]
    public void SpawnerSpawnsOnlyInItsTimeWindow(string script)
    {
        // A 2.5 s window that opens at the 1 s activation.
        Mission(() => Spawner(script, "maximumSpawnCount", 20, "stopSpawningAfterTime", true,
            "minLengthOfSpawningInSeconds", 2.5f, "maxLengthOfSpawningInSeconds", 2.5f));
        Host.StepSeconds(10);
        Assert.Equal(3, Spawned().Length); // checks at 1, 2 and 3 s; the window shuts at 1 + 2.5 s
    }

    // ---- J22: each spawner's own job ----
    [Theory]
    [InlineData("PrefabSpawnerNew")]
    [InlineData("PrefabSpawnerMultiplePrefabs", "isSpawnedPrefabPooled", true)] // from the "JPSOn" pool
    public void AlarmedSpawnerWaitsForItsSandbagThenSpawnsAtAMarkedSpawnPoint(string script, params object[] pooled)
    {
        Sandbag bag = null;
        // Four candidate points, north, south, east and west, each 20 from the origin, in the
        // order of the NSEW letters below.
        Vector3[] points = { V(0, 20), V(0, -20), V(20, 0), V(-20, 0) };
        Mission(() =>
        {
            // The JPSOn pool used by the pooled case.
            new GameObject("Pool").AddComponent<SpawnPool>().poolName = "JPSOn";
            var alarm = Host.Prefab("Alarm");
            // An indestructible sandbag that raises the alarm when hit. The alarm prefab also
            // serves as its blood prefab.
            bag = (Sandbag)Make("Sandbag", V(50, 0), "isIndestructible", true, "soundAlarmWhenHit", true,
                "soundAlarmPrefab", alarm, "bloodPrefab", alarm);
            var s = Spawner(script, pooled.Concat(new object[] { "maximumSpawnCount", 10, "movePrefabsToSpawnPoints", true,
                "startSpawningOnlyIfGameobjectIsAlarmed", true, "gameobjectThatGetsAlarmed", bag.gameObject,
                "stopSpawningAfterTime", true, "minLengthOfSpawningInSeconds", 2.5f, "maxLengthOfSpawningInSeconds", 2.5f }).ToArray());
            // The Marker-tagged prefab placed at the chosen point, where the test finds it.
            var marker = Host.Prefab("Marker", g => g.tag = "Marker").transform;
            var move = s.gameObject.AddComponent<MoveMeToSpawnPoints>();
            // With this offset of 1, copies are expected within 1.5 of the chosen point.
            move.offsetPosition = 1f;
            for (int i = 0; i < 4; i++)
            {
                // Sets spawnPointN, S, E, W and spawnIdentifierN, S, E, W, one letter per loop
                // step.
                Host.Set(move, "spawnPoint" + "NSEW"[i], Obj("Point", points[i]).transform);
                Host.Set(move, "spawnIdentifier" + "NSEW"[i], marker);
            }
        });
        // Five seconds without the alarm, with a reset in between, must spawn nothing.
        Host.StepSeconds(2);
        PrefabSpawnerNew.ResetSpawners(); // a waiting spawner keeps waiting
        Host.StepSeconds(3);
        Assert.Empty(Spawned());
        // One hit from the Player raises the alarm.
        bag.TakeDamage(bag.transform.position, default, 1, "Player", 1);
        Host.StepSeconds(8);
        Assert.Equal(3, Spawned().Length); // its time window counts from the alarm
        // Exactly one marker exists, and it sits on one of the four points. That point is where
        // the copies must gather.
        Vector3 point = points.Single(p => p == Assert.Single(Spawned("Marker")).transform.position);
        Assert.All(Spawned(), g => Assert.InRange(Vector3.Distance(g.transform.position, point), 0f, 1.5f));
    }

    [Theory]
    [InlineData("SpawnCash")]
    [InlineData("SpawnFromList")]
    public void BurstSpawnerSpreadsABurstOverItsDelay(string script)
    {
        // The spawner activates at 1 s. A 10 s frequency allows a single burst in this test, its 4
        // copies spaced 0.1 s apart.
        Mission(() => Spawner(script, "minSpawn", 4, "maxSpawn", 5, "spawnFrequencyInSeconds", 10f, "spawnDelay", 0.1f));
        // At 1.05 s only the first copy of the burst is out.
        Host.StepSeconds(1.05f);
        Assert.Single(Spawned());
        // By 1.55 s all four are out.
        Host.StepSeconds(0.5f);
        Assert.Equal(4, Spawned().Length); // 4 to 5, the max excluded
    }

    [Theory]
    [InlineData("SpawnChoppas", 0f)]
    [InlineData("SpawnChoppasAllRelativeToPlayer", 10f)]
    public void ChoppaSpawnsLeftOrRightAboveThePlayer(string script, float dx)
    {
        Mission(() =>
        {
            // The player stands at (10, 5).
            var hero = Obj("PLAYER", V(10, 5), "Player").AddComponent<Player>();
            Host.Set(hero, "startingHP", 100);
            hero.enabled = false; // its Awake alone makes it Player.Current
            // Chance 1 makes every check spawn. Checks each second from 1 s give 20 copies by 20.5
            // s.
            Make(script, default, "prefabChoppa", copy, "chanceOfChoppaSpawning", 1f, "maxSpawnY", 20,
                "delayUntilSpawnerBecomesActiveInSeconds", 1f, "spawnFrequencyInSeconds", 1f);
        });
        Host.StepSeconds(20.5f);
        var all = Spawned();
        Assert.Equal(20, all.Length);
        foreach (var t in all.Select(c => c.transform))
        {
            // Each copy is expected 80 to the left or right of dx: 0 for SpawnChoppas, the
            // player's x of 10 for the relative one. Its y runs from the player's 5 up to, but not
            // including, 5 + maxSpawnY = 25.
            bool left = t.position.x < dx;
            Assert.True(Math.Abs(t.position.x - dx - (left ? -80 : 80)) < 1e-3f && t.position.y >= 5 && t.position.y < 25);
            // Left-side copies are turned 180 degrees about z. Every copy is scaled between 0.8
            // and 1.2.
            Assert.True(Math.Abs(t.eulerAngles.z - (left ? 180 : 0)) < 0.1f && t.localScale.x >= 0.8f && t.localScale.x <= 1.2f);
        }
        Assert.Equal(2, all.Select(c => c.transform.position.x < dx).Distinct().Count()); // both sides seen
    }

    [Fact]
    public void RingSpawnersPlaceCopiesEvenlyAroundTheirCentre()
    {
        Transform hub = null;
        Mission(() =>
        {
            // Four copies at distance 2 around (1, 1), parented to the spawner.
            Make("SpawnAround", V(1, 1), "prefab", copy, "amount", 4, "offsetAmount", 2f);
            hub = Obj("Hub", V(10, 0)).transform;
            // Four copies at distance 2 around the hub, parented to it.
            Make("SpawnAroundAndRotate", default, "prefab", copy, "amount", 4, "offsetAmount", 2f, "parent", hub);
        });
        Host.Step(1);
        var ring = Spawned();
        // Expected offsets in spawn order: up, left, down, right, starting at 90 degrees and
        // stepping 90 degrees counter-clockwise.
        Vector3[] steps = { V(0, 2), V(-2, 0), V(0, -2), V(2, 0) };
        Assert.Equal(steps.Select(d => V(1, 1) + d).Concat(steps.Select(d => hub.position + d)), ring.Select(g => g.transform.position));
        Assert.All(ring.Take(4), g => Assert.Equal("SpawnAround", g.transform.parent.name));
        // Copies face the hub: at distance 2, dividing the vector to the hub by 2 gives the unit
        // forward vector.
        Assert.All(ring.Skip(4), g => Assert.True(g.transform.parent == hub && g.transform.forward == (hub.position - g.transform.position) / 2));
    }

    [Fact]
    public void InstantiatorsSpawnAfterTheirDelayAndOnATouch()
    {
        GameObject mover = null;
        Mission(() =>
        {
            // The Projectiles pool for the pooled instantiator.
            new GameObject("Pool").AddComponent<SpawnPool>().poolName = "Projectiles";
            // Both instantiators are expected to spawn after 1 s at their own x, but at z = -1.
            Make("InstantiateAfterXSeconds", V(1, 0), "afterDeathPrefab", copy, "afterXSeconds", 1f);
            Make("InstantiateAfterXSeconds", V(2, 0), "afterDeathPrefab", copy, "afterXSeconds", 1f, "isAfterDeathPrefabPooled", true);
            Make("InstantiateOnCollide", V(5, 0), "myPrefab", copy).gameObject.AddComponent<SphereCollider>();
            // The mover starts clear of the instantiator's collider at (5, 0). Its Rigidbody lets
            // Unity report the contact once it is moved in.
            mover = Obj("Mover", V(9, 0));
            mover.AddComponent<SphereCollider>();
            mover.AddComponent<Rigidbody>();
        });
        Host.StepSeconds(0.9f);
        Assert.Empty(Spawned());
        Host.StepSeconds(0.2f);
        Assert.Equal(new[] { V(1, 0, -1), V(2, 0, -1) }, Spawned().Select(g => g.transform.position));
        // Moved to 0.5 from the instantiator. Three frames are allowed for the contact.
        mover.transform.position = V(5.5f, 0);
        Host.Step(3);
        Assert.Equal(V(5, 0, -1), Spawned()[2].transform.position);
    }

    // ---- J23: placement, motion and look ----
    [Fact]
    public void PlacersPutTheirObjectWhereTheirRuleSays()
    {
        var at = new Dictionary<string, Transform>();
        string[] cash = { "Green", "Gold", "Silver", "Mixed" };
        Mission(() =>
        {
            // Four cash markers tagged CashSpawnerGreen, Gold, Silver and Mixed, at x = 100, 200,
            // 300 and 400, y = 50, z = 7.
            for (int i = 0; i < 4; i++) Obj("Cash", V(100 * (i + 1), 50, 7), "CashSpawner" + cash[i]);
            // Each range has equal ends, so the offset is exactly (2, 3, 4).
            var xyz = new object[] { "minX", 2f, "maxX", 2f, "minY", 3f, "maxY", 3f, "minZ", 4f, "maxZ", 4f };
            var parent = Obj("Parent", V(10, 20)).transform;
            foreach (var s in cash.Select(c => "MoveMeToRandomXYZOffsetCash" + c).Append("MoveMeToRandomXYZOffset")
                .Append("MoveMeToRandomXYZOffsetNoParent"))
                at[s] = Make(s, V(-5, -5, -5), xyz).transform;
            foreach (var (s, fields) in new Dictionary<string, object[]> { ["MoveMeToRandomXYZOffsetOfParent"] = xyz,
                ["MoveMeToRandomRadiusOfParent"] = new object[] { "minRadius", 3f, "maxRadius", 3f },
                ["MoveMeToRandomXYZLocation"] = xyz.Append("UseLocalSpace").Append(true).ToArray(),
                ["RandomizeMyZLocation"] = new object[] { "minZ", 4f, "maxZ", 4f } })
                (at[s] = Make(s, default, fields).transform).parent = parent;
        });
        for (int i = 0; i < 4; i++)
            Assert.Equal(V(100 * (i + 1) + 2, 53, 4), at["MoveMeToRandomXYZOffsetCash" + cash[i]].position);
        Assert.Equal(V(102, 53, 4), at["MoveMeToRandomXYZOffset"].position); // from the green marker
        // With no marker, the offset applies to its own (-5, -5), and z is set to 4.
        Assert.Equal(V(-3, -2, 4), at["MoveMeToRandomXYZOffsetNoParent"].position);
        // Expected local position: the parent's (10, 20) plus (2, 3).
        Assert.Equal(V(12, 23, 4), at["MoveMeToRandomXYZOffsetOfParent"].localPosition);
        Assert.Equal(V(2, 3, 4), at["MoveMeToRandomXYZLocation"].localPosition);
        Assert.Equal(V(0, 0, 4), at["RandomizeMyZLocation"].localPosition);
        var r = at["MoveMeToRandomRadiusOfParent"].localPosition;
        // Radius 3 in the XY plane, with z at 0.
        Assert.True(Mathf.Abs(r.magnitude - 3f) < 1e-4f && r.z == 0f);
    }

    [Fact]
    public void FollowersKeepToThePlayer()
    {
        GameObject hero = null;
        Component[] f = null;
        Mission(() =>
        {
            hero = Obj("PLAYER", default, "Player");
            // All three start at (9, 9, 9).
            f = new[] { "MoveMeToPlayer", "MoveMeToPlayerAndRotate", "FollowPlayer" }.Select(s => Make(s, V(9, 9, 9))).ToArray();
        });
        Host.Step(1);
        // After the first frame the player moves and turns 90 degrees.
        hero.transform.position = V(3, 4);
        hero.transform.rotation = Quaternion.Euler(0, 0, 90);
        Host.Step(1);
        Assert.All(f, c => Assert.Equal(hero.transform.position, c.transform.position));
        // Only MoveMeToPlayerAndRotate takes on the player's 90 degrees.
        Assert.Equal(new[] { 0f, 90f, 0f }, f.Select(c => (float)Math.Round(c.transform.eulerAngles.z)));
    }

    [Fact]
    public void OrbitersCircleOrSwingAboutWhereTheyStarted()
    {
        Component xz = null, x = null, xy = null;
        var c = V(5, 6, 7);
        Mission(() =>
        {
            xz = Make("RotateOrbitXZ", c);
            x = Make("RotateRandomOrbitX", c, "minRadius", 3f, "maxRadius", 3f);
            xy = Make("RotateRandomOrbitXYfixedZ", c, "minRadius", 3f, "maxRadius", 3f, "YminRadius", 1f, "YmaxRadius", 1f);
        });
        float swing = 0;
        for (int i = 0; i < 60; i++)
        {
            Host.Step(1);
            Vector3 a = xz.transform.position - c, b = x.transform.position - c, d = xy.transform.position - c;
            // RotateOrbitXZ keeps radius 2 in XZ about its start. RotateRandomOrbitX moves only
            // along x, within 3.
            Assert.True(Math.Abs(V(a.x, a.z).magnitude - 2f) < 1e-3f && a.y == 0 && Math.Abs(b.x) <= 3f && b.y == 0 && b.z == 0);
            // The XY orbiter stays within 3 by 1, with z fixed 0.1 in front of its start.
            Assert.True(Math.Abs(d.x) <= 3f && Math.Abs(d.y) <= 1f && Math.Abs(d.z - 0.1f) < 1e-4f);
            swing = Math.Max(swing, Math.Abs(b.x));
        }
        // Over 60 frames the x swing nearly reaches its radius of 3.
        Assert.True(swing > 2.9f);
    }

    [Fact]
    public void LookBehavioursHoldRotationScaleAndDepth()
    {
        Component rz = null, scale = null, freeze = null, keep = null, ui = null, depth = null;
        Transform parent = null;
        Mission(() =>
        {
            parent = new GameObject("Parent").transform;
            rz = Make("RandomizeZ", default, "minZ", 30f, "maxZ", 30f);
            scale = Make("RandomScale", default, "minScale", 1.1f, "maxScale", 1.1f);
            freeze = Make("ForceFreezeRotation", default, "angles", V(0, 0, 45), "freezeZ", true);
            keep = Make("dontRotateChild", default);
            ui = Make("dontRotateChild", default, "usingUnityUI", true);
            ui.gameObject.AddComponent<Image>().rectTransform.anchoredPosition = new Vector2(3, 4);
            depth = Make("RandomizeMyZLocationOnUpdate", default, "minZ", 4f, "maxZ", 4f);
            foreach (var t in new[] { keep, ui, depth }) t.transform.parent = parent;
        });
        Host.Step(1);
        // The parent and the frozen object are both turned to 90 degrees, and the UI anchor is
        // moved, before the next frame.
        parent.rotation = freeze.transform.rotation = Quaternion.Euler(0, 0, 90);
        ui.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        depth.transform.localPosition = V(1, 2, 9);
        Host.Step(1);
        // RandomizeZ holds 30, ForceFreezeRotation restores 45, and both dontRotateChild objects
        // keep a world z of 0 under the turned parent.
        Assert.Equal(new[] { 30f, 45f, 0f, 0f }, new[] { rz, freeze, keep, ui }.Select(k => (float)Math.Round(k.transform.eulerAngles.z, 3)));
        Assert.Equal(V(1.1f, 1.1f, 1.1f), scale.transform.localScale);
        // The UI variant restores its anchored position (3, 4).
        Assert.Equal(V(3, 4), (Vector3)ui.GetComponent<RectTransform>().anchoredPosition);
        // Only z is reset to 4 on update. x and y keep their new values.
        Assert.Equal(V(1, 2, 4), depth.transform.localPosition);
    }

    [Fact]
    public void LookBehavioursSwapSpritesFadeLoopAndShowLater()
    {
        Sprite[] a = { new Sprite(), new Sprite() }, b = { new Sprite(), new Sprite(), new Sprite() };
        SpriteRenderer[] r = null;
        Animation anim = null;
        GameObject hidden = null, body = null;
        Mission(() =>
        {
            r = new[] { "One", "Two", "Three" }.Select(n => new GameObject(n).AddComponent<SpriteRenderer>()).ToArray();
            Make("SwapRandomImage", default, "thisSprite", r[0], "RandomSprites", a);
            Make("SwapRandomMatchingImages", default, "changeSprite1", r[1], "changeSprite2", r[2], "RandomSpritesSet1", a, "RandomSpritesSet2", b);
            // r[0] now points at the fading renderer, so the first swap target is later found by
            // its name, One.
            r[0] = Make("FadeOut", default, "colorEnd", Color.white, "startFading", 0.5f).gameObject.AddComponent<SpriteRenderer>();
            anim = Make("LoopAnimation", default).gameObject.AddComponent<Animation>();
            hidden = Obj("Hidden", default);
            Make("SetActiveAfterSomeTime", default, "HideInSeconds", 1f, "ObjectToHide", hidden);
            (body = Make("DestoryRigidBodyOnStart", default).gameObject).AddComponent<Rigidbody>();
        });
        var alphas = new List<float>();
        // Records the fading alpha over 48 frames.
        for (int i = 0; i < 48; i++) { Host.Step(1); alphas.Add(r[0].color.a); }
        Assert.Contains(GameObject.Find("One").GetComponent<SpriteRenderer>().sprite, a);
        // Both matched renderers must use the same index in their own sets.
        Assert.Equal(Array.IndexOf(a, r[1].sprite), Array.IndexOf(b, r[2].sprite));
        Assert.True(alphas.Take(24).All(x => x == 1f) && alphas.Skip(33).Min() < 0.3f); // blinks from 0.5 s on
        Assert.Equal(WrapMode.Loop, anim.wrapMode);
        Assert.Null(body.GetComponent<Rigidbody>());
        Assert.False(hidden.activeSelf);
        // Expected hidden after 48 frames and shown again 0.3 s later.
        Host.StepSeconds(0.3f);
        Assert.True(hidden.activeSelf);
    }
}
