/*
 * Shows the red skill-point button and runs its animator only while PlayerData reports unspent
 * skill points.
 */
using UnityEngine;

public class SkillPointRedHolderAnimate : MonoBehaviour {

	int currentPlayerSelected;
	GameObject PlayerDataGameObject;

	
	public Animator SkillPointAnimator;
	public GameObject RedButton;


	// Use this for initialization
	void Awake () 
	{
		// Awake hands the saved player index to PlayerData once, before the first Update reads
		// PlayerData's static skill-point count.
		currentPlayerSelected = PlayerPrefs.GetInt("playerSelected");
		PlayerDataGameObject = GameObject.Find("PlayerData");
		PlayerDataGameObject.GetComponent<PlayerData>().SetCurrentPlayerStats(currentPlayerSelected);
	}
	
	// Update is called once per frame
	void Update () {

		if(PlayerData.PlayerSkillPointsAvailable > 0)
		{
			SkillPointAnimator.enabled = true;
			RedButton.SetActive(true);

		}
		else
		{
			SkillPointAnimator.enabled = false;
			RedButton.SetActive(false);
		}
	}
}
