/*
 * Runs one level of the game. It picks the level's win condition, spawns enemy waves, checks the
 * chosen condition every frame, and on a win or a player death it plays the ending, saves
 * statistics to PlayerPrefs and loads the next scene. Awake resets the static per-level counters
 * and copies inspector values into statics. Start drives the intro text and the wave loop as a
 * coroutine, and Update checks win conditions and eases Time.timeScale during a death. The static
 * members form its interface: counters raised through the Increment methods, SetGameOverText and
 * GameOver for a death, and the touchToWinComplete flag. Both endings call SaveStats, which adds
 * this level's counters to running totals and sends one analytics event.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;

public class LevelControl : MonoBehaviour
{
    /// <summary>
    /// Number of this level. It builds the saved difficulty key ("level" plus this number), is
    /// compared with highestSavedLevel on completion, and is sent with the analytics event.
    /// </summary>
    [Space(5, order = 2)]
    [Header("-------------------- LEVEL WIN CONDITIONS", order = 1)]
    [Space(0, order = 0)]
    public int thisLevelNumberIs;
    /// <summary>
    /// Static, so it survives scene loads. Awake clears it, _gameOver sets it, and Update eases the
    /// time scale only while it is true.
    /// </summary>
    public static bool hasPlayerLostTheGame = false;

    public enum WinConditions {None, DefeatAllWaves, KillAllEnemies, DefeatWavesAndKillEnemies, TouchGameObject, KillSpecificEnemy, KillSpecificEnemyAndTouchGameobject, CollectKeys, KillNumberOfEnemies}
    /// <summary>
    /// Chosen in the inspector. Awake turns it into the string in selectedWinCondition, and that
    /// string is what Update and Start actually compare.
    /// </summary>
    public WinConditions winConditionType = WinConditions.None;
    /// <summary>
    /// Holds the enum member's name as text. The checks in Update and Start compare against these
    /// exact spellings, so renaming an enum member without changing both the switch and the
    /// comparisons disables that condition. With no matching case the value stays null and no
    /// condition can complete the level.
    /// </summary>
    string selectedWinCondition;
    /// <summary>
    /// Name passed to GameObject.Find every frame for the two KillSpecificEnemy conditions. The
    /// target counts as killed as soon as Find returns null, which happens once the object is
    /// destroyed or inactive.
    /// </summary>
    [SerializeField] string killSpecificEnemyGameObject;
    GameObject searchForSpecificEnemyToKillInGame;
    /// <summary>
    /// Key numbers are 1-based: Update checks KeyInventory.myListOfKeyValues at the number minus
    /// one. Each entry must therefore be at least 1 and no larger than that list's length.
    /// </summary>
    [SerializeField] protected int[] keyNumsToCollectList;
    /// <summary>
    /// Kill target for KillNumberOfEnemies, compared with killsOnThisLevel using &gt;=. A value of
    /// 0 completes the level on the first frame.
    /// </summary>
    [SerializeField] protected int KillNumberOfEnemies;

    public enum LevelIsInMissionPack {None, MissionPack1, MissionPack2, MissionPack3, MissionPack4, MissionPack5, MissionPack6, MissionPack7, MissionPack8, MissionPack9, MissionPack10, Bonus1}
    public LevelIsInMissionPack missionPackType = LevelIsInMissionPack.None;
    /// <summary>
    /// Numeric form of missionPackType, set in Awake: None is 0, MissionPack1 to MissionPack10 are
    /// 1 to 10, and Bonus1 is 11. SaveStats stores it under currentMissionPack.
    /// </summary>
    public static int currentMissionPack;

    [Space(5, order = 2)]
    [Header("-------------------- ANIMATIONS", order = 1)]
    [Space(0, order = 0)]
    [SerializeField] protected Animator levelCompleteAnimation;
    [SerializeField] protected AudioSource levelCompleteSfx;
    [SerializeField] protected Animator gameOverAnimation;
    [SerializeField] protected AudioSource gameOverSfx;
    /// <summary>
    /// Receives gameOverTextMessage during _gameOver, shortly before the game-over animation is
    /// triggered.
    /// </summary>
    public Text gameOverTextUI;

    public Animator missionSummaryAnimation;
    public AudioClip missionSummarySfx;


    [Space(5, order = 2)]
    [Header("-------------------- CAMERA AND AUDIO", order = 1)]
    [Space(0, order = 0)]
    public AudioSource dragMainCameraHere;
    public AudioClip normalMusic;
    public AudioClip successMusic;
    public AudioClip failureMusic;

    /// <summary>
    /// Static completion flag that every win condition sets, and once it is true Update starts
    /// doLevelComplete. Because it is static it survives scene loads, so Start clears it before
    /// this object's first Update. SaveStats reads it to choose which analytics event to send.
    /// </summary>
    public static bool isLevelComplete = false;
    /// <summary>
    /// Set synchronously at the top of doLevelComplete. Update checks this flag every frame, so the
    /// ending coroutine is started only once.
    /// </summary>
    private bool hasLevelCompleteSequenceBeenStarted = false;
    /// <summary>
    /// Copy of the saved highestLevel, read in Awake. doLevelComplete writes a new value only when
    /// thisLevelNumberIs is greater.
    /// </summary>
    public static int highestSavedLevel;

    [Space(5, order = 2)]
    [Header("-------------------- START TEXT", order = 1)]
    [Space(0, order = 0)]
    public bool showStartTextForNoneWaveLevel;
    public string startTextForNoneWaveLevel;

    [Space(5, order = 2)]
    [Header("-------------------- SPAWN POINTS", order = 1)]
    [Space(0, order = 0)]
    [SerializeField] protected Transform spawnPoint;
    /// <summary>
    /// Spawned in order by the loop in Start. Each entry supplies a text and up to five prefab and
    /// count pairs. An empty array skips the wave loop entirely.
    /// </summary>
    [SerializeField] protected Wave[] waves;

    /// <summary>
    /// Set in Awake. The static GameOver and SaveStats go through it, so they need a LevelControl
    /// in the loaded scene whose Awake has already run.
    /// </summary>
    protected static LevelControl instance;
    /// <summary>
    /// Index of the wave being spawned. The wave loop raises it only after every enemy of the
    /// current wave is gone, so it also counts defeated waves.
    /// </summary>
    protected int waveNumber = 0;

    /// <summary>
    /// One half of the handshake for DefeatWavesAndKillEnemies, set by the wave loop in Start. The
    /// other half is allEnemiesHaveBeenKilled, set by Update. Whichever side finishes second sets
    /// isLevelComplete.
    /// </summary>
    private bool allWavesHaveBeenDefeated = false;
    /// <summary>
    /// Keeps the wave loop in Start running. It is set when waves is non-empty and cleared when
    /// waveNumber passes the last wave.
    /// </summary>
    private bool runWavesOnThisLevel;

    [SerializeField] protected HUD hud;
    [SerializeField] protected GameObject spawnEffect;
    [SerializeField] protected AudioSource msgSFX;

    /// <summary>
    /// Upper bound on the number of remaining Enemy-tagged objects for the KillAllEnemies
    /// conditions. The default of 0 needs all of them gone, while 2 lets the level end with two
    /// still alive.
    /// </summary>
    public int numEnemiesOnSceneToWin;
    /// <summary>
    /// Last count of active Enemy-tagged objects, refreshed each frame by Update once counting has
    /// started.
    /// </summary>
    public static int numEnemiesOnScene;
    /// <summary>
    /// Stays false until Start has waited timeToWaitBeforeCountingBegins. Until then Update does
    /// not count, which keeps a scene with no Enemy-tagged objects yet from meeting the count check
    /// at once.
    /// </summary>
    private bool startCountingEnemies;
    private GameObject[] enemyList;
    private bool allEnemiesHaveBeenKilled;
    /// <summary>
    /// Static flag for the two touch conditions. This class clears it in Start and only reads it
    /// afterwards.
    /// </summary>
    public static bool touchToWinComplete;

    /// <summary>
    /// Seconds _gameOver waits after saving stats before loading gotoSceneNameOnComplete. Like
    /// every WaitForSeconds here, it runs on scaled time.
    /// </summary>
    public float waitSecondsBeforeGameOverRestart = 2f;
    /// <summary>
    /// Total delay in doLevelComplete, split into one third before the screenshot and two thirds
    /// after. With 1 second that is about 0.33 seconds, then 0.67 seconds.
    /// </summary>
    public float secondsToWaitBeforeLevelComplete = 1f;
    /// <summary>
    /// Scene loaded by both the level-complete path and the game-over path, and by GoToScene.
    /// </summary>
    public string gotoSceneNameOnComplete = "LevelComplete-001";
    /// <summary>
    /// Delay before enemy counting starts for the KillAllEnemies conditions. Start waits this long
    /// before entering the wave loop, so for DefeatWavesAndKillEnemies it also delays the first
    /// wave.
    /// </summary>
    public float timeToWaitBeforeCountingBegins = 30f;

    //stats to save at the end of the mission
    public static int killsOnThisLevel;
    public static int rescuesOnThisLevel;
    public static int xpOnThisLevel;

    /// <summary>
    /// The fired counters add the amount passed to their Increment method, while the hit, kill and
    /// death counters add one per call. All of them are zeroed in Awake and added to running totals
    /// by SaveStats.
    /// </summary>
    public static int playerBulletsFiredOnThisLevel;
    public static int playerRocketsFiredOnThisLevel;
    public static int playerFlamesFiredOnThisLevel;
    public static int playerGrenadesThrownOnThisLevel;
    public static int playerKnifeStabsOnThisLevel;

    public static int playerBulletsHitOnThisLevel;
    public static int playerRocketsHitOnThisLevel;
    public static int playerFlamesHitOnThisLevel;
    public static int playerGrenadesHitOnThisLevel;
    public static int playerKnifeHitOnThisLevel;

    public static int playerBulletsThatKilledOnThisLevel;
    public static int playerRocketsThatKilledOnThisLevel;
    public static int playerFlamesThatKilledOnThisLevel;
    public static int playerGrenadesThatKilledOnThisLevel;
    public static int playerKnifeStabsThatKilledOnThisLevel;

    /// <summary>
    /// Player deaths by cause. SaveStats saves each one to its own total and, unlike the sidekick
    /// deaths, does not sum them into one last-level figure.
    /// </summary>
    public static int playerBulletDeaths;
    public static int playerRocketDeaths;
    public static int playerFlameDeaths;
    public static int playerGrenadeDeaths;
    public static int playerKnifeStabDeaths;
    public static int playerMineDeaths;
    public static int playerExplosionDeaths;
    public static int playerTouchedByEnemyDeaths;

    public static int sidekickBulletsFiredOnThisLevel;
    public static int sidekickRocketsFiredOnThisLevel;
    public static int sidekickFlamesFiredOnThisLevel;
    public static int sidekickGrenadesThrownOnThisLevel;
    public static int sidekickKnifeStabsOnThisLevel;

    public static int sidekickBulletsHitOnThisLevel;
    public static int sidekickRocketsHitOnThisLevel;
    public static int sidekickFlamesHitOnThisLevel;
    public static int sidekickGrenadesHitOnThisLevel;
    public static int sidekickKnifeHitOnThisLevel;

    public static int sidekickBulletsThatKilledOnThisLevel;
    public static int sidekickRocketsThatKilledOnThisLevel;
    public static int sidekickFlamesThatKilledOnThisLevel;
    public static int sidekickGrenadesThatKilledOnThisLevel;
    public static int sidekickKnifeStabsThatKilledOnThisLevel;

    /// <summary>
    /// SaveStats and the analytics block both sum these eight into one sidekick death figure.
    /// </summary>
    public static int sidekickBulletDeaths;
    public static int sidekickRocketDeaths;
    public static int sidekickFlameDeaths;
    public static int sidekickGrenadeDeaths;
    public static int sidekickKnifeStabDeaths;
    public static int sidekickMineDeaths;
    public static int sidekickExplosionDeaths;
    public static int sidekickTouchedByEnemyDeaths;

    public static int enemyBulletsFiredOnThisLevel;
    public static int enemyRocketsFiredOnThisLevel;
    public static int enemyFlamesFiredOnThisLevel;
    public static int enemyGrenadesThrownOnThisLevel;
    public static int enemyKnifeStabsOnThisLevel;

    public static int enemyBulletsHitOnThisLevel;
    public static int enemyRocketsHitOnThisLevel;
    public static int enemyFlamesHitOnThisLevel;
    public static int enemyGrenadesHitOnThisLevel;
    public static int enemyKnifeHitOnThisLevel;
    /// <summary>
    /// Touch counters exist only for the enemy side; the player and sidekick groups have no
    /// equivalent.
    /// </summary>
    public static int enemyTouchedHitOnThisLevel;

    public static int enemyBulletsThatKilledOnThisLevel;
    public static int enemyRocketsThatKilledOnThisLevel;
    public static int enemyFlamesThatKilledOnThisLevel;
    public static int enemyGrenadesThatKilledOnThisLevel;
    public static int enemyKnifeStabsThatKilledOnThisLevel;
    public static int enemyTouchesThatKilledOnThisLevel;

    public static int enemyBulletDeaths;
    public static int enemyRocketDeaths;
    public static int enemyFlameDeaths;
    public static int enemyGrenadeDeaths;
    public static int enemyKnifeStabDeaths;
    public static int enemyMineDeaths;
    public static int enemyExplosionDeaths;

    [Space(5, order = 2)]
    [Header("-------------------- GAME OVER MESSAGES", order = 1)]
    [Space(0, order = 0)]
    public string GameOverDeathByTouch = "You've been Bitch Slapped!";
    public string GameOverDeathByBullet = "Shot down in a Blaze of Glory!";
    public string GameOverDeathByRocket = "Death by Rocket!";
    public string GameOverDeathByGrenade = "Hit by Shrapnel!";
    public string GameOverDeathByFlame = "You Burned Alive!";
    public string GameOverDeathByKnife = "You've been Knifed to Death!";
    public string GameOverDeathByLandmine = "You stepped on a Landmine!";
    public string GameOverDeathByExplosion = "Ouch that's gotta hurt!";

    /// <summary>
    /// Text shown by _gameOver. Start resets it to the default, and SetGameOverText replaces it
    /// with one of the static messages below.
    /// </summary>
    public static string gameOverTextMessage = "You Died!";

    /// <summary>
    /// Static copies of the inspector messages, filled in Awake so the static SetGameOverText can
    /// read them. They are null until a LevelControl's Awake runs, and SetGameOverText calls
    /// ToString on them.
    /// </summary>
    public static string GameOverDeathByTouchStatic;
    public static string GameOverDeathByBulletStatic;
    public static string GameOverDeathByRocketStatic;
    public static string GameOverDeathByGrenadeStatic;
    public static string GameOverDeathByFlameStatic;
    public static string GameOverDeathByKnifeStatic;
    public static string GameOverDeathByLandmineStatic;
    public static string GameOverDeathByExplosionStatic;

    [Space(5, order = 2)]
    [Header("-------------------- DEATH SLOW MOTION", order = 1)]
    [Space(0, order = 0)]
    public bool isDeathInSlowMotion = true;
    public float SlowMotionTimeScale = 0.3f; //normal is 1.0
    /// <summary>
    /// Step applied to Time.timeScale once per frame, independent of frame time. Going from 1.0
    /// down to 0.3 takes about 35 frames.
    /// </summary>
    float SlowMotionIncrement = 0.02f;
    /// <summary>
    /// Set true at the start of _gameOver and false again just before the game-over sound. That
    /// switch moves Update from slowing time down to speeding it back up.
    /// </summary>
    bool SlowMotion;

    [Space(5, order = 2)]
    [Header("-------------------- UNLOCK PLAYER ON LEVEL COMPLETE", order = 1)]
    [Space(0, order = 0)]
    public bool UnlockPlayerOnLevelComplete;
    public int UnlockPlayerNumber;
    int UnlockPlayerSaveStaus;

    /// <summary>
    /// Index of the selected hero, read from PlayerPrefs playerSelected. It builds per-player keys;
    /// for example, 2 gives player2XP.
    /// </summary>
    int currentPlayerSelected;

    public static int currentPlayerTotalKills;
    public static int currentPlayerTotalRescues;
    public static int currentPlayerTotalXP;

    /// <summary>
    /// Gates the per-player totals in SaveStats. It starts true and nothing in this class changes
    /// it.
    /// </summary>
    bool saveCurrentPlayerStats = true;


    #region Scene Handling

    /// <summary>
    /// Static entry point for a player death. It runs _gameOver as a coroutine on the current
    /// instance, so Awake must already have set instance.
    /// </summary>
    public static void GameOver()
    {	instance.StartCoroutine(instance._gameOver()); }

    /// <summary>
    /// Game-over sequence. It switches to failure music, slows time while the message and animation
    /// appear, and takes a screenshot if the share canvas exists. Then it plays the sound, records
    /// the failure, saves stats once and finally loads gotoSceneNameOnComplete.
    /// </summary>
    protected IEnumerator _gameOver()
    {
        // Set before anything else so that Update begins lowering Time.timeScale on the next
        // frame.
        hasPlayerLostTheGame = true;

        dragMainCameraHere.clip = failureMusic;
        dragMainCameraHere.Play();

        // Starts the slow-down that Update applies step by step while isDeathInSlowMotion is on.
        SlowMotion = true;

        // WaitForSeconds uses scaled time, so this wait and the later ones grow longer in real
        // time while the time scale drops toward SlowMotionTimeScale.
        yield return new WaitForSeconds(0.01f);

        // The text is written after a short delay, so a SetGameOverText call made in the same
        // frame as GameOver, even after it, is still picked up.
        if (gameOverTextUI.text != null)
        {
            gameOverTextUI.text = gameOverTextMessage.ToString();
        }

        // This trigger uses a key from AnimatorPropertyKeys, while doLevelComplete uses a literal
        // trigger name.
        if (gameOverAnimation != null)
            gameOverAnimation.SetTrigger(AnimatorPropertyKeys.GameOver);

        yield return new WaitForSeconds(0.6f);

        // GameObject.Find looks only at active objects, matched by name. When none matches, the
        // screenshot step is skipped.
        GameObject ScreenshotShare = GameObject.Find("VSSHARE_ControllerCanvas");
        if (ScreenshotShare != null)
        {
            ScreenshotShare.GetComponent<TakeScreenshot>().TimeToTakeAScreenshot();
        }

        yield return new WaitForSeconds(0.1f);

        // The sound plays after about 0.71 seconds of scaled time, which is longer in real time
        // because the time scale is reduced.
        gameOverSfx.Play();

        // Clearing the flag makes Update raise Time.timeScale by SlowMotionIncrement each frame
        // until it reaches 1 again.
        SlowMotion = false;

        // Marks the result as a failure with 2; doLevelComplete writes 1 here on success.
        PlayerPrefs.SetInt("newMissionComplete", 2);
        PlayerPrefs.Save();

        // isLevelComplete is normally still false here, so SaveStats sends the missionFailed
        // analytics event.
        SaveStats();

        yield return new WaitForSeconds(waitSecondsBeforeGameOverRestart);
        // Loads the same scene that a win loads.
        SceneManager.LoadScene(gotoSceneNameOnComplete);
    }

    /// <summary>
    /// Reloads the active scene by build index, so Awake and Start zero the counters and clear the
    /// flags again.
    /// </summary>
    public void RestartLevelOnDeath()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    /// <summary>
    /// Sets gameOverTextMessage from a cause code. Codes 0 to 6 each pick their own message, and
    /// any other value, including negatives and 7 and above, falls through to the explosion
    /// message. It must run before _gameOver copies the message to the UI, and after some
    /// LevelControl's Awake has filled the static messages.
    /// </summary>
    public static void SetGameOverText(int whatTypeOfBullet)
    {
        //get the BulletType for the bullet that killed the player and set the gameOverTextMessage to that description
        if (whatTypeOfBullet == 0)
        {
            //type 0 is projectile
            gameOverTextMessage = GameOverDeathByTouchStatic.ToString();
        }
        else if (whatTypeOfBullet == 1)
        {
            //type 1 is bullet
            gameOverTextMessage = GameOverDeathByBulletStatic.ToString();
        }
        else if (whatTypeOfBullet == 2)
        {
            //type 2 is rocket
            gameOverTextMessage = GameOverDeathByRocketStatic.ToString();
        }
        else if (whatTypeOfBullet == 3)
        {
            //type 3 is grenade (explosion fragment)
            gameOverTextMessage = GameOverDeathByGrenadeStatic.ToString();
        }
        else if (whatTypeOfBullet == 4)
        {
            //type 4 is flame
            gameOverTextMessage = GameOverDeathByFlameStatic.ToString();
        }
        else if (whatTypeOfBullet == 5)
        {
            //type 5 is knife
            gameOverTextMessage = GameOverDeathByKnifeStatic.ToString();
        }
        else if (whatTypeOfBullet == 6)
        {
            //type 6 is stepped on a landmine
            gameOverTextMessage = GameOverDeathByLandmineStatic.ToString();
        }
        else
        {
            //explosion damage
            gameOverTextMessage = GameOverDeathByExplosionStatic.ToString();
        }
    }

    #endregion

    #region MonoBehaviour

    /// <summary>
    /// Prepares the level before Start runs. It clears the loss flag, reads the selected hero and
    /// the highest level from PlayerPrefs, and starts normal music. It also registers this object
    /// as instance, converts both inspector enums, zeroes every per-level counter and publishes the
    /// game-over messages as statics.
    /// </summary>
    void Awake()
    {
        hasPlayerLostTheGame = false;

        currentPlayerSelected = PlayerPrefs.GetInt("playerSelected");

        dragMainCameraHere.clip = normalMusic;
        dragMainCameraHere.Play();

        // A later LevelControl's Awake would replace this, so the statics act on the most recently
        // woken instance.
        instance = this;

        highestSavedLevel = PlayerPrefs.GetInt("highestLevel");


        // Converts the enum to its name as a string; for example, KillAllEnemies becomes
        // "KillAllEnemies", which Update then matches by string comparison each frame.
        switch (winConditionType)
        {
            case WinConditions.None:
                selectedWinCondition = "None";
                break;
            case WinConditions.DefeatAllWaves:
                selectedWinCondition = "DefeatAllWaves";
                break;
            case WinConditions.KillAllEnemies:
                selectedWinCondition = "KillAllEnemies";
                break;
            case WinConditions.DefeatWavesAndKillEnemies:
                selectedWinCondition = "DefeatWavesAndKillEnemies";
                break;
            case WinConditions.TouchGameObject:
                selectedWinCondition = "TouchGameObject";
                break;
            case WinConditions.KillSpecificEnemy:
                selectedWinCondition = "KillSpecificEnemy";
                break;
            case WinConditions.KillSpecificEnemyAndTouchGameobject:
                selectedWinCondition = "KillSpecificEnemyAndTouchGameobject";
                break;
            case WinConditions.CollectKeys:
                selectedWinCondition = "CollectKeys";
                break;
            case WinConditions.KillNumberOfEnemies:
                selectedWinCondition = "KillNumberOfEnemies";
                break;
        }
        print("Win Condition = " + selectedWinCondition);

        // Maps the pack enum to a number; for example, MissionPack3 becomes 3 and Bonus1 becomes
        // 11.
        switch (missionPackType)
        {
            case LevelIsInMissionPack.None:
                currentMissionPack = 0;
                break;
            case LevelIsInMissionPack.MissionPack1:
                currentMissionPack = 1;
                break;
            case LevelIsInMissionPack.MissionPack2:
                currentMissionPack = 2;
                break;
            case LevelIsInMissionPack.MissionPack3:
                currentMissionPack = 3;
                break;
            case LevelIsInMissionPack.MissionPack4:
                currentMissionPack = 4;
                break;
            case LevelIsInMissionPack.MissionPack5:
                currentMissionPack = 5;
                break;
            case LevelIsInMissionPack.MissionPack6:
                currentMissionPack = 6;
                break;
            case LevelIsInMissionPack.MissionPack7:
                currentMissionPack = 7;
                break;
            case LevelIsInMissionPack.MissionPack8:
                currentMissionPack = 8;
                break;
            case LevelIsInMissionPack.MissionPack9:
                currentMissionPack = 9;
                break;
            case LevelIsInMissionPack.MissionPack10:
                currentMissionPack = 10;
                break;
            case LevelIsInMissionPack.Bonus1:
                currentMissionPack = 11;
                break;
        }
        Debug.Log("Current Mission Pack = " + currentMissionPack);


        //reset the static stats
        killsOnThisLevel = 0;
        // Every counter is zeroed here because they are static. Without this they would carry over
        // from the previous level into this level's SaveStats totals.
        rescuesOnThisLevel = 0;
        xpOnThisLevel = 0;

        playerBulletsFiredOnThisLevel = 0;
        playerRocketsFiredOnThisLevel = 0;
        playerFlamesFiredOnThisLevel = 0;
        playerGrenadesThrownOnThisLevel = 0;
        playerKnifeStabsOnThisLevel = 0;

        playerBulletsHitOnThisLevel = 0;
        playerRocketsHitOnThisLevel = 0;
        playerFlamesHitOnThisLevel = 0;
        playerGrenadesHitOnThisLevel = 0;
        playerKnifeHitOnThisLevel = 0;

        playerBulletsThatKilledOnThisLevel = 0;
        playerRocketsThatKilledOnThisLevel = 0;
        playerFlamesThatKilledOnThisLevel = 0;
        playerGrenadesThatKilledOnThisLevel = 0;
        playerKnifeStabsThatKilledOnThisLevel = 0;

        playerBulletDeaths = 0;
        playerRocketDeaths = 0;
        playerFlameDeaths = 0;
        playerGrenadeDeaths = 0;
        playerKnifeStabDeaths = 0;
        playerMineDeaths = 0;
        playerExplosionDeaths = 0;
        playerTouchedByEnemyDeaths = 0;

        sidekickBulletsFiredOnThisLevel = 0;
        sidekickRocketsFiredOnThisLevel = 0;
        sidekickFlamesFiredOnThisLevel = 0;
        sidekickGrenadesThrownOnThisLevel = 0;
        sidekickKnifeStabsOnThisLevel = 0;

        sidekickBulletsHitOnThisLevel = 0;
        sidekickRocketsHitOnThisLevel = 0;
        sidekickFlamesHitOnThisLevel = 0;
        sidekickGrenadesHitOnThisLevel = 0;
        sidekickKnifeHitOnThisLevel = 0;

        sidekickBulletsThatKilledOnThisLevel = 0;
        sidekickRocketsThatKilledOnThisLevel = 0;
        sidekickFlamesThatKilledOnThisLevel = 0;
        sidekickGrenadesThatKilledOnThisLevel = 0;
        sidekickKnifeStabsThatKilledOnThisLevel = 0;

        sidekickBulletDeaths = 0;
        sidekickRocketDeaths = 0;
        sidekickFlameDeaths = 0;
        sidekickGrenadeDeaths = 0;
        sidekickKnifeStabDeaths = 0;
        sidekickMineDeaths = 0;
        sidekickExplosionDeaths = 0;
        sidekickTouchedByEnemyDeaths = 0;

        enemyBulletsFiredOnThisLevel = 0;
        enemyRocketsFiredOnThisLevel = 0;
        enemyFlamesFiredOnThisLevel = 0;
        enemyGrenadesThrownOnThisLevel = 0;
        enemyKnifeStabsOnThisLevel = 0;

        enemyBulletsHitOnThisLevel = 0;
        enemyRocketsHitOnThisLevel = 0;
        enemyFlamesHitOnThisLevel = 0;
        enemyGrenadesHitOnThisLevel = 0;
        enemyKnifeHitOnThisLevel = 0;
        enemyTouchedHitOnThisLevel = 0;

        enemyBulletsThatKilledOnThisLevel = 0;
        enemyRocketsThatKilledOnThisLevel = 0;
        enemyFlamesThatKilledOnThisLevel = 0;
        enemyGrenadesThatKilledOnThisLevel = 0;
        enemyKnifeStabsThatKilledOnThisLevel = 0;
        enemyTouchesThatKilledOnThisLevel = 0;

        enemyBulletDeaths = 0;
        enemyRocketDeaths = 0;
        enemyFlameDeaths = 0;
        enemyGrenadeDeaths = 0;
        enemyKnifeStabDeaths = 0;
        enemyMineDeaths = 0;
        enemyExplosionDeaths = 0;

        // Copies the inspector strings into statics so the static SetGameOverText can reach them
        // without an instance.
        GameOverDeathByTouchStatic = GameOverDeathByTouch;
        GameOverDeathByBulletStatic = GameOverDeathByBullet;
        GameOverDeathByRocketStatic = GameOverDeathByRocket;
        GameOverDeathByGrenadeStatic = GameOverDeathByGrenade;
        GameOverDeathByFlameStatic = GameOverDeathByFlame;
        GameOverDeathByKnifeStatic = GameOverDeathByKnife;
        GameOverDeathByLandmineStatic = GameOverDeathByLandmine;
        GameOverDeathByExplosionStatic = GameOverDeathByExplosion;


        //reset the single player stats
        currentPlayerTotalKills = 0;
        currentPlayerTotalRescues = 0;
        currentPlayerTotalXP = 0;
    }
        /// <summary>
        /// Runs every frame. It starts the completion sequence once, tests the selected win
        /// condition, and eases the time scale during a death. Several conditions poll with
        /// GameObject.Find or FindGameObjectsWithTag on every frame.
        /// </summary>
        void Update()
        {
            // doLevelComplete sets hasLevelCompleteSequenceBeenStarted before its first yield.
            // This check therefore starts it only once, even though isLevelComplete stays true.
            if (isLevelComplete && !hasLevelCompleteSequenceBeenStarted)
            {
                StartCoroutine(doLevelComplete());
            }
            #region Check All Wave Win Conditions
            if (selectedWinCondition == "KillAllEnemies" || selectedWinCondition == "DefeatWavesAndKillEnemies")
            {
                if (startCountingEnemies)
                {
                    // Counts only active objects tagged Enemy, including enemies that were not
                    // spawned by the waves.
                    enemyList = GameObject.FindGameObjectsWithTag("Enemy");
                    numEnemiesOnScene = enemyList.Length;
                    // Example: with numEnemiesOnSceneToWin at 0, three tagged enemies left keeps
                    // the level going. On the frame the last one disappears the count is 0 and the
                    // condition is met.
                    if (numEnemiesOnSceneToWin >= numEnemiesOnScene)
                    {
                        // For the combined condition this marks the enemies as killed; the
                        // level completes here once the wave loop has marked the waves as
                        // defeated, or in the wave loop once the last wave is defeated.
                        if (selectedWinCondition == "DefeatWavesAndKillEnemies")
                        {
                            if (allWavesHaveBeenDefeated)
                            {
                                isLevelComplete = true;
                            }
                            else
                            {
                                allEnemiesHaveBeenKilled = true;
                            }
                        }
                        else if (selectedWinCondition == "KillAllEnemies")
                        {
                            isLevelComplete = true;
                        }
                    }
                }
            }
            // touchToWinComplete is set outside this class. Start clears it, so a value left from
            // a previous level does not carry over.
            if (selectedWinCondition == "TouchGameObject" && touchToWinComplete)
            {
                isLevelComplete = true;
            }

            if (selectedWinCondition == "KillSpecificEnemy")
            {
                // Find runs every frame and matches by name, so any active object with that name
                // keeps the level going.
                searchForSpecificEnemyToKillInGame = GameObject.Find(killSpecificEnemyGameObject);
                if (searchForSpecificEnemyToKillInGame == null)
                {
                    isLevelComplete = true;
                }
            }

            if (selectedWinCondition == "KillSpecificEnemyAndTouchGameobject")
            {
                searchForSpecificEnemyToKillInGame = GameObject.Find(killSpecificEnemyGameObject);
                // Both must hold in the same frame: the named object is gone and the touch flag is
                // set. They can happen in either order.
                if (searchForSpecificEnemyToKillInGame == null && touchToWinComplete)
                {
                    isLevelComplete = true;
                }
            }

            
            if (selectedWinCondition == "CollectKeys")
            {
                int numFoundKeys = 0;
                // Counts how many of the listed key numbers are marked true in the inventory; for
                // the list {1, 3} it reads indices 0 and 2. Duplicate numbers are counted twice.
                // With an empty list the loop body never runs, so this condition is never met.
                for (int i = 0; i < keyNumsToCollectList.Length; i++)
                {
                    int currentKeyToLookFor = keyNumsToCollectList[i];
                    if (KeyInventory.myListOfKeyValues[currentKeyToLookFor - 1])
                    {
                        numFoundKeys += 1;
                    }

                    // The test sits inside the loop, so it can only pass on the last iteration,
                    // when every listed key has been counted.
                    if (numFoundKeys >= keyNumsToCollectList.Length)
                    {
                        if (!isLevelComplete)
                        {
                            isLevelComplete = true;
                        }
                    }
                }
            }
            


        if (selectedWinCondition == "KillNumberOfEnemies")
        {
            // Example: with KillNumberOfEnemies set to 10, the level completes on the first frame
            // after the tenth IncrementKillTotal call.
            if (killsOnThisLevel >= KillNumberOfEnemies)
            {
                isLevelComplete = true;
            }
        }

            #endregion


            // Slow motion applies only once the player has lost; Awake clears that flag for each
            // new level.
            if (isDeathInSlowMotion)
            {
                if (hasPlayerLostTheGame)
                {
                    if (SlowMotion)
                    {
                        // Lowers the time scale by SlowMotionIncrement each frame until it is at
                        // or below SlowMotionTimeScale. Going from 1.0 to 0.3 takes about 35
                        // frames.
                        if (Time.timeScale > SlowMotionTimeScale)
                        {
                            Time.timeScale -= SlowMotionIncrement;
                        }
                    }

                    if (!SlowMotion)
                    {
                        // Raises it back by the same step after _gameOver clears SlowMotion, and
                        // stops once the value is 1 or more.
                        if (Time.timeScale < 1)
                        {
                            Time.timeScale += SlowMotionIncrement;
                        }
                    }
                }
            }
        }



    /// <summary>
    /// Blinks "WAVE n" on the HUD in 32 on-off cycles of 0.02 seconds each, about 1.28 seconds of
    /// scaled time. Start launches it without waiting, so the blinking overlaps the first spawns.
    /// </summary>
    protected IEnumerator displayWaveNumber(int num)
    {
        for (int i = 0; i < 32; i++)
        {
            hud.WaveText = "WAVE " + num;
            yield return new WaitForSeconds(0.02f);
            hud.WaveText = string.Empty;
            yield return new WaitForSeconds(0.02f);
        }
    }

    /// <summary>
    /// Coroutine Start. It records this level as the last one played with a result of 0, clears the
    /// static completion flags, shows the optional intro text and waits for enemy counting when
    /// needed. Then it spawns each wave and waits for that wave to be cleared before starting the
    /// next.
    /// </summary>
    protected IEnumerator Start()
    {
        // lastLevelResult stays 0 unless doLevelComplete overwrites it with the difficulty, so a
        // game over leaves 0 here.
        PlayerPrefs.SetInt("lastLevelPlayed", SceneManager.GetActiveScene().buildIndex);
        PlayerPrefs.SetInt("lastLevelResult", 0);
        PlayerPrefs.Save();

        // These run before the first yield, so they take effect before this object's first Update.
        isLevelComplete = false;
        touchToWinComplete = false;

        // StatsLevelComplete.instance must already exist here; doLevelComplete sets this flag back
        // to false.
        StatsLevelComplete.instance.levelIsRunning = true;

        // Resets any message that a previous level's SetGameOverText call left in the static.
        gameOverTextMessage = "You Died!";
        



        //intro palyer and level objectives, don't show on levels with waves, because the Waves also show text, 
        //since the waves use the same Text HUD element, they would interfere with this text, so to fix it, 
        //no-wave levels will show this text for 3 seconds.
        if (showStartTextForNoneWaveLevel)
        {
            yield return new WaitForSeconds(0.5f);

            if (msgSFX != null)
            {
                msgSFX.Play();
            }

            hud.WaveText = startTextForNoneWaveLevel;
            hud.levelObjective = startTextForNoneWaveLevel;

            yield return new WaitForSeconds(3f);

            hud.WaveText = string.Empty;
        }

        if (selectedWinCondition == "KillAllEnemies" || selectedWinCondition == "DefeatWavesAndKillEnemies")
        {
            // This wait blocks the rest of Start, so with DefeatWavesAndKillEnemies the first wave
            // starts only after it. If the intro text is shown, its 3.5 seconds come first.
            yield return new WaitForSeconds(timeToWaitBeforeCountingBegins);
            startCountingEnemies = true;
        }
        // The loop runs only with at least one wave. DefeatWavesAndKillEnemies relies on this loop
        // to set allWavesHaveBeenDefeated, so that condition needs at least one wave.
        if (waves.Length > 0)
        {
            runWavesOnThisLevel = true;
        }
        // Each pass handles one wave: check for the end, pause, announce, spawn, then wait until
        // all of the wave's enemies are gone.
        while (runWavesOnThisLevel)
        {
            if (selectedWinCondition == "DefeatAllWaves" || selectedWinCondition == "DefeatWavesAndKillEnemies")
            {
                // True only after the last wave's enemies are cleared and waveNumber has been
                // raised past it. For a level with 3 waves, that is when waveNumber reaches 3.
                if (waveNumber >= waves.Length)
                {
                    if (selectedWinCondition == "DefeatWavesAndKillEnemies")
                    {
                        // Update sets allEnemiesHaveBeenKilled once the enemy count is met;
                        // until then the waves are marked defeated and Update completes the level.
                        if (allEnemiesHaveBeenKilled)
                        {
                            isLevelComplete = true;
                        }
                        else
                        {
                            allWavesHaveBeenDefeated = true;
                        }
                    }
                    else if (selectedWinCondition == "DefeatAllWaves")
                    {
                        // DefeatAllWaves completes here. Clearing runWavesOnThisLevel, together
                        // with the break below, ends the loop.
                        isLevelComplete = true;
                        runWavesOnThisLevel = false;
                    }
                }
            }

            // Holds only the enemies spawned for this wave. Enemies placed in the scene or spawned
            // elsewhere do not delay the next wave.
            List<GameObject> enemies = new List<GameObject>();
            yield return new WaitForSeconds(1.5f);
            Wave wave;

            // This second end check also covers conditions that are not wave-based, so the loop
            // stops after the last wave whatever the condition.
            if (waveNumber >= waves.Length)
            {
                runWavesOnThisLevel = false;
                break;
            }
            else
            {
                wave = waves[waveNumber];
            }

            // Shows the wave's text for 3 seconds, then leaves a 1 second gap before the number
            // blinks and spawning starts. Example: a wave with 3 of enemy 1 and 2 of enemy 2
            // finishes spawning 1.5 + 3 + 1 + 5 × 0.1 = 6 seconds after the pass begins.
            msgSFX.Play();
            hud.WaveText = wave.text;
            yield return new WaitForSeconds(3f);
            hud.WaveText = string.Empty;
            yield return new WaitForSeconds(1f);

            // Passing waveNumber + 1 makes the first wave display as WAVE 1.
            StartCoroutine(displayWaveNumber(waveNumber + 1));

            for (int i = 0; i < wave.numEnemy1; i++)
            {
                // Offsets the spawn point by a random point inside a circle of radius 1 in the XY
                // plane; the z offset is 0.
                Vector3 pos = spawnPoint.position + (Vector3)UnityEngine.Random.insideUnitCircle * 1;

                enemies.Add(Instantiate(wave.prefabEnemy1, pos, Quaternion.identity));
                // The spawn effect is destroyed 2 seconds after it appears, on its own timer.
                Destroy(Instantiate(spawnEffect, pos, Quaternion.identity), 2f);
                yield return new WaitForSeconds(0.1f);
            }

            // Enemy types 2 to 5 spawn the same way and in order, each after all of the previous
            // type. A count of 0 skips that type.
            for (int i = 0; i < wave.numEnemy2; i++)
            {
                Vector3 pos = spawnPoint.position + (Vector3)UnityEngine.Random.insideUnitCircle * 1;

                enemies.Add(Instantiate(wave.prefabEnemy2, pos, Quaternion.identity));
                Destroy(Instantiate(spawnEffect, pos, Quaternion.identity), 2f);
                yield return new WaitForSeconds(0.1f);
            }

            for (int i = 0; i < wave.numEnemy3; i++)
            {
                Vector3 pos = spawnPoint.position + (Vector3)UnityEngine.Random.insideUnitCircle * 1;

                enemies.Add(Instantiate(wave.prefabEnemy3, pos, Quaternion.identity));
                Destroy(Instantiate(spawnEffect, pos, Quaternion.identity), 2f);
                yield return new WaitForSeconds(0.1f);
            }

            for (int i = 0; i < wave.numEnemy4; i++)
            {
                Vector3 pos = spawnPoint.position + (Vector3)UnityEngine.Random.insideUnitCircle * 1;

                enemies.Add(Instantiate(wave.prefabEnemy4, pos, Quaternion.identity));
                Destroy(Instantiate(spawnEffect, pos, Quaternion.identity), 2f);
                yield return new WaitForSeconds(0.1f);
            }

            for (int i = 0; i < wave.numEnemy5; i++)
            {
                Vector3 pos = spawnPoint.position + (Vector3)UnityEngine.Random.insideUnitCircle * 1;

                enemies.Add(Instantiate(wave.prefabEnemy5, pos, Quaternion.identity));
                Destroy(Instantiate(spawnEffect, pos, Quaternion.identity), 2f);
                yield return new WaitForSeconds(0.1f);
            }

            // Polls until every enemy spawned in this pass has been destroyed.
            bool wait = true;
            while (wait)
            {
                int aliveCount = 0;
                // Destroyed Unity objects compare equal to null, so this counts the spawned
                // enemies that are still alive.
                foreach (var enemy in enemies)
                {
                    if (enemy != null) aliveCount++;
                }
                if (aliveCount == 0)
                {
                    wait = false;
                }
                // yield return 0 waits one frame, so the check repeats every frame until the wave
                // is cleared.
                yield return 0;
            }
            // Raised only after the wave is cleared; the end checks at the top of the next pass
            // rely on this.
            waveNumber++;
        }
    }



    /// <summary>
    /// Ending for a win, started from Update. It clears the level-running flag, the timed Player
    /// values and the keys, then saves progress and plays the success animation, sound and music.
    /// After that it saves stats, takes a screenshot if the share canvas exists, and loads
    /// gotoSceneNameOnComplete.
    /// </summary>
    IEnumerator doLevelComplete()
    {
        

        // Update only starts this coroutine when isLevelComplete is true, so the check holds on
        // entry.
        if (isLevelComplete)
        {
            hasLevelCompleteSequenceBeenStarted = true;
            //show the level complete screen/view with animation

            StatsLevelComplete.instance.levelIsRunning = false;

            // Zeroes the Player statics for the weapon change, rapid fire, invincibility and rapid
            // speed durations. Because they are static, they would otherwise keep their values in
            // the next scene.
            Player.lengthOfChangeWeaponInSeconds = 0;
            Player.lengthOfRapidFireInSeconds = 0;
            Player.lengthOfInvincibilityInSeconds = 0;
            Player.lengthOfRapidSpeedInSeconds = 0;

            //reset picked-up keycards.
            KeyInventory.ResetAllKeys();

            //save the highest saved level
            if (thisLevelNumberIs > highestSavedLevel)
            {
                // Only ever raises the stored highest level: finishing level 3 when level 5 is
                // recorded leaves 5.
                PlayerPrefs.SetInt("highestLevel", thisLevelNumberIs);
                PlayerPrefs.Save();
            }

            //save this level difficulty status
            int currentLevelStatus = PlayerPrefs.GetInt("level" + thisLevelNumberIs);
            // The per-level record keeps the highest difficulty finished. With level 4 stored at
            // 1, finishing at difficulty 2 writes 2, and replaying at 1 later leaves 2.
            int currentDifficulty = PlayerPrefs.GetInt("currentDifficulty"); //level diffuculty that is currently being played.
            if (currentLevelStatus < currentDifficulty)
            {
                PlayerPrefs.SetInt("level" + thisLevelNumberIs, currentDifficulty);
                PlayerPrefs.Save();
            }

            // Replaces the 0 written in Start, so a win stores the difficulty it was played at.
            PlayerPrefs.SetInt("lastLevelResult", currentDifficulty);

            // 1 marks a win, where _gameOver writes 2 for a loss.
            PlayerPrefs.SetInt("newMissionComplete", 1);
            PlayerPrefs.Save();

            // Uses the literal trigger name "level complete", which has to match a trigger on that
            // Animator.
            levelCompleteAnimation.SetTrigger("level complete");
            levelCompleteSfx.Play();

            dragMainCameraHere.clip = successMusic;
            dragMainCameraHere.Play();


            // isLevelComplete is true here, so SaveStats sends the missionComplete event.
            SaveStats();

            // The screenshot is taken after a third of the delay, once the animation trigger above
            // has had that long to play.
            yield return new WaitForSeconds(secondsToWaitBeforeLevelComplete / 3);

            GameObject ScreenshotShare = GameObject.Find("VSSHARE_ControllerCanvas");
            if (ScreenshotShare != null)
            {
                ScreenshotShare.GetComponent<TakeScreenshot>().TimeToTakeAScreenshot();
            }

            yield return new WaitForSeconds(secondsToWaitBeforeLevelComplete / 3 * 2);





            SceneManager.LoadScene(gotoSceneNameOnComplete);
        }
    }

    /// <summary>
    /// Loads gotoSceneNameOnComplete at once, without saving stats or running either ending.
    /// </summary>
    public void GoToScene()
    {
        SceneManager.LoadScene(gotoSceneNameOnComplete);
    }
    #endregion

    #region Statistics
    //kills
    public static void IncrementKillTotal()
    {
        // Adds one per call. KillNumberOfEnemies compares against this total, and SaveStats adds
        // it to totalEnemiesKilled.
        killsOnThisLevel += 1;
    }
    //rescues
    public static void IncrementRescueTotal()
    {
        rescuesOnThisLevel += 1;
    }
    //xp
    public static void IncrementXPTotal(int addXP)
    {
        // Adds the given amount, so a negative value would lower the level's XP.
        xpOnThisLevel += addXP;
    }

    //Player Bullet fired
    public static void IncrementPlayerBulletsFiredTotal(int numBulletsFired)
    {
        // The fired methods add a count supplied by the caller, while the hit, kill and death
        // methods that follow add exactly one per call.
        playerBulletsFiredOnThisLevel += numBulletsFired;
    }
    //Player Rockets fired
    public static void IncrementPlayerRocketsFiredTotal(int numRocketsFired)
    {
        playerRocketsFiredOnThisLevel += numRocketsFired;
    }
    //Player Flames fired
    public static void IncrementPlayerFlamesFiredTotal(int numFlamesFired)
    {
        playerFlamesFiredOnThisLevel += numFlamesFired;
    }
    //Player Grenades fired
    public static void IncrementPlayerGrenadesThrownTotal(int numGrenadesThrown)
    {
        playerGrenadesThrownOnThisLevel += numGrenadesThrown;
    }
    //Player Knife Stabs fired
    public static void IncrementPlayerKnifeStabsTotal(int numKnifeStabs)
    {
        playerKnifeStabsOnThisLevel += numKnifeStabs;
    }

    //Player Bullet Hit
    public static void IncrementPlayerBulletsHitTotal()
    {
        playerBulletsHitOnThisLevel += 1;
    }
    //Player Rockets Hit
    public static void IncrementPlayerRocketsHitTotal()
    {
        playerRocketsHitOnThisLevel += 1;
    }
    //Player Flames Hit
    public static void IncrementPlayerFlamesHitTotal()
    {
        playerFlamesHitOnThisLevel += 1;
    }
    //Player Grenades Hit
    public static void IncrementPlayerGrenadesHitTotal()
    {
        playerGrenadesHitOnThisLevel += 1;
    }
    //Player Knife Hit
    public static void IncrementPlayerKnifeHitTotal()
    {
        playerKnifeHitOnThisLevel += 1;
    }

    //Player Kills with Bullet
    public static void IncrementPlayerBulletsKillsTotal()
    {
        // SaveStats sums the five player kill counters into lastLevelKillsByPlayer and the
        // per-player kill total, separately from killsOnThisLevel.
        playerBulletsThatKilledOnThisLevel += 1;
    }
    //Player Kills with Rockets
    public static void IncrementPlayerRocketsKillsTotal()
    {
        playerRocketsThatKilledOnThisLevel += 1;
    }
    //Player Kills with Flames
    public static void IncrementPlayerFlamesKillsTotal()
    {
        playerFlamesThatKilledOnThisLevel += 1;
    }
    //Player Kills with Grenades
    public static void IncrementPlayerGrenadesKillsTotal()
    {
        playerGrenadesThatKilledOnThisLevel += 1;
    }
    //Player Kills with Knife
    public static void IncrementPlayerKnifeKillsTotal()
    {
        playerKnifeStabsThatKilledOnThisLevel += 1;
    }


    //Player Deaths by Bullet
    public static void IncrementPlayerDeathsByBulletTotal()
    {
        // Each player death cause is saved to its own running total.
        playerBulletDeaths += 1;
    }
    //Player Deaths by Rockets
    public static void IncrementPlayerDeathsByRocketsTotal()
    {
        playerRocketDeaths += 1;
    }
    //Player Deaths by Flames
    public static void IncrementPlayerDeathsByFlamesTotal()
    {
        playerFlameDeaths += 1;
    }
    //Player Deaths by Grenades
    public static void IncrementPlayerDeathsByGrenadesTotal()
    {
        playerGrenadeDeaths += 1;
    }
    //Player Deaths by Knife
    public static void IncrementPlayerDeathsByKnifeTotal()
    {
        playerKnifeStabDeaths += 1;
    }
    //Player Deaths by Mine
    public static void IncrementPlayerDeathsByMineTotal()
    {
        playerMineDeaths += 1;
    }
    //Player Deaths by Explosion
    public static void IncrementPlayerDeathsByExplosionTotal()
    {
        playerExplosionDeaths += 1;
    }
    //Player Deaths by Enemy Touch
    public static void IncrementPlayerDeathsByEnemyTouchTotal()
    {
        playerTouchedByEnemyDeaths += 1;
    }

    //Sidekick Bullet fired
    public static void IncrementSidekickBulletsFiredTotal(int numBulletsFired)
    {
        // Sidekick counters mirror the player ones and are saved under matching totalSidekick
        // keys.
        sidekickBulletsFiredOnThisLevel += numBulletsFired;
    }
    //Sidekick Rockets fired
    public static void IncrementSidekickRocketsFiredTotal(int numRocketsFired)
    {
        sidekickRocketsFiredOnThisLevel += numRocketsFired;
    }
    //Sidekick Flames fired
    public static void IncrementSidekickFlamesFiredTotal(int numFlamesFired)
    {
        sidekickFlamesFiredOnThisLevel += numFlamesFired;
    }
    //Sidekick Grenades fired
    public static void IncrementSidekickGrenadesThrownTotal(int numGrenadesThrown)
    {
        sidekickGrenadesThrownOnThisLevel += numGrenadesThrown;
    }
    //Sidekick Knife Stabs fired
    public static void IncrementSidekickKnifeStabsTotal(int numKnifeStabs)
    {
        sidekickKnifeStabsOnThisLevel += numKnifeStabs;
    }

    //Sidekick Bullet Hit
    public static void IncrementSidekickBulletsHitTotal()
    {
        sidekickBulletsHitOnThisLevel += 1;
    }
    //Sidekick Rockets Hit
    public static void IncrementSidekickRocketsHitTotal()
    {
        sidekickRocketsHitOnThisLevel += 1;
    }
    //Sidekick Flames Hit
    public static void IncrementSidekickFlamesHitTotal()
    {
        sidekickFlamesHitOnThisLevel += 1;
    }
    //Sidekick Grenades Hit
    public static void IncrementSidekickGrenadesHitTotal()
    {
        sidekickGrenadesHitOnThisLevel += 1;
    }
    //Sidekick Knife Hit
    public static void IncrementSidekickKnifeHitTotal()
    {
        sidekickKnifeHitOnThisLevel += 1;
    }

    //Sidekick Kills with Bullet
    public static void IncrementSidekickBulletsKillsTotal()
    {
        sidekickBulletsThatKilledOnThisLevel += 1;
    }
    //Sidekick Kills with Rockets
    public static void IncrementSidekickRocketsKillsTotal()
    {
        sidekickRocketsThatKilledOnThisLevel += 1;
    }
    //Sidekick Kills with Flames
    public static void IncrementSidekickFlamesKillsTotal()
    {
        sidekickFlamesThatKilledOnThisLevel += 1;
    }
    //Sidekick Kills with Grenades
    public static void IncrementSidekickGrenadesKillsTotal()
    {
        sidekickGrenadesThatKilledOnThisLevel += 1;
    }
    //Sidekick Kills with Knife
    public static void IncrementSidekickKnifeKillsTotal()
    {
        sidekickKnifeStabsThatKilledOnThisLevel += 1;
    }

    //Sidekick Deaths by Bullet
    public static void IncrementSidekickDeathsByBulletTotal()
    {
        // The eight sidekick death counters are summed for lastLevelSidekicksKilled and for the
        // commKIA analytics value.
        sidekickBulletDeaths += 1;
    }
    //Sidekick Deaths by Rockets
    public static void IncrementSidekickDeathsByRocketsTotal()
    {
        sidekickRocketDeaths += 1;
    }
    //Sidekick Deaths by Flames
    public static void IncrementSidekickDeathsByFlamesTotal()
    {
        sidekickFlameDeaths += 1;
    }
    //Sidekick Deaths by Grenades
    public static void IncrementSidekickDeathsByGrenadesTotal()
    {
        sidekickGrenadeDeaths += 1;
    }
    //Sidekick Deaths by Knife
    public static void IncrementSidekickDeathsByKnifeTotal()
    {
        sidekickKnifeStabDeaths += 1;
    }
    //Sidekick Deaths by Mine
    public static void IncrementSidekickDeathsByMineTotal()
    {
        sidekickMineDeaths += 1;
    }
    //Sidekick Deaths by Explosion
    public static void IncrementSidekickDeathsByExplosionTotal()
    {
        sidekickExplosionDeaths += 1;
    }
    //Sidekick Deaths by Enemy Touch
    public static void IncrementSidekickDeathsByEnemyTouchTotal()
    {
        sidekickTouchedByEnemyDeaths += 1;
    }

    //Enemy Bullet fired
    public static void IncrementEnemyBulletsFiredTotal(int numBulletsFired)
    {
        // Enemy counters mirror the player ones, with an extra counter for touch hits and one for
        // touch kills.
        enemyBulletsFiredOnThisLevel += numBulletsFired;
    }
    //Enemy Rockets fired
    public static void IncrementEnemyRocketsFiredTotal(int numRocketsFired)
    {
        enemyRocketsFiredOnThisLevel += numRocketsFired;
    }
    //Enemy Flames fired
    public static void IncrementEnemyFlamesFiredTotal(int numFlamesFired)
    {
        enemyFlamesFiredOnThisLevel += numFlamesFired;
    }
    //Enemy Grenades fired
    public static void IncrementEnemyGrenadesThrownTotal(int numGrenadesThrown)
    {
        enemyGrenadesThrownOnThisLevel += numGrenadesThrown;
    }
    //Enemy Knife Stabs fired
    public static void IncrementEnemyKnifeStabsTotal(int numKnifeStabs)
    {
        enemyKnifeStabsOnThisLevel += numKnifeStabs;
    }

    //Enemy Bullet Hit
    public static void IncrementEnemyBulletsHitTotal()
    {
        enemyBulletsHitOnThisLevel += 1;
    }
    //Enemy Rockets Hit
    public static void IncrementEnemyRocketsHitTotal()
    {
        enemyRocketsHitOnThisLevel += 1;
    }
    //Enemy Flames Hit
    public static void IncrementEnemyFlamesHitTotal()
    {
        enemyFlamesHitOnThisLevel += 1;
    }
    //Enemy Grenades Hit
    public static void IncrementEnemyGrenadesHitTotal()
    {
        enemyGrenadesHitOnThisLevel += 1;
    }
    //Enemy Knife Hit
    public static void IncrementEnemyKnifeHitTotal()
    {
        enemyKnifeHitOnThisLevel += 1;
    }
    //Enemy Touched Player
    public static void IncrementEnemyTouchedHitTotal()
    {
        // Enemy touch hits and touch kills have no player or sidekick counterpart.
        enemyTouchedHitOnThisLevel += 1;
    }

    //Enemy Kills with Bullet
    public static void IncrementEnemyBulletsKillsTotal()
    {
        enemyBulletsThatKilledOnThisLevel += 1;
    }
    //Enemy Kills with Rockets
    public static void IncrementEnemyRocketsKillsTotal()
    {
        enemyRocketsThatKilledOnThisLevel += 1;
    }
    //Enemy Kills with Flames
    public static void IncrementEnemyFlamesKillsTotal()
    {
        enemyFlamesThatKilledOnThisLevel += 1;
    }
    //Enemy Kills with Grenades
    public static void IncrementEnemyGrenadesKillsTotal()
    {
        enemyGrenadesThatKilledOnThisLevel += 1;
    }
    //Enemy Kills with Knife
    public static void IncrementEnemyKnifeKillsTotal()
    {
        enemyKnifeStabsThatKilledOnThisLevel += 1;
    }
    //Enemy Kills with Touched Player
    public static void IncrementEnemyTouchedKillsTotal()
    {
        enemyTouchesThatKilledOnThisLevel += 1;
    }

    //Enemy Deaths by Bullet
    public static void IncrementEnemyDeathsByBulletTotal()
    {
        // Enemy deaths have no touch cause, so there are seven enemy death counters against eight
        // for the player and the sidekick.
        enemyBulletDeaths += 1;
    }
    //Enemy Deaths by Rockets
    public static void IncrementEnemyDeathsByRocketsTotal()
    {
        enemyRocketDeaths += 1;
    }
    //Enemy Deaths by Flames
    public static void IncrementEnemyDeathsByFlamesTotal()
    {
        enemyFlameDeaths += 1;
    }
    //Enemy Deaths by Grenades
    public static void IncrementEnemyDeathsByGrenadesTotal()
    {
        enemyGrenadeDeaths += 1;
    }
    //Enemy Deaths by Knife
    public static void IncrementEnemyDeathsByKnifeTotal()
    {
        enemyKnifeStabDeaths += 1;
    }
    //Enemy Deaths by Mine
    public static void IncrementEnemyDeathsByMineTotal()
    {
        enemyMineDeaths += 1;
    }
    //Enemy Deaths by Explosion
    public static void IncrementEnemyDeathsByExplosionTotal()
    {
        enemyExplosionDeaths += 1;
    }

    /// <summary>
    /// Writes this level's results to PlayerPrefs in three steps. First come last-level snapshot
    /// values, which each call overwrites. Then come running totals, each built by reading the
    /// stored value, adding the level's counter and writing it back, and finally one analytics
    /// event is sent. Each call adds the full level counts again, so it must run once per level, as
    /// _gameOver and doLevelComplete do. It reads instance for the hero index, the level number and
    /// saveCurrentPlayerStats.
    /// </summary>
    public static void SaveStats()
    {
        Debug.Log("Save Stats!");
        // Snapshot of killsOnThisLevel. It can differ from lastLevelKillsByPlayer below, which
        // sums only the player's weapon kill counters.
        PlayerPrefs.SetInt("lastLevelKillsTotal", killsOnThisLevel);

        int tempTotalKills = playerBulletsThatKilledOnThisLevel + playerRocketsThatKilledOnThisLevel + playerFlamesThatKilledOnThisLevel + playerGrenadesThatKilledOnThisLevel + playerKnifeStabsThatKilledOnThisLevel;
        PlayerPrefs.SetInt("lastLevelKillsByPlayer", tempTotalKills);

        PlayerPrefs.SetInt("lastLevelSidekicksRescued", rescuesOnThisLevel);

        // Sum of all eight sidekick death causes; the analytics block computes the same sum again.
        int tempSidekickDeaths = sidekickBulletDeaths + sidekickRocketDeaths + sidekickFlameDeaths + sidekickGrenadeDeaths + sidekickKnifeStabDeaths + sidekickMineDeaths + sidekickExplosionDeaths + sidekickTouchedByEnemyDeaths;

        PlayerPrefs.SetInt("lastLevelSidekicksKilled", tempSidekickDeaths);

        // Saves the snapshot values before the running totals are updated. The Save at the end
        // writes the rest.
        PlayerPrefs.Save();

        //save the current mission pack
        int tempMissionPack = currentMissionPack;
        PlayerPrefs.SetInt("currentMissionPack", tempMissionPack);

        //どれだけの敵が今まで殺されました
        int tempEnemiesKilled = PlayerPrefs.GetInt("totalEnemiesKilled");
        // GetInt returns 0 for a key that was never saved, so the first level starts the total
        // from zero. With 120 stored and 7 kills this level, 127 is written.
        tempEnemiesKilled += killsOnThisLevel;
        PlayerPrefs.SetInt("totalEnemiesKilled", tempEnemiesKilled);
        //どれだけのsidekicks救助されました
        int tempCommandosRescued = PlayerPrefs.GetInt("totalCommandosRescued");
        tempCommandosRescued += rescuesOnThisLevel;
        PlayerPrefs.SetInt("totalCommandosRescued", tempCommandosRescued);
        //合計XP
        int tempTotalXP = PlayerPrefs.GetInt("totalXP");
        tempTotalXP += xpOnThisLevel;
        PlayerPrefs.SetInt("totalXP", tempTotalXP);

        //Stats for the single player
        if (instance.saveCurrentPlayerStats)
        {
            //enemys slayed
            int tempCurrentPlayerKillsTotal = PlayerPrefs.GetInt("player" + instance.currentPlayerSelected + "TotalKills");
            //missionaries rescued
            int tempCurrentPlayerRescuesTotal = PlayerPrefs.GetInt("player" + instance.currentPlayerSelected + "TotalRescues");
            //XP Points
            int tempCurrentPlayerTotalXP = PlayerPrefs.GetInt("player" + instance.currentPlayerSelected + "XP");

            // Per-player kills use the player's weapon kill counters rather than killsOnThisLevel.
            // The keys include the hero index, so hero 2 updates player2TotalKills,
            // player2TotalRescues and player2XP.
            int tempTotalKilsForCurrentPlayer = playerBulletsThatKilledOnThisLevel + playerRocketsThatKilledOnThisLevel + playerFlamesThatKilledOnThisLevel + playerGrenadesThatKilledOnThisLevel + playerKnifeStabsThatKilledOnThisLevel;
            tempCurrentPlayerKillsTotal += tempTotalKilsForCurrentPlayer;
            tempCurrentPlayerRescuesTotal += rescuesOnThisLevel;
            tempCurrentPlayerTotalXP += xpOnThisLevel;

            PlayerPrefs.SetInt("player" + instance.currentPlayerSelected + "TotalKills", tempCurrentPlayerKillsTotal);
            PlayerPrefs.SetInt("player" + instance.currentPlayerSelected + "TotalRescues", tempCurrentPlayerRescuesTotal);
            PlayerPrefs.SetInt("player" + instance.currentPlayerSelected + "XP", tempCurrentPlayerTotalXP);
        }

        //ログ戦闘
        int tempPlayerBulletsFiredTotal = PlayerPrefs.GetInt("totalPlayerBulletsFired");
        // The blocks from here on share one read-add-write pattern with one PlayerPrefs key per
        // counter, grouped as player, sidekick and enemy.
        tempPlayerBulletsFiredTotal += playerBulletsFiredOnThisLevel;
        PlayerPrefs.SetInt("totalPlayerBulletsFired", tempPlayerBulletsFiredTotal);

        //ロケット戦闘
        int tempPlayerRocketsFiredTotal = PlayerPrefs.GetInt("totalPlayerRocketsFired");
        tempPlayerRocketsFiredTotal += playerRocketsFiredOnThisLevel;
        PlayerPrefs.SetInt("totalPlayerRocketsFired", tempPlayerRocketsFiredTotal);

        // Flames Total ラッパー
        int tempPlayerFlamesFiredTotal = PlayerPrefs.GetInt("totalPlayerFlamesFired");
        tempPlayerFlamesFiredTotal += playerFlamesFiredOnThisLevel;
        PlayerPrefs.SetInt("totalPlayerFlamesFired", tempPlayerFlamesFiredTotal);

        //手榴弾 Total ラッパー
        int tempPlayerGrenadesThrownTotal = PlayerPrefs.GetInt("totalPlayerGrenadesThrown");
        tempPlayerGrenadesThrownTotal += playerGrenadesThrownOnThisLevel;
        PlayerPrefs.SetInt("totalPlayerGrenadesThrown", tempPlayerGrenadesThrownTotal);

        //ナイフStabs Total ラッパー
        int tempPlayerKnifeStabsTotal = PlayerPrefs.GetInt("totalPlayerKnifeStabs");
        tempPlayerKnifeStabsTotal += playerKnifeStabsOnThisLevel;
        PlayerPrefs.SetInt("totalPlayerKnifeStabs", tempPlayerKnifeStabsTotal);


        //Bullets Hit
        int tempPlayerBulletsHitTotal = PlayerPrefs.GetInt("totalPlayerBulletsHit");
        tempPlayerBulletsHitTotal += playerBulletsHitOnThisLevel;
        PlayerPrefs.SetInt("totalPlayerBulletsHit", tempPlayerBulletsHitTotal);

        //Rockets Hit
        int tempPlayerRocketsHitTotal = PlayerPrefs.GetInt("totalPlayerRocketsHit");
        tempPlayerRocketsHitTotal += playerRocketsHitOnThisLevel;
        PlayerPrefs.SetInt("totalPlayerRocketsHit", tempPlayerRocketsHitTotal);

        //Flames Hit
        int tempPlayerFlamesHitTotal = PlayerPrefs.GetInt("totalPlayerFlamesHit");
        tempPlayerFlamesHitTotal += playerFlamesHitOnThisLevel;
        PlayerPrefs.SetInt("totalPlayerFlamesHit", tempPlayerFlamesHitTotal);

        //Grenades Hit
        int tempPlayerGrenadesHitTotal = PlayerPrefs.GetInt("totalPlayerGrenadesHit");
        tempPlayerGrenadesHitTotal += playerGrenadesHitOnThisLevel;
        PlayerPrefs.SetInt("totalPlayerGrenadesHit", tempPlayerGrenadesHitTotal);

        //Knife Hit
        int tempPlayerKnifeHitTotal = PlayerPrefs.GetInt("totalPlayerKnifeHit");
        tempPlayerKnifeHitTotal += playerKnifeHitOnThisLevel;
        PlayerPrefs.SetInt("totalPlayerKnifeHit", tempPlayerKnifeHitTotal);

        //Bullets Kills
        int tempPlayerBulletsKillsTotal = PlayerPrefs.GetInt("totalPlayerBulletsKills");
        tempPlayerBulletsKillsTotal += playerBulletsThatKilledOnThisLevel;
        PlayerPrefs.SetInt("totalPlayerBulletsKills", tempPlayerBulletsKillsTotal);

        //Rockets Kills
        int tempPlayerRocketsKillsTotal = PlayerPrefs.GetInt("totalPlayerRocketsKills");
        tempPlayerRocketsKillsTotal += playerRocketsThatKilledOnThisLevel;
        PlayerPrefs.SetInt("totalPlayerRocketsKills", tempPlayerRocketsKillsTotal);

        //Flames Kills
        int tempPlayerFlamesKillsTotal = PlayerPrefs.GetInt("totalPlayerFlamesKills");
        tempPlayerFlamesKillsTotal += playerFlamesThatKilledOnThisLevel;
        PlayerPrefs.SetInt("totalPlayerFlamesKills", tempPlayerFlamesKillsTotal);

        //Grenades Kills
        int tempPlayerGrenadesKillsTotal = PlayerPrefs.GetInt("totalPlayerGrenadesKills");
        tempPlayerGrenadesKillsTotal += playerGrenadesThatKilledOnThisLevel;
        PlayerPrefs.SetInt("totalPlayerGrenadesKills", tempPlayerGrenadesKillsTotal);

        //Knife Kills
        int tempPlayerKnifeKillsTotal = PlayerPrefs.GetInt("totalPlayerKnifeKills");
        tempPlayerKnifeKillsTotal += playerKnifeStabsThatKilledOnThisLevel;
        PlayerPrefs.SetInt("totalPlayerKnifeKills", tempPlayerKnifeKillsTotal);

        //Bullet Death
        int tempPlayerBulletDeathTotal = PlayerPrefs.GetInt("totalPlayerDeathsByBullets");
        tempPlayerBulletDeathTotal += playerBulletDeaths;
        PlayerPrefs.SetInt("totalPlayerDeathsByBullets", tempPlayerBulletDeathTotal);

        //Rocket Death
        int tempPlayerRocketsDeathTotal = PlayerPrefs.GetInt("totalPlayerDeathsByRockets");
        tempPlayerRocketsDeathTotal += playerRocketDeaths;
        PlayerPrefs.SetInt("totalPlayerDeathsByRockets", tempPlayerRocketsDeathTotal);

        //Flames Death
        int tempPlayerFlamesDeathTotal = PlayerPrefs.GetInt("totalPlayerDeathsByFlames");
        tempPlayerFlamesDeathTotal += playerFlameDeaths;
        PlayerPrefs.SetInt("totalPlayerDeathsByFlames", tempPlayerFlamesDeathTotal);

        //Grenades Death
        int tempPlayerGrenadesDeathTotal = PlayerPrefs.GetInt("totalPlayerDeathsByGrenades");
        tempPlayerGrenadesDeathTotal += playerGrenadeDeaths;
        PlayerPrefs.SetInt("totalPlayerDeathsByGrenades", tempPlayerGrenadesDeathTotal);

        //Knive Death
        int tempPlayerKnifeDeathTotal = PlayerPrefs.GetInt("totalPlayerDeathsByKnife");
        tempPlayerKnifeDeathTotal += playerKnifeStabDeaths;
        PlayerPrefs.SetInt("totalPlayerDeathsByKnife", tempPlayerKnifeDeathTotal);

        //Mines Death
        int tempPlayerMineDeathTotal = PlayerPrefs.GetInt("totalPlayerDeathsByMines");
        tempPlayerMineDeathTotal += playerMineDeaths;
        PlayerPrefs.SetInt("totalPlayerDeathsByMines", tempPlayerMineDeathTotal);

        //Explosions Death
        int tempPlayerExplosionsDeathTotal = PlayerPrefs.GetInt("totalPlayerDeathsByExplosions");
        tempPlayerExplosionsDeathTotal += playerExplosionDeaths;
        PlayerPrefs.SetInt("totalPlayerDeathsByExplosions", tempPlayerExplosionsDeathTotal);

        //Enemy Touches Death
        int tempPlayerEnemyTouchesDeathTotal = PlayerPrefs.GetInt("totalPlayerDeathsByEnemyTouch");
        tempPlayerEnemyTouchesDeathTotal += playerTouchedByEnemyDeaths;
        PlayerPrefs.SetInt("totalPlayerDeathsByEnemyTouch", tempPlayerEnemyTouchesDeathTotal);


        ///////////
        //Sidekick
        ///////////

        //ログ戦闘
        int tempSidekickBulletsFiredTotal = PlayerPrefs.GetInt("totalSidekickBulletsFired");
        // Sidekick totals use the same key names as the player ones, with Sidekick in place of
        // Player.
        tempSidekickBulletsFiredTotal += sidekickBulletsFiredOnThisLevel;
        PlayerPrefs.SetInt("totalSidekickBulletsFired", tempSidekickBulletsFiredTotal);

        //ロケット戦闘
        int tempSidekickRocketsFiredTotal = PlayerPrefs.GetInt("totalSidekickRocketsFired");
        tempSidekickRocketsFiredTotal += sidekickRocketsFiredOnThisLevel;
        PlayerPrefs.SetInt("totalSidekickRocketsFired", tempSidekickRocketsFiredTotal);

        // Flames Total ラッパー
        int tempSidekickFlamesFiredTotal = PlayerPrefs.GetInt("totalSidekickFlamesFired");
        tempSidekickFlamesFiredTotal += sidekickFlamesFiredOnThisLevel;
        PlayerPrefs.SetInt("totalSidekickFlamesFired", tempSidekickFlamesFiredTotal);

        //手榴弾 Total ラッパー
        int tempSidekickGrenadesThrownTotal = PlayerPrefs.GetInt("totalSidekickGrenadesThrown");
        tempSidekickGrenadesThrownTotal += sidekickGrenadesThrownOnThisLevel;
        PlayerPrefs.SetInt("totalSidekickGrenadesThrown", tempSidekickGrenadesThrownTotal);

        //ナイフStabs Total ラッパー
        int tempSidekickKnifeStabsTotal = PlayerPrefs.GetInt("totalSidekickKnifeStabs");
        tempSidekickKnifeStabsTotal += sidekickKnifeStabsOnThisLevel;
        PlayerPrefs.SetInt("totalSidekickKnifeStabs", tempSidekickKnifeStabsTotal);


        //Bullets Hit
        int tempSidekickBulletsHitTotal = PlayerPrefs.GetInt("totalSidekickBulletsHit");
        tempSidekickBulletsHitTotal += sidekickBulletsHitOnThisLevel;
        PlayerPrefs.SetInt("totalSidekickBulletsHit", tempSidekickBulletsHitTotal);

        //Rockets Hit
        int tempSidekickRocketsHitTotal = PlayerPrefs.GetInt("totalSidekickRocketsHit");
        tempSidekickRocketsHitTotal += sidekickRocketsHitOnThisLevel;
        PlayerPrefs.SetInt("totalSidekickRocketsHit", tempSidekickRocketsHitTotal);

        //Flames Hit
        int tempSidekickFlamesHitTotal = PlayerPrefs.GetInt("totalSidekickFlamesHit");
        tempSidekickFlamesHitTotal += sidekickFlamesHitOnThisLevel;
        PlayerPrefs.SetInt("totalSidekickFlamesHit", tempSidekickFlamesHitTotal);

        //Grenades Hit
        int tempSidekickGrenadesHitTotal = PlayerPrefs.GetInt("totalSidekickGrenadesHit");
        tempSidekickGrenadesHitTotal += sidekickGrenadesHitOnThisLevel;
        PlayerPrefs.SetInt("totalSidekickGrenadesHit", tempSidekickGrenadesHitTotal);

        //Knife Hit
        int tempSidekickKnifeHitTotal = PlayerPrefs.GetInt("totalSidekickKnifeHit");
        tempSidekickKnifeHitTotal += sidekickKnifeHitOnThisLevel;
        PlayerPrefs.SetInt("totalSidekickKnifeHit", tempSidekickKnifeHitTotal);

        //Bullets Kills
        int tempSidekickBulletsKillsTotal = PlayerPrefs.GetInt("totalSidekickBulletsKills");
        tempSidekickBulletsKillsTotal += sidekickBulletsThatKilledOnThisLevel;
        PlayerPrefs.SetInt("totalSidekickBulletsKills", tempSidekickBulletsKillsTotal);

        //Rockets Kills
        int tempSidekickRocketsKillsTotal = PlayerPrefs.GetInt("totalSidekickRocketsKills");
        tempSidekickRocketsKillsTotal += sidekickRocketsThatKilledOnThisLevel;
        PlayerPrefs.SetInt("totalSidekickRocketsKills", tempSidekickRocketsKillsTotal);

        //Flames Kills
        int tempSidekickFlamesKillsTotal = PlayerPrefs.GetInt("totalSidekickFlamesKills");
        tempSidekickFlamesKillsTotal += sidekickFlamesThatKilledOnThisLevel;
        PlayerPrefs.SetInt("totalSidekickFlamesKills", tempSidekickFlamesKillsTotal);

        //Grenades Kills
        int tempSidekickGrenadesKillsTotal = PlayerPrefs.GetInt("totalSidekickGrenadesKills");
        tempSidekickGrenadesKillsTotal += sidekickGrenadesThatKilledOnThisLevel;
        PlayerPrefs.SetInt("totalSidekickGrenadesKills", tempSidekickGrenadesKillsTotal);

        //Knife Kills
        int tempSidekickKnifeKillsTotal = PlayerPrefs.GetInt("totalSidekickKnifeKills");
        tempSidekickKnifeKillsTotal += sidekickKnifeStabsThatKilledOnThisLevel;
        PlayerPrefs.SetInt("totalSidekickKnifeKills", tempSidekickKnifeKillsTotal);

        //Bullet Death
        int tempSidekickBulletDeathTotal = PlayerPrefs.GetInt("totalSidekickDeathsByBullets");
        tempSidekickBulletDeathTotal += sidekickBulletDeaths;
        PlayerPrefs.SetInt("totalSidekickDeathsByBullets", tempSidekickBulletDeathTotal);

        //Rocket Death
        int tempSidekickRocketsDeathTotal = PlayerPrefs.GetInt("totalSidekickDeathsByRockets");
        tempSidekickRocketsDeathTotal += sidekickRocketDeaths;
        PlayerPrefs.SetInt("totalSidekickDeathsByRockets", tempSidekickRocketsDeathTotal);

        //Flames Death
        int tempSidekickFlamesDeathTotal = PlayerPrefs.GetInt("totalSidekickDeathsByFlames");
        tempSidekickFlamesDeathTotal += sidekickFlameDeaths;
        PlayerPrefs.SetInt("totalSidekickDeathsByFlames", tempSidekickFlamesDeathTotal);

        //Grenades Death
        int tempSidekickGrenadesDeathTotal = PlayerPrefs.GetInt("totalSidekickDeathsByGrenades");
        tempSidekickGrenadesDeathTotal += sidekickGrenadeDeaths;
        PlayerPrefs.SetInt("totalSidekickDeathsByGrenades", tempSidekickGrenadesDeathTotal);

        //Knive Death
        int tempSidekickKnifeDeathTotal = PlayerPrefs.GetInt("totalSidekickDeathsByKnife");
        tempSidekickKnifeDeathTotal += sidekickKnifeStabDeaths;
        PlayerPrefs.SetInt("totalSidekickDeathsByKnife", tempSidekickKnifeDeathTotal);

        //Mines Death
        int tempSidekickMineDeathTotal = PlayerPrefs.GetInt("totalSidekickDeathsByMines");
        tempSidekickMineDeathTotal += sidekickMineDeaths;
        PlayerPrefs.SetInt("totalSidekickDeathsByMines", tempSidekickMineDeathTotal);

        //Explosions Death
        int tempSidekickExplosionsDeathTotal = PlayerPrefs.GetInt("totalSidekickDeathsByExplosions");
        tempSidekickExplosionsDeathTotal += sidekickExplosionDeaths;
        PlayerPrefs.SetInt("totalSidekickDeathsByExplosions", tempSidekickExplosionsDeathTotal);

        //Enemy Touches Death
        int tempSidekickEnemyTouchesDeathTotal = PlayerPrefs.GetInt("totalSidekickDeathsByEnemyTouch");
        tempSidekickEnemyTouchesDeathTotal += sidekickTouchedByEnemyDeaths;
        PlayerPrefs.SetInt("totalSidekickDeathsByEnemyTouch", tempSidekickEnemyTouchesDeathTotal);



        /////////////////////
        //ステータス敵
        ////////////////////

        //ログ戦闘
        int tempEnemyBulletsFiredTotal = PlayerPrefs.GetInt("totalEnemyBulletsFired");
        // Enemy totals follow the same pattern and add TouchedHit and TouchedKills, which the
        // other two groups lack.
        tempEnemyBulletsFiredTotal += enemyBulletsFiredOnThisLevel;
        PlayerPrefs.SetInt("totalEnemyBulletsFired", tempEnemyBulletsFiredTotal);

        //ロケット戦闘
        int tempEnemyRocketsFiredTotal = PlayerPrefs.GetInt("totalEnemyRocketsFired");
        tempEnemyRocketsFiredTotal += enemyRocketsFiredOnThisLevel;
        PlayerPrefs.SetInt("totalEnemyRocketsFired", tempEnemyRocketsFiredTotal);

        // Flames Total ラッパー
        int tempEnemyFlamesFiredTotal = PlayerPrefs.GetInt("totalEnemyFlamesFired");
        tempEnemyFlamesFiredTotal += enemyFlamesFiredOnThisLevel;
        PlayerPrefs.SetInt("totalEnemyFlamesFired", tempEnemyFlamesFiredTotal);

        //手榴弾 Total ラッパー
        int tempEnemyGrenadesThrownTotal = PlayerPrefs.GetInt("totalEnemyGrenadesThrown");
        tempEnemyGrenadesThrownTotal += enemyGrenadesThrownOnThisLevel;
        PlayerPrefs.SetInt("totalEnemyGrenadesThrown", tempEnemyGrenadesThrownTotal);

        //ナイフStabs Total ラッパー
        int tempEnemyKnifeStabsTotal = PlayerPrefs.GetInt("totalEnemyKnifeStabs");
        tempEnemyKnifeStabsTotal += enemyKnifeStabsOnThisLevel;
        PlayerPrefs.SetInt("totalEnemyKnifeStabs", tempEnemyKnifeStabsTotal);


        //Bullets Hit
        int tempEnemyBulletsHitTotal = PlayerPrefs.GetInt("totalEnemyBulletsHit");
        tempEnemyBulletsHitTotal += enemyBulletsHitOnThisLevel;
        PlayerPrefs.SetInt("totalEnemyBulletsHit", tempEnemyBulletsHitTotal);

        //Rockets Hit
        int tempEnemyRocketsHitTotal = PlayerPrefs.GetInt("totalEnemyRocketsHit");
        tempEnemyRocketsHitTotal += enemyRocketsHitOnThisLevel;
        PlayerPrefs.SetInt("totalEnemyRocketsHit", tempEnemyRocketsHitTotal);

        //Flames Hit
        int tempEnemyFlamesHitTotal = PlayerPrefs.GetInt("totalEnemyFlamesHit");
        tempEnemyFlamesHitTotal += enemyFlamesHitOnThisLevel;
        PlayerPrefs.SetInt("totalEnemyFlamesHit", tempEnemyFlamesHitTotal);

        //Grenades Hit
        int tempEnemyGrenadesHitTotal = PlayerPrefs.GetInt("totalEnemyGrenadesHit");
        tempEnemyGrenadesHitTotal += enemyGrenadesHitOnThisLevel;
        PlayerPrefs.SetInt("totalEnemyGrenadesHit", tempEnemyGrenadesHitTotal);

        //Knife Hit
        int tempEnemyKnifeHitTotal = PlayerPrefs.GetInt("totalEnemyKnifeHit");
        tempEnemyKnifeHitTotal += enemyKnifeHitOnThisLevel;
        PlayerPrefs.SetInt("totalEnemyKnifeHit", tempEnemyKnifeHitTotal);

        //Enemy Touches Hit
        int tempEnemyTouchedHitTotal = PlayerPrefs.GetInt("totalEnemyTouchedHit");
        tempEnemyTouchedHitTotal += enemyTouchedHitOnThisLevel;
        PlayerPrefs.SetInt("totalEnemyTouchedHit", tempEnemyTouchedHitTotal);

        //Bullets Kills
        int tempEnemyBulletsKillsTotal = PlayerPrefs.GetInt("totalEnemyBulletsKills");
        tempEnemyBulletsKillsTotal += enemyBulletsThatKilledOnThisLevel;
        PlayerPrefs.SetInt("totalEnemyBulletsKills", tempEnemyBulletsKillsTotal);

        //Rockets Kills
        int tempEnemyRocketsKillsTotal = PlayerPrefs.GetInt("totalEnemyRocketsKills");
        tempEnemyRocketsKillsTotal += enemyRocketsThatKilledOnThisLevel;
        PlayerPrefs.SetInt("totalEnemyRocketsKills", tempEnemyRocketsKillsTotal);

        //Flames Kills
        int tempEnemyFlamesKillsTotal = PlayerPrefs.GetInt("totalEnemyFlamesKills");
        tempEnemyFlamesKillsTotal += enemyFlamesThatKilledOnThisLevel;
        PlayerPrefs.SetInt("totalEnemyFlamesKills", tempEnemyFlamesKillsTotal);

        //Grenades Kills
        int tempEnemyGrenadesKillsTotal = PlayerPrefs.GetInt("totalEnemyGrenadesKills");
        tempEnemyGrenadesKillsTotal += enemyGrenadesThatKilledOnThisLevel;
        PlayerPrefs.SetInt("totalEnemyGrenadesKills", tempEnemyGrenadesKillsTotal);

        //Knife Kills
        int tempEnemyKnifeKillsTotal = PlayerPrefs.GetInt("totalEnemyKnifeKills");
        tempEnemyKnifeKillsTotal += enemyKnifeStabsThatKilledOnThisLevel;
        PlayerPrefs.SetInt("totalEnemyKnifeKills", tempEnemyKnifeKillsTotal);

        //Enemy Touches Kills
        int tempEnemyTouchedKillsTotal = PlayerPrefs.GetInt("totalEnemyTouchedKills");
        tempEnemyTouchedKillsTotal += enemyTouchesThatKilledOnThisLevel;
        PlayerPrefs.SetInt("totalEnemyTouchedKills", tempEnemyTouchedKillsTotal);




        //Bullet Death
        int tempEnemyBulletDeathTotal = PlayerPrefs.GetInt("totalEnemyDeathsByBullets");
        tempEnemyBulletDeathTotal += enemyBulletDeaths;
        PlayerPrefs.SetInt("totalEnemyDeathsByBullets", tempEnemyBulletDeathTotal);

        //Rocket Death
        int tempEnemyRocketsDeathTotal = PlayerPrefs.GetInt("totalEnemyDeathsByRockets");
        tempEnemyRocketsDeathTotal += enemyRocketDeaths;
        PlayerPrefs.SetInt("totalEnemyDeathsByRockets", tempEnemyRocketsDeathTotal);

        //Flames Death
        int tempEnemyFlamesDeathTotal = PlayerPrefs.GetInt("totalEnemyDeathsByFlames");
        tempEnemyFlamesDeathTotal += enemyFlameDeaths;
        PlayerPrefs.SetInt("totalEnemyDeathsByFlames", tempEnemyFlamesDeathTotal);

        //Grenades Death
        int tempEnemyGrenadesDeathTotal = PlayerPrefs.GetInt("totalEnemyDeathsByGrenades");
        tempEnemyGrenadesDeathTotal += enemyGrenadeDeaths;
        PlayerPrefs.SetInt("totalEnemyDeathsByGrenades", tempEnemyGrenadesDeathTotal);

        //Knive Death
        int tempEnemyKnifeDeathTotal = PlayerPrefs.GetInt("totalEnemyDeathsByKnife");
        tempEnemyKnifeDeathTotal += enemyKnifeStabDeaths;
        PlayerPrefs.SetInt("totalEnemyDeathsByKnife", tempEnemyKnifeDeathTotal);

        //Mines Death
        int tempEnemyMineDeathTotal = PlayerPrefs.GetInt("totalEnemyDeathsByMines");
        tempEnemyMineDeathTotal += enemyMineDeaths;
        PlayerPrefs.SetInt("totalEnemyDeathsByMines", tempEnemyMineDeathTotal);

        //Explosions Death
        int tempEnemyExplosionsDeathTotal = PlayerPrefs.GetInt("totalEnemyDeathsByExplosions");
        tempEnemyExplosionsDeathTotal += enemyExplosionDeaths;
        PlayerPrefs.SetInt("totalEnemyDeathsByExplosions", tempEnemyExplosionsDeathTotal);



        // Writes every running total to disk in one Save.
        PlayerPrefs.Save();

        #region Analytics

        //mission complete -
        //mission failed -
        //hero type selected -
        //weapon type selected -
        //boost type selected -
        //sidekick type selected -
        //kill total -
        //commando rescued total -
        //commando killed total -
        //xp gained total -
        //xp total -

        int levelNumberAnalytics = instance.thisLevelNumberIs;
        // Difficulty is read from PlayerPrefs here so that both the success event and the failure
        // event carry it.
        int difficultyAnalytics = PlayerPrefs.GetInt("currentDifficulty");

        int playerSelectedAnalytics = instance.currentPlayerSelected;

        int playerRankId = PlayerPrefs.GetInt("player" + instance.currentPlayerSelected + "Rank");

        int enemyKillTotal = killsOnThisLevel;
        int enemyKillsByPlayerTotal = playerBulletsThatKilledOnThisLevel + playerRocketsThatKilledOnThisLevel + playerFlamesThatKilledOnThisLevel + playerGrenadesThatKilledOnThisLevel + playerKnifeStabsThatKilledOnThisLevel;

        int commandosRescuedTotal = rescuesOnThisLevel;

        int sidekickDeaths;
        sidekickDeaths = sidekickBulletDeaths + sidekickRocketDeaths + sidekickFlameDeaths + sidekickGrenadeDeaths + sidekickKnifeStabDeaths + sidekickMineDeaths + sidekickExplosionDeaths + sidekickTouchedByEnemyDeaths;
        int commandosKia = sidekickDeaths;

        int xpEarnedTotal = xpOnThisLevel;
        // Read after the per-player XP was written above. When saveCurrentPlayerStats is true,
        // this total already includes this level's XP.
        int xpTotalCombined = PlayerPrefs.GetInt("player" + instance.currentPlayerSelected + "XP");

        // isLevelComplete tells the two callers apart. It is true when called from
        // doLevelComplete, and false in _gameOver unless a win condition has already set it.
        if (isLevelComplete)
        {
            // The success event carries xpEarned, the XP from this level only.
            string missionCompleteEvent = "missionComplete";
            var missionComplete = new Dictionary<string, object>();
            missionComplete.Add("levelNumber", levelNumberAnalytics);
            missionComplete.Add("difficulty", difficultyAnalytics);
            // The hero, weapon, boost and sidekick choices are read straight from PlayerPrefs when
            // the event is sent.
            missionComplete.Add("playerSelected", PlayerPrefs.GetInt("playerSelected"));
            missionComplete.Add("weaponSelected", PlayerPrefs.GetInt("weaponSelected"));
            missionComplete.Add("boostSelected", PlayerPrefs.GetInt("boostSelected"));
            missionComplete.Add("sidekickSelected", PlayerPrefs.GetInt("sidekickSelected"));
            missionComplete.Add("enemKillTotal", enemyKillTotal);
            missionComplete.Add("commRescued", commandosRescuedTotal);
            missionComplete.Add("commKIA", commandosKia);
            missionComplete.Add("xpEarned", xpEarnedTotal);
            Analytics.CustomEvent(missionCompleteEvent, missionComplete);

            Debug.Log("Mission Complete Analytics have been sent!");
        }
        else
        {
            // The failure event carries xpTotal, the hero's stored total, in place of xpEarned;
            // its other keys match the success event.
            string missionFailedEvent = "missionFailed";
            var missionComplete = new Dictionary<string, object>();
            missionComplete.Add("levelNumber", levelNumberAnalytics);
            missionComplete.Add("difficulty", difficultyAnalytics);
            missionComplete.Add("playerSelected", PlayerPrefs.GetInt("playerSelected"));
            missionComplete.Add("weaponSelected", PlayerPrefs.GetInt("weaponSelected"));
            missionComplete.Add("boostSelected", PlayerPrefs.GetInt("boostSelected"));
            missionComplete.Add("sidekickSelected", PlayerPrefs.GetInt("sidekickSelected"));
            missionComplete.Add("enemKillTotal", enemyKillTotal);
            missionComplete.Add("commRescued", commandosRescuedTotal);
            missionComplete.Add("commKIA", commandosKia);
            missionComplete.Add("xpTotal", xpTotalCombined);
            Analytics.CustomEvent(missionFailedEvent, missionComplete);

            Debug.Log("Mission Failed Analytics have been sent!");
        }

        #endregion
    }
    #endregion
}
