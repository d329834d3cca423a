using UnityEngine;
using UnityEngine.UI;

public class showLevelButton : MonoBehaviour
{
	public bool isDemoLevel;



	//THIS ITEM'S RESPONSIBILITY: SET HERE WHAT LEVEL THIS BUTTON IS FOR, FILL OUT WHAT LEVELS THIS BUTTON DEPENDS ON, AND FILL OUT THE UI TEXT COLUMN
	//GET: THIS DATA IS GOTTEN FROM PLAYERPREFS, RUN IN AWAKE BELOW	
	//SET: STATUS, A 0 (INACTIVE GREEN OUTLINE) or 1 (COMPLETE RED OUTLINE)
	//SET: LOCKED BY 0 (NO LOCK) or A NUMBER (LEVEL X) THAT NEEDS TO BE COMPLETED TO UNLOCK. ETC...3 LEVELS TO LOCK / UNLOCK THIS ONE.
	//DEFAULTS
	public int thisLevelNumberIs;
	private int currentLevelStatus;

	public bool lockedByHighestLevel;
	public int buttonActiveIfLevelIs;

	
	public static int currentHighestlevel;
	
	public bool lockedByLevelNumber;
	public int lockedByLevelA;
	public int lockedByLevelB;
	public int lockedByLevelC;
	private int numLevelsThatLockThisLevel;
	private int lockedByLevelAStatus; //0 = incomplete, 1 = complete
	private int lockedByLevelBStatus; //0 = incomplete, 1 = complete
	private int lockedByLevelCStatus; //0 = incomplete, 1 = complete


	public Image buttonImage; //PLACE THE BUTTON IMAGE GRAPHIC HERE IF THERE IS ONE
	public float buttonLockedAlpha = 0.5f;
	public float buttonTextLockedAlpha = 0.25f;

	void Awake ()
	{
		// Returns 0 when no progress has been saved yet.
		currentHighestlevel = PlayerPrefs.GetInt("highestLevel"); 		//IS HIGHEST LEVEL SET AT LEAST LEVEL 1.



		// Only dependency levels above 0 are counted, so B and C can be left at 0. An unset level
		// key reads as 0, meaning incomplete.
		if(lockedByLevelNumber)
		{
			if(lockedByLevelA > 0) //LOGICALL TRUE
			{
				numLevelsThatLockThisLevel = numLevelsThatLockThisLevel + 1; //A = LEVEL X, WHAT PREVIOUS LEVEL NEEDS TO BE COMPLETE TO UNLOCK THIS LEVEL
				lockedByLevelAStatus = PlayerPrefs.GetInt("level"+lockedByLevelA.ToString());
			}

			if(lockedByLevelB > 0) //LOGICALL TRUE
			{
				numLevelsThatLockThisLevel = numLevelsThatLockThisLevel + 1; //B = LEVEL X, WHAT PREVIOUS LEVEL NEEDS TO BE COMPLETE TO UNLOCK THIS LEVEL
				lockedByLevelBStatus = PlayerPrefs.GetInt("level"+lockedByLevelB.ToString());
			}

			if(lockedByLevelC > 0) //LOGICALL TRUE
			{
				numLevelsThatLockThisLevel = numLevelsThatLockThisLevel + 1; //C = LEVEL X, WHAT PREVIOUS LEVEL NEEDS TO BE COMPLETE TO UNLOCK THIS LEVEL
				lockedByLevelCStatus = PlayerPrefs.GetInt("level"+lockedByLevelC.ToString());
			}
		}
		
		
		currentLevelStatus = PlayerPrefs.GetInt("level"+thisLevelNumberIs.ToString());


		// Levels not yet completed, other than demo levels, get their label tinted green. This
		// needs a Text in the children.
		if (currentLevelStatus == 0 && !isDemoLevel)
			{
			Text textUI = GetComponentInChildren<Text>();
				textUI.color = new Color32(100, 200, 0, 255);
			}
		
		
		// If neither lock option is set, the button stays at whatever state it has in the scene.
		UpdateButton(); //CHECK IF IT NEEDS TO BE ACTIVE OR NOT
		
	}


