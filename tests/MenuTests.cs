/*
 * Builds menu scenes through Menu and Make, then checks how the buttons follow saved progress.
 * Each Menu call takes a scene-building callback and the PlayerPrefs pairs for that test. Data
 * supplies the campaign and mission lists that buttons read names, descriptions, unlock rules and
 * rank icons from. Results are read through Host.Get and Shown, PlayerPrefs, Animator triggers,
 * analytics events and the active scene. The tests cover campaign progress and one-time unlocks,
 * mission difficulty and loading, level buttons, tutorials, the default difficulty, and
 * navigation, quit, URL and pause.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Menus;

/// <summary>J1 campaigns, J2 missions and difficulty, J10 navigation and menu chrome.</summary>
public class MenuTests
{
    /// <summary>
    /// Three campaigns: "Jungle" is open from the start, "Desert" unlocks on level 2 and "Arctic"
    /// on rank 3. The rank icon at index 3 is the one named "rank3", which the Arctic button is
    /// expected to show. Mission names map to missions 1–3, so mission 1 reads "Beach".
    /// </summary>
    static void Data()
    {
        var data = new GameObject("CampaignData").AddComponent<CampaignData>();
        data.campaignList = new[]
        {
            new CampaignList { CampaignName = "Jungle", CampaignDescription = "First", UnlockOnLevel = 0 },
            new CampaignList { CampaignName = "Desert", UnlockOnLevel = 2 },
            new CampaignList { CampaignName = "Arctic", UnlockOnRank = 3 },
        };
        data.campaignRankUnlockIcons = new[] { new Sprite(), new Sprite(), new Sprite(), new Sprite { name = "rank3" } };
        new GameObject("MissionData").AddComponent<MissionData>().missionNames = new[] { "Beach", "Bridge", "Base" };
    }

    /// <summary>
    /// The campaign's Animator is where tests read the "Unlock" trigger.
    /// </summary>
    static CampaignButton Campaign(int num, bool byRank, params int[] missions)
    {
        var b = Make<CampaignButton>("Campaign" + num, ("campaignNum", num), ("UnlockByRank", byRank), ("listOfMissions", missions));
        b.gameObject.AddComponent<Animator>().enabled = false;
        return b;
    }

    [Fact]
    public void CampaignsShowProgressAndUnlockOnce()
    {
        CampaignButton first = null, second = null;
        ScrollRect scroll = null;
        Popups popups = null;
        CampaignPopup details = null;
        GameObject popup = null;
        Menu(() =>
        {
            Data();
            first = Campaign(1, false, 1, 2);
            second = Campaign(2, false, 3);
            scroll = new GameObject("Scroll").AddComponent<ScrollRect>();
            Make<CampaignButtonManager>("Manager", ("scrollRect", scroll), ("CampaignButtons", new[] { first.gameObject, second.gameObject }));
            popup = new GameObject("CampaignPopup1");
            popup.AddComponent<Animator>();
            details = Make<CampaignPopup>("Popup", ("campaignNum", 1));
            popups = Make<Popups>("Popups", ("CampaignPopups", new[] { popup }));
        }, ("level1", 4), ("level2", 2), ("campaign2Unlocked", 0));
        Host.Step();

        Assert.Equal("6 / 8", Host.Get<Text>(first, "CampaignProgressTextUI").text);
        Assert.Equal(0.75f, Host.Get<Image>(first, "CampaignProgressMeterImageUI").rectTransform.localScale.x, 3);
        Assert.True(Shown(first, "ActiveGameobject"));
        // Desert unlocks here: the active text shows its name, the Unlock trigger fires, the flag
        // is saved and one analytics event is sent.
        Assert.Equal("Desert", Host.Get<Text>(second, "CampaignActiveText").text);
        Assert.Contains("Unlock", second.GetComponent<Animator>().triggers);
        Assert.Equal(1, PlayerPrefs.GetInt("campaign2Unlocked"));
        Assert.Equal("campaignUnlock", Assert.Single(UnityEngine.Analytics.Analytics.Sent).name);
        Assert.Equal(0.5f, scroll.horizontalNormalizedPosition);

        // A second check finds campaign2Unlocked already 1, so no further Unlock trigger is added.
        second.CheckCampaignMissionStatus();
        Assert.Single(second.GetComponent<Animator>().triggers);
        Assert.True(Shown(second, "ActiveGameobject"));

        // Opening shows the popup for campaign 1 with its description from the data. Closing plays
        // "Close" and hides the popup within 0.6 s.
        popups.ShowCampaignPopup(1);
        Assert.True(popup.activeSelf);
        Assert.Equal("First", Host.Get<Text>(details, "txtCampaignDescription").text);
        popups.CloseCampaignPopup(1);
        Host.StepSeconds(0.6f);
        Assert.False(popup.activeSelf);
        Assert.Equal(new[] { "Open", "Close" }, popup.GetComponent<Animator>().triggers);
    }

    [Fact]
    public void CampaignStateFollowsUnlockMissionRankAndPendingResult()
    {
        CampaignButton complete = null, byLevel = null, byRank = null;
        Menu(() =>
        {
            Data();
            complete = Campaign(1, false, 1);
            byLevel = Campaign(2, false, 3);
            byRank = Campaign(3, true, 3);
        }, ("level1", 4), ("currentRank", 2));
        Host.Step();
        Assert.True(Shown(complete, "CompleteGameobject"));
        Assert.True(Shown(byLevel, "LockedGameobject"));
        Assert.True(Shown(byRank, "LockedGameobject"));
        Assert.Equal("rank3", Host.Get<Image>(byRank, "imgRankIcon").sprite.name);

        // The rank is reached, but a mission result is still to be shown: the unlock waits.
        PlayerPrefs.SetInt("currentRank", 3);
        PlayerPrefs.SetInt("newMissionComplete", 1);
        byRank.CheckCampaignMissionStatus();
        Assert.True(Shown(byRank, "LockedGameobject"));
        Assert.Equal(0, PlayerPrefs.GetInt("campaign3Unlocked"));

        // With the pending result cleared, the same rank check stores the unlock.
        PlayerPrefs.SetInt("newMissionComplete", 0);
        byRank.CheckCampaignMissionStatus();
        Assert.Equal(1, PlayerPrefs.GetInt("campaign3Unlocked"));
    }

    /// <summary>
    /// Fields passed in are set by Make first; every mission button then gets its number and loads
    /// "Mission-001".
    /// </summary>
    static MissionButton Mission(int num, params (string field, object value)[] fields)
    {
        var b = Make<MissionButton>("Mission" + num, fields);
        Host.Set(b, "missionNum", num);
        Host.Set(b, "sceneName", "Mission-001");
        return b;
    }

    [Fact]
    public void MissionDifficultyIsSavedAndOnlyAnUnlockedMissionLoads()
    {
        MissionButton open = null, locked = null, rankLocked = null;
        Menu(() =>
        {
            Data();
            open = Mission(1);
            locked = Mission(2, ("lockedByLevel", 3));
            rankLocked = Mission(3, ("isUnlockedByRank", true), ("lockedByRankNumber", 2));
        }, ("level1", 2));

        Assert.Equal("Beach", Host.Get<Text>(open, "MissionActiveText").text);
        Assert.True(Shown(open, "Difficulty2Gameobject") && Shown(open, "Difficulty3UnlockedGameobject") && !Shown(open, "Difficulty3Gameobject"));
        Assert.Equal(1, PlayerPrefs.GetInt("level2Selected"));
        Assert.True(Shown(locked, "LockedGameobject") && !Shown(locked, "ActiveGameobject"));
        Assert.True(Shown(rankLocked, "LockedGameobject"));

        // Neither locked button loads anything, so the active scene stays at build index 0.
        locked.GoToMission();
        rankLocked.GoToMission();
        Host.Step();
        Assert.Equal(0, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);

        // The chosen difficulty is saved under the mission's own key and shown by its Select
        // objects.
        open.SetDifficulty(3);
        Assert.Equal(3, PlayerPrefs.GetInt("level1Selected"));
        Assert.True(Shown(open, "Select3Gameobject") && !Shown(open, "Select1Gameobject"));
        // GoToMission copies the selection into currentDifficulty and the mission number into
        // currentMission before loading.
        open.GoToMission();
        Host.Step();
        Assert.Equal(3, PlayerPrefs.GetInt("currentDifficulty"));
        Assert.Equal(1, PlayerPrefs.GetInt("currentMission"));
        Assert.Equal("Mission-001", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// A level-2 button locked by a level number; with "level1" = 1 saved, lockedBy 1 is open and
    /// lockedBy 3 stays locked.
    /// </summary>
    static showLevelButton LevelButton(string name, int lockedBy)
    {
        var go = new GameObject(name);
        go.AddComponent<Image>();
        go.AddComponent<Button>();
        go.AddComponent<NavigationButton>().sceneName = "Mission-001";
        go.AddComponent<SpriteSwapperButton>();
        var label = new GameObject("Label");
        label.transform.parent = go.transform;
        label.AddComponent<Text>();
        var b = go.AddComponent<showLevelButton>();
        b.thisLevelNumberIs = 2;
        b.lockedByLevelNumber = true;
        b.lockedByLevelA = lockedBy;
        return b;
    }

    [Fact]
    public void LevelButtonsTutorialsAndDefaultDifficultyFollowProgress()
    {
        showLevelButton locked = null, unlocked = null;
        GameObject tutorial1 = null, tutorial3 = null;
        Menu(() =>
        {
            locked = LevelButton("Locked", 3);
            unlocked = LevelButton("Unlocked", 1);
            tutorial1 = new GameObject("Tutorial1");
            Make<Tutorials>("Tutorials1", ("TutorialGameobject", tutorial1), ("LevelNumber", 1));
            tutorial3 = new GameObject("Tutorial3");
            tutorial3.SetActive(false);
            Make<Tutorials>("Tutorials3", ("TutorialGameobject", tutorial3), ("LevelNumber", 3));
            new GameObject("Difficulty").AddComponent<CheckDifficulty>().difficultyType = CheckDifficulty.DifficultyType.Hard;
        }, ("level1", 1));
        Host.Step();

        // A locked button has its navigation disabled and its image at half alpha; an open one
        // keeps full alpha.
        Assert.False(locked.GetComponent<NavigationButton>().enabled);
        Assert.Equal(0.5f, locked.GetComponent<Image>().color.a);
        Assert.True(unlocked.GetComponent<NavigationButton>().enabled);
        Assert.Equal(1f, unlocked.GetComponent<Image>().color.a);
        Assert.False(tutorial1.activeSelf);
        Assert.True(tutorial3.activeSelf);
        Assert.Equal(3, PlayerPrefs.GetInt("currentDifficulty"));

        // A difficulty already chosen is kept.
        PlayerPrefs.SetInt("currentDifficulty", 4);
        // Easy would give a lower value, but the saved 4 stays.
        new GameObject("Difficulty").AddComponent<CheckDifficulty>().difficultyType = CheckDifficulty.DifficultyType.Easy;
        Assert.Equal(4, PlayerPrefs.GetInt("currentDifficulty"));
    }

    [Fact]
    public void NavigationAndChromeDoWhatTheirButtonsSay()
    {
        GameObject toHide = null, holder = null;
        Button nav = null, quit = null, url = null;
        Menu(() =>
        {
            nav = new GameObject("Play").AddComponent<Button>();
            nav.gameObject.AddComponent<NavigationButton>().sceneName = "Mission-001";
            quit = new GameObject("Quit").AddComponent<Button>();
            quit.gameObject.AddComponent<NavigationQuitButton>();
            url = new GameObject("Site").AddComponent<Button>();
            url.gameObject.AddComponent<NavigationURL>().websiteURL = "https://example.org";
            toHide = new GameObject("RateUs");
            new GameObject("Rated").AddComponent<HideIfGameHasBeenRated>().ObjectToHide = toHide;
            holder = new GameObject("Instantiate Version Text Box Here");
            new GameObject("Version").AddComponent<InstantiateVersionTextBox>().myPrefab = Host.Prefab("VersionText");
            new GameObject("FPS").AddComponent<FPSDisplay>();
        }, ("hasGameBeenRated", 1));
        // After 120 frames the version text is the holder's only child and the FPS label reads "60
        // FPS".
        Host.Step(120);
        Assert.False(toHide.activeSelf);
        Assert.Equal(1, holder.transform.childCount);
        Assert.Equal("60 FPS", GUI.lastLabel);

        // The quit and URL buttons act on Application, which records the quit request and the
        // opened address.
        quit.onClick.Invoke();
        url.onClick.Invoke();
        Assert.True(Application.QuitRequested);
        Assert.Equal("https://example.org", Application.LastOpenedURL);

        // While paused, Time.time stays unchanged across 10 frames.
        PauseGame.Pause();
        float paused = Time.time;
        Host.Step(10);
        Assert.Equal(paused, Time.time);
        Assert.True(PauseGame.gameIsPaused);
        // Navigating from the paused state puts timeScale back to 1 and loads the button's scene.
        nav.onClick.Invoke();
        Host.Step();
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("Mission-001", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        // gameIsPaused is static, so it is cleared here rather than left set for later tests.
        PauseGame.UnPause();
    }
}
