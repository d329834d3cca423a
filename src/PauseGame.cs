using UnityEngine;

/// <summary>
/// Pausing works by freezing Time.timeScale. Anything driven by unscaled time keeps running while
/// the game is paused.
/// </summary>
public class PauseGame : MonoBehaviour {


	public static bool gameIsPaused = false;
	


	public static void Pause()
	{
	    gameIsPaused = true;
		
		Time.timeScale = 0f;	//TIME IS FROZEN

	}

	public static void UnPause()
	{
		gameIsPaused = false;

		Time.timeScale = 1f;	//TIME IS BACK TO NORMAL
	}
	
	void Update()
	{
	}

}
