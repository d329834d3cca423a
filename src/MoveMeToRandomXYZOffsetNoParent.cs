/*
 * Shifts the object once, in Awake, by random x and y amounts from its own world position, while z
 * is replaced outright by a value in minZ..maxZ.
 */
using UnityEngine;

public class MoveMeToRandomXYZOffsetNoParent : MonoBehaviour {

    public float minX = 1;
    public float minY = 1;
    public float minZ = 1;
    public float maxX = 10;
    public float maxY = 10;
    public float maxZ = 10;

    //OFFSET

   void Awake() {
                transform.position = new Vector3(Random.Range(minX, maxX) + transform.position.x, Random.Range(minY, maxY) + transform.position.y, Random.Range(minZ, maxZ));
   }
}
