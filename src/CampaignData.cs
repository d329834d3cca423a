/*
 * Holds the campaign list and rank unlock icons in one object kept across scene loads and reached
 * through Instance.
 */
using UnityEngine;

[System.Serializable]
public class CampaignList {
	public string CampaignName;
	public int UnlockOnRank;
	[TextArea (1,10)]
	public string CampaignDescription;
	public Sprite CampaignPortrait;

	public int UnlockOnLevel = 100;
}

public class CampaignData : MonoBehaviour {
	public static CampaignData Instance;

	public CampaignList[] campaignList;
	public Sprite[] campaignRankUnlockIcons;

	void Awake () {

		// A second copy destroys its own object so only the first stays in Instance.
		if(Instance == null) {
			Instance = this;
		} else if (Instance != this) {
			Destroy(gameObject);
		}

		DontDestroyOnLoad(gameObject);

	} // END Awake

} // END CampaignData
