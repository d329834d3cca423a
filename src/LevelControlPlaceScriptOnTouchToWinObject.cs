using UnityEngine;
using System.Collections;

public class LevelControlPlaceScriptOnTouchToWinObject : MonoBehaviour {

	[Header("-------------------- WIN CONDITIONS", order=1)]

	[SerializeField] protected bool playerTouchesObjectToWin;									//TRUE / FALSE - DOES THE PLAYER NEED TO TOUCH THIS OBJECT TO WIN?

	[SerializeField] protected bool anySidekickTouchesObjectToWin;							//TRUE / FALSE - DOES ANY SIDEKICK NEED TO TOUCH THIS OBJECT TO WIN?
	
	[SerializeField] protected bool specificSidekickTouchesObjectToWin;						//TRUE / FALSE - DOES A GAME OBJECT NEED TO TOUCH THIS OBJECT TO WIN?
	
	[SerializeField] protected string specificSidekickGameObjectName;							//THIS IF WE SET IT TO TRUE ABOVE - THE NAME OF THE GAME OBJECT THAT NEEDS TO TOUCH THIS ONE
	private GameObject searchForSpecificSidekickInGame;										//GAME OBJECT SEARCH TOOL TO SEE IF THE GIVEN NAME ABOVE IS IN THE GAME SCENE


	[Header("-------------------- SPAWN SFX ON COMPLETE?", order=1)]

	[SerializeField] protected GameObject sfxPrefab;											//VERSION 2.1 - SPAWNS AN SFX PREFAB WHEN THE LEVEL COMPLETES WITH THIS OBJECT


	[Header("-------------------- DON'T HIDE SIDEKICKS ON COMPELETE", order=1)]

	[SerializeField] protected bool dontHideSidekickOnLevelComplete;

	[Header("-------------------- SIDEKICKS TO RESCUE", order=1)]

	[SerializeField] protected bool rescueSidekicksOnThisLevel;
	[SerializeField] protected int minimumSidekicksToRescue;
	private int currentNumberOfSidekicks;
	
	[Header("-------------------- DESTROY THIS GAME OBJECT ON TOUCH?", order=1)]

	[SerializeField] protected bool destroyGameObjectOnTouch;									//TRUE / FALSE - IF YOU WANT THE OBJECT TO BE DESTROYED ON TOUCH

	[Header("-------------------- CUSTOM GAME OVER MESSAGE", order=1)]
	
	[SerializeField] protected bool wantCustomGameOverMessage;
	[SerializeField] protected string customGameOverMessage;


	private bool stopDoingThis;


	[Header("-------------------- LEVEL COMPLETE MESSAGE", order=1)]

	[SerializeField] protected bool playAnimationOnLevelComplete;
	[SerializeField] protected Animator levelCompleteAnimator;
	private int numSidekicksRescued;
	private bool levelCompleteAnimationHasStarted;


	[Header("-------------------- HINT MESSAGE", order=1)]

	[SerializeField] protected bool showMessageIfNotComplete;									//TRUE / FALSE - TO SHOW MESSAGE IF THE LEVEL HASN'T BEEN COMPLETED YET
	[SerializeField] protected GameObject showMessagePrefab;									//THE MESSAGE TO SHOW IF THE LEVEL CONDITIONS HAVEN'T BEEN COMPLETED
	[SerializeField] protected Sprite helpMessageSprite; 										//CHANGES THE HINT MESSAGE SPRITE FOR EACH LEVEL

	private float timeBetweenMessages = 2.0f;
	private bool canMessageBeShown = true;
	
	/// <summary>
	/// Holds the last instance that woke up, so a scene should have only one of these objects.
	/// </summary>
	public static LevelControlPlaceScriptOnTouchToWinObject instance;
	
	void Awake()
	{
		instance = this;
	}


