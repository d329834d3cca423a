using UnityEngine;

/// <summary>
/// Per-soldier setup edited in the Inspector. The index in PlayerData.playerList is the player
/// number used in every save key.
/// </summary>
[System.Serializable]
public class PlayerList
{
    public string playerNames;

    [TextArea(1, 10)]
    public string playerDescription;

    public Sprite playerPortraitSprites;

    public int StartValueSkill1, StartValueSkill2, StartValueSkill3, StartValueSkill4, StartValueSkill5, SkillPointsToStartWith;

    /// <summary>
    /// A soldier unlocks once the save key "level" plus this number is above zero.
    /// </summary>
    public int UnlockOnLevel = 100;
    public int UnlockOnRankNumber;

    //PLAYER UNLOCK WITH COINS OR MEDALS
    public int CostInCoins, CostInMedals;

}

/// <summary>
/// Holds the rank and XP tables. SetCurrentPlayerStats copies the selected soldier's data into
/// static fields that the screens read.
/// </summary>
public class PlayerData : MonoBehaviour
{
    //SETUP ACCESSIBLE CLASS
    public static PlayerData Instance;
    public PlayerList[] playerList;
    public string[] playerRankNames;
    public Sprite[] playerRankSprites;
    /// <summary>
    /// XPLevels is indexed by rank number, alongside playerRankNames and playerRankSprites. Index 0
    /// is the starting rank and is skipped when promotions are counted.
    /// </summary>
    public int[] XPLevels;

    //STATIC STRINGS
    public static string playerNameString;
    public static string playerDescriptionString;
    public static Sprite playerPortraitSprite;

    //STATIC RANK DATA
    public static string playerRankName;
    public static Sprite playerRankSprite;
    public static int playerNextXPLevel;
    public static int playerCurrentXPLevel;
    private int playerCurrentRankNumber;

    //XP
    private int playerXP;

    //FOR CONVERTING TO RANK NUMBER
    private int highestLevelToPromote = 0;

    //PLAYER SKILL POINTS
    private int playerSkillPointsEarned;
    private int playerSkillPointsUsed;
    public static int PlayerSkillPointsAvailable;


    [HideInInspector]
    public int playerCurrentRankNumberStatic;

