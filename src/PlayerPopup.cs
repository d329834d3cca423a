/*
 * Runs the character selection screen: a row of character buttons, a detail panel for the
 * character being viewed, purchase and select actions, and a confirm dialog. Ownership and
 * balances live in PlayerPrefs, and character data comes from PlayerData.Instance.playerList,
 * which uses the same indices as PlayerButtons. On enable, character 0 is marked purchased,
 * PlayerStatus refreshes every button, and SelectPlayer fills the detail panel. Each select or
 * purchase writes PlayerPrefs and then reruns PlayerStatus before SelectPlayer, because
 * SelectPlayer compares against the selected index that PlayerStatus reloads. A character is
 * priced in medals when its CostInMedals is above 0, and in coins otherwise.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;

public class PlayerPopup : MonoBehaviour 
{
	// Player buttons
	[Space(0, order = 0), Header("-------------------- PLAYER BUTTONS", order = 1), Space(5, order = 2)]
	[SerializeField] private GameObject[] PlayerButtons;

	/// <summary>
	/// Public sprite arrays that PlayerButton reads: the two portrait arrays are indexed by
	/// character number, and PlayerRankIcons by unlock rank.
	/// </summary>
	public Sprite[] PlayerPortraits;
	public Sprite[] PlayerPortraitsLocked;
	public Sprite[] PlayerRankIcons;

	/// <summary>
	/// Index of the saved active character, reloaded from "playerSelected" by PlayerStatus.
	/// </summary>
	private int currentPlayerSelected;
	/// <summary>
	/// Character shown in the detail panel; the purchase, select and confirm actions all act on
	/// this index.
	/// </summary>
	private int currentViewedPlayer;

	// Player Details
	[Space(0, order = 0), Header("-------------------- PLAYER DETAILS", order = 1), Space(5, order = 2)]
	[SerializeField] private Text PlayerNameText;
	[SerializeField] private Text PlayerDescText;
	[SerializeField] private Image PlayerImage;
	[SerializeField] private Image PlayerBackImage;
	[SerializeField] private Sprite PlayerBackUnlockedSprite;
	[SerializeField] private Sprite PlayerBackPurchasedSprite;
	[SerializeField] private Sprite PlayerBackSelectedSprite;
	[SerializeField] private Text PlayerCostText;
	[SerializeField] private Text PlayerNotEnoughText;
	[SerializeField] private GameObject SkillSlot1;
	[SerializeField] private GameObject SkillSlot2;
	[SerializeField] private GameObject SkillSlot3;
	[SerializeField] private GameObject SkillSlot4;
	[SerializeField] private GameObject SkillSlot5;

	// Player Buttons Status
	[Space(0, order = 0), Header("-------------------- PLAYER STATUS", order = 1), Space(5, order = 2)]
	[SerializeField] private GameObject ButtonNotEnough;
	[SerializeField] private GameObject ButtonPurchase;
	[SerializeField] private GameObject ButtonSelect;
	[SerializeField] private GameObject CurrentlySelected;

	[SerializeField] private GameObject ButtonPurchaseIconCoin;
	[SerializeField] private GameObject ButtonNotEnoughIconCoin;
	[SerializeField] private GameObject ButtonPurchaseIconMedal;
	[SerializeField] private GameObject ButtonNotEnoughIconMedal;
	/// <summary>
	/// When true, a purchase also saves the bought character as the active one.
	/// </summary>
	[SerializeField] private bool AutoSelectPlayerOnPurchase;

	// Confirm Popup
	[Space(0, order = 0), Header("-------------------- CONFIRM POPUP STUFF", order = 1), Space(5, order = 2)]
	[SerializeField] private GameObject ConfirmPopupGameObject;
	[SerializeField] private Text ConfirmTitleText; 
	[SerializeField] private Text ConfirmCostText; 
	[SerializeField] private Image ConfirmImage;
	[SerializeField] private GameObject ConfirmBuyButton;
	[SerializeField] private GameObject ConfirmIconCoin;
	[SerializeField] private GameObject ConfirmIconMedal;
	/// <summary>
	/// Set by OpenConfirmPopup and reset to 0 on enable.
	/// </summary>
	private int selectedItem;

	[Space(0, order = 0), Header("-------------------- TOP UI REFERENCE", order = 1), Space(5, order = 2)]
	[SerializeField] private GameObject TopUIGameObject;

	private void OnEnable()
	{	
		// AutoPurchasePlayer0 runs first so character 0 shows as owned on the very first open, and
		// PlayerStatus comes before SelectPlayer because it loads currentPlayerSelected.
		AutoPurchasePlayer0 ();
		PlayerStatus ();
		SelectPlayer (currentPlayerSelected);
		selectedItem = 0;
	}

	private void PlayerStatus ()
	{	
		for (int i = 0; i < PlayerButtons.Length; i++) 
		{	
			// PlayerPrefs.GetInt returns 0 for a key that was never saved, so such a character
			// counts as locked and not bought.
			int Unlocked = PlayerPrefs.GetInt ("player" + i +"Unlocked");
			int Purchased = PlayerPrefs.GetInt ("player" + i +"Purchased");
			// The loop reads playerList at every button index, so playerList needs at least as
			// many entries as PlayerButtons.
			int UnlockOnRank = PlayerData.Instance.GetComponent<PlayerData>().playerList[i].UnlockOnRankNumber;
			int Cost = PlayerData.Instance.GetComponent<PlayerData>().playerList[i].CostInMedals;
			PlayerButtons[i].GetComponent <PlayerButton> ().UpdateButton (Unlocked, Purchased, UnlockOnRank, Cost);
		}
		// Highlight current player
		currentPlayerSelected = PlayerPrefs.GetInt ("playerSelected");
		// With no saved "playerSelected" this is 0, the character that AutoPurchasePlayer0 marks
		// as owned.
		PlayerButtons[currentPlayerSelected].GetComponent <PlayerButton> ().SetSelectedPlayer ();
	}

	private void AutoPurchasePlayer0 ()
	{
		int purchaseStatus = PlayerPrefs.GetInt ("player0Purchased");
		// The flag is only written while it is still 0, so later opens do not save again.
		if (purchaseStatus == 0) 
		{	
			PlayerPrefs.SetInt ("player0Purchased", 1);
			PlayerPrefs.Save ();
		}
	}

	public void SelectPlayer (int numPlayer)
	{	
		// Clears all four action states first so that exactly one branch below turns its own
		// object on.
		HideAllButtons ();
		currentViewedPlayer = numPlayer;

		int Unlocked = PlayerPrefs.GetInt ("player" + numPlayer + "Unlocked");
		int Purchased = PlayerPrefs.GetInt ("player" + numPlayer + "Purchased");
		int MedalCost = PlayerData.Instance.GetComponent<PlayerData>().playerList[numPlayer].CostInMedals;
		int CoinsCost = PlayerData.Instance.GetComponent<PlayerData>().playerList[numPlayer].CostInCoins;
		int TotalMedal = PlayerPrefs.GetInt ("totalMedals");
		int TotalCoin = PlayerPrefs.GetInt ("totalCoins");

		// When both costs are 0, the character is treated as coin-priced, and TotalCoin >= 0 makes
		// it purchasable as long as the coin balance is not negative.
		bool medalBasedSkill = false;
		if (PlayerData.Instance.GetComponent<PlayerData>().playerList[numPlayer].CostInMedals > 0) 
		{
			medalBasedSkill = true;
		}

		// Checks run in this order: active character, then owned, then affordable, then not
		// enough. For example, with CostInMedals 0, CostInCoins 500 and totalCoins 300 on an
		// unbought character, 300 >= 500 fails, the medal branch is skipped, and "500" is shown in
		// the not-enough state.
		if (currentViewedPlayer == currentPlayerSelected) 
		{	
			PlayerBackImage.GetComponent <Image> ().sprite = PlayerBackSelectedSprite;
			CurrentlySelected.SetActive (true);
		} 
		else if (Purchased > 0)
		{	
			PlayerBackImage.GetComponent <Image> ().sprite = PlayerBackPurchasedSprite;
			ButtonSelect.SetActive(true);
		} 
		else if (!medalBasedSkill && TotalCoin >= CoinsCost)
		{
			PlayerCostText.text = CoinsCost.ToString ();
			PlayerBackImage.GetComponent <Image> ().sprite = PlayerBackUnlockedSprite;
			ButtonPurchase.SetActive(true);
		}
		else if (medalBasedSkill && TotalMedal >= MedalCost)
		{
			PlayerCostText.text = MedalCost.ToString ();
			PlayerBackImage.GetComponent <Image> ().sprite = PlayerBackUnlockedSprite;
			ButtonPurchase.SetActive(true);
		}
		else
		{	
			if (medalBasedSkill)
			{
				PlayerNotEnoughText.text = MedalCost.ToString ();
			}
			else
			{
				PlayerNotEnoughText.text = CoinsCost.ToString ();
			}
			
			PlayerBackImage.GetComponent <Image> ().sprite = PlayerBackUnlockedSprite;
			ButtonNotEnough.SetActive(true);
		}

		PlayerNameText.text = PlayerData.Instance.GetComponent <PlayerData> ().playerList [numPlayer].playerNames;
		PlayerDescText.text = PlayerData.Instance.GetComponent <PlayerData> ().playerList [numPlayer].playerDescription;
		PlayerImage.GetComponent <Image> ().sprite = PlayerPortraits [numPlayer];
		// Each slot's PlayerSkillsBar picks its own skill through its skillNumber, so all five
		// slots receive the same character index.
		SkillSlot1.GetComponent <PlayerSkillsBar> ().UpdateSkillBar (numPlayer);
		SkillSlot2.GetComponent <PlayerSkillsBar> ().UpdateSkillBar (numPlayer);
		SkillSlot3.GetComponent <PlayerSkillsBar> ().UpdateSkillBar (numPlayer);
		SkillSlot4.GetComponent <PlayerSkillsBar> ().UpdateSkillBar (numPlayer);
		SkillSlot5.GetComponent <PlayerSkillsBar> ().UpdateSkillBar (numPlayer);

		// Both currency icon pairs are switched whichever action button is visible, so the
		// purchase and not-enough buttons always carry this character's currency.
		if (medalBasedSkill)
		{
			ButtonPurchaseIconCoin.SetActive (false);
			ButtonNotEnoughIconCoin.SetActive (false);
			ButtonPurchaseIconMedal.SetActive (true);
			ButtonNotEnoughIconMedal.SetActive (true);
		}
		else
		{
			ButtonPurchaseIconCoin.SetActive (true);
			ButtonNotEnoughIconCoin.SetActive (true);
			ButtonPurchaseIconMedal.SetActive (false);
			ButtonNotEnoughIconMedal.SetActive (false);
		}
	}

	/// <summary>
	/// Saves the viewed character as active; PlayerStatus reloads currentPlayerSelected first, as the
	/// purchase path does, so SelectPlayer sees viewed == selected.
	/// </summary>
	public void ButtonSelectPlayer ()
	{
		PlayerPrefs.SetInt("playerSelected", currentViewedPlayer);
		PlayerPrefs.Save ();
		PlayerStatus ();
		SelectPlayer (currentViewedPlayer);
	}

	/// <summary>
	/// Uses the same CostInMedals &gt; 0 rule as SelectPlayer to pick the currency. For example,
	/// totalMedals 12 and CostInMedals 5 leave 7 saved.
	/// </summary>
	public void ButtonPurchasePlayer ()
	{	
		bool medalBasedSkill = false;
		if (PlayerData.Instance.GetComponent<PlayerData>().playerList[currentViewedPlayer].CostInMedals > 0) 
		{
			medalBasedSkill = true;
		}

		if (medalBasedSkill) 
		{
			int purchaseMedalCost = PlayerData.Instance.GetComponent<PlayerData>().playerList[currentViewedPlayer].CostInMedals;
			int currentMedal = PlayerPrefs.GetInt ("totalMedals");
			currentMedal -= purchaseMedalCost;
			PlayerPrefs.SetInt("player"+currentViewedPlayer+"Purchased", 1);
			PlayerPrefs.SetInt("totalMedals", currentMedal);
		}
		else
		{
			int purchaseCoinCost = PlayerData.Instance.GetComponent<PlayerData>().playerList[currentViewedPlayer].CostInCoins;
			int currentCoin = PlayerPrefs.GetInt ("totalCoins");
			currentCoin -= purchaseCoinCost;
			PlayerPrefs.SetInt("player"+currentViewedPlayer+"Purchased", 1);
			PlayerPrefs.SetInt("totalCoins", currentCoin);
		}

		if (AutoSelectPlayerOnPurchase)
		{
			// This is written before the single Save below, so the purchase and the selection are
			// stored together.
			PlayerPrefs.SetInt("playerSelected", currentViewedPlayer);
		}
		PlayerPrefs.Save ();

		// Analytics code
		string eventName = "purchasePlayer";
		Dictionary<string, object> EventParameters = new Dictionary<string, object>();
		// The event sends the saved "currentRank" value and, under the key "boostID", the index of
		// the purchased character.
		EventParameters.Add("playerLevel", PlayerPrefs.GetInt("currentRank"));
		EventParameters.Add("boostID", currentViewedPlayer);
		Analytics.CustomEvent(eventName, EventParameters);

		// This refresh order is the same as in ButtonSelectPlayer, so SelectPlayer sees any
		// selection change made above. The medal total in the top UI is refreshed for both
		// currencies.
		PlayerStatus ();
		SelectPlayer (currentViewedPlayer);
		TopUIGameObject.GetComponent <DisplayStats> ().UpdateTotalMedals ();
	}

	public void OpenConfirmPopup ()
	{
		// The panel is activated before the "Open" trigger is set, so the Animator is on an active
		// object.
		ConfirmPopupGameObject.SetActive (true);
		ConfirmPopupGameObject.GetComponent <Animator> ().SetTrigger ("Open");
		// The viewed index is copied here, and all the dialog contents below are read through it.
		selectedItem = currentViewedPlayer;

		// SET SKILL TYPE
		bool medalBasedSkill = false;
		if (PlayerData.Instance.GetComponent<PlayerData>().playerList[selectedItem].CostInMedals > 0) 
		{
			medalBasedSkill = true;
		}

		ConfirmTitleText.text = "Recruit '" + PlayerData.Instance.GetComponent <PlayerData> ().playerList [selectedItem].playerNames + "' to join your squad?";
		ConfirmImage.GetComponent <Image> ().sprite = PlayerData.Instance.GetComponent <PlayerData> ().playerList [selectedItem].playerPortraitSprites;
		if (medalBasedSkill) 
		{
			ConfirmCostText.text = PlayerData.Instance.GetComponent <PlayerData> ().playerList [selectedItem].CostInMedals.ToString ();

			int currentMedal = PlayerPrefs.GetInt ("totalMedals");
			// The buy button appears only when the balance covers the cost, and an exact match
			// counts: 500 medals against a cost of 500 shows it.
			if (currentMedal >= PlayerData.Instance.GetComponent <PlayerData> ().playerList [selectedItem].CostInMedals) 
			{
				ConfirmBuyButton.SetActive (true);
			}
			else
			{
				ConfirmBuyButton.SetActive (false);
			}
		}
		else
		{
			ConfirmCostText.text = PlayerData.Instance.GetComponent <PlayerData> ().playerList [selectedItem].CostInCoins.ToString ();

			int currentCoin = PlayerPrefs.GetInt ("totalCoins");
			// Uses the same >= rule for coins, so a balance equal to the cost enables buying.
			if (currentCoin >= PlayerData.Instance.GetComponent <PlayerData> ().playerList [selectedItem].CostInCoins) 
			{
				ConfirmBuyButton.SetActive (true);
			}
			else
			{
				ConfirmBuyButton.SetActive (false);
			}
		}

		if (medalBasedSkill)
		{
			ConfirmIconCoin.SetActive (false);
			ConfirmIconMedal.SetActive (true);
		}
		else
		{
			ConfirmIconCoin.SetActive (true);
			ConfirmIconMedal.SetActive (false);
		}
	}

	public void CloseConfirmPopup ()
	{
		// Passing true plays the close animation before the panel is deactivated.
		StartCoroutine(HideConfirmPopup(true));
	}

	private IEnumerator HideConfirmPopup(bool PlayCloseAnimation = false)
	{
		if (PlayCloseAnimation == true)
		{
			ConfirmPopupGameObject.GetComponent<Animator>().SetTrigger("Close");
			// The 0.5 second wait lets the "Close" animation play before the object is turned off.
			// Without the flag, the panel is hidden at once.
			yield return new WaitForSeconds(0.5f);
		}
		ConfirmPopupGameObject.SetActive(false);
	}

	/// <summary>
	/// Resets the four mutually exclusive action states before SelectPlayer picks one.
	/// </summary>
	private void HideAllButtons ()
	{
		ButtonNotEnough.SetActive (false);
		ButtonPurchase.SetActive (false);
		ButtonSelect.SetActive (false);
		CurrentlySelected.SetActive (false);
	}
}
