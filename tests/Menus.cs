using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The menu scene the menu tests share: PlayerData with three soldiers and four ranks, then what
/// each test builds; the scenes the menus load are registered empty.
/// </summary>
static class Menus
{
    public static Sprite[] Sprites(string prefix, int n) => Enumerable.Range(0, n).Select(i => new Sprite { name = prefix + i }).ToArray();

    public static void Menu(Action build, params (string key, int value)[] prefs)
    {
        Host.Reset();
        foreach (var (key, value) in prefs) PlayerPrefs.SetInt(key, value);
        Host.AddScene("F2P-Main-Menu", 0, () =>
        {
            var data = new GameObject("PlayerData").AddComponent<PlayerData>();
            data.playerList = new[]
            {
                new PlayerList { playerNames = "Rookie", UnlockOnLevel = 100, StartValueSkill1 = 2 },
                new PlayerList { playerNames = "Gunner", UnlockOnLevel = 1, CostInCoins = 100, UnlockOnRankNumber = 1 },
                new PlayerList { playerNames = "Sniper", CostInMedals = 50, UnlockOnRankNumber = 2 },
            };
            data.playerRankNames = new[] { "Private", "Corporal", "Sergeant", "Major" };
            data.playerRankSprites = Sprites("rank", 4);
            data.XPLevels = new[] { 0, 100, 300, 700 };
            build();
        });
        Host.AddScene("Mission-001", 1, () => { });
        Host.AddScene("Mission-002", 2, () => { });
        Host.AddScene("Steam-Player", 5, () => { });
        Host.LoadScene("F2P-Main-Menu");
    }

    /// <summary>A new object with the script, its fields set as given and the rest filled.</summary>
    public static T Make<T>(string name, params (string field, object value)[] fields) where T : MonoBehaviour
    {
        var c = new GameObject(name).AddComponent<T>();
        foreach (var (field, value) in fields) Host.Set(c, field, value);
        return Inspector.Fill(c);
    }

    public static bool Shown(Component c, string field) => Host.Get<GameObject>(c, field).activeSelf;
    public static string Text(Component c, string field) => Host.Get<Text>(c, field).text;
}
