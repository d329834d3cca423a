/*
 * Keeps this object on the current player every frame and, on a fixed timer, randomly spawns a
 * choppa prefab at a set horizontal offset to the player's left or right, at a random height
 * offset. Awake schedules the repeating check once with the delay and frequency values it has at
 * that moment. Update moves this object onto the player, so each spawn uses the player's latest
 * position.
 */
using UnityEngine;

public class SpawnChoppasAllRelativeToPlayer : MonoBehaviour
{
    public int minSpawnY;
    public int maxSpawnY = 200;
    public GameObject prefabChoppa;
    public float delayUntilSpawnerBecomesActiveInSeconds = 5.0f;
    public float spawnFrequencyInSeconds = 5.0f;
    public float chanceOfChoppaSpawning = 0.5f;
    public int spawnLeftSide = -80;
    public int spawnRightSide = 80;
    // Prefab choppa relative scale
    public float minScale = 0.8f;
    public float maxScale = 1.2f;


    void Awake()
    {
        InvokeRepeating("CheckSpawnChoppa", delayUntilSpawnerBecomesActiveInSeconds, spawnFrequencyInSeconds);
    }

    void CheckSpawnChoppa()
    {
        // The float overload of Range includes both ends, so a chance of 1 always spawns.
        float flipCoin = UnityEngine.Random.Range(0.0f, 1.0f);
        // The integer overload excludes the upper bound, so this gives 0 or 1 with even odds.
        int randomLeftRight = UnityEngine.Random.Range(0, 2);
        // With the defaults 0 and 200, the integer Range adds 0 to 199 to this object's height.
        float randomSpawnY = transform.position.y + UnityEngine.Random.Range(minSpawnY, maxSpawnY);

        // For example, with a chance of 0.5, a roll of 0.3 spawns and a roll of 0.7 does not.
        if (chanceOfChoppaSpawning >= flipCoin)
        {
            GameObject spawnedChoppa = Instantiate(prefabChoppa, transform.position, transform.rotation);

            if (randomLeftRight == 0)
            {
                spawnedChoppa.transform.position = new Vector3(transform.position.x + spawnLeftSide, randomSpawnY, 0); // LEFT
                // Only left-side choppas are turned 180 degrees about Z, so they face the other
                // way from right-side ones.
                spawnedChoppa.transform.rotation = Quaternion.Euler(0, 0, 180);
            }
            else
            {
                spawnedChoppa.transform.position = new Vector3(transform.position.x + spawnRightSide, randomSpawnY, 0); // RIGHT
            }

            // Scale — generate a single random float once, then apply uniformly to all axes
            float uniformScale = UnityEngine.Random.Range(minScale, maxScale);
            spawnedChoppa.transform.localScale = new Vector3(uniformScale, uniformScale, uniformScale);
        }
    }

    void Update()
    {
        if (Player.Current != null)
        {
            this.transform.position = Player.Current.transform.position;
        }
    }
}