    void Awake()
    {

        //CHECK TO MAKE SURE IT'S THE ONLY OBJECT AROUND
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            // A duplicate from a reloaded scene destroys itself, so only the first instance stays
            // as Instance.
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);
    }

    //SETUP CURRENT PLAYER
    public void SetCurrentPlayerStats(int currentPlayerNumber)
    {
        // currentPlayerNumber must be a valid index into playerList, and the saved rank must be
        // valid for the rank arrays, or these lookups throw.
        playerNameString = playerList[currentPlayerNumber].playerNames;
        playerDescriptionString = playerList[currentPlayerNumber].playerDescription;
        playerPortraitSprite = playerList[currentPlayerNumber].playerPortraitSprites;

        playerCurrentRankNumber = PlayerPrefs.GetInt("player" + currentPlayerNumber + "Rank");
        playerRankName = playerRankNames[playerCurrentRankNumber];
        playerRankSprite = playerRankSprites[playerCurrentRankNumber];

        playerCurrentXPLevel = XPLevels[playerCurrentRankNumber];

        // At the top rank there is no next threshold, so the current one is used again, and the
        // next and current XP levels become equal.
        if(playerCurrentRankNumber+1 == XPLevels.Length)
        {
            playerNextXPLevel = XPLevels[playerCurrentRankNumber];
        }
        else
        {
            playerNextXPLevel = XPLevels[playerCurrentRankNumber + 1];
        }

        //PLAYER SKILL POINTS
        playerSkillPointsEarned = PlayerPrefs.GetInt("player" + currentPlayerNumber + "SkillPointsEarned");
        playerSkillPointsUsed = PlayerPrefs.GetInt("player" + currentPlayerNumber + "SkillPointsUsed");
        PlayerSkillPointsAvailable = (playerSkillPointsEarned - playerSkillPointsUsed);

        //STAIC RANK NUMBER FOR PANELS
        playerCurrentRankNumberStatic = playerCurrentRankNumber;

    }

    //USED TO CHECK ALL THE BEGINNING SKILL LEVELS
    public void CheckPlayerInitialSkillValues()
    {
        // Adds each soldier's starting skill values and points once. The SkillsInitialized flag
        // stops this from running again on later calls.
        for (int PlayerX = 0; PlayerX < playerList.Length; PlayerX++)
        {
            //CHECK SAVE FOR EACH PLAYER TO SEE IF THEY'VE BEEN UNLOCKED
            int playerNumberUnlocked = PlayerPrefs.GetInt("player" + PlayerX + "Unlocked");
            int playerSkillsInitialized = PlayerPrefs.GetInt("player" + PlayerX + "SkillsInitialized");
            //IF THE PLAYER IS UNLOCKED AND SKILLS HAVE NEVER BEEN INITIALIZED
            if (playerNumberUnlocked > 0 && playerSkillsInitialized == 0)
            {
                //GATHER THE PLAYER SKILLS
                int playerSkillOneValue = PlayerPrefs.GetInt("player" + PlayerX + "Skill1");
                int playerSkillTwoValue = PlayerPrefs.GetInt("player" + PlayerX + "Skill2");
                int playerSkillThreeValue = PlayerPrefs.GetInt("player" + PlayerX + "Skill3");
                int playerSkillFourValue = PlayerPrefs.GetInt("player" + PlayerX + "Skill4");
                int playerSkillFiveValue = PlayerPrefs.GetInt("player" + PlayerX + "Skill5");

                int playerSkillPointsEarnedValue = PlayerPrefs.GetInt("player" + PlayerX + "SkillPointsEarned");

                //ADD THE STARTING VALUES FOR THE SKILLS BASED ON THE PLAYER LIST EACH CHARACTER
                playerSkillOneValue += playerList[PlayerX].StartValueSkill1;
                playerSkillTwoValue += playerList[PlayerX].StartValueSkill2;
                playerSkillThreeValue += playerList[PlayerX].StartValueSkill3;
                playerSkillFourValue += playerList[PlayerX].StartValueSkill4;
                playerSkillFiveValue += playerList[PlayerX].StartValueSkill5;
                playerSkillPointsEarnedValue += playerList[PlayerX].SkillPointsToStartWith;

                //SETUP THE NEW PLAYER SKILLS
                PlayerPrefs.SetInt("player" + PlayerX + "Skill1", playerSkillOneValue);
                PlayerPrefs.SetInt("player" + PlayerX + "Skill2", playerSkillTwoValue);
                PlayerPrefs.SetInt("player" + PlayerX + "Skill3", playerSkillThreeValue);
                PlayerPrefs.SetInt("player" + PlayerX + "Skill4", playerSkillFourValue);
                PlayerPrefs.SetInt("player" + PlayerX + "Skill5", playerSkillFiveValue);

                PlayerPrefs.SetInt("player" + PlayerX + "SkillPointsEarned", playerSkillPointsEarnedValue);

                //SET SKILLS AS INTIALIZED
                PlayerPrefs.SetInt("player" + PlayerX + "SkillsInitialized", 1);
                PlayerPrefs.Save();

                Debug.Log("=========> Player " + PlayerX + " skills have been initialized!");
            }
        }
    }

    //USED TO SEE IF ANY PLAYERS NEED TO BE UNLOCKED BASED ON MISSIONS COMPLETED
    public void CheckIfPlayersNeedToBeUnlocked()
    {
        // Already unlocked soldiers are skipped, so the newPlayerAvailable flag is only raised
        // when a soldier unlocks for the first time.
        for (int PlayerX = 0; PlayerX < playerList.Length; PlayerX++)
        {
            //CHECK SAVE FOR EACH PLAYER TO SEE IF THEY'VE BEEN UNLOCKED
            int playerNumberUnlocked = PlayerPrefs.GetInt("player" + PlayerX + "Unlocked");
            //IF PLAYER HASN'T BEEN UNLOCKED, CHECK TO SEE IF COMPLETED ANY LEVEL REQUIREMENTS TO UNLOCK
            if (playerNumberUnlocked == 0)
            {
                //CHECK FOR REQUIREMENTS TO UNLOCK
                int levelRequired = playerList[PlayerX].UnlockOnLevel;
                int levelRequiredCompleted = PlayerPrefs.GetInt("level" + levelRequired);
                if (levelRequiredCompleted > 0)
                {
                    //IF REQUIREMENTS WERE MET, UNLOCK NEW PLAYER
                    PlayerPrefs.SetInt("player" + PlayerX + "Unlocked", 1);
                    //TELL THE GAME A NEW PLAYER IS AVAILABLE
                    PlayerPrefs.SetInt("newPlayerAvailable", 1);
                    PlayerPrefs.Save();
                    Debug.Log("=========> Player " + PlayerX + " has been unlocked!");
                }
			}
        }
    }

}
