/*
 * Runs one mission scene through its whole life and checks how LevelControl ends it. Load
 * registers an empty summary scene and a mission scene, then loads the mission. The mission's
 * build callback creates the HUD, StatsLevelComplete, KeyInventory and the enemies-remaining
 * counter, and wires a LevelControl by reflection. Each test then advances time and acts as the
 * game would: it shoots enemies, calls static hooks, collects keys or destroys objects. It checks
 * the static completion flag, the HUD text, the PlayerPrefs values saved on a win or a loss, and
 * the last analytics event sent. Load must come first in every test, since it begins with
 * Host.Reset and clears the stats singleton.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// J12: a mission runs through LevelControl (HUD, StatsLevelComplete, LevelControlEnemiesRemaining,
// KeyInventory) and is won or lost, saving progress.
public class LevelControlTests
{
    /// <summary>
    /// Used both as LevelControl's level number and as the mission scene's build index, so the
    /// saved per-level key the tests read is "level3".
    /// </summary>
    const int Mission = 3;
    /// <summary>
    /// Reaching this scene is how a test sees the mission ended, won or lost; StepUntilSummary
    /// waits for it by name.
    /// </summary>
    const string Summary = "LevelComplete-001";
    /// <summary>
    /// These fields are set inside the scene-build callback, so they point at the objects of the
    /// last Load and hold nothing before it.
    /// </summary>
    LevelControl lc;
    HUD hud;
    StatsLevelComplete stats;
    Text remaining;

    static Text NewText(string name) => new GameObject(name).AddComponent<Text>();
    static T New<T>(string name) where T : Component => new GameObject(name).AddComponent<T>();
    /// <summary>
    /// The completion flag is static on LevelControl, so it is read without the instance.
    /// </summary>
    static bool Done => LevelControl.isLevelComplete;

    // Mission 3's scene as the Inspector would wire it, and the summary scene it ends in.
    void Load(LevelControl.WinConditions win, int difficulty = 2, Action<LevelControl> setup = null)
    {
        Host.Reset();
        StatsLevelComplete.instance = null; // a persistent singleton: the last test's would survive
        // The difficulty saved here is what a win records, e.g. difficulty 3 in the won-mission
        // test gives "level3" = 3 and "lastLevelResult" = 3.
        PlayerPrefs.SetInt("currentDifficulty", difficulty);
        // The summary scene builds nothing; tests only check that it becomes the active scene.
        Host.AddScene(Summary, 10, () => { });
        Host.AddScene("Mission3", Mission, () =>
        {
            var cam = new GameObject("Main Camera") { tag = "MainCamera" };
            hud = New<HUD>("HUD");
            Host.Set(hud, "waveText", NewText("WaveText"));
            Host.Set(hud, "levelObjectiveText", NewText("Objective"));
            stats = New<StatsLevelComplete>("Stats");
            // Every public Text field of StatsLevelComplete gets its own Text, so each label the
            // summary writes has a target. The won test reads EnemiesKilledTextUI and
            // PlayerEnemyKillPercentageTextUI.
            foreach (var f in typeof(StatsLevelComplete).GetFields().Where(f => f.FieldType == typeof(Text)))
                f.SetValue(stats, NewText(f.Name));
            // Three key objects; the key numbers asked for below are 1 and 3, so the theory's '1'
            // step alone does not meet CollectKeys.
            Host.Set(New<KeyInventory>("Keys"), "keyList", new[] { new GameObject("Key1"), new GameObject("Key2"), new GameObject("Key3") });
            var left = New<LevelControlEnemiesRemaining>("Remaining");
            // Two enemies to kill, matching the two the kill tests place, so one kill leaves the
            // counter at "1".
            left.TotalNumberOfEnemiesToKill = 2;
            left.enemiesRemainingTextUI = remaining = NewText("RemainingText");

            lc = New<LevelControl>("LevelControl");
            lc.winConditionType = win;
            lc.thisLevelNumberIs = Mission;
            // This 2 s wait is the theory's 'w' step; KillAllEnemies is only met after it has
            // passed.
            lc.timeToWaitBeforeCountingBegins = 2f;
            lc.dragMainCameraHere = cam.AddComponent<AudioSource>();
            lc.gameOverTextUI = NewText("GameOverText");
            // Separate objects for each animator and sound, so a test can read the triggers on
            // gameOverAnimation or the plays on msgSFX.
            foreach (var f in new[] { "levelCompleteAnimation", "gameOverAnimation" }) Host.Set(lc, f, New<Animator>(f));
            foreach (var f in new[] { "levelCompleteSfx", "gameOverSfx", "msgSFX" }) Host.Set(lc, f, New<AudioSource>(f));
            Host.Set(lc, "hud", hud);
            // The spawn effect is tagged "SpawnFx" so the wave test can count the live effects by
            // tag.
            Host.Set(lc, "spawnEffect", Host.Prefab("SpawnEffect", g => g.tag = "SpawnFx"));
            // The wave test checks that every spawned enemy lands within 1.001 units of (10, 5,
            // 0).
            Host.Set(lc, "spawnPoint", new GameObject("SpawnPoint") { transform = { position = new Vector3(10, 5, 0) } }.transform);
            // No waves by default; the wave tests replace this array in their setup.
            Host.Set(lc, "waves", new Wave[0]);
            // Defaults the win-condition theory relies on: keys 1 and 3, two counted kills, and
            // the object named "Boss" as the specific enemy.
            Host.Set(lc, "keyNumsToCollectList", new[] { 1, 3 });
            Host.Set(lc, "KillNumberOfEnemies", 2);
            Host.Set(lc, "killSpecificEnemyGameObject", "Boss");
            // Setup runs after all defaults are set, so it can override any of them and add its
            // own objects to the mission scene.
            setup?.Invoke(lc);
        });
        Host.LoadScene("Mission3");
    }

    /// <summary>
    /// A stationary enemy whose death adds to the kill total and gives 5 XP at XpPlayerHard. The
    /// won test, at difficulty 3, expects two kills to save 10 XP.
    /// </summary>
    static GameObject Enemy(string name, Vector3 at)
    {
        var e = new GameObject(name) { tag = "Enemy", transform = { position = at } };
        e.AddComponent<Rigidbody>();
        var ai = e.AddComponent<GenericEnemy>();
        Host.Set(ai, "isEnemyStationary", true);
        Host.Set(ai, "addToKillTotalOnDeath", true);
        Host.Set(ai, "XpPlayerHard", 5);
        Host.Set(ai, "bloodPrefab", Host.Prefab("Blood"));
        Host.Set(ai, "deathPrefab", Host.Prefab("Death"));
        return e;
    }

    // What a player's bullet does to an enemy: a hit of 10 (type 1) owned by "Player".
    static void Shoot(GameObject enemy) =>
        enemy.GetComponent<GenericEnemy>().TakeDamage(enemy.transform.position, Vector3.up, 10, "Player", 1);

    /// <summary>
    /// FindGameObjectsWithTag returns only active objects, so destroyed enemies drop out of the
    /// count.
    /// </summary>
    static GameObject[] Enemies() => GameObject.FindGameObjectsWithTag("Enemy");
    static Wave NewWave(string text, string prefab, int count) =>
        new Wave { text = text, prefabEnemy1 = Host.Prefab(prefab, g => g.tag = "Enemy"), numEnemy1 = count };
    /// <summary>
    /// Gives up after 1200 frames and returns false; the None row of the theory relies on that
    /// false.
    /// </summary>
    static bool StepUntilSummary() => Host.Step(1200, () => SceneManager.GetActiveScene().name == Summary);

    [Fact]
    public void WonMission_KillAllEnemiesByThePlayer_SavesProgressAndLoadsTheSummary()
    {
        // The enemies are created during the scene build, so they are caught here for the test
        // body to shoot.
        GameObject a = null, b = null;
        Load(LevelControl.WinConditions.KillAllEnemies, 3, l =>
        {
            l.showStartTextForNoneWaveLevel = true;
            l.startTextForNoneWaveLevel = "Kill them all";
            a = Enemy("Enemy A", new Vector3(3, 0, 0));
            b = Enemy("Enemy B", new Vector3(-3, 0, 0));
        });
        // One second in, the start text for a level without waves is on the HUD both as wave text
        // and as objective. The next 5 s pass the 2 s counting wait.
        Host.StepSeconds(1f);
        Assert.Equal("Kill them all", hud.WaveText);
        Assert.Equal("Kill them all", hud.levelObjective);
        Host.StepSeconds(5f);
        Shoot(a);
        // Three frames let the kill reach the counter: 2 to kill − 1 killed = "1".
        Host.Step(3);
        Assert.Equal("1", remaining.text);
        Assert.False(Done);

        Shoot(b);
        Assert.True(StepUntilSummary());
        // A win on difficulty 3 stores 3 for the level and the result. Kill counts are 2, and XP
        // is 2 kills × 5 = 10.
        foreach (var (key, value) in new[] { ("highestLevel", 3), ("level3", 3), ("lastLevelResult", 3), ("newMissionComplete", 1),
            ("lastLevelPlayed", 3), ("totalEnemiesKilled", 2), ("lastLevelKillsByPlayer", 2), ("player0TotalKills", 2),
            ("totalPlayerBulletsKills", 2), ("totalEnemyDeathsByBullets", 2), ("totalXP", 10), ("player0XP", 10) })
            Assert.Equal((key, value), (key, PlayerPrefs.GetInt(key)));
        // One more frame so the summary's stats are shown; 2 of 2 kills by the player gives "(
        // 100% )".
        Host.Step();
        Assert.Equal("2", stats.EnemiesKilledTextUI.text);
        Assert.Equal("( 100% )", stats.PlayerEnemyKillPercentageTextUI.text);
        Assert.Equal("missionComplete", UnityEngine.Analytics.Analytics.Sent.Last().name);
    }

    [Fact]
    public void LostMission_GameOverShowsTheKillerSlowsTimeAndSavesAFailure()
    {
        GameObject a = null;
        // Two enemies are placed but only one is shot, so the failure saves kill totals of 1.
        Load(LevelControl.WinConditions.KillAllEnemies, 2, l => { a = Enemy("Enemy A", Vector3.zero); Enemy("Enemy B", Vector3.right); });
        Host.StepSeconds(1f);
        Shoot(a);
        // What the player's death does when a rocket kills him.
        LevelControl.IncrementPlayerDeathsByRocketsTotal();
        LevelControl.SetGameOverText(2);
        LevelControl.GameOver();
        // slowest records the lowest timeScale seen while waiting and last the final one. The
        // asserts expect a slow-down to about 0.25–0.31 and a return to about 1 before the summary
        // loads.
        float slowest = 1f, last = 1f;
        Assert.True(Host.Step(1200, () =>
        {
            if (SceneManager.GetActiveScene().name == Summary) return true;
            slowest = Math.Min(slowest, last = Time.timeScale);
            return false;
        }));
        Assert.InRange(slowest, 0.25f, 0.31f);
        Assert.InRange(last, 0.99f, 1.03f);
        Assert.False(Done);
        Assert.Equal("Death by Rocket!", lc.gameOverTextUI.text);
        Assert.Contains("GameOver", Host.Get<Animator>(lc, "gameOverAnimation").triggers);
        // A loss saves result 0 and sets "level3" and "highestLevel" to 0. newMissionComplete
        // becomes 2, where a win gives 1.
        foreach (var (key, value) in new[] { ("newMissionComplete", 2), ("lastLevelResult", 0), ("level3", 0), ("highestLevel", 0),
            ("totalEnemiesKilled", 1), ("totalPlayerDeathsByRockets", 1), ("lastLevelKillsByPlayer", 1) })
            Assert.Equal((key, value), (key, PlayerPrefs.GetInt(key)));
        Assert.Equal("missionFailed", UnityEngine.Analytics.Analytics.Sent.Last().name);
    }

    // Each condition gets every other kind of progress first (not enough), then its own step.
    // Steps: t touch object, b "Boss" destroyed, 1/3 key collected, k a kill counted, g "Grunt"
    // destroyed, w the counting wait (2 s) passed.
    [Theory]
    [InlineData(LevelControl.WinConditions.None, "tb13kkgw", "", false)]
    [InlineData(LevelControl.WinConditions.TouchGameObject, "b13kkgw", "t", true)]
    [InlineData(LevelControl.WinConditions.KillSpecificEnemy, "t13kkgw", "b", true)]
    [InlineData(LevelControl.WinConditions.KillSpecificEnemyAndTouchGameobject, "b13kkgw", "t", true)]
    [InlineData(LevelControl.WinConditions.CollectKeys, "tb1kkgw", "3", true)]
    [InlineData(LevelControl.WinConditions.KillNumberOfEnemies, "tb13kgw", "k", true)]
    [InlineData(LevelControl.WinConditions.KillAllEnemies, "t13kkg", "w", true)]
    public void WinConditions_CompleteWhenAndOnlyWhenMet(LevelControl.WinConditions win, string before, string last, bool won)
    {
        GameObject boss = null, grunt = null;
        Load(win, 2, l =>
        {
            // One enemy left on the scene is enough to win. In the KillAllEnemies row, "g" removes
            // the grunt, so only the boss remains, and "w" then passes the counting wait.
            l.numEnemiesOnSceneToWin = 1;
            boss = new GameObject("Boss") { tag = "Enemy" };
            grunt = new GameObject("Grunt") { tag = "Enemy" };
        });
        // Half a second for the scene to start, well short of the 2 s counting wait.
        Host.StepSeconds(0.5f);
        void Do(char step)
        {
            if (step == 't') LevelControl.touchToWinComplete = true;
            if (step == 'b') UnityEngine.Object.Destroy(boss);
            if (step == 'g') UnityEngine.Object.Destroy(grunt);
            // step − '0' turns the character '1' or '3' into key number 1 or 3.
            if (step == '1' || step == '3') KeyInventory.checkIfPlayerHasKeys(step - '0');
            if (step == 'k') LevelControl.IncrementKillTotal();
            // Each step advances 0.1 s except 'w', so the KillAllEnemies row's earlier steps end
            // at 0.5 + 6 × 0.1 = 1.1 s, still inside the wait.
            Host.StepSeconds(step == 'w' ? 2f : 0.1f);
        }
        foreach (char step in before) Do(step);
        Assert.False(Done);
        foreach (char step in last) Do(step);
        Assert.Equal(won, Done);
        // With None, the flag never sets and the summary is not reached within the frame limit.
        Assert.Equal(won, StepUntilSummary());
    }

    [Fact]
    public void DefeatAllWaves_ShowsEachWaveSpawnsItAtTheSpawnPointAndWaitsForItsEnemies()
    {
        // Two waves: two "Grunt" enemies, then one "Heavy".
        Load(LevelControl.WinConditions.DefeatAllWaves, 2, l => Host.Set(l, "waves", new[] { NewWave("Wave one", "Grunt", 2), NewWave("Wave two", "Heavy", 1) }));
        Host.StepSeconds(2f);
        Assert.Equal("Wave one", hud.WaveText);
        // The first wave's text comes with exactly one message sound.
        Assert.Equal(1, Host.Get<AudioSource>(lc, "msgSFX").plays);
        Host.StepSeconds(4.3f);
        // After 4.3 s more, both grunts have spawned, each near the spawn point with its own
        // effect.
        Assert.Equal(2, Enemies().Length);
        Assert.All(Enemies(), e => Assert.InRange(Vector3.Distance(e.transform.position, new Vector3(10, 5, 0)), 0f, 1.001f));
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("SpawnFx").Length);
        // Thirty seconds later the effects are gone but the enemies remain, and the mission is not
        // won. The wave waits on its enemies, not on time.
        Host.StepSeconds(30f);
        Assert.Equal(0, GameObject.FindGameObjectsWithTag("SpawnFx").Length);
        Assert.Equal(2, Enemies().Length);
        Assert.False(Done);

        // Clearing wave one lets wave two's text appear 2 s later.
        foreach (var e in Enemies()) UnityEngine.Object.Destroy(e);
        Host.StepSeconds(2f);
        Assert.Equal("Wave two", hud.WaveText);
        Host.StepSeconds(4f);
        Assert.Equal("Heavy(Clone)", Assert.Single(Enemies()).name);
        Assert.False(Done);
        UnityEngine.Object.Destroy(Enemies()[0]);
        // Three frames after the last wave enemy is destroyed, the mission is complete.
        Host.Step(3);
        Assert.True(Done);
        Assert.True(StepUntilSummary());
    }

    // MEND: the combined condition needs the waves defeated and the enemies killed, in either order.
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void DefeatWavesAndKillEnemies_NeedsBoth(bool guardKilledLast)
    {
        GameObject guard = null;
        Load(LevelControl.WinConditions.DefeatWavesAndKillEnemies, 2, l =>
        {
            Host.Set(l, "waves", new[] { NewWave("Wave one", "Grunt", 1) });
            // The guard is an enemy placed in the scene, outside any wave.
            guard = new GameObject("Guard") { tag = "Enemy" };
        });
        Host.StepSeconds(1f);
        if (!guardKilledLast) UnityEngine.Object.Destroy(guard);
        Host.StepSeconds(2f);
        Assert.False(Done);
        // By 9 s the single wave grunt has spawned, yet the flag stays false while the wave is
        // alive.
        Host.StepSeconds(6f);
        var grunt = Enemies().Single(e => e.name == "Grunt(Clone)");
        Assert.False(Done);
        UnityEngine.Object.Destroy(grunt);
        Host.StepSeconds(1f);
        // Only the run that killed the guard first is done once the grunt dies; otherwise the
        // guard's death completes it three frames later.
        Assert.Equal(!guardKilledLast, Done);
        UnityEngine.Object.Destroy(guard);
        Host.Step(3);
        Assert.True(Done);
    }

    // "level{n}" keeps the hardest difficulty the mission was won on; "highestLevel" only rises.
    [Fact]
    public void Win_NeverLowersTheSavedLevelAndHighestLevel()
    {
        Load(LevelControl.WinConditions.TouchGameObject, 1, l =>
        {
            PlayerPrefs.SetInt("level3", 3);
            PlayerPrefs.SetInt("highestLevel", 5);
        });
        Host.Step();
        LevelControl.touchToWinComplete = true;
        Assert.True(StepUntilSummary());
        // lastLevelResult records this win's difficulty of 1, while "level3" keeps 3 and
        // "highestLevel" keeps 5.
        Assert.Equal((3, 5, 1, 1), (PlayerPrefs.GetInt("level3"), PlayerPrefs.GetInt("highestLevel"),
            PlayerPrefs.GetInt("lastLevelResult"), PlayerPrefs.GetInt("newMissionComplete")));
    }
}
