/*
 * Keeps one persistent stats screen across scene loads and refreshes its text fields each frame
 * while no level is running. Awake registers the singleton and loads the selected player's profile
 * through the PlayerData object. Update repeats that lookup, recomputes level stats from
 * LevelControl's static counters and toggles the skill-point indicator. GetPlayerData sets the
 * skill-point field that CheckSkillPoints reads, so that order matters within a frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatsLevelComplete : MonoBehaviour
{

	public static StatsLevelComplete instance = null;

	int currentPlayerSelected;

	public Image PlayerPortraitSpriteUI; //PlayerPortraitSprite
	public Text PlayerNameTextUI; //playerNameString
	public Text PlayerRankTextUI; //playerRankName
	public Image PlayerRankSpriteUI; //playerRankSprite
	public Image PlayerRankMeterSpriteUI;

	public Text PlayerXPTextUI; 
	
	public Text PlayerSkillPointsAvailableTextUI;
	public GameObject PlayerSkillPointsAvailableGameObject;
	
	public Text EnemiesKilledTextUI;
    public Text PlayerEnemyKillTextUI; //ITEM NAME = stats 10 FOR PREFAB GameObject "PlayerData" %, <gameplay kills>, <sidekick kills>
	public Text PlayerEnemyKillPercentageTextUI;
	public Text SidekickEnemyKillTextUI;
	public Text SidekickEnemyKillPercentageTextUI;
	
	
	public Text SidekickRescuedUI;
	public Text SidekickKilledUI;
	public Text SidekickSurvivalPercentageUI;
	
	int playerXP;
	int playerSkillPointsEarned;
	int playerSkillPointsUsed;
	int PlayerSkillPointsAvailable;
	
	GameObject PlayerDataGameObject;
	/// <summary>
	/// Update only refreshes the screen while this is false.
	/// </summary>
	public bool levelIsRunning;

	/// <summary>
	/// Starts true, so GetPlayerData skips every UI fill below and PlayerSkillPointsAvailable stays
	/// 0, which makes CheckSkillPoints hide the indicator.
	/// </summary>
	bool ifF2PVersion = true;


	/// <summary>
	/// The first instance to wake becomes instance; any other copy destroys its own GameObject.
	/// </summary>
	void Awake ()
	{
		if( instance == null ) 
		{
			instance = this;
		}
		else if(instance != this ) 
		{
			Destroy( gameObject );
		}
		
		DontDestroyOnLoad( gameObject );

		currentPlayerSelected = PlayerPrefs.GetInt("playerSelected");
		GetPlayerData();

	}
	
	// Update is called once per frame
	void Update ()
	{
		if(!levelIsRunning)
		{		
			// PlayerData is looked up every frame; level stats refresh even when it is absent, but
			// profile and skill-point updates need it.
			PlayerDataGameObject = GameObject.Find("PlayerData");
			if(PlayerDataGameObject != null)
			{
				GetPlayerData();
			}
			
			GetLevelStats();
			
			if(PlayerDataGameObject != null)
			{
				CheckSkillPoints();
			}
		}
	}



	void GetPlayerData()
	{
		PlayerDataGameObject = GameObject.Find("PlayerData");
		if(PlayerDataGameObject != null)
		{
			PlayerDataGameObject.GetComponent<PlayerData>().SetCurrentPlayerStats(currentPlayerSelected);
			if(!ifF2PVersion) //SWITCH THIS OFF
			{
			PlayerNameTextUI.text = PlayerData.playerNameString;
			
			PlayerPortraitSpriteUI.GetComponent<Image>().sprite = PlayerData.playerPortraitSprite;
			
			PlayerRankSpriteUI.GetComponent<Image>().sprite = PlayerData.playerRankSprite;

			PlayerRankTextUI.text = PlayerData.playerRankName;
			
			// Keys combine the player index with a suffix, e.g. player 2 reads "player2XP".
			playerXP = PlayerPrefs.GetInt("player" + currentPlayerSelected + "XP");
			
			PlayerXPTextUI.text = "XP:  " + playerXP + " / " + PlayerData.playerNextXPLevel;
			
			// Progress between the current and next rank thresholds, e.g. 150 XP with thresholds
			// 100 and 200 gives 0.5, then clamped to 0..1.
			float XPValueLocal = (float)(playerXP - PlayerData.playerCurrentXPLevel) / (PlayerData.playerNextXPLevel - PlayerData.playerCurrentXPLevel);
			
			if(XPValueLocal < 0)
			{
				XPValueLocal = 0f;
			}else if (XPValueLocal > 1)
			{
				XPValueLocal = 1f;
			}
			
			
			// Only the x scale changes, so the meter fills horizontally in proportion to that
			// fraction.
			PlayerRankMeterSpriteUI.rectTransform.localScale = new Vector2(XPValueLocal, 1);
			
			playerSkillPointsEarned = PlayerPrefs.GetInt("player" + currentPlayerSelected + "SkillPointsEarned");
			playerSkillPointsUsed = PlayerPrefs.GetInt("player" + currentPlayerSelected + "SkillPointsUsed");
			
			// e.g. 5 earned and 3 used leaves 2; this field is what CheckSkillPoints later
			// compares with 0.
			PlayerSkillPointsAvailable = playerSkillPointsEarned - playerSkillPointsUsed;
			
			PlayerSkillPointsAvailableTextUI.text = PlayerSkillPointsAvailable.ToString();
			}
		}
	}
	
	
	void CheckSkillPoints()
	{
		if(PlayerSkillPointsAvailable > 0)
		{
			if(PlayerSkillPointsAvailableGameObject != null)
			{
				PlayerSkillPointsAvailableGameObject.SetActive(true);
			}
		}
		else
		{
			if(PlayerSkillPointsAvailableGameObject != null)
			{
				PlayerSkillPointsAvailableGameObject.SetActive(false);
			}
		}
	}
	
	
	
	void GetLevelStats()
	{
		//LEVEL CONTROL ----------
		
		int killsOnLevel = LevelControl.killsOnThisLevel;
		int rescuesOnLevel = LevelControl.rescuesOnThisLevel;
		
		// Player kills are the sum of five weapon counters; whatever remains of the level total is
		// credited to sidekicks further down.
		int localPlayerKills = LevelControl.playerBulletsThatKilledOnThisLevel + LevelControl.playerRocketsThatKilledOnThisLevel + LevelControl.playerFlamesThatKilledOnThisLevel + LevelControl.playerGrenadesThatKilledOnThisLevel + LevelControl.playerKnifeStabsThatKilledOnThisLevel; 
		
		int localSideKickDeaths = LevelControl.sidekickBulletDeaths + LevelControl.sidekickRocketDeaths + LevelControl.sidekickFlameDeaths + LevelControl.sidekickGrenadeDeaths + LevelControl.sidekickKnifeStabDeaths + LevelControl.sidekickMineDeaths + LevelControl.sidekickExplosionDeaths + LevelControl.sidekickTouchedByEnemyDeaths;
		
		float rescueSurvivalPercentage = 0f;
		if(rescuesOnLevel > 0)
		{
			// Share of rescued sidekicks that did not die, truncated to a whole number, e.g. 4
			// rescued and 1 death gives 75%; no rescues shows 0%.
			rescueSurvivalPercentage = (((float)(rescuesOnLevel - localSideKickDeaths)/rescuesOnLevel) * 100);
			rescueSurvivalPercentage = (int)rescueSurvivalPercentage;
		}
		
		string rescueSurvivalPercentageText = rescueSurvivalPercentage + "%";
		
		
		//STATS SCREEN TEXT UPDATE
		
		EnemiesKilledTextUI.text = killsOnLevel.ToString();
		
		float localPlayerKillsPercentage = 0f;
		if(killsOnLevel > 0)
		{
			// The cast truncates, e.g. 7 of 10 kills gives 70, but 1 of 3 gives 33, leaving 67 for
			// sidekicks.
			localPlayerKillsPercentage = ((int)(((float)localPlayerKills / killsOnLevel) * 100));
		}
		
		string stringLocalPlayerKillsPercentage = "( " + localPlayerKillsPercentage + "% )";
		
		PlayerEnemyKillTextUI.text = localPlayerKills.ToString();
		PlayerEnemyKillPercentageTextUI.text = stringLocalPlayerKillsPercentage.ToString();
		
		float localSidekickKillsPercentage = 0f;
		if(killsOnLevel > 0)
		{
			// Sidekick share is the complement, so the two percentages always add to 100 when any
			// enemy was killed.
			localSidekickKillsPercentage = 100 - localPlayerKillsPercentage;
		}
		string stringlocalSidekickKillsPercentage = "( " + localSidekickKillsPercentage + "% )";
		
		
		int localEnemiesKilledBySidekicks = killsOnLevel - localPlayerKills;
		
		SidekickEnemyKillTextUI.text = localEnemiesKilledBySidekicks.ToString();
		SidekickEnemyKillPercentageTextUI.text = stringlocalSidekickKillsPercentage.ToString();
		
		
		SidekickRescuedUI.text = rescuesOnLevel.ToString();
		SidekickKilledUI.text = localSideKickDeaths.ToString();
		SidekickSurvivalPercentageUI.text = rescueSurvivalPercentageText.ToString();
	}
}
