using UnityEngine;

public class SpawnSidekickOnLevelStart : MonoBehaviour {

	//CACHED 
	[SerializeField] private GameObject SidekickSpawnPoint;
	[SerializeField] private Transform[] sidekickPrefabs;

	//LOGIC VARIABLES
	private int IsSidekickButtonUnlocked;
	private int currentSidekickSelected;

	// Use this for initialization
	void Start () {
		// Hide the spawn point's marker sprite so only the spawned sidekick is visible.
		SidekickSpawnPoint.GetComponent<SpriteRenderer>().enabled = false;
		IsSidekickButtonUnlocked = PlayerPrefs.GetInt("sidekick" + PlayerPrefs.GetInt("sidekickSelected") + "Purchased");
		// An unset key reads as 0, so no sidekick spawns until the selected one is purchased.
		if (IsSidekickButtonUnlocked > 0){
			currentSidekickSelected = PlayerPrefs.GetInt("sidekickSelected");
			SpawnSidekick();
		}
	}

	void SpawnSidekick () {
		// The saved selection indexes sidekickPrefabs directly and must be within its length.
		Transform spawnedSidekick = Instantiate(sidekickPrefabs[currentSidekickSelected], SidekickSpawnPoint.transform.position, Quaternion.identity) as Transform;
		spawnedSidekick.name = "SIDEKICK";
	}
}
