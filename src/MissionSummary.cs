/*
 * Shows the end-of-mission results screen and applies rank promotions and coin/medal rewards, all
 * stored in PlayerPrefs. Awake reads a saved result flag and the current rank, then works out how
 * many ranks the stored XP has earned. If the flag is set, it opens the popup, fills it from save
 * data, promotes the rank and pays rewards, switching the header, buttons and reward holders
 * between win and fail layouts. If the flag is not set, it only checks for a promotion. The
 * methods pass state through private fields, so CheckNumberOfLevelsToIncrease must run before
 * CheckForNewRank, and GetSaveData before AwardNewMedals.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Rotorz.PixelCameraKit;
using UnityEngine.Analytics;
using System.Collections.Generic;

public class MissionSummary : MonoBehaviour
{
	[SerializeField]
	private GameObject MissionSummaryPopup;
	[SerializeField]
	private GameObject RankPromotionPopup;

	[Space(0f, order = 0)]
	[Header("-------------------- MISSION HEADER UI", order = 1)]
	[Space(5f, order = 2)]
	[SerializeField]
	private Text HeaderTextUI;
	[SerializeField]
	private Text SubheaderTextUI;
	[SerializeField]
	private string HeaderWin;
	[SerializeField]
	private string SubheaderWin;
	[SerializeField]
	private string HeaderFail;
	[SerializeField]
	private string SubheaderFail;

	[Space(0f, order = 0)]
	[Header("-------------------- MISSION SUMMARY UI", order = 1)]
	[Space(5f, order = 2)]
	[SerializeField]
	private Text MissionNumberTextUI;
	[SerializeField]
	private Text MissionNameTextUI;
	[SerializeField]
	private Text MissionDifficultyTextUI;
	[SerializeField]
	private Image PlayerRankSpriteUI;
	[SerializeField]
	private Image PlayerRankMeterSpriteUI;
	[SerializeField]
	private Text PlayerXPTextUI;
	[SerializeField]
	private Image PlayerPortraitSpriteUI;
	[SerializeField]
	private Text PlayerNameTextUI;
	
	[SerializeField]
	private GameObject CoinHolderGameobject;
	[SerializeField]
	private GameObject CoinHolderFailGameobject;
	[SerializeField]
	private Text CoinNumberTextUI;


	[SerializeField]
	private GameObject MedalHolderGameobject;
	[SerializeField]
	private GameObject MedalHolderFailGameobject;
	[SerializeField]
	private Text MedalNumberTextUI;


	[Space(0f, order = 0)]
	[Header("-------------------- STATS UI", order = 1)]
	[Space(5f, order = 2)]
	[SerializeField]
	private Text EnemyKillsTotalTextUI;
	[SerializeField]
	private Text EnemyKillsPlayerTextUI;
	[SerializeField]
	private Text EnemyKillsPlayerPercentageTextUI;
	[SerializeField]
	private Text EnemyKillsSidekickTextUI;
	[SerializeField]
	private Text EnemyKillsSidekickPercentageTextUI;
	[SerializeField]
	private Text SidekickRescuedUI;
	[SerializeField]
	private Text SidekickKilledUI;
	[SerializeField]
	private Text SidekickSurvivalUI;


	[Space(0f, order = 0)]
	[Header("-------------------- BUTTONS", order = 1)]
	[Space(5f, order = 2)]
	[SerializeField]
	private GameObject ButtonNextMissionGameobject;
	[SerializeField]
	private GameObject ButtonReplayMissionGameobject;


	[Space(0f, order = 0)]
	[Header("-------------------- COIN/MEDAL REWARD AMOUNTS", order = 1)]
	[Space(5f, order = 2)]
	[SerializeField]
	private int CoinRewardTier1;
	[SerializeField]
	private int MedalRewardTier1;
	[SerializeField]
	private int CoinRewardTier2;
	[SerializeField]
	private int MedalRewardTier2;
	[SerializeField]
	private int CoinRewardTier3;
	[SerializeField]
	private int MedalRewardTier3;
	[SerializeField]
	private int CoinRewardTier4;
	[SerializeField]
	private int MedalRewardTier4;


	[Space(0f, order = 0)]
	[Header("-------------------- COIN/MEDAL REWARD FX", order = 1)]
	[Space(5f, order = 2)]
	[SerializeField]
	private GameObject TopUIGameObject;
	[SerializeField]
	private GameObject CoinAwardFXHolder;
	[SerializeField]
	private GameObject CoinAwardFX;
	[SerializeField]
	private GameObject MedalAwardFXHolder;
	[SerializeField]
	private GameObject MedalAwardFX;


	[Space(0f, order = 0)]
	[Header("-------------------- LOADING ANIM (DRAG IN)", order = 1)]
	[Space(5f, order = 2)]
	[SerializeField]
	private GameObject LoadingAnimation;




	/// <summary>
	/// Copied from the "newMissionComplete" key in Awake. A value of 0 means there is no pending
	/// summary, 1 means a win, and any other positive value takes the fail layout.
	/// </summary>
	private int isNewMissionComplete;

	private int totalXP;
	private int currentRankNumber;
	/// <summary>
	/// The highest rank index the stored XP reaches. The field below it is that index minus the
	/// current rank, so it can be zero or negative when no promotion is due.
	/// </summary>
	private int highestLevelToPromote;
	private int numLevelsToIncreasePlayer;

	private int LastLevelPlayed;
	private int LastLevelPlayedDifficulty;
	private int LastLevelKillsTotal;
	private int LastLevelKillsByPlayer;
	private int LastLevelSidekicksRescued;
	private int LastLevelSidekicksKilled;


	void Awake()
	{
		isNewMissionComplete = PlayerPrefs.GetInt("newMissionComplete");
		currentRankNumber = PlayerPrefs.GetInt("currentRank");

		CheckNumberOfLevelsToIncrease();

		// GetSaveData runs before CheckForNewRank, so the summary's rank sprite and XP meter show
		// the rank held before any promotion in this pass.
		if (isNewMissionComplete > 0)
		{
			OpenMissionSummaryPopup();
			GetSaveData();
			CheckForNewRank();
			AwardNewMedals();

			if (isNewMissionComplete == 1)
			{
				ButtonNextMissionGameobject.SetActive(true);
				ButtonReplayMissionGameobject.SetActive(false);
				HeaderTextUI.text = HeaderWin.ToString();
				SubheaderTextUI.text = SubheaderWin.ToString();
				CoinHolderGameobject.SetActive(true);
				CoinHolderFailGameobject.SetActive(false);
				MedalHolderGameobject.SetActive(true);
				MedalHolderFailGameobject.SetActive(false);

			}
			else
			{
				ButtonNextMissionGameobject.SetActive(false);
				ButtonReplayMissionGameobject.SetActive(true);
				HeaderTextUI.text = HeaderFail.ToString();
				SubheaderTextUI.text = SubheaderFail.ToString();
				CoinHolderGameobject.SetActive(false);
				CoinHolderFailGameobject.SetActive(true);
				MedalHolderGameobject.SetActive(false);
				MedalHolderFailGameobject.SetActive(true);

			}
			// Clearing the flag sends a later Awake down the else branch, so the summary is not
			// shown again for the same result.
			StartCoroutine(ResetMissionComplete());
		}
		else
		{
			CheckForNewRank();
		}
	}

	/// <summary>
	/// Repeats the Awake sequence without opening the popup. AwardNewMedals still pays out only
	/// while isNewMissionComplete holds 1 from Awake.
	/// </summary>
	public void DebugCheckForRankUpdate()
	{
		CheckNumberOfLevelsToIncrease();
		GetSaveData();
		CheckForNewRank();
		AwardNewMedals();
	}

	IEnumerator ResetMissionComplete()
	{
		yield return new WaitForSeconds(0.5f);
		PlayerPrefs.SetInt("newMissionComplete", 0);
	}

	public void GetSaveData()
	{
		LastLevelPlayed = PlayerPrefs.GetInt("lastLevelPlayed");
		// The difficulty key is built from the level number, so level 3 reads "level3Selected".
		LastLevelPlayedDifficulty = PlayerPrefs.GetInt("level" + LastLevelPlayed + "Selected");
		LastLevelKillsTotal = PlayerPrefs.GetInt("lastLevelKillsTotal");
		LastLevelKillsByPlayer = PlayerPrefs.GetInt("lastLevelKillsByPlayer");
		LastLevelSidekicksRescued = PlayerPrefs.GetInt("lastLevelSidekicksRescued");
		LastLevelSidekicksKilled = PlayerPrefs.GetInt("lastLevelSidekicksKilled");


		MissionNumberTextUI.text = "Mission # " + LastLevelPlayed.ToString();
		// Mission numbers start at 1 and the names list starts at 0, so mission 3 shows
		// missionNames[2].
		MissionNameTextUI.text = MissionData.Instance.GetComponent<MissionData>().missionNames[LastLevelPlayed - 1];


		// Any value other than 2, 3 or 4, including 0 from a missing key, is labelled EASY.
		// AwardNewMedals pays nothing for 0 because it checks for exactly 1.
		if (LastLevelPlayedDifficulty == 4)
		{
			MissionDifficultyTextUI.text = "Mission Difficulty = FUBAR";
		}
		else if (LastLevelPlayedDifficulty == 3)
		{
			MissionDifficultyTextUI.text = "Mission Difficulty = EXTREME";
		}
		else if (LastLevelPlayedDifficulty == 2)
		{
			MissionDifficultyTextUI.text = "Mission Difficulty = ELITE";
		}
		else
		{
			MissionDifficultyTextUI.text = "Mission Difficulty = EASY";
		}

		PlayerRankSpriteUI.GetComponent<Image>().sprite = PlayerData.Instance.GetComponent<PlayerData>().playerRankSprites[currentRankNumber];

		totalXP = PlayerPrefs.GetInt("totalXP");
		int PlayXPLevelRankCur = PlayerData.Instance.GetComponent<PlayerData>().XPLevels[currentRankNumber];
		// The last XPLevels entry has no next threshold, so the text shows MAX and the meter is
		// drawn full.
		if (currentRankNumber >= PlayerData.Instance.GetComponent<PlayerData>().XPLevels.Length - 1)  // at max rank level
		{
			PlayerXPTextUI.text = "XP:  " + totalXP + " / " + "MAX";
			PlayerRankMeterSpriteUI.rectTransform.localScale = new Vector2(1.0f,1.0f);
		}
		else
		{
			int PlayXPLevelRankNext = PlayerData.Instance.GetComponent<PlayerData>().XPLevels[currentRankNumber + 1];
			PlayerXPTextUI.text = "XP:  " + totalXP + " / " + PlayXPLevelRankNext;
			// This is progress between the current and next thresholds. With thresholds 100 and
			// 300 and 250 XP, it is (250-100)/(300-100) = 0.75. Clamping covers XP below the
			// current threshold, or past the next one before a promotion has been applied.
			float playerMeter = (float)(totalXP - PlayXPLevelRankCur)/(float)(PlayXPLevelRankNext - PlayXPLevelRankCur);
			if (playerMeter < 0.0f)
			{
				playerMeter = 0.0f;
			}
			else if (playerMeter > 1.0f)
			{
				playerMeter = 1.0f;
			}
			PlayerRankMeterSpriteUI.rectTransform.localScale = new Vector2(playerMeter,1.0f);
		}
		int playerSelIndex = PlayerPrefs.GetInt("playerSelected");
		PlayerNameTextUI.text = PlayerData.Instance.GetComponent<PlayerData>().playerList[playerSelIndex].playerNames;
		PlayerPortraitSpriteUI.GetComponent<Image>().sprite = PlayerData.Instance.GetComponent<PlayerData>().playerList[playerSelIndex].playerPortraitSprites;

		EnemyKillsTotalTextUI.text = LastLevelKillsTotal.ToString();
		EnemyKillsPlayerTextUI.text = LastLevelKillsByPlayer.ToString();
		float PlayerPercentage = 0.0f;
		if (LastLevelKillsByPlayer > 0)
		{
			// The int cast drops the fraction: 2 of 3 kills gives 66.67, which becomes 66. The
			// guard means zero player kills shows 0%.
			PlayerPercentage = (int)(((float)LastLevelKillsByPlayer / (float)LastLevelKillsTotal) * 100.0f);
		}
		EnemyKillsPlayerPercentageTextUI.text = "( " + PlayerPercentage + "% )";

		int SidekickKills = LastLevelKillsTotal - LastLevelKillsByPlayer;
		EnemyKillsSidekickTextUI.text = SidekickKills.ToString();
		float SidekickPercentage = 0.0f;
		// The sidekick share is whatever remains of 100, so in the example above it shows 34%.
		SidekickPercentage = 100.0f - PlayerPercentage;
		EnemyKillsSidekickPercentageTextUI.text = "( " + SidekickPercentage + "% )";

		SidekickRescuedUI.text = LastLevelSidekicksRescued.ToString();
		SidekickKilledUI.text = LastLevelSidekicksKilled.ToString();
		// Survival is shown as rescued minus killed.
		SidekickSurvivalUI.text = (LastLevelSidekicksRescued - LastLevelSidekicksKilled).ToString();
	}

	/// <summary>
	/// Counts thresholds from index 1 upward that totalXP meets, and stops at the first miss, so
	/// XPLevels is read as ascending. With {0,100,300,600} and 350 XP, indexes 1 and 2 pass and
	/// index 3 fails, giving 2. From rank 1 that means one rank to gain. Index 0 is skipped because
	/// it is the starting rank.
	/// </summary>
	void CheckNumberOfLevelsToIncrease()
	{
		highestLevelToPromote = 0;
		totalXP = PlayerPrefs.GetInt("totalXP");
		for (int i = 1; i < PlayerData.Instance.GetComponent<PlayerData>().XPLevels.Length; i++)
		{
			if (totalXP >= PlayerData.Instance.GetComponent<PlayerData>().XPLevels[i])
			{
				highestLevelToPromote++;
			}
			else
			{
				break;
			}
		}

		numLevelsToIncreasePlayer = highestLevelToPromote - currentRankNumber;
	}

	/// <summary>
	/// Applies the whole difference at once, so several ranks can be gained in one call. The rank
	/// is saved, an analytics event is sent with the new rank, and the counter is zeroed so a
	/// second call cannot promote again.
	/// </summary>
	void CheckForNewRank()
	{
		if (numLevelsToIncreasePlayer > 0)
		{
			currentRankNumber = currentRankNumber + numLevelsToIncreasePlayer;
			PlayerPrefs.SetInt("currentRank", currentRankNumber);
			PlayerPrefs.Save();

			var analyticsLabel = "playerRankUp";
			var data = new Dictionary<string, object>();
			data.Add("newRankNum", currentRankNumber);
			Analytics.CustomEvent(analyticsLabel, data);

			numLevelsToIncreasePlayer = 0;
			StartCoroutine(OpenRankPromotionPopup());
		}
	}

	/// <summary>
	/// After half a second, the popup is activated before its panel is set up and its Open
	/// animation is triggered.
	/// </summary>
	private IEnumerator OpenRankPromotionPopup()
	{
		yield return new WaitForSeconds(0.5f);
		RankPromotionPopup.SetActive(true);
		RankPromotionPopup.GetComponent<RankPromotionPopup>().OpenRankPromotionPanel();
		RankPromotionPopup.GetComponent<Animator>().SetTrigger("Open");
	}

	/// <summary>
	/// Pays out only when the result flag is 1. Difficulties above 3 use tier 4. A tier amount of
	/// zero or less is skipped, which leaves the text label untouched and sends 0 to the FX.
	/// </summary>
	void AwardNewMedals()
	{
		if (isNewMissionComplete == 1)
		{
			int totalCoins = PlayerPrefs.GetInt("totalCoins");
			int amountCoinsToAwardFX = 0;
			int totalMedals = PlayerPrefs.GetInt("totalMedals");
			int amountMedalsToAwardFX = 0;

			// With a saved total of 200 coins and CoinRewardTier4 of 50, the new total is 250 and
			// the FX shows 50.
			if (LastLevelPlayedDifficulty > 3)  // aka FUBAR MODE
			{
				if (CoinRewardTier4 > 0)
				{
					totalCoins = totalCoins + CoinRewardTier4;
					CoinNumberTextUI.text = CoinRewardTier4.ToString();
					amountCoinsToAwardFX = CoinRewardTier4;
				}
				if (MedalRewardTier4 > 0)
				{
					totalMedals = totalMedals + MedalRewardTier4;
					MedalNumberTextUI.text = MedalRewardTier4.ToString();
					amountMedalsToAwardFX = MedalRewardTier4;
				}
			}
			else if (LastLevelPlayedDifficulty == 3)  // aka EXTREME MODE
			{
				if (CoinRewardTier3 > 0)
				{
					totalCoins = totalCoins + CoinRewardTier3;
					CoinNumberTextUI.text = CoinRewardTier3.ToString();
					amountCoinsToAwardFX = CoinRewardTier3;
				}
				if (MedalRewardTier3 > 0)
				{
					totalMedals = totalMedals + MedalRewardTier3;
					MedalNumberTextUI.text = MedalRewardTier3.ToString();
					amountMedalsToAwardFX = MedalRewardTier3;
				}
			}
			else if (LastLevelPlayedDifficulty == 2)  // aka ELITE MODE
			{
				if (CoinRewardTier2 > 0)
				{
					totalCoins = totalCoins + CoinRewardTier2;
					CoinNumberTextUI.text = CoinRewardTier2.ToString();
					amountCoinsToAwardFX = CoinRewardTier2;
				}
				if (MedalRewardTier2 > 0)
				{
					totalMedals = totalMedals + MedalRewardTier2;
					MedalNumberTextUI.text = MedalRewardTier2.ToString();
					amountMedalsToAwardFX = MedalRewardTier2;
				}
			}
			else if (LastLevelPlayedDifficulty == 1)  // aka EASY MODE
			{
				if (CoinRewardTier1 > 0)
				{
					totalCoins = totalCoins + CoinRewardTier1;
					CoinNumberTextUI.text = CoinRewardTier1.ToString();
					amountCoinsToAwardFX = CoinRewardTier1;
				}
				if (MedalRewardTier1 > 0)
				{
					totalMedals = totalMedals + MedalRewardTier1;
					MedalNumberTextUI.text = MedalRewardTier1.ToString();
					amountMedalsToAwardFX = MedalRewardTier1;
				}
			}
			// Totals are saved before the reward FX starts, so the top UI refresh in the coroutine
			// can pick up the new values.
			PlayerPrefs.SetInt("totalCoins", totalCoins);
			PlayerPrefs.SetInt("totalMedals", totalMedals);
			PlayerPrefs.Save();
			CoinAwardFXHolder.SetActive(true);
			CoinAwardFX.GetComponent<TweenFxToTopUI>().UpdateNumberAmount(amountCoinsToAwardFX);
			MedalAwardFXHolder.SetActive(true);
			MedalAwardFX.GetComponent<TweenFxToTopUI>().UpdateNumberAmount(amountMedalsToAwardFX);
			StartCoroutine(CompleteAwardMedalFXSequence());
		}
	}

	/// <summary>
	/// Waits 2 seconds, refreshes the top UI's totals, then waits 4 more seconds and hides only the
	/// medal FX.
	/// </summary>
	IEnumerator CompleteAwardMedalFXSequence()
	{
		yield return new WaitForSeconds(2.0f);
		TopUIGameObject.GetComponent<DisplayStats>().UpdateTotalMedals();
		yield return new WaitForSeconds(4.0f);
		MedalAwardFX.SetActive(false);
	}

	/// <summary>
	/// LastLevelPlayed is used as a scene build index. Only GetSaveData sets it, so it stays 0 if
	/// GetSaveData has not run.
	/// </summary>
	public void ButtonReplayMission()
	{
		LoadingAnimation.SetActive(true);
		SceneManager.LoadSceneAsync(LastLevelPlayed);
	}

	public void OpenMissionSummaryPopup()
	{
		MissionSummaryPopup.SetActive(true);
		MissionSummaryPopup.GetComponent<Animator>().SetTrigger("Open");
	}

	public void CloseMissionSummaryPopup()
	{
		StartCoroutine(HideMissionSummaryPopup(true));
	}

	/// <summary>
	/// Called with the default false, it hides the popup at once. The close button passes true,
	/// which plays the Close animation for half a second first.
	/// </summary>
	IEnumerator HideMissionSummaryPopup(bool PlayCloseAnimation = false)
	{
		if (PlayCloseAnimation)
		{
			MissionSummaryPopup.GetComponent<Animator>().SetTrigger("Close");
			yield return new WaitForSeconds(0.5F);
		}
		MissionSummaryPopup.SetActive(false);
	}

}
