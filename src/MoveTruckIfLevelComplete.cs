/*
 * Polls the static LevelControl.touchToWinComplete flag each frame and fires the animator's
 * IsLevelComplete trigger once; levelCompleteHasBeenTriggered stops repeats.
 */
using UnityEngine;

public class MoveTruckIfLevelComplete : MonoBehaviour
{
	[SerializeField]
	protected Animator levelCompleteAnimator;

	private bool levelCompleteHasBeenTriggered;

	private void Update()
	{
		if (!levelCompleteHasBeenTriggered && LevelControl.touchToWinComplete)
		{
			Debug.Log("TRUCK!!!!");
			levelCompleteAnimator.SetTrigger("IsLevelComplete");
			levelCompleteHasBeenTriggered = true;
		}
	}
}