	/// <summary>
	/// Marks the level won and runs the optional completion effects. Callers check
	/// touchToWinComplete first, so this normally runs once per level.
	/// </summary>
	void SetLevelAsWon()
	{
		if(!LevelControl.touchToWinComplete)
		{
		  LevelControl.touchToWinComplete = true;														//THIS SETS THE MISSION TO COMPLETE - THE PLAYER WINS!
		}


		if(sfxPrefab != null)
		{
			var sfx = Instantiate(sfxPrefab, transform.position, Quaternion.identity);		//ADD sfxPrefab SPAWNED WHEN THE LEVEL IS COMPLETE
			Destroy(sfx.gameObject, 1);
		}

		if(playAnimationOnLevelComplete && !levelCompleteAnimationHasStarted)
		{
			// Runs once, guarded by the started flag. It needs levelCompleteAnimator assigned and
			// an object tagged Player in the scene.
			levelCompleteAnimator.SetTrigger("IsLevelComplete");
			levelCompleteAnimationHasStarted = true;
			GameObject Player = GameObject.FindGameObjectWithTag("Player");
			Player.SetActive(false);
		}

		if(destroyGameObjectOnTouch)
		{
			Destroy(this.gameObject);
		}		


		//HIDE THE SIDEKICKS ON LEVEL COMPLETE
		//SOME LEVELS SHOULD NOT HIDE THE SIDE KICOK ON COMPLETE, FOR EXAMPLE, RESCUE THE HUNGARIAN SCIENTIST
		//WE NEED TO SEE HIM WALK BESIDE US WHEN THE LEVEL IS COMPLLETE.

		if(!dontHideSidekickOnLevelComplete)
		{
			// Sidekicks are hidden unless this level opts out, so sidekicks that should stay
			// visible at the end need dontHideSidekickOnLevelComplete set.
			GameObject[] go = GameObject.FindGameObjectsWithTag("Sidekick");

			foreach (GameObject g in go)
			{
				g.gameObject.GetComponent<Sidekick>().gameObject.SetActive(false);
			}			
		}

	}


	void Update()
	{
		if(specificSidekickTouchesObjectToWin && !stopDoingThis)
		{
			// Searched by name every frame. Once that sidekick is no longer found before the level
			// is won, the level is lost.
			searchForSpecificSidekickInGame = GameObject.Find(specificSidekickGameObjectName);
			
			if(searchForSpecificSidekickInGame == null && !LevelControl.touchToWinComplete)
			{
				// Set before calling GameOver so that game over is raised only once; both the
				// specific-sidekick and rescue checks stop for good after this.
				stopDoingThis = true;
				
				if(customGameOverMessage != null && wantCustomGameOverMessage)
				{
					LevelControl.gameOverTextMessage = customGameOverMessage;
				}
				
				LevelControl.GameOver();			//SENT TO LEVELCONTROL.CS TO RUN gameOverHasRun = true;			
			}
		}
		
		
		if(rescueSidekicksOnThisLevel && !stopDoingThis)
		{
			
			currentNumberOfSidekicks = GameObject.FindGameObjectsWithTag("Sidekick").Length;
			
			// The level is lost once fewer sidekicks remain than still need rescuing, for example
			// 2 left in the scene against a minimum of 3. Rescued sidekicks are deactivated but
			// also taken off the minimum, so they do not count against it.
			if(minimumSidekicksToRescue > currentNumberOfSidekicks && !LevelControl.touchToWinComplete)
			{
				stopDoingThis = true;
				
				if(customGameOverMessage != null && wantCustomGameOverMessage)
				{
					LevelControl.gameOverTextMessage = customGameOverMessage;
				}
				
				LevelControl.GameOver();			//SENT TO LEVELCONTROL.CS TO RUN gameOverHasRun = true;			
			}
		}
	}
	
	

	
	
	public void CallGameOverFromSidekick()
	{
		stopDoingThis = true;

		if(customGameOverMessage != null && wantCustomGameOverMessage)
		{
			LevelControl.gameOverTextMessage = customGameOverMessage;
		}

		LevelControl.GameOver();	
		

	}
	
	
	

