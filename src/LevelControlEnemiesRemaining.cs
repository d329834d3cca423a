using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows how many enemies are left on this level, as the configured total minus the level's running
/// kill count, recomputed every frame.
/// </summary>
public class LevelControlEnemiesRemaining : MonoBehaviour {

	public int TotalNumberOfEnemiesToKill;													//TOTAL ENEMIES ON THIS LEVEL
	
	public Text enemiesRemainingTextUI;												//THE UI TEXT COMPONENT TO DISPLAY THE TOTAL NUMBER ON THE SCREEN

	// Use this for initialization
	void Start ()
  {		
		//STRING THE enemiesRemainingTextUI WITH THE TOTAL ENEMIES TO KILL BEFORE WE START
		enemiesRemainingTextUI.text = TotalNumberOfEnemiesToKill.ToString(); 
			
	}
	
	// Update is called once per frame
	void Update () 
	  {
		   
		  int enemiesLeftToKill = 0;												    //int TO HOLD TEMP VALUE FOR ENEMIES LEFT TO KILL
		  
		   enemiesLeftToKill = TotalNumberOfEnemiesToKill - LevelControl.killsOnThisLevel; //DETERMINE HOW MANY ENEMIES ARE LEFT

		   // Kills can exceed the configured total, for example 12 kills against a total of 10, so
		   // the count is floored at zero rather than showing a negative number.
		   if(enemiesLeftToKill < 0)
		   {
		       enemiesLeftToKill = 0;
		   }
	    
		   enemiesRemainingTextUI.text = enemiesLeftToKill.ToString();				//PUT THE NUMBER INTO THE TEXT UI COMPONENT ON SCREEN

		   
	   }
}
