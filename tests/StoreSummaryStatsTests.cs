/*
 * Runs the menu-side screens (sidekick recruiting, the store, the mission summary, lifetime stats
 * and test switches) and checks PlayerPrefs and on-screen texts after button calls. Each test
 * creates its objects inside a build callback passed to Menu, links them by field name, and acts
 * only after Menu returns with the given prefs in place. Purchases are checked as balance
 * arithmetic: the cost leaves totalMedals or totalCoins and the bought amount arrives. The summary
 * and stats tests feed saved progress keys and check the derived texts, the rewards and the scene
 * each navigation button loads.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Menus;

/// <summary>J6 sidekick recruitment, J7 store, J8 mission summary, J9 lifetime stats, J11 test switches.</summary>
public class StoreSummaryStatsTests
{
    /// <summary>
    /// Wraps Menus.Menu so every scene built here also gets a MissionData with two mission names;
    /// the summary test's lastLevelPlayed 2 comes out as "Bridge".
    /// </summary>
    static void Menu(Action build, params (string key, int value)[] prefs) => Menus.Menu(() =>
    {
        new GameObject("MissionData").AddComponent<MissionData>().missionNames = new[] { "Beach", "Bridge" };
        build();
    }, prefs);

    /// <summary>
    /// Links the top bar to the object found as PlayerData, so it must be called inside a build
    /// callback; GameObject.Find returns null when no such object exists yet.
    /// </summary>
    static DisplayStats TopBar() => Make<DisplayStats>("TopUI", ("PlayerDataGameObject", GameObject.Find("PlayerData")));

    [Fact]
    public void SidekicksAreRecruitedWhenAffordableAndSelected()
    {
        // Filled in by the build callback, so these are usable only after Menu has returned.
        SidekickPopup popup = null;
        SidekickButton[] buttons = null;
        // The prefs give 40 medals and 100 coins, with sidekicks 1 and 2 unlocked but not yet
        // purchased.
        Menu(() =>
        {
            // Indexed from 0: Scout costs nothing, Medic costs 30 medals with skills 3 and 10, and
            // Heavy costs 500 coins.
            new GameObject("SidekickData").AddComponent<SidekickData>().sidekickList = new[]
            {
                new SidekickList { sidekickName = "Scout" },
                new SidekickList { sidekickName = "Medic", CostInMedals = 30, StartValueSkill1 = 3, StartValueSkill2 = 10, HasSpecialSkill = true, SpecialSkillText = "Heals" },
                new SidekickList { sidekickName = "Heavy", CostInCoins = 500 },
            };
            var popupObject = new GameObject("SidekickPopup");
            // Each button gets its index as sidekickNumber and the popup object, which exists
            // before its SidekickPopup component is added.
            buttons = Enumerable.Range(0, 3).Select(i => Make<SidekickButton>("SidekickButton" + i, ("sidekickNumber", i), ("SidekickPopupGameObject", popupObject))).ToArray();
            popup = popupObject.AddComponent<SidekickPopup>();
            popup.SidekickPortraits = Sprites("portrait", 3);
            popup.SidekickPortraitsLocked = Sprites("locked", 3);
            popup.SidekickRankIcons = Sprites("icon", 4);
            Host.Set(popup, "SidekickButtons", buttons.Select(b => b.gameObject).ToArray());
            Host.Set(popup, "TopUIGameObject", TopBar().gameObject);
            // Slots are numbered 1 to 4 and each has five stars, so a skill value above five can
            // light no more than all five.
            for (int i = 1; i <= 4; i++)
            {
                var bar = Make<SidekickSkillsBar>("SkillSlot" + i, ("skillNumber", i));
                bar.ListOfSkills = Enumerable.Range(0, 5).Select(k => new GameObject("star")).ToArray();
                Host.Set(popup, "SkillSlot" + i, bar.gameObject);
            }
            Inspector.Fill(popup);
        }, ("totalMedals", 40), ("totalCoins", 100), ("sidekick1Unlocked", 1), ("sidekick2Unlocked", 1));

        // Medic costs 30 and 40 medals are held, so purchase is offered; skill 1 at 3 lights three
        // of the five stars.
        popup.SelectSidekick(1);
        Assert.True(Shown(popup, "ButtonPurchase"));
        Assert.Equal("Heals", Text(popup, "SidekickSpecialSkillText"));
        Assert.Equal(3, Host.Get<GameObject>(popup, "SkillSlot1").GetComponent<SidekickSkillsBar>().ListOfSkills.Count(s => s.activeSelf));
        // Level 10 on a bar of five stars lights all five.
        Assert.Equal(5, Host.Get<GameObject>(popup, "SkillSlot2").GetComponent<SidekickSkillsBar>().ListOfSkills.Count(s => s.activeSelf));
        // 40 - 30 leaves 10 medals, sidekick1Purchased is saved, and the select button replaces
        // the purchase button.
        popup.ButtonPurchaseSidekick();
        Assert.Equal(10, PlayerPrefs.GetInt("totalMedals"));
        Assert.Equal(1, PlayerPrefs.GetInt("sidekick1Purchased"));
        Assert.True(Shown(popup, "ButtonSelect"));

        // Selecting saves the index and swaps the select button for the selected marker, both on
        // the popup and on the sidekick's own button.
        popup.ButtonSelectSidekick();
        Assert.Equal(1, PlayerPrefs.GetInt("sidekickSelected"));
        Assert.True(Shown(popup, "CurrentlySelected") && !Shown(popup, "ButtonSelect"));
        Assert.True(Shown(buttons[1], "SelectedGameobject"));

        // 500 coins are wanted where there are 100: no purchase is offered.
        popup.SelectSidekick(2);
        Assert.True(Shown(popup, "ButtonNotEnough") && !Shown(popup, "ButtonPurchase"));
        // Even when the confirm popup is opened directly, an unaffordable sidekick gets no confirm
        // button.
        popup.OpenConfirmPopup();
        Assert.False(Shown(popup, "ConfirmBuyButton"));
    }

    /// <summary>
    /// Returns the Purchaser and top bar through out parameters copied from locals, because a C#
    /// lambda cannot capture out parameters; the scene starts with 120 medals and lastLevelPlayed
    /// 1.
    /// </summary>
    static Store StoreScene(out Purchaser purchaser, out DisplayStats top)
    {
        Store store = null;
        Purchaser iap = null;
        DisplayStats bar = null;
        Menu(() =>
        {
            bar = TopBar();
            var summary = Make<MissionSummary>("MissionSummary");
            var iapObject = new GameObject("IAP");
            iap = iapObject.AddComponent<Purchaser>();
            store = new GameObject("Store").AddComponent<Store>();
            Host.Set(iap, "store", store);
            // Two items priced in medals: Coins gives 1000 for 50 and Chest gives 9000 for 400, so
            // only Coins fits in 120 medals.
            store.storeItemList = new[] { new StoreItemList { ItemName = "Coins", ItemAmount = 1000, ItemCost = 50 }, new StoreItemList { ItemName = "Chest", ItemAmount = 9000, ItemCost = 400 } };
            // Three in-app packs of 100, 300 and 900; the IAP test buys the second.
            store.storeIAPList = new[] { new StoreIAPList { IAPAmount = 100 }, new StoreIAPList { IAPAmount = 300 }, new StoreIAPList { IAPAmount = 900 } };
            Host.Set(store, "IAPGameobject", iapObject);
            Host.Set(store, "TopUIGameObject", bar.gameObject);
            Host.Set(store, "MissionSummaryGameObject", summary.gameObject);
            var fx = new GameObject("CoinFX").AddComponent<TweenFxToTopUI>();
            Inspector.Fill(fx);
            Host.Set(store, "BuyStoreItemFX", fx.gameObject);
            Host.Set(store, "BuyIAPItemFX", Inspector.Fill(new GameObject("MedalFX").AddComponent<TweenFxToTopUI>()).gameObject);
            Inspector.Fill(store);
        }, ("totalMedals", 120), ("lastLevelPlayed", 1));
        purchaser = iap;
        top = bar;
        return store;
    }

    [Fact]
    public void StoreSellsCoinsForMedalsOnlyWhenAffordable()
    {
        Store store = StoreScene(out _, out DisplayStats top);
        // Items are chosen by a number that starts at 1 here: 2 is the Chest at 400, more than the
        // 120 medals held.
        store.SelectItemGoToConfirm(2);
        Assert.True(Shown(store, "BuyButtonNotEnough") && !Shown(store, "BuyButtonPurchase"));

        store.SelectItemGoToConfirm(1);
        Assert.True(Shown(store, "BuyButtonPurchase"));
        // 120 - 50 = 70 medals and 0 + 1000 coins, and the top bar shows 70 at once.
        store.ButtonPurchaseStoreItem();
        Assert.Equal(70, PlayerPrefs.GetInt("totalMedals"));
        Assert.Equal(1000, PlayerPrefs.GetInt("totalCoins"));
        Assert.Equal("70", Text(top, "totalMedalsTextUI"));
        var fx = Host.Get<GameObject>(store, "BuyStoreItemFX");
        Assert.True(fx.activeSelf);
        Assert.Equal("1000", Host.Get<Text>(fx.GetComponent<TweenFxToTopUI>(), "amountText").text);
        // The coin effect that showed "1000" has hidden itself again within 3.2 seconds.
        Host.StepSeconds(3.2f);
        Assert.False(fx.activeSelf);
    }

    [Fact]
    public void InAppPacksRewardOnlyAPaidPurchase()
    {
        Store store = StoreScene(out Purchaser purchaser, out DisplayStats top);
        Assert.Equal("coinpack2", Text(store, "iapButton2Title"));
        Assert.Equal("300", Text(store, "iapButton2Amount"));

        // While PurchasesSucceed is false the purchases do not complete, so neither the medals nor
        // the no-ads flag change.
        purchaser.BuyCoinPack2();
        purchaser.BuyNoAds();
        Assert.Equal(120, PlayerPrefs.GetInt("totalMedals"));
        Assert.Equal(0, PlayerPrefs.GetInt("turnOffAds"));

        // PurchasesSucceed is static, so the finally block resets it for later tests even if a
        // purchase throws.
        UnityPurchasing.PurchasesSucceed = true;
        try
        {
            purchaser.BuyCoinPack2();
            purchaser.BuyNoAds();
        }
        finally { UnityPurchasing.PurchasesSucceed = false; }
        // Pack 2 adds its 300: 120 + 300 = 420, and no-ads is saved and its button hidden.
        Assert.Equal(420, PlayerPrefs.GetInt("totalMedals"));
        Assert.Equal(1, PlayerPrefs.GetInt("turnOffAds"));
        Assert.False(Shown(store, "NoAdsButton"));
        // The top bar shows the new medal count only after a delay, within 2.1 seconds.
        Host.StepSeconds(2.1f);
        Assert.Equal("420", Text(top, "totalMedalsTextUI"));
    }

    /// <summary>
    /// Builds a MissionSummary that pays 300 coins and 3 medals at tier 3 and 100 coins at tier 1,
    /// with the prefs standing for the mission just played.
    /// </summary>
    static MissionSummary Summary(params (string key, int value)[] prefs)
    {
        MissionSummary summary = null;
        Menu(() =>
        {
            var top = TopBar();
            var promotion = Make<RankPromotionPopup>("RankPromotionPopup");
            promotion.gameObject.AddComponent<Animator>();
            summary = Make<MissionSummary>("MissionSummary", ("RankPromotionPopup", promotion.gameObject), ("TopUIGameObject", top.gameObject),
                ("HeaderWin", "MISSION COMPLETE"), ("HeaderFail", "MISSION FAILED"), ("SubheaderWin", ""), ("SubheaderFail", ""), ("CoinRewardTier3", 300), ("MedalRewardTier3", 3), ("CoinRewardTier1", 100),
                ("CoinAwardFX", Inspector.Fill(new GameObject("CoinFX").AddComponent<TweenFxToTopUI>()).gameObject),
                ("MedalAwardFX", Inspector.Fill(new GameObject("MedalFX").AddComponent<TweenFxToTopUI>()).gameObject));
        }, prefs);
        return summary;
    }

    [Fact]
    public void MissionSummaryGrantsTheRewardForTheDifficultyOnce()
    {
        // newMissionComplete 1 marks a win; mission 2 was played at difficulty 3, and the player
        // made 2 of the 3 kills.
        var prefs = new[] { ("newMissionComplete", 1), ("lastLevelPlayed", 2), ("level2Selected", 3), ("totalCoins", 5), ("lastLevelKillsTotal", 3), ("lastLevelKillsByPlayer", 2) };
        MissionSummary summary = Summary(prefs);
        Assert.Equal("MISSION COMPLETE", Text(summary, "HeaderTextUI"));
        Assert.Equal("Bridge", Text(summary, "MissionNameTextUI"));
        Assert.Equal("Mission Difficulty = EXTREME", Text(summary, "MissionDifficultyTextUI"));
        // 2 / 3 shows as 66, with the fraction cut off, not rounded up to 67.
        Assert.Equal("( 66% )", Text(summary, "EnemyKillsPlayerPercentageTextUI"));
        // Difficulty 3 pays tier 3: 5 + 300 = 305 coins and 0 + 3 medals.
        Assert.Equal(305, PlayerPrefs.GetInt("totalCoins"));
        Assert.Equal(3, PlayerPrefs.GetInt("totalMedals"));
        Assert.True(Shown(summary, "ButtonNextMissionGameobject") && !Shown(summary, "ButtonReplayMissionGameobject"));
        // Within 0.6 s the summary clears newMissionComplete, which is why reloading the menu
        // below pays nothing more.
        Host.StepSeconds(0.6f);
        Assert.Equal(0, PlayerPrefs.GetInt("newMissionComplete"));

        // Back in the menu later: the result was shown once, and the reward is not given again.
        Host.LoadScene("F2P-Main-Menu");
        Assert.Equal(305, PlayerPrefs.GetInt("totalCoins"));
        // Replay loads the scene named for lastLevelPlayed, here Mission-002.
        summary.ButtonReplayMission();
        Host.Step();
        Assert.Equal("Mission-002", SceneManager.GetActiveScene().name);

        // A failed mission shows the fail state and rewards nothing.
        summary = Summary(("newMissionComplete", 2), ("lastLevelPlayed", 1), ("level1Selected", 1));
        Assert.Equal("MISSION FAILED", Text(summary, "HeaderTextUI"));
        Assert.Equal(0, PlayerPrefs.GetInt("totalCoins"));
        Assert.True(Shown(summary, "ButtonReplayMissionGameobject"));
        summary.ButtonReplayMission();
        Host.Step();
        Assert.Equal("Mission-001", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void SummaryScreenShowsTheResultAndNavigates()
    {
        MissionSummaryManager manager = null;
        Menu(() =>
        {
            manager = Inspector.Fill(new GameObject("Summary").AddComponent<MissionSummaryManager>());
            manager.HeaderWin = "WIN";
            manager.HeaderFail = "FAIL";
        }, ("lastLevelResult", 1), ("lastLevelPlayed", 1));
        // One frame has to pass before the texts and buttons are set.
        Host.Step();
        Assert.Equal("WIN", manager.HeaderTextUI.text);
        Assert.True(manager.buttonNext.activeSelf && !manager.buttonReplay.activeSelf);

        manager.ButtonReplayMission();
        Host.Step();
        // Replay loads build index 1, the value of lastLevelPlayed.
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        manager.ButtonUpdatePlayer();
        Host.Step();
        Assert.Equal("Steam-Player", SceneManager.GetActiveScene().name);
        manager.ButtonNextMission();
        Host.Step();
        Assert.Equal("F2P-Main-Menu", SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// Player kills are the total minus the 3 sidekick kills: 12 - 3 = 9 of 12 is 75%, and 10 - 3 =
    /// 7 of 10 is 70%.
    /// </summary>
    [Theory]
    [InlineData(12, "9", "( 75% )")]
    [InlineData(10, "7", "( 70% )")] // the kills by type add up to the total
    public void LifetimeStatsShowWhatTheMissionsSaved(int killed, string playerKills, string playerPercentage)
    {
        StatsScreen stats = null;
        DisplayStats top = null;
        Menu(() =>
        {
            stats = Inspector.Fill(new GameObject("Stats").AddComponent<StatsScreen>());
            top = TopBar();
        }, ("totalEnemiesKilled", killed), ("totalPlayerBulletsKills", 6), ("totalPlayerKnifeKills", 1), ("totalSidekickBulletsKills", 3),
           ("totalPlayerDeathsByMines", 2), ("totalPlayerDeathsByBullets", 1), ("totalCommandosRescued", 4), ("totalSidekickDeathsByBullets", 1),
           ("totalCoins", 250), ("totalMedals", 7), ("currentRank", 1), ("totalXP", 150));
        Host.Step();
        Assert.Equal(killed.ToString(), stats.EnemiesKilledTextUI.text);
        Assert.Equal(playerKills, stats.PlayerEnemyKillTextUI.text);
        Assert.Equal(playerPercentage, stats.PlayerEnemyKillPercentageTextUI.text);
        // Deaths add up by cause, 2 by mines + 1 by bullets = 3, and mines, the larger count, is
        // named the most common killer.
        Assert.Equal("3", stats.PlayerDeathsTextUI.text);
        Assert.Equal(stats.killedMostOftenByMineTextUI, stats.PlayerDeathMostCommonTypeTextUI.text);
        Assert.Equal("75%", stats.SidekickSurvivalPercentageUI.text);
        Assert.Equal("250", Text(top, "totalCoinsTextUI"));
        // Rank 1 shows as Corporal, and XP shows as 150 out of 300.
        Assert.Equal("Corporal", Text(top, "totalRankTextUI"));
        Assert.Equal("150 / 300", Text(top, "totalXPTextUI"));
    }

    [Fact]
    public void TestSwitchesOverwriteProgress()
    {
        Menu(() =>
        {
            new GameObject("SidekickData").AddComponent<SidekickData>().sidekickList = new[] { new SidekickList() };
            new GameObject("WeaponData").AddComponent<WeaponData>().weaponList = new[] { new WeaponList() };
            new GameObject("BoostData").AddComponent<BoostData>().boostList = new[] { new BoostList() };
            // The switches overwrite saved progress: players unlocked and bought, weapons unlocked
            // but not bought, boosts and missions locked, rank set to 2, coins set to 999; medals
            // have no switch and stay at 5.
            Make<UnlockF2PContent>("Switches", ("PurchaseAllPlayers", true), ("UnlockAllWeapons", true), ("LockAllBoosts", true), ("LockAllMissions", true),
                ("ChangePlayerRank", true), ("ChangePlayerRankTo", 2), ("UpdateCoinCount", true), ("UpdateCoinCountTo", 999));
            new GameObject("Unlock").AddComponent<UnlockAllLevels>().UnlockAllLevelsOnStart = false;
            new GameObject("Reset").AddComponent<Button>().gameObject.AddComponent<ButtonResetHighestSavedLevel>();
        }, ("level3", 4), ("boost0Unlocked", 1), ("boost0Purchased", 1), ("totalMedals", 5), ("highestLevel", 9));
        // Within 0.2 s of loading, the switches have written their values.
        Host.StepSeconds(0.2f);
        Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { "player0Unlocked", "player0Purchased", "player1Unlocked", "player1Purchased" }.Select(PlayerPrefs.GetInt));
        Assert.Equal((1, 0), (PlayerPrefs.GetInt("weapon0Unlocked"), PlayerPrefs.GetInt("weapon0Purchased")));
        Assert.Equal((0, 0), (PlayerPrefs.GetInt("boost0Unlocked"), PlayerPrefs.GetInt("boost0Purchased")));
        Assert.Equal(0, PlayerPrefs.GetInt("level3"));
        Assert.Equal(2, PlayerPrefs.GetInt("currentRank"));
        Assert.Equal(999, PlayerPrefs.GetInt("totalCoins"));
        Assert.Equal(5, PlayerPrefs.GetInt("totalMedals"));

        // The reset button writes resetHighestLevelTo over the saved highestLevel of 9.
        GameObject.Find("Reset").GetComponent<Button>().onClick.Invoke();
        Assert.Equal(ButtonResetHighestSavedLevel.resetHighestLevelTo, PlayerPrefs.GetInt("highestLevel"));
        // The flag is set before Start runs on the next step, so this unlock pass reaches level54
        // and stops before level55.
        var all = new GameObject("UnlockAll").AddComponent<UnlockAllLevels>();
        all.UnlockAllLevelsOnStart = true;
        Host.Step();
        Assert.Equal(1, PlayerPrefs.GetInt("level54"));
        Assert.Equal(0, PlayerPrefs.GetInt("level55"));
    }
}