	public void UpdateButton()
	{
		//MAKE THIS LEVEL ACTIVE?

		//IS THE CURRENT HIGHEST LEVEL SET TO THE LEVEL BEFORE THIS LEVEL PROVIDED IN "locked by" ABOVE?
		//THIS TAKES RESTARTS IF USER CANCELS INTO ACCOUNT
		//NOTE: TO GET THIS RESULT: 
		//PLAYER WINS LEVEL --- LOCKED FOR VIDEO LEVEL SETS TO 1: PLAYER WINS VIDEO --- LOCKED FOR NEXT LEVEL SETS TO 2 : PLAYER SHOULD SEE NEXT LEVEL

		//LOCKED BY A NUMBER - ON WORLD MAP, 
		//COMPARE LEVEL STATUS OF LEVELS A, DEPENDS ON YOU TO SEND 3 LEVELS TO HACK INTO (B & C CAN BE 0 WHICH MEANS NO OTHER LEVELS INVOLVED)
		//IF NUMLEVELS INVOLVED = 3 THE FOLLOWING SHOULD BE AVAILABLE IN PLAYERPREFS "levelX" New = incomplete, 1 = complete..
		//LEVEL PREFS LETTERS: GLOBAL1 "levelBonus"    LEVEL1 "level1"  LEVEL2 "level2" LEVEL3 "level3"  LEVEL4 "level4"  LEVEL5 "level5"  LEVEL6 "level6"  LEVEL7 "level7"
		if(lockedByLevelNumber)
		{
			// With three dependencies, all three must be complete; the shown code has no
			// two-of-three rule.
			if(numLevelsThatLockThisLevel > 2) //IF THIS LEVEL IS LOCKED BY 3 PREVIOUS LEVELS.. IF 2 PREVIOUS LEVELS ARE COMPLETE THEN UNLOCK THIS
			{
				if(lockedByLevelAStatus > 0 && lockedByLevelBStatus > 0 && lockedByLevelCStatus > 0)
				{
					EnableButton();
				}
				else
				{
					DisableButton();
				}
			}
			else 
			if(numLevelsThatLockThisLevel == 2) //IF THIS LEVEL IS LOCKED BY 2 PREVIOUS LEVELS.. IF 2 PREVIOUS LEVELS ARE COMPLETE THEN UNLOCK THIS
			{
				if(lockedByLevelAStatus > 0 && lockedByLevelBStatus > 0)

				{
					EnableButton();
				}
				else
				{
					DisableButton();
				}
			}
			else
				if(numLevelsThatLockThisLevel == 1) //IF THIS LEVEL IS LOCKED BY 1 PREVIOUS LEVELS.. IF 1 PREVIOUS LEVELS ARE COMPLETE THEN UNLOCK THIS
			{
				if(lockedByLevelAStatus > 0) 
				{
					EnableButton();
				}
				else
				{
					DisableButton();
				}
			}
		}
		else 
		if(lockedByHighestLevel) //USE THIS OPTION IF YOU WANT IT TO BECOME UNLOCKED WHEN COMPLETING A LEVEL, THEN THE NEXT LEVEL IS UNLOCKED
		{
			// A button whose buttonActiveIfLevelIs is 3 unlocks once highestLevel reaches 2. With
			// nothing saved, buttons set to 1 or below are unlocked.
			if(currentHighestlevel + 1 >= buttonActiveIfLevelIs) //THE +1 IS NEEDED BECAUSE lockedByLevelNumber = 2) THIS BUTTON WILL BE UNLOCKED WHEN LEVEL 2 IS COMPLETE
			{
				EnableButton();
			}
			else
			{
				DisableButton();
			}
		}



	}

	void EnableButton()
	{
		gameObject.GetComponent<NavigationButton>().enabled = true;
		gameObject.GetComponent<SpriteSwapperButton>().enabled = true;
	}

	/// <summary>
	/// Dims the button and all of its child images and texts. Nothing here restores their colours,
	/// so EnableButton alone does not undo the dimming.
	/// </summary>
	void DisableButton()
	{
		gameObject.GetComponent<NavigationButton>().enabled = false;
		gameObject.GetComponent<SpriteSwapperButton>().enabled = false;
		gameObject.GetComponent<Image>().color = new Color(1f, 1f, 1f, buttonLockedAlpha);
		

		
		
		var imageGroups = GetComponentsInChildren<Image>();
		foreach(var child in imageGroups)
		{
			child.color = new Color(1f, 1f, 1f, buttonLockedAlpha);

		}
		var textGroups = GetComponentsInChildren<Text>();
		foreach(var child in textGroups)
		{
			child.color = new Color(1f, 1f, 1f, buttonTextLockedAlpha);
		}
		
		if (buttonImage != null) //ANOTHER IMAGE COMPONENT WAS SENT ABOVE, FOR OPTIONAL BUTTON GRAPHIC: "left"
		{
			buttonImage.color = new Color(1f, 1f, 1f, buttonLockedAlpha);
		}
		
  }


	void Update()
	{
	}
}
