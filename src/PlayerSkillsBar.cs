/*
 * Draws one skill of a character as a row of segment objects, turning on the first N segments,
 * where N is the character's start value for the skill chosen by skillNumber. When enabled it
 * shows the saved active character, and PlayerPopup calls UpdateSkillBar again with the character
 * being viewed.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerSkillsBar : MonoBehaviour 
{
	/// <summary>
	/// The values 2 to 5 pick those skills; any other value, including 1 or 0, falls through to
	/// skill 1.
	/// </summary>
	[SerializeField] private int skillNumber;
	public GameObject[] ListOfSkills;
	private int SkillLevelValue;
	
	private int currentPlayerSelected;

	private void OnEnable()
	{
		currentPlayerSelected = PlayerPrefs.GetInt("playerSelected");
		UpdateSkillBar (currentPlayerSelected);
	}

	public void UpdateSkillBar (int numSelectedPlayer)
	{
		// Set skill value to a variable
		if (skillNumber == 5) 
		{
			SkillLevelValue = PlayerData.Instance.GetComponent<PlayerData>().playerList[numSelectedPlayer].StartValueSkill5;
		} 
		else if (skillNumber == 4) 
		{
			SkillLevelValue = PlayerData.Instance.GetComponent<PlayerData>().playerList[numSelectedPlayer].StartValueSkill4;
		} 

		else if (skillNumber == 3) 
		{
			SkillLevelValue = PlayerData.Instance.GetComponent<PlayerData>().playerList[numSelectedPlayer].StartValueSkill3;
		} 
		else if (skillNumber == 2) 
		{
			SkillLevelValue = PlayerData.Instance.GetComponent<PlayerData>().playerList[numSelectedPlayer].StartValueSkill2;
		} 

		else 
		{
			SkillLevelValue = PlayerData.Instance.GetComponent<PlayerData>().playerList[numSelectedPlayer].StartValueSkill1;
		}

		// Hide all stat bars
		for (int i = 0; i < ListOfSkills.Length; i++) 
		{
			ListOfSkills [i].gameObject.SetActive (false);
		}

		// Show only the skills equal or below its value
		for (int i = 0; i < SkillLevelValue; i++) 
		{
			if (ListOfSkills.Length > i) 
			{
				ListOfSkills [i].gameObject.SetActive (true);
			}
		}
	}
}
