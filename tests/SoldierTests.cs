/*
 * Drives the soldier menu scripts inside Menus.Menu scenes seeded with PlayerPrefs values, then
 * checks what the popups and panels show and which PlayerPrefs keys they write. Each test builds
 * its UI objects inside the Menu action and calls the scripts' public handlers in the order a
 * player would click. Inspector.Fill runs last in a build, after the fields set by hand. The Menus
 * helpers such as Make and Shown reach fields by the names the scripts declare.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Menus;

/// <summary>J3 soldiers, J4 skill points, J5 rank promotion.</summary>
public class SoldierTests
{
    [Fact]
    public void SoldiersAreRecruitedWhenAffordableAndSelected()
    {
        PlayerPopup popup = null;
        PlayerButton[] buttons = null;
        Menu(() =>
        {
            var popupObject = new GameObject("PlayerPopup");
            // Three buttons with playerNumber 0 to 2, all pointing at the same popup object.
            buttons = Enumerable.Range(0, 3).Select(i => Make<PlayerButton>("PlayerButton" + i, ("playerNumber", i), ("PlayerPopupGameObject", popupObject))).ToArray();
            var top = Make<DisplayStats>("TopUI", ("PlayerDataGameObject", GameObject.Find("PlayerData")));
            popup = popupObject.AddComponent<PlayerPopup>();
            // One portrait and one locked portrait per soldier. Four rank icons.
            popup.PlayerPortraits = Sprites("portrait", 3);
            popup.PlayerPortraitsLocked = Sprites("locked", 3);
            popup.PlayerRankIcons = Sprites("icon", 4);
            Host.Set(popup, "PlayerButtons", buttons.Select(b => b.gameObject).ToArray());
            Host.Set(popup, "TopUIGameObject", top.gameObject);
            // SkillSlot1 to SkillSlot5, each with ten pips, one per skill level.
            for (int i = 1; i <= 5; i++)
            {
                var bar = new GameObject("SkillSlot" + i).AddComponent<PlayerSkillsBar>();
                bar.ListOfSkills = Enumerable.Range(0, 10).Select(k => new GameObject("pip")).ToArray();
                Host.Set(popup, "SkillSlot" + i, bar.gameObject);
            }
            Inspector.Fill(popup);
        }, ("totalCoins", 150), ("player1Unlocked", 1));

        // The seed is 150 coins with soldier 1 unlocked. With no purchase made, soldier 0 is
        // expected bought and selected, soldier 1 available and soldier 2 locked.
        Assert.Equal(1, PlayerPrefs.GetInt("player0Purchased"));
        Assert.True(Shown(buttons[0], "SelectedGameobject"));
        Assert.True(Shown(buttons[1], "AvailableGameobject"));
        Assert.True(Shown(buttons[2], "LockedGameobject"));
        Assert.True(Shown(popup, "CurrentlySelected"));
        // Two of SkillSlot1's ten pips are expected active for soldier 0.
        Assert.Equal(2, Host.Get<GameObject>(popup, "SkillSlot1").GetComponent<PlayerSkillsBar>().ListOfSkills.Count(p => p.activeSelf));

        popup.SelectPlayer(1);
        Assert.True(Shown(popup, "ButtonPurchase"));
        popup.OpenConfirmPopup();
        Assert.True(Shown(popup, "ConfirmBuyButton"));
        // Worked: 150 coins before and 50 after, so soldier 1 cost 100.
        popup.ButtonPurchasePlayer();
        Assert.Equal(50, PlayerPrefs.GetInt("totalCoins"));
        Assert.Equal(1, PlayerPrefs.GetInt("player1Purchased"));
        Assert.True(Shown(popup, "ButtonSelect"));
        Assert.True(Shown(buttons[1], "PurchasedGameobject"));

        // Buying did not select soldier 1. ButtonSelectPlayer is what writes playerSelected.
        popup.ButtonSelectPlayer();
        Assert.Equal(1, PlayerPrefs.GetInt("playerSelected"));
        Assert.True(Shown(popup, "CurrentlySelected"));
        Assert.False(Shown(popup, "ButtonSelect"));
        Assert.True(Shown(buttons[1], "SelectedGameobject"));

        // Priced in medals, and 50 are wanted where there are none: no purchase is offered.
        popup.SelectPlayer(2);
        Assert.True(Shown(popup, "ButtonNotEnough") && !Shown(popup, "ButtonPurchase"));
        // The shortfall text shows the 50 needed.
        Assert.Equal("50", Host.Get<Text>(popup, "PlayerNotEnoughText").text);
        popup.OpenConfirmPopup();
        // The confirm button stays hidden, so no purchase can go through.
        Assert.False(Shown(popup, "ConfirmBuyButton"));
    }

    [Fact]
    public void CurrentPlayerPanelUnlocksSoldiersByMission()
    {
        PlayerCurrentPlayer panel = null;
        Menu(() => panel = Make<PlayerCurrentPlayer>("CurrentPlayer"),
            ("level1", 2), ("player0SkillPointsEarned", 3), ("player0SkillPointsUsed", 1), ("player0Rank", 1));
        // One frame for the panel to read the seeded keys.
        Host.Step();
        // With level1 at 2, soldier 1 is expected unlocked and soldier 2 still locked.
        Assert.Equal(1, PlayerPrefs.GetInt("player1Unlocked"));
        Assert.Equal(0, PlayerPrefs.GetInt("player2Unlocked"));
        Assert.Equal(1, PlayerPrefs.GetInt("newPlayerAvailable"));
        Assert.True(panel.NewPlayerAvailableGameObject.activeSelf);
        Assert.Equal("Rookie", panel.PlayerNameTextUI.text);
        // player0Rank 1 is expected to read Corporal.
        Assert.Equal("Corporal", panel.PlayerRankTextUI.text);
        // Worked: 3 points earned minus 1 used leaves 2.
        Assert.Equal("2", panel.PlayerSkillPointTextUI.text);
        Assert.True(panel.PlayerSkillPointsAvailableGameObject.activeSelf);
    }

    [Fact]
    public void SkillPointsAreSpentUpToTheCapUntilNoneAreLeft()
    {
        PlayerScreen screen = null;
        Button[] skills = null;
        Menu(() =>
        {
            // Four entries in each array, one per rank.
            var tree = Make<PlayerRankTree>("PlayerRankTree",
                ("PlayerRankTextUI", Enumerable.Range(0, 4).Select(i => new GameObject("t").AddComponent<Text>()).ToArray()),
                ("PlayerRankSpriteUI", Enumerable.Range(0, 4).Select(i => new GameObject("i").AddComponent<Image>()).ToArray()),
                ("PlayerHighlightSpriteUI", Enumerable.Range(0, 4).Select(i => new GameObject("h").AddComponent<Image>()).ToArray()),
                ("PlayerXPGameobject", Enumerable.Range(0, 4).Select(i => new GameObject("x").AddComponent<Text>().gameObject).ToArray()),
                ("PlayerCompleteGameobject", Enumerable.Range(0, 4).Select(i => new GameObject("c")).ToArray()));
            // The final assert reads this EventSystem's current selection.
            new GameObject("EventSystem").AddComponent<EventSystem>();
            skills = Enumerable.Range(0, 5).Select(i =>
            {
                var b = new GameObject("Skill" + (i + 1)).AddComponent<Button>();
                // Skill type i goes on button Skill(i+1), so skills[0] raises player0Skill1.
                b.gameObject.AddComponent<PlayerScreenAddSkillButton>().skillType = (PlayerScreenAddSkillButton.SkillType)i;
                return b;
            }).ToArray();
            screen = new GameObject("PlayerScreen").AddComponent<PlayerScreen>();
            screen.playerRankSprites = Sprites("rank", 4);
            screen.PlayerSkill1Button = skills[0].gameObject;
            screen.PlayerSkill2Button = skills[1].gameObject;
            screen.PlayerSkill3Button = skills[2].gameObject;
            screen.PlayerSkill4Button = skills[3].gameObject;
            screen.PlayerSkill5Button = skills[4].gameObject;
            Inspector.Fill(screen);
        }, ("player0SkillPointsEarned", 2), ("player0Skill1", 9), ("player0XP", 200), ("player0Rank", 1), ("player0TotalKills", 12), ("currentRank", 1));
        // Seeded with 2 points earned, skill 1 already at 9, XP 200 at rank 1 and 12 kills.
        Host.Step();
        Assert.Equal("12", screen.PlayerTotalKillsTextUI.text);
        Assert.Equal("XP:  200 / 300", screen.PlayerXPTextUI.text);
        // A scale of 0.5 matches (200 − 100) / (300 − 100), counting from the threshold 100 that
        // rank 1 needed.
        Assert.Equal(0.5f, screen.PlayerRankMeterSpriteUI.rectTransform.localScale.x, 3);
        Assert.Equal("2", screen.PlayerSkillPointsAvailableTextUI.text);

        skills[0].onClick.Invoke();
        Host.StepSeconds(0.2f);
        // Worked: 9 + 1 = 10, and 2 − 1 leaves one point.
        Assert.Equal(10, PlayerPrefs.GetInt("player0Skill1"));
        Assert.Equal("1", screen.PlayerSkillPointsAvailableTextUI.text);
        // While a point remains, the button stays active.
        Assert.True(skills[0].gameObject.activeSelf);

        // At 10 the skill takes no more points.
        skills[0].onClick.Invoke();
        Host.StepSeconds(0.2f);
        Assert.Equal(10, PlayerPrefs.GetInt("player0Skill1"));
        // The refused click spends nothing: player0SkillPointsUsed stays at 1.
        Assert.Equal(1, PlayerPrefs.GetInt("player0SkillPointsUsed"));

        skills[1].onClick.Invoke();
        // This click is read without stepping: the skill and the available count are expected
        // updated at once.
        Assert.Equal(1, PlayerPrefs.GetInt("player0Skill2"));
        Assert.Equal("0", screen.PlayerSkillPointsAvailableTextUI.text);
        // With no points left every skill button is hidden, and the selection moves to BackButton.
        Assert.All(skills, b => Assert.False(b.gameObject.activeSelf));
        Assert.Equal(screen.BackButton, GameObject.Find("EventSystem").GetComponent<EventSystem>().currentSelectedGameObject);
    }

    [Fact]
    public void RankPromotionPassesSeveralRanksAndUnlocksTheirContent()
    {
        RankPromotionPopup promotion = null;
        PlayerCheckForLevelUp levelUp = null;
        Menu(() =>
        {
            new GameObject("MissionData").AddComponent<MissionData>().missionNames = new[] { "Beach" };
            // Gun has no unlock rank set, Rocket unlocks at 3, the Speed boost at 2 and the Medic
            // sidekick at 1.
            new GameObject("WeaponData").AddComponent<WeaponData>().weaponList = new[] { new WeaponList { weaponName = "Gun" }, new WeaponList { weaponName = "Rocket", UnlockOnRankNumber = 3 } };
            new GameObject("BoostData").AddComponent<BoostData>().boostList = new[] { new BoostList { boostName = "Speed", UnlockOnRankNumber = 2 } };
            new GameObject("SidekickData").AddComponent<SidekickData>().sidekickList = new[] { new SidekickList { sidekickName = "Medic", UnlockOnRankNumber = 1 } };
            promotion = Make<RankPromotionPopup>("RankPromotionPopup");
            promotion.gameObject.AddComponent<Animator>();
            promotion.gameObject.SetActive(false);
            // MissionSummary holds the promotion popup, which stays inactive until a promotion
            // opens it.
            Make<MissionSummary>("MissionSummary", ("RankPromotionPopup", promotion.gameObject));
            levelUp = Make<PlayerCheckForLevelUp>("LevelUp");
            // Each rank gained awards two skill points.
            levelUp.skillPointsAwardedPerLevel = 2;
        }, ("totalXP", 300), ("player0XP", 350), ("player0SkillPointsEarned", 1));
        // Seeded with 300 total XP and, for soldier 0, 350 XP and one point earned. 0.6 s lets the
        // checks run.
        Host.StepSeconds(0.6f);

        // 300 reaches the thresholds 100 and 300: two ranks at once.
        Assert.Equal(2, PlayerPrefs.GetInt("currentRank"));
        Assert.True(promotion.gameObject.activeSelf);
        Assert.Equal("Sergeant", Host.Get<Text>(promotion, "PlayerRankTextUI").text);
        // All three soldiers are unlocked by rank 2.
        Assert.Equal(new[] { 1, 1, 1 }, new[] { "player0Unlocked", "player1Unlocked", "player2Unlocked" }.Select(PlayerPrefs.GetInt));
        // Items whose rank is at most 2 are unlocked, Gun included. Rocket, at rank 3, is not.
        Assert.Equal(1, PlayerPrefs.GetInt("weapon0Unlocked"));
        Assert.Equal(0, PlayerPrefs.GetInt("weapon1Unlocked"));
        Assert.Equal(1, PlayerPrefs.GetInt("boost0Unlocked"));
        Assert.Equal(1, PlayerPrefs.GetInt("sidekick0Unlocked"));
        Assert.Equal("Speed", Host.Get<Text>(promotion, "BoostUnlockedTextUI").text);

        // Rank 3 unlocks only the rocket: what earlier ranks unlocked is not shown as new.
        PlayerPrefs.SetInt("currentRank", 3);
        promotion.OpenRankPromotionPanel();
        Assert.Equal("Rocket", Text(promotion, "WeaponUnlockedTextUI"));
        Assert.False(Shown(promotion, "PlayerItemGameObject") || Shown(promotion, "BoostItemGameObject") || Shown(promotion, "SidekickItemGameObject"));

        // The soldier's own XP passes two thresholds too: two ranks, two points each.
        Assert.Equal(2, PlayerPrefs.GetInt("player0Rank"));
        // Worked: 1 earned before, plus 2 ranks × 2 points, gives 5.
        Assert.Equal(5, PlayerPrefs.GetInt("player0SkillPointsEarned"));
        Assert.True(levelUp.PopupGameObject.activeSelf);
        Assert.Equal("Sergeant", levelUp.PlayerRankTextUI.text);
        // The level-up popup animator is expected to have received the Enter trigger.
        Assert.Contains("Enter", levelUp.PopupAnimator.triggers);
    }
}
