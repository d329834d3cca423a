/*
 * Places the object once, in Awake, near the object tagged CashSpawnerMixed. Random x and y
 * amounts are added to that spawner's position, while z is taken straight from minZ..maxZ. With
 * the defaults, it sits exactly 10 above the spawner.
 */
using UnityEngine;

public class MoveMeToRandomXYZOffsetCashMixed : MonoBehaviour {

    public float minX = 1;
    public float minY = 10;
    public float minZ = 1;
    public float maxX = 100;
    public float maxY = 10;
    public float maxZ = 100;

    //OFFSET

   void Awake() {

                GameObject mySpawn = GameObject.FindWithTag("CashSpawnerMixed");
                Vector3 spawnPosition = mySpawn.transform.position;
                transform.position = new Vector3(Random.Range(minX, maxX) + spawnPosition.x, Random.Range(minY, maxY) + spawnPosition.y, Random.Range(minZ, maxZ));

    }

    // Update is called once per frame
    void Update () {
		
    }
}
