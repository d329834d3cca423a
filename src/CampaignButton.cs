/*
 * Builds one campaign tile on the campaign screen from saved progress and shared campaign data.
 * CheckCampaignMissionStatus sums the saved scores of the listed missions into a progress text and
 * meter, then hands off to CheckCampaignStatus. That method hides every state object, reads this
 * campaign's unlock rule from CampaignData.Instance and picks the complete, active or locked look.
 * CheckForUnlock plays the unlock animation and stores the unlocked flag the first time a campaign
 * other than number 1 qualifies. The campaign number is 1-based and is used minus one to index
 * CampaignData.campaignList.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

public class CampaignButton : MonoBehaviour {
	[Space(0, order = 0)]
	[Header("-------------------- BASIC", order = 1)]
	[Space(5, order = 2)]
	public int campaignNum;
	[SerializeField]
	private bool UnlockByRank;
	[SerializeField]
	private int[] listOfMissions;

	[Space(0, order = 0)]
	[Header("-------------------- SPRITES", order = 1)]
	[Space(5, order = 2)]
	[SerializeField]
	private Sprite spriteBorderGreen;
	[SerializeField]
	private Sprite spriteBorderYellow;
	[SerializeField]
	private Sprite spriteBack;
	[SerializeField]
	private Sprite spriteBackLocked;

	[Space(0, order = 0)]
	[Header("-------------------- IMAGES", order = 1)]
	[Space(5, order = 2)]
	[SerializeField]
	private Image imgBackLocked;
	[SerializeField]
	private Image imgBackActive;
	[SerializeField]
	private Image imgBackComplete;
	[SerializeField]
	private Image imgButton;
	[SerializeField]
	private Image imgRankIcon;

	[Space(0, order = 0)]
	[Header("-------------------- TEXT", order = 1)]
	[Space(5, order = 2)]
	[SerializeField]
	private Text CampaignNumberText;
	[SerializeField]
	private Text CampaignLockedText;
	[SerializeField]
	private Text CampaignActiveText;
	[SerializeField]
	private Text CampaignCompleteText;

	[Space(0, order = 0)]
	[Header("-------------------- GAMEOBJECTS", order = 1)]
	[Space(5, order = 2)]
	[SerializeField]
	private GameObject ActiveGameobject;
	[SerializeField]
	private GameObject LockedGameobject;
	[SerializeField]
	private GameObject CompleteGameobject;

	[Space(0, order = 0)]
	[Header("-------------------- PROGRESS METER", order = 1)]
	[Space(5, order = 2)]
	[SerializeField]
	private GameObject ProgressMeterGameobject;
	[SerializeField]
	private Image CampaignProgressMeterImageUI;
	[SerializeField]
	private Text CampaignProgressTextUI;


	int lockedByLevel;
	int lockedByRank;

	bool buttonIsActive;
	bool isCampaignComplete;

	int isCampaignUnlocked;
	int isNewMissionComplete;



	#region START UP

	void Start () {	

		CheckCampaignMissionStatus();	
	}

	public void CheckCampaignMissionStatus() {

		int numMissionsInCampaign = listOfMissions.Length;
		int numMissionsCompleted = 0;

		for (int i = 0; i < numMissionsInCampaign; i++) {
			
			// A missing key reads as 0, so unplayed missions add nothing to the sum.
			int missionScore = PlayerPrefs.GetInt("level" + listOfMissions[i]);
			numMissionsCompleted = numMissionsCompleted + missionScore;

		}

		// The maximum is four per mission: with three missions scored 4, 2 and 0 the text reads 6
		// / 12 and the meter scale is 0.5.
		int totalPossibleMissionsCompleted = listOfMissions.Length * 4;

		if (numMissionsCompleted >= totalPossibleMissionsCompleted) {

			isCampaignComplete = true;
		}
			
		CampaignProgressTextUI.text = numMissionsCompleted + " / " + totalPossibleMissionsCompleted;

		float barProgress = (float)numMissionsCompleted / totalPossibleMissionsCompleted;

		if(barProgress < 0) {
			barProgress = 0;
		}   else if (barProgress > 1) {
			barProgress = 1;
		}

		CampaignProgressMeterImageUI.rectTransform.localScale = new Vector2(barProgress, 1.0f);

		CheckCampaignStatus();

	} // END CheckCampaignMissionStatus




	void CheckCampaignStatus() {

		// Every state object is switched off first so that only the branch taken below turns any
		// on.
		HideAllStates();

		lockedByLevel = CampaignData.Instance.GetComponent<CampaignData>().campaignList[campaignNum-1].UnlockOnLevel;
		int isMissionComplete = PlayerPrefs.GetInt("level" + lockedByLevel);

		lockedByRank = CampaignData.Instance.GetComponent<CampaignData>().campaignList[campaignNum-1].UnlockOnRank;
		int currentRank = PlayerPrefs.GetInt("currentRank");
		isCampaignUnlocked = PlayerPrefs.GetInt("campaign" + campaignNum + "Unlocked");
		isNewMissionComplete = PlayerPrefs.GetInt("newMissionComplete");

		// A complete campaign shows the complete object and meter, and CheckForUnlock can then
		// also switch on the active object.
		if(isCampaignComplete) {
			CompleteGameobject.SetActive(true);
			ProgressMeterGameobject.SetActive(true);
			CheckForUnlock();

		} else if(UnlockByRank && currentRank >= lockedByRank) {
			CheckForUnlock();

		} else if (!UnlockByRank && (isMissionComplete > 0 ||  lockedByLevel==0)) {
			CheckForUnlock();

		} else {
			LockedGameobject.SetActive(true);

			// The rank requirement is used as an index into the shared icon array, even when the
			// campaign unlocks by level.
			imgRankIcon.GetComponent<Image>().sprite = CampaignData.Instance.GetComponent<CampaignData>().campaignRankUnlockIcons[lockedByRank];
		}
			
		UpdateContent();

	} // END CheckCampaignStatus




	void UpdateContent() {

		CampaignNumberText.text = "Campaign #" + campaignNum;
		CampaignLockedText.text = CampaignData.Instance.GetComponent<CampaignData>().campaignList[campaignNum-1].CampaignName;
		CampaignActiveText.text = CampaignData.Instance.GetComponent<CampaignData>().campaignList[campaignNum-1].CampaignName;
		CampaignCompleteText.text = CampaignData.Instance.GetComponent<CampaignData>().campaignList[campaignNum-1].CampaignName;

		imgBackActive.GetComponent<Image>().sprite = spriteBack;
		imgBackComplete.GetComponent<Image>().sprite = spriteBack;
		imgBackLocked.GetComponent<Image>().sprite = spriteBackLocked;

	} // END UpdateContent





	void CheckForUnlock () {

		// Campaign 1 and campaigns already flagged as unlocked go straight to the active state.
		if(isCampaignUnlocked == 0 && campaignNum != 1) {

			// The unlock animation only plays while no newMissionComplete flag is stored;
			// otherwise the tile stays locked for now.
			if(isNewMissionComplete == 0) {
				buttonIsActive = true;

				GetComponent<Animator>().enabled = true;
				GetComponent<Animator>().SetTrigger("Unlock");

				// Storing the flag makes later checks take the else branch, so the animation and
				// analytics event fire once per campaign.
				PlayerPrefs.SetInt("campaign" + campaignNum + "Unlocked", 1);

				string analyticsLabel = "campaignUnlock";

				Dictionary<string, object> parameters = new Dictionary<string, object>();

				parameters.Add("playerLevel", PlayerPrefs.GetInt("currentRank"));
				parameters.Add("campaignNum", campaignNum);

				Analytics.CustomEvent(analyticsLabel, parameters);
				//-------------------- END CUSTOM EVENT

				isCampaignUnlocked = PlayerPrefs.GetInt("campaign" + campaignNum + "Unlocked");

			} else {				
				LockedGameobject.SetActive(true);
			}
				
		} else {
			buttonIsActive = true;

			ActiveGameobject.SetActive(true);
			ProgressMeterGameobject.SetActive(true);
		}

	} // END CheckForUnlock




	void HideAllStates() {
		ActiveGameobject.SetActive(false);
		LockedGameobject.SetActive(false);
		CompleteGameobject.SetActive(false);
		ProgressMeterGameobject.SetActive(false);
	} // END HideAllStates

	#endregion
} // END CampaignButton