	void OnCollisionEnter(Collision collisionInfo)
	{

		if ((collisionInfo.gameObject.CompareTag("Player")) && (playerTouchesObjectToWin) && (!LevelControl.touchToWinComplete) )
		{
			print("PLAYER - HAS TOUCHED THE GAME OBJECT TO WIN THE LEVEL!");
			SetLevelAsWon();
		}
		else
		if ((collisionInfo.gameObject.CompareTag("Sidekick")) && (anySidekickTouchesObjectToWin) && (!LevelControl.touchToWinComplete) )
		{
			print("ANY SIDEKICK HAS TOUCHED THE GAME OBJECT TO WIN THE LEVEL!");
			SetLevelAsWon();
		}
		else
		if ((collisionInfo.gameObject.name == specificSidekickGameObjectName) && (specificSidekickTouchesObjectToWin) && (!rescueSidekicksOnThisLevel) && (!LevelControl.touchToWinComplete) )
		{
			print("SPECIFIC SIDEKICK HAS TOUCHED THE GAME OBJECT TO WIN THE LEVEL!");
			SetLevelAsWon();
		}
//RESCUE THE HOSTAGES MISSIONS		
		else
		if ((collisionInfo.gameObject.CompareTag("Sidekick")) && (rescueSidekicksOnThisLevel) && (!LevelControl.touchToWinComplete) )
		{

			// The capsule radius and every sphere radius are shrunk to almost nothing before the
			// sidekick is deactivated.
			collisionInfo.gameObject.GetComponent<CapsuleCollider>().radius = 0.01f;
			
			SphereCollider[] skillColliderGroup = collisionInfo.gameObject.GetComponents<SphereCollider>();

			foreach(SphereCollider skillCollider in skillColliderGroup)
			{
				skillCollider.radius = 0.01f;
			}

			collisionInfo.gameObject.GetComponent<Sidekick>().sidekickHasMadeItToTheExit = true;
			collisionInfo.gameObject.GetComponent<Sidekick>().gameObject.SetActive(false);

			numSidekicksRescued = numSidekicksRescued + 1;
			print("Rescued so far = " + numSidekicksRescued);

			// Counts down toward zero. The win fires at zero or below, so with a configured
			// minimum of 0 the first rescue wins.
			minimumSidekicksToRescue = minimumSidekicksToRescue - 1;
			print("Number left to rescue = " + minimumSidekicksToRescue);


			if(rescueSidekicksOnThisLevel && minimumSidekicksToRescue <= 0 )
			{			
				print("All Hostages Rescued");
				SetLevelAsWon();
			}


			Destroy(collisionInfo.gameObject.GetComponent<MiniMapMarker>());
		}
		else if (!LevelControl.touchToWinComplete)
		{
			ShowMessage();
		}

	}

	void OnCollisionStay(Collision collisionInfo)
	{
		
	}


	void OnCollisionExit(Collision collisionInfo)
	{
		
	}


	/// <summary>
	/// Hint messages are limited to one per timeBetweenMessages seconds through canMessageBeShown,
	/// which the coroutine resets.
	/// </summary>
	void ShowMessage()
	{
		if(showMessageIfNotComplete && canMessageBeShown)
		{
			StartCoroutine(messageManager());

			var message = Instantiate(showMessagePrefab, transform.position, Quaternion.identity);
			if( helpMessageSprite != null ) // HINT SPRITE FROM NAVIGATION GARAGE (HOLD) ARROW
			{
				SpriteRenderer[] spriteRendererGroup = message.GetComponentsInChildren<SpriteRenderer>();
				
				foreach(SpriteRenderer sprite in spriteRendererGroup)
				{
					// Only child sprite renderers named exactly "Image" get the level's hint
					// sprite.
					if(sprite.name == "Image")
					{
						sprite.sprite = helpMessageSprite;
					}
				}
				
			}
			
			
			
			
			Destroy(message.gameObject, 1);
		}
	}


	IEnumerator messageManager()
	{
		canMessageBeShown = false;
		yield return new WaitForSeconds (timeBetweenMessages);
		canMessageBeShown = true;

	}

}
