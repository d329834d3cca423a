/*
 * Runs an in-game store where medals kept in PlayerPrefs buy coin items, and real-money packs add
 * medals or turn off ads. Awake fills the pack buttons from the Purchaser component and from
 * storeIAPList. SelectItemGoToConfirm records a 1-based item number, opens the confirm popup and
 * shows either the buy button or the not-enough button. ButtonPurchaseStoreItem then spends medals
 * on coins using that stored number. RewardMedals and TurnOffAds save to PlayerPrefs and send an
 * analytics event, and short coroutines refresh the top UI and hide the effect objects after fixed
 * delays.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Analytics;
using System.Collections.Generic;
using UnityEngine.Purchasing;

/// <summary>
/// One store entry: ButtonPurchaseStoreItem subtracts ItemCost from the saved medals and adds
/// ItemAmount to the saved coins.
/// </summary>
[System.Serializable]
public class StoreItemList {

	public string ItemName;
	public int ItemAmount;
	public int ItemCost;
}

/// <summary>
/// Medals granted by one real-money pack; entries 0 to 2 fill the three pack buttons, so the array
/// needs at least three entries.
/// </summary>
[System.Serializable]
public class StoreIAPList {

	public int IAPAmount;
}

public class Store : MonoBehaviour {

	//CACHED COMPONENTS
	[SerializeField] private GameObject ConfirmPopupGameObject;
	[SerializeField] private GameObject TopUIGameObject;
	[SerializeField] private GameObject MissionSummaryGameObject;
	[SerializeField] private GameObject IAPGameobject;
	public StoreItemList[] storeItemList;
	public StoreIAPList[] storeIAPList;
	[SerializeField] private GameObject RestorePurchasesButton;
	[SerializeField] private GameObject NoAdsButton;
	[SerializeField] private Text ConfirmItemNameText;
	[SerializeField] private Text ConfirmItemAmountText;
	[SerializeField] private Text ConfirmItemCostPurchaseText;
	[SerializeField] private Text ConfirmItemCostNotEnoughText;
	[SerializeField] private GameObject BuyButtonPurchase;
	[SerializeField] private GameObject BuyButtonNotEnough;
	[SerializeField] private GameObject BuyStoreItemFX;
	[SerializeField] private GameObject BuyIAPItemFX;

	[SerializeField] private Text iapButton1Title;
	[SerializeField] private Text iapButton2Title;
	[SerializeField] private Text iapButton3Title;
	[SerializeField] private Text iapButtonNoAdsTitle;
	[SerializeField] private Text iapButton1Amount;
	[SerializeField] private Text iapButton2Amount;
	[SerializeField] private Text iapButton3Amount;
	[SerializeField] private Text iapButton1Price;
	[SerializeField] private Text iapButton2Price;
	[SerializeField] private Text iapButton3Price;
	[SerializeField] private Text iapButtonNoAdsPrice;

	//LOGIC VARIABLES
	private int selectedStoreItem;

	// Use this for initialization
	void Awake () {
		// Item numbers are 1-based and every use subtracts 1 before indexing storeItemList.
		selectedStoreItem = 0;
		RestorePurchasesButton.SetActive(false);
		// Hides the no-ads button straight away when ads were already turned off in an earlier
		// session.
		CheckNoAdsButtonStatus();

		// Titles and prices are whatever the Purchaser fields hold when Awake runs; amounts come
		// from this component's own list.
		iapButton1Title.text = IAPGameobject.GetComponent<Purchaser>().titleCoinPack1Text.ToString();
		iapButton2Title.text = IAPGameobject.GetComponent<Purchaser>().titleCoinPack2Text.ToString();
		iapButton3Title.text = IAPGameobject.GetComponent<Purchaser>().titleCoinPack3Text.ToString();
		iapButtonNoAdsTitle.text = IAPGameobject.GetComponent<Purchaser>().titleNoAdsText.ToString();

		iapButton1Amount.text = storeIAPList[0].IAPAmount.ToString();
		iapButton2Amount.text = storeIAPList[1].IAPAmount.ToString();
		iapButton3Amount.text = storeIAPList[2].IAPAmount.ToString();

		iapButton1Price.text = IAPGameobject.GetComponent<Purchaser>().priceCoinPack1Text.ToString();
		iapButton2Price.text = IAPGameobject.GetComponent<Purchaser>().priceCoinPack2Text.ToString();
		iapButton3Price.text = IAPGameobject.GetComponent<Purchaser>().priceCoinPack3Text.ToString();
		iapButtonNoAdsPrice.text = IAPGameobject.GetComponent<Purchaser>().priceNoAdsText.ToString();
	}

	/// <summary>
	/// numIAPItem is 1-based, so pack 1 reads storeIAPList[0]; for example, 50 saved medals plus a
	/// 100-medal pack saves 150.
	/// </summary>
	public void RewardMedals(int numIAPItem){
		int currentMedals = PlayerPrefs.GetInt("totalMedals");
		int IAPAmount = storeIAPList[numIAPItem-1].IAPAmount;
		currentMedals = currentMedals + IAPAmount;
		PlayerPrefs.SetInt("totalMedals", currentMedals);
		// Saved before any UI work, so the reward persists even if the effects never finish.
		PlayerPrefs.Save();

		string testName = "iapPurchase";

		IDictionary<string, object> testParams = new Dictionary<string, object>();
		testParams.Add("playerLevel", PlayerPrefs.GetInt("currentRank"));
		testParams.Add("iapType", "Medals");
		testParams.Add("rewardAmount", IAPAmount);
		

		Analytics.CustomEvent(testName, testParams);

		// The effect is shown with the pack's medal amount, and the coroutine updates the medal
		// counter later.
		BuyIAPItemFX.SetActive(true);
		BuyIAPItemFX.GetComponent<TweenFxToTopUI>().UpdateNumberAmount(IAPAmount);
		StartCoroutine(CompleteIAPItemSequence());
	}

	IEnumerator CompleteIAPItemSequence(){
		// The counter changes 2 s after the effect starts, and the effect hides 4 s after that, 6
		// s in all.
		yield return new WaitForSeconds(2f);
		TopUIGameObject.GetComponent<DisplayStats>().UpdateTotalMedals();
		yield return new WaitForSeconds(4f);
		BuyIAPItemFX.SetActive(false);
	}
	
	/// <summary>
	/// Sets the flag, then CheckNoAdsButtonStatus hides the button in the same call.
	/// </summary>
	public void TurnOffAds(){
		PlayerPrefs.SetInt("turnOffAds", 1);
		PlayerPrefs.Save();
		CheckNoAdsButtonStatus();

		string testName = "iapPurchase";
		
		IDictionary<string, object> testParams = new Dictionary<string, object>();
		testParams.Add("playerLevel", PlayerPrefs.GetInt("currentRank"));
		testParams.Add("iapType", "Turn Off Ads");
		
		
		Analytics.CustomEvent(testName, testParams);
	}

	void CheckNoAdsButtonStatus(){
		int retrieveAdsChoice = PlayerPrefs.GetInt("turnOffAds");
		// Any positive value hides the button; an unset key reads as 0 and leaves the button as it
		// is, never re-enabling it.
		if(retrieveAdsChoice>0){
			NoAdsButton.SetActive(false);
		}
	}

	public void SelectItemGoToConfirm(int numShopItem){
		OpenConfirmPopup();
		// Stored for ButtonPurchaseStoreItem, which reads it when the player confirms.
		selectedStoreItem = numShopItem;

		ConfirmItemNameText.text = "Get " + storeItemList[selectedStoreItem-1].ItemName + "?";
		ConfirmItemAmountText.text = storeItemList[selectedStoreItem-1].ItemAmount.ToString();
		ConfirmItemCostPurchaseText.text = storeItemList[selectedStoreItem-1].ItemCost.ToString();
		ConfirmItemCostNotEnoughText.text = storeItemList[selectedStoreItem-1].ItemCost.ToString();

		//check medal amount
		int totalMedals = PlayerPrefs.GetInt("totalMedals");
		// For example, a cost of 300 with 300 medals shows the buy button, while 299 medals shows
		// not-enough; both buttons already carry the cost text.
		if(totalMedals >= storeItemList[selectedStoreItem-1].ItemCost){
			//allow buy
			BuyButtonPurchase.SetActive(true);
			BuyButtonNotEnough.SetActive(false);
		} else {
			//no buy
			BuyButtonPurchase.SetActive(false);
			BuyButtonNotEnough.SetActive(true);
		}
	}

	public void ButtonPurchaseStoreItem(){
		// Hidden first so the same popup cannot fire the purchase again; this method does not
		// recheck the balance, so the button choice above is the only gate.
		BuyButtonPurchase.SetActive(false);

		int itemCost = storeItemList[selectedStoreItem-1].ItemCost;
		int totalMedals = PlayerPrefs.GetInt("totalMedals");
		int itemPurchaseAmount = storeItemList[selectedStoreItem-1].ItemAmount;
		int totalCoins = PlayerPrefs.GetInt("totalCoins");

		// For example, 500 medals buying an item that costs 200 and grants 1000 coins leaves 300
		// medals and adds 1000 coins.
		totalMedals = totalMedals - itemCost;

		totalCoins = totalCoins + itemPurchaseAmount;

		PlayerPrefs.SetInt("totalMedals", totalMedals);
		PlayerPrefs.SetInt("totalCoins", totalCoins);
		PlayerPrefs.Save();

		string testName = "purchaseCoins";
		
		IDictionary<string, object> testParams = new Dictionary<string, object>();
		testParams.Add("playerLevel", PlayerPrefs.GetInt("currentRank"));
		// Logged as the 0-based index.
		testParams.Add("itemID", selectedStoreItem - 1);
		testParams.Add("coinsPurchases", itemPurchaseAmount);


		Analytics.CustomEvent(testName, testParams);

		// Medals refresh at once; XP refreshes later in CompleteStoreItemSequence.
		TopUIGameObject.GetComponent<DisplayStats>().UpdateTotalMedals();

		BuyStoreItemFX.SetActive(true);
		BuyStoreItemFX.GetComponent<TweenFxToTopUI>().UpdateNumberAmount(itemPurchaseAmount);
		StartCoroutine(CompleteStoreItemSequence());
	}

	public void ButtonNotEnoughMedals(){
		
	}

	IEnumerator CompleteStoreItemSequence(){
		// After 2 s the XP display updates, then 1 s later the effect hides and MissionSummary's
		// rank check runs.
		yield return new WaitForSeconds(2f);
		TopUIGameObject.GetComponent<DisplayStats>().UpdateTotalXP();
		yield return new WaitForSeconds(1f);
		BuyStoreItemFX.SetActive(false);
		MissionSummaryGameObject.GetComponent<MissionSummary>().DebugCheckForRankUpdate();
	}

	public void OpenConfirmPopup(){
		//show popup with anim
		ConfirmPopupGameObject.SetActive(true);
		ConfirmPopupGameObject.GetComponent<Animator>().SetTrigger("Open");
	}

	public void CloseConfirmPopup(){
		//close popup with anim
		StartCoroutine(HideConfirmPopup(true));
	}

	/// <summary>
	/// With true, the Close trigger gets 0.5 s to animate before deactivation; with false, the
	/// popup is deactivated at once.
	/// </summary>
	IEnumerator HideConfirmPopup(bool PlayCloseAnimation = false){
		if(PlayCloseAnimation)
		{
			ConfirmPopupGameObject.GetComponent<Animator>().SetTrigger("Close");
			yield return new WaitForSeconds(0.5f);
		}
		ConfirmPopupGameObject.SetActive(false);
	}

}
