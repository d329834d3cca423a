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
    const int Mission = 3;
    const string Summary = "LevelComplete-001";
    LevelControl lc;
    HUD hud;
    StatsLevelComplete stats;
    Text remaining;

    static Text NewText(string name) => new GameObject(name).AddComponent<Text>();
    static T New<T>(string name) where T : Component => new GameObject(name).AddComponent<T>();
    static bool Done => LevelControl.isLevelComplete;

    // Mission 3's scene as the Inspector would wire it, and the summary scene it ends in.
    void Load(LevelControl.WinConditions win, int difficulty = 2, Action<LevelControl> setup = null)
    {
        Host.Reset();
        PlayerPrefs.SetInt("currentDifficulty", difficulty);
        Host.AddScene(Summary, 10, () => { });
        Host.AddScene("Mission3", Mission, () =>
        {
            var cam = new GameObject("Main Camera") { tag = "MainCamera" };
            hud = New<HUD>("HUD");
            Host.Set(hud, "waveText", NewText("WaveText"));
            Host.Set(hud, "levelObjectiveText", NewText("Objective"));
            stats = New<StatsLevelComplete>("Stats");
            foreach (var f in typeof(StatsLevelComplete).GetFields().Where(f => f.FieldType == typeof(Text)))
                f.SetValue(stats, NewText(f.Name));
            Host.Set(New<KeyInventory>("Keys"), "keyList", new[] { new GameObject("Key1"), new GameObject("Key2"), new GameObject("Key3") });
            var left = New<LevelControlEnemiesRemaining>("Remaining");
            left.TotalNumberOfEnemiesToKill = 2;
            left.enemiesRemainingTextUI = remaining = NewText("RemainingText");

            lc = New<LevelControl>("LevelControl");
            lc.winConditionType = win;
            lc.thisLevelNumberIs = Mission;
            lc.timeToWaitBeforeCountingBegins = 2f;
            lc.dragMainCameraHere = cam.AddComponent<AudioSource>();
            lc.gameOverTextUI = NewText("GameOverText");
            foreach (var f in new[] { "levelCompleteAnimation", "gameOverAnimation" }) Host.Set(lc, f, New<Animator>(f));
            foreach (var f in new[] { "levelCompleteSfx", "gameOverSfx", "msgSFX" }) Host.Set(lc, f, New<AudioSource>(f));
            Host.Set(lc, "hud", hud);
            Host.Set(lc, "spawnEffect", Host.Prefab("SpawnEffect"));
            Host.Set(lc, "spawnPoint", new GameObject("SpawnPoint") { transform = { position = new Vector3(10, 5, 0) } }.transform);
            Host.Set(lc, "waves", new Wave[0]);
            Host.Set(lc, "keyNumsToCollectList", new[] { 1, 3 });
            Host.Set(lc, "KillNumberOfEnemies", 2);
            Host.Set(lc, "killSpecificEnemyGameObject", "Boss");
            setup?.Invoke(lc);
        });
        Host.LoadScene("Mission3");
    }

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

    static bool StepUntilSummary() => Host.Step(1200, () => SceneManager.GetActiveScene().name == Summary);

    [Fact]
    public void WonMission_KillAllEnemiesByThePlayer_SavesProgressAndLoadsTheSummary()
    {
        GameObject a = null, b = null;
        Load(LevelControl.WinConditions.KillAllEnemies, 3, l =>
        {
            l.showStartTextForNoneWaveLevel = true;
            l.startTextForNoneWaveLevel = "Kill them all";
            a = Enemy("Enemy A", new Vector3(3, 0, 0));
            b = Enemy("Enemy B", new Vector3(-3, 0, 0));
        });
        Host.StepSeconds(1f);
        Assert.Equal("Kill them all", hud.WaveText);
        Assert.Equal("Kill them all", hud.levelObjective);
        Host.StepSeconds(5f);
        Shoot(a);
        Host.Step(3);
        Assert.Equal("1", remaining.text);
        Assert.False(Done);

        Shoot(b);
        Assert.True(StepUntilSummary());
        foreach (var (key, value) in new[] { ("highestLevel", 3), ("level3", 3), ("lastLevelResult", 3), ("newMissionComplete", 1),
            ("lastLevelPlayed", 3), ("totalEnemiesKilled", 2), ("lastLevelKillsByPlayer", 2), ("player0TotalKills", 2),
            ("totalPlayerBulletsKills", 2), ("totalEnemyDeathsByBullets", 2), ("totalXP", 10), ("player0XP", 10) })
            Assert.Equal((key, value), (key, PlayerPrefs.GetInt(key)));
        Host.Step();
        Assert.Equal("2", stats.EnemiesKilledTextUI.text);
        Assert.Equal("( 100% )", stats.PlayerEnemyKillPercentageTextUI.text);
        Assert.Equal("missionComplete", UnityEngine.Analytics.Analytics.Sent.Last().name);
    }
}
