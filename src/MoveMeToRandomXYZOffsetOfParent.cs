/*
 * Sets the local position once, in Awake. X and y are random amounts added to the parent's own
 * localPosition, and z comes straight from minZ..maxZ. The object must have a parent.
 */
using UnityEngine;

public class MoveMeToRandomXYZOffsetOfParent : MonoBehaviour {

    public float minX = 1;
    public float minY = 10;
    public float minZ = 1;
    public float maxX = 100;
    public float maxY = 10;
    public float maxZ = 100;

    //OFFSET

   void Awake() {
                transform.localPosition = new Vector3(Random.Range(minX, maxX) + transform.parent.localPosition.x, Random.Range(minY, maxY) + transform.parent.localPosition.y, Random.Range(minZ, maxZ));
   }

    // Update is called once per frame
    void Update () {
		
	}
}
