/*
 * Shows the tutorial only when the saved key "level" plus LevelNumber, level1 by default, reads 0
 * or is unset.
 */
using UnityEngine;

public class Tutorials : MonoBehaviour {

	[SerializeField] private GameObject TutorialGameobject;
	[SerializeField] private int LevelNumber = 1;

	// Use this for initialization
	void Start () {
		int hasThePlayerPlayedThisLevelYet = PlayerPrefs.GetInt("level" + LevelNumber);
		
		if(hasThePlayerPlayedThisLevelYet == 0){
			TutorialGameobject.SetActive(true);
		}
		else{
			TutorialGameobject.SetActive(false);
		}
	}
}
