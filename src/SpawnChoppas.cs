using UnityEngine;

using System;




using UnityEngine.SceneManagement;

using UnityEngine.Purchasing;

using UnityEngine.Analytics;

using UnityEngine.Advertisements;

using UnityEngine.Events;



/// <summary>
/// Spawns a helicopter by chance at the left or right edge, at a random height above the spawner.
/// </summary>
public class SpawnChoppas : MonoBehaviour

{



    public int minSpawnY;



    public GameObject prefabChoppa;



	public float delayUntilSpawnerBecomesActiveInSeconds = 5f;



	public float spawnFrequencyInSeconds = 5f;



    public float chanceOfChoppaSpawning = .5f;



    public int maxSpawnY = 200;



    public int spawnLeftSide = -80;

    public int spawnRightSide = 80;



    public float minScale = .8f;

    public float maxScale = 1.2f;



    void Awake() {

		InvokeRepeating ("CheckSpawnChoppa", delayUntilSpawnerBecomesActiveInSeconds, spawnFrequencyInSeconds);

	} // Awake : None



	void CheckSpawnChoppa() {



        // What's the chance this happens?

        float amIHitting = UnityEngine.Random.Range(0f,1f);



        // What side is the object on?

        int leftOrRight = UnityEngine.Random.Range (0, 2);



        // The int overload excludes maxSpawnY.
        float myYSpawn = transform.position.y + UnityEngine.Random.Range (minSpawnY, maxSpawnY);



        // Make sure the random numbers are in bounds

        if (chanceOfChoppaSpawning>= amIHitting)

        {

            // Create a prefab

            var prefab = GameObject.Instantiate(prefabChoppa, transform.position, transform.rotation);



            // If it's on the left side

            if (leftOrRight == 0)

            {

                // Left-side helicopters are turned 180 degrees around Z so they face the other
                // way.
                prefab.transform.position = new Vector3(spawnLeftSide, myYSpawn, 0);



                // Rotate it

                prefab.transform.rotation = Quaternion.Euler(0,0,180);

            } else {



                // It's on the right so spawn it there

                prefab.transform.position = new Vector3(spawnRightSide, myYSpawn, 0);

            }



            // Random scaling

            float scaleNumber = UnityEngine.Random.Range (minScale, maxScale);

            // Scaling is uniform, so the proportions stay the same.
            prefab.transform.localScale = new Vector3 (scaleNumber, scaleNumber, scaleNumber);

        }

	}



	void Update()

	{

		// Follows the player every frame, so spawn heights are measured from the player's
		// position.
		if (Player.Current != null)

		{

			transform.position = Player.Current.transform.position;

		}

	}

}
