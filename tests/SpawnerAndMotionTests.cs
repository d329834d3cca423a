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

    static void Mission(Action build)
    {
        Host.Reset();
        copy = Host.Prefab("Copy", g => g.tag = "Spawned");
        Host.AddScene("Mission1", 1, build);
        Host.LoadScene("Mission1");
    }

    static GameObject[] Spawned(string tag = "Spawned") => GameObject.FindGameObjectsWithTag(tag);

    /// <summary>A scene object with the named script (some are internal), its fields set as the
    /// Inspector would; names the script lacks are skipped, so one list serves every spawner.</summary>
    static Component Make(string script, Vector3 at, params object[] fields)
    {
        var go = new GameObject(script);
        go.transform.position = at;
        var c = go.AddComponent(typeof(Bullet).Assembly.GetType(script));
        for (int i = 0; i < fields.Length; i += 2)
            try { Host.Set(c, (string)fields[i], fields[i + 1]); } catch (MissingFieldException) { }
        return c;
    }

    /// <summary>A spawner at the origin that first checks at 1 s, then every second.</summary>
    static Component Spawner(string script, params object[] more) => Make(script, Vector3.zero, new object[] {
        "prefab", copy.transform, "prefabsToSpawn", new[] { copy.transform }, "myPrefabs", new[] { copy.transform },
        "delayUntilSpawnerBecomesActiveInSeconds", 1f, "minDelayUntilSpawnerBecomesActiveInSeconds", 1f,
        "maxDelayUntilSpawnerBecomesActiveInSeconds", 1f, "spawnFrequencyInSeconds", 1f, "minSpawnFrequencyInSeconds", 1f,
        "maxSpawnFrequencyInSeconds", 1f, "movePrefabsToSpawnPoints", false, "minSpawn", 1, "maxSpawn", 2 }.Concat(more).ToArray());

    static GameObject Hero(Vector3 at)
    {
        var hero = new GameObject("PLAYER") { tag = "Player" };
        hero.transform.position = at;
        return hero;
    }

    // ---- J22: the rules the spawners share ----
    [Theory]
    [InlineData("PrefabSpawner", true)]
    [InlineData("PrefabSpawnerNew", true)]
    [InlineData("PrefabSpawnerMultiplePrefabs", false)]
    [InlineData("SpawnMinMax", false)] // its cap is drawn from 3 to 4, max excluded
    public void SpawnerKeepsToItsAliveCapAndClearsCopiesWhereItSaysSo(string script, bool clears)
    {
        Component s = null;
        Mission(() => s = Spawner(script, "maximumSpawnCount", 3, "minSpawnCount", 3, "maxSpawnCount", 4,
            "ifDestroyedThenDestroyPrefabs", clears));
        Host.StepSeconds(0.9f);
        Assert.Empty(Spawned());
        Host.StepSeconds(6);
        Assert.Equal(3, Spawned().Length);
        GameObject.Destroy(Spawned()[0]);
        Host.StepSeconds(1);
        Assert.Equal(3, Spawned().Length); // the destroyed copy freed its slot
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
        Mission(() => Spawner(script, "maximumSpawnCount", 10, "stopSpawningAtLifetimeMax", true, "lifetimeMaxSpawned", 2));
        Host.StepSeconds(4.5f);
        Assert.Equal(2, Spawned().Length);
        foreach (var g in Spawned()) GameObject.Destroy(g);
        Host.StepSeconds(4);
        Assert.Empty(Spawned());
    }

    [Theory]
    [InlineData("PrefabSpawnerNew")]
    [InlineData("PrefabSpawnerMultiplePrefabs")]
    public void SpawnerSpawnsOnlyInItsTimeWindow(string script)
    {
        Mission(() => Spawner(script, "maximumSpawnCount", 20, "stopSpawningAfterTime", true,
            "minLengthOfSpawningInSeconds", 2.5f, "maxLengthOfSpawningInSeconds", 2.5f));
        Host.StepSeconds(10);
        Assert.Equal(3, Spawned().Length); // checks at 1, 2 and 3 s; the window shuts at 1 + 2.5 s
    }

    // ---- J22: each spawner's own job ----
    [Theory]
    [InlineData("PrefabSpawnerNew")]
    [InlineData("PrefabSpawnerMultiplePrefabs")] // from the "JPSOn" pool
    public void AlarmedSpawnerWaitsForItsSandbagThenSpawnsAtAMarkedSpawnPoint(string script)
    {
        Sandbag bag = null;
        var points = new[] { new Vector3(0, 20, 0), new Vector3(0, -20, 0), new Vector3(20, 0, 0), new Vector3(-20, 0, 0) };
        Mission(() =>
        {
            new GameObject("Pool").AddComponent<SpawnPool>().poolName = "JPSOn";
            var alarm = Host.Prefab("Alarm");
            bag = (Sandbag)Make("Sandbag", new Vector3(50, 0, 0), "isIndestructible", true, "soundAlarmWhenHit", true,
                "soundAlarmPrefab", alarm, "bloodPrefab", alarm);
            var s = Spawner(script, "maximumSpawnCount", 10, "movePrefabsToSpawnPoints", true, "isSpawnedPrefabPooled", true,
                "startSpawningOnlyIfGameobjectIsAlarmed", true, "gameobjectThatGetsAlarmed", bag.gameObject,
                "stopSpawningAfterTime", true, "minLengthOfSpawningInSeconds", 2.5f, "maxLengthOfSpawningInSeconds", 2.5f);
            var marker = Host.Prefab("Marker", g => g.tag = "Marker").transform;
            var move = s.gameObject.AddComponent<MoveMeToSpawnPoints>();
            move.offsetPosition = 1f;
            string[] sides = { "N", "S", "E", "W" };
            for (int i = 0; i < 4; i++)
            {
                var p = new GameObject(sides[i]).transform;
                p.position = points[i];
                Host.Set(move, "spawnPoint" + sides[i], p);
                Host.Set(move, "spawnIdentifier" + sides[i], marker);
            }
        });
        Host.StepSeconds(5);
        Assert.Empty(Spawned());
        bag.TakeDamage(bag.transform.position, Vector3.zero, 1, "Player", 1);
        Host.StepSeconds(8);
        Assert.Equal(3, Spawned().Length); // its time window counts from the alarm
        Vector3 point = points.Single(p => p == Assert.Single(Spawned("Marker")).transform.position);
        Assert.All(Spawned(), g => Assert.InRange(Vector3.Distance(g.transform.position, point), 0f, 1.5f));
    }

    [Theory]
    [InlineData("SpawnCash")]
    [InlineData("SpawnFromList")]
    public void BurstSpawnerSpreadsABurstOverItsDelay(string script)
    {
        Mission(() => Spawner(script, "minSpawn", 4, "maxSpawn", 5, "spawnFrequencyInSeconds", 10f, "spawnDelay", 0.1f));
        Host.StepSeconds(1.05f);
        Assert.Single(Spawned());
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
            var hero = Hero(new Vector3(10, 5, 0)).AddComponent<Player>();
            Host.Set(hero, "startingHP", 100);
            hero.enabled = false; // its Awake alone makes it Player.Current
            Make(script, Vector3.zero, "prefabChoppa", copy, "chanceOfChoppaSpawning", 1f, "maxSpawnY", 20,
                "delayUntilSpawnerBecomesActiveInSeconds", 1f, "spawnFrequencyInSeconds", 1f);
        });
        Host.StepSeconds(20.5f);
        var all = Spawned();
        Assert.Equal(20, all.Length);
        foreach (var c in all)
        {
            bool left = c.transform.position.x < dx;
            Assert.Equal(left ? dx - 80 : dx + 80, c.transform.position.x, 3);
            Assert.InRange(c.transform.position.y, 5f, 24f);
            Assert.Equal(left ? 180f : 0f, c.transform.eulerAngles.z, 1);
            Assert.InRange(c.transform.localScale.x, 0.8f, 1.2f);
        }
        Assert.Contains(all, c => c.transform.position.x < dx);
        Assert.Contains(all, c => c.transform.position.x > dx);
    }

    [Fact]
    public void RingSpawnersPlaceCopiesEvenlyAroundTheirCentre()
    {
        Transform hub = null;
        Mission(() =>
        {
            Make("SpawnAround", new Vector3(1, 1, 0), "prefab", copy, "amount", 4, "offsetAmount", 2f);
            hub = new GameObject("Hub").transform;
            hub.position = new Vector3(10, 0, 0);
            Make("SpawnAroundAndRotate", Vector3.zero, "prefab", copy, "amount", 4, "offsetAmount", 2f, "parent", hub);
        });
        Host.Step(1);
        var ring = Spawned();
        Vector3[] steps = { new Vector3(0, 2, 0), new Vector3(-2, 0, 0), new Vector3(0, -2, 0), new Vector3(2, 0, 0) };
        Assert.Equal(steps.Select(d => new Vector3(1, 1, 0) + d), ring.Take(4).Select(g => g.transform.position));
        Assert.All(ring.Take(4), g => Assert.Equal("SpawnAround", g.transform.parent.name));
        Assert.Equal(steps.Select(d => hub.position + d), ring.Skip(4).Select(g => g.transform.position));
        Assert.All(ring.Skip(4), g => Assert.True(g.transform.parent == hub
            && g.transform.forward == (hub.position - g.transform.position).normalized));
    }

    [Fact]
    public void InstantiatorsSpawnAfterTheirDelayAndOnATouch()
    {
        GameObject mover = null;
        Mission(() =>
        {
            new GameObject("Pool").AddComponent<SpawnPool>().poolName = "Projectiles";
            Make("InstantiateAfterXSeconds", new Vector3(1, 0, 0), "afterDeathPrefab", copy, "afterXSeconds", 1f);
            Make("InstantiateAfterXSeconds", new Vector3(2, 0, 0), "afterDeathPrefab", copy, "afterXSeconds", 1f,
                "isAfterDeathPrefabPooled", true);
            Make("InstantiateOnCollide", new Vector3(5, 0, 0), "myPrefab", copy).gameObject.AddComponent<SphereCollider>();
            mover = new GameObject("Mover");
            mover.transform.position = new Vector3(9, 0, 0);
            mover.AddComponent<SphereCollider>();
            mover.AddComponent<Rigidbody>();
        });
        Host.StepSeconds(0.9f);
        Assert.Empty(Spawned());
        Host.StepSeconds(0.2f);
        Assert.Equal(new[] { new Vector3(1, 0, -1), new Vector3(2, 0, -1) }, Spawned().Select(g => g.transform.position));
        mover.transform.position = new Vector3(5.5f, 0, 0);
        Host.Step(3);
        Assert.Equal(new Vector3(5, 0, -1), Spawned()[2].transform.position);
    }

    // ---- J23: placement, motion and look ----
    [Fact]
    public void PlacersPutTheirObjectWhereTheirRuleSays()
    {
        var at = new Dictionary<string, Transform>();
        string[] cash = { "Green", "Gold", "Silver", "Mixed" };
        Mission(() =>
        {
            for (int i = 0; i < 4; i++)
                new GameObject("Cash") { tag = "CashSpawner" + cash[i] }.transform.position = new Vector3(100 * (i + 1), 50, 7);
            var xyz = new object[] { "minX", 2f, "maxX", 2f, "minY", 3f, "maxY", 3f, "minZ", 4f, "maxZ", 4f,
                "UseLocalSpace", true, "minRadius", 1f, "maxRadius", 3f };
            var parent = new GameObject("Parent").transform;
            parent.position = new Vector3(10, 20, 0);
            foreach (var s in cash.Select(c => "MoveMeToRandomXYZOffsetCash" + c).Append("MoveMeToRandomXYZOffset")
                .Append("MoveMeToRandomXYZOffsetNoParent"))
                at[s] = Make(s, new Vector3(-5, -5, -5), xyz).transform;
            foreach (var s in new[] { "MoveMeToRandomXYZOffsetOfParent", "MoveMeToRandomRadiusOfParent",
                "MoveMeToRandomXYZLocation", "RandomizeMyZLocation" })
                (at[s] = Make(s, Vector3.zero, xyz).transform).parent = parent;
        });
        for (int i = 0; i < 4; i++)
            Assert.Equal(new Vector3(100 * (i + 1) + 2, 53, 4), at["MoveMeToRandomXYZOffsetCash" + cash[i]].position);
        Assert.Equal(new Vector3(102, 53, 4), at["MoveMeToRandomXYZOffset"].position); // from the green marker
        Assert.Equal(new Vector3(-3, -2, 4), at["MoveMeToRandomXYZOffsetNoParent"].position);
        Assert.Equal(new Vector3(12, 23, 4), at["MoveMeToRandomXYZOffsetOfParent"].localPosition);
        Assert.Equal(new Vector3(2, 3, 4), at["MoveMeToRandomXYZLocation"].localPosition);
        Assert.Equal(new Vector3(0, 0, 4), at["RandomizeMyZLocation"].localPosition);
        var r = at["MoveMeToRandomRadiusOfParent"].localPosition;
        Assert.True(r.magnitude <= 3f && r.z == 0f);
    }

    [Fact]
    public void FollowersKeepToThePlayer()
    {
        GameObject hero = null;
        Component[] f = null;
        Mission(() =>
        {
            hero = Hero(Vector3.zero);
            f = new[] { "MoveMeToPlayer", "MoveMeToPlayerAndRotate", "FollowPlayer" }.Select(s => Make(s, new Vector3(9, 9, 9))).ToArray();
        });
        Host.Step(1);
        hero.transform.position = new Vector3(3, 4, 0);
        hero.transform.rotation = Quaternion.Euler(0, 0, 90);
        Host.Step(1);
        Assert.All(f, c => Assert.Equal(hero.transform.position, c.transform.position));
        Assert.Equal(new[] { 0f, 90f, 0f }, f.Select(c => (float)Math.Round(c.transform.eulerAngles.z)));
    }

    [Fact]
    public void OrbitersCircleOrSwingAboutWhereTheyStarted()
    {
        Component xz = null, x = null, xy = null;
        var c = new Vector3(5, 6, 7);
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
            var d = xz.transform.position - c;
            Assert.True(Math.Abs(new Vector2(d.x, d.z).magnitude - 2f) < 1e-3f && d.y == 0);
            d = x.transform.position - c;
            Assert.True(Math.Abs(d.x) <= 3f && d.y == 0 && d.z == 0);
            swing = Math.Max(swing, Math.Abs(d.x));
            d = xy.transform.position - c;
            Assert.True(Math.Abs(d.x) <= 3f && Math.Abs(d.y) <= 1f && Math.Abs(d.z - 0.1f) < 1e-4f);
        }
        Assert.True(swing > 2.9f);
    }

    [Fact]
    public void LookBehavioursHoldRotationScaleAndDepth()
    {
        Component rz = null, scale = null, freeze = null, keep = null, keepUI = null, depth = null;
        Transform parent = null;
        Mission(() =>
        {
            parent = new GameObject("Parent").transform;
            rz = Make("RandomizeZ", Vector3.zero, "minZ", 30f, "maxZ", 30f);
            scale = Make("RandomScale", Vector3.zero, "minScale", 1.1f, "maxScale", 1.1f);
            freeze = Make("ForceFreezeRotation", Vector3.zero, "angles", new Vector3(0, 0, 45), "freezeZ", true);
            keep = Make("dontRotateChild", Vector3.zero);
            keepUI = Make("dontRotateChild", Vector3.zero, "usingUnityUI", true);
            keepUI.gameObject.AddComponent<Image>().rectTransform.anchoredPosition = new Vector2(3, 4);
            depth = Make("RandomizeMyZLocationOnUpdate", Vector3.zero, "minZ", 4f, "maxZ", 4f);
            foreach (var t in new[] { keep, keepUI, depth }) t.transform.parent = parent;
        });
        Host.Step(1);
        parent.rotation = Quaternion.Euler(0, 0, 90);
        freeze.transform.rotation = Quaternion.Euler(0, 0, 10);
        keepUI.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        depth.transform.localPosition = new Vector3(1, 2, 9);
        Host.Step(1);
        Assert.Equal(30f, rz.transform.localEulerAngles.z, 3);
        Assert.Equal(new Vector3(1.1f, 1.1f, 1.1f), scale.transform.localScale);
        Assert.Equal(45f, freeze.transform.eulerAngles.z, 3);
        Assert.All(new[] { keep, keepUI }, k => Assert.Equal(0f, Quaternion.Angle(Quaternion.identity, k.transform.rotation), 3));
        Assert.Equal(new Vector3(3, 4, 0), (Vector3)keepUI.GetComponent<RectTransform>().anchoredPosition);
        Assert.Equal(new Vector3(1, 2, 4), depth.transform.localPosition);
    }

    [Fact]
    public void LookBehavioursSwapSpritesFadeLoopAndShowLater()
    {
        Sprite[] a = { new Sprite(), new Sprite() }, b = { new Sprite(), new Sprite(), new Sprite() };
        SpriteRenderer one = null, two = null, three = null, fade = null;
        Animation anim = null;
        GameObject hidden = null, body = null;
        Mission(() =>
        {
            one = new GameObject("One").AddComponent<SpriteRenderer>();
            two = new GameObject("Two").AddComponent<SpriteRenderer>();
            three = new GameObject("Three").AddComponent<SpriteRenderer>();
            Make("SwapRandomImage", Vector3.zero, "thisSprite", one, "RandomSprites", a);
            Make("SwapRandomMatchingImages", Vector3.zero, "changeSprite1", two, "changeSprite2", three,
                "RandomSpritesSet1", a, "RandomSpritesSet2", b);
            fade = Make("FadeOut", Vector3.zero).gameObject.AddComponent<SpriteRenderer>();
            anim = Make("LoopAnimation", Vector3.zero).gameObject.AddComponent<Animation>();
            hidden = new GameObject("Hidden");
            Make("SetActiveAfterSomeTime", Vector3.zero, "HideInSeconds", 1f, "ObjectToHide", hidden);
            body = Make("DestoryRigidBodyOnStart", Vector3.zero).gameObject;
            body.AddComponent<Rigidbody>();
        });
        Assert.False(hidden.activeSelf);
        var alphas = new List<float>();
        for (int i = 0; i < 12; i++) { Host.Step(1); alphas.Add(fade.color.a); }
        Assert.Contains(one.sprite, a);
        Assert.Equal(Array.IndexOf(a, two.sprite), Array.IndexOf(b, three.sprite));
        Assert.True(alphas.Min() < 0.3f && alphas.Max() > 0.7f); // it blinks every 0.2 s
        Assert.Equal(WrapMode.Loop, anim.wrapMode);
        Assert.Null(body.GetComponent<Rigidbody>());
        Host.StepSeconds(1);
        Assert.True(hidden.activeSelf);
    }
}
