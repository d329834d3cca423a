/*
 * Keeps the row of campaign buttons in step: on Awake it counts saved unlocked flags and scrolls
 * the list toward the furthest unlocked campaign, and UpdateAllCampaignButtons asks every button
 * to recheck its progress.
 */
using UnityEngine;
using UnityEngine.UI;


public class CampaignButtonManager : MonoBehaviour {


	[Space(0, order = 0)]
	[Header("-------------------- SCROLL CAMPAIGN UI", order = 1)]
	[Space(5, order = 2)]
	[SerializeField]
	private ScrollRect scrollRect;
	int numCampaignsUnlocked;

	[Space(0, order = 0)]
	[Header("-------------------- CAMPAIGN BUTTONS", order = 1)]
	[Space(5, order = 2)]
	[SerializeField]
	private GameObject[] CampaignButtons;

	#region START UP

	void Awake () {

		GetNumCampaignsUnlocked();

	} // END Awake

	public void UpdateAllCampaignButtons() {
		for (int i = 0; i < CampaignButtons.Length; i++) {
			
			CampaignButtons[i].GetComponent<CampaignButton>().CheckCampaignMissionStatus();
		}

	} // END UpdateAllCampaignButtons

	void GetNumCampaignsUnlocked() {
		numCampaignsUnlocked = 1; // always start at 1 because campaign 1 is active by default

		for (int i = 0; i < CampaignButtons.Length; i++) {
			int campaignNum = CampaignButtons[i].GetComponent<CampaignButton>().campaignNum;

			int campaignIsUnlocked = PlayerPrefs.GetInt("campaign" + campaignNum + "Unlocked");

			if(campaignIsUnlocked > 0) {
				numCampaignsUnlocked++;			
			}		
		} 

		FocusOnHighestUnlockedCampaign();


	} // END GetNumCampaignsUnlocked

	void FocusOnHighestUnlockedCampaign() {

		float unlockedNorm = (float)numCampaignsUnlocked / CampaignButtons.Length;

		// Positions at or below 0.3 snap to the start and above 0.7 to the end: with 10 buttons
		// and 2 stored flags, 3 / 10 gives 0.0, while 8 flags give 0.9 and snap to 1.0.
		if(unlockedNorm <= 0.3f) {
			unlockedNorm = 0.0f;
		} else if (unlockedNorm > 0.7f) {
			unlockedNorm = 1.0f;
		}

		scrollRect.GetComponent<ScrollRect>().horizontalNormalizedPosition = unlockedNorm;


	} // END FocusOnHighestUnlockedCampaign

	#endregion

} // END CampaignButtonManager
