/*
 * Fills a campaign detail popup with the number, name, description and portrait of the campaign
 * set in campaignNum, read once in Start from CampaignData.Instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class CampaignPopup : MonoBehaviour {

	[SerializeField]
	private int campaignNum;
	[SerializeField]
	private Text txtCampaignNumber;
	[SerializeField]
	private Text txtCampaignTitle;
	[SerializeField]
	private Text txtCampaignDescription;
	[SerializeField]
	private Image imgCampaignPortrait;

	#region START UP

	void Start () {

		UpdateContent();

	} // END Start

	void UpdateContent() {

		txtCampaignNumber.text = "Campaign #" + campaignNum;
		// campaignNum is 1-based, so campaign 1 reads element 0 of campaignList; 0 or a number
		// past its length would index outside the array.
		txtCampaignTitle.text = CampaignData.Instance.GetComponent<CampaignData>().campaignList[campaignNum-1].CampaignName;
		txtCampaignDescription.text = CampaignData.Instance.GetComponent<CampaignData>().campaignList[campaignNum-1].CampaignDescription;
		imgCampaignPortrait.GetComponent<Image>().sprite = CampaignData.Instance.GetComponent<CampaignData>().campaignList[campaignNum-1].CampaignPortrait;

	} // END UpdateContent

	#endregion
} // END CampaignPopup
