/*
 * Places the object once, in Awake, at random coordinates, in local or world space. If x and y
 * both land strictly inside the safe ranges, it rolls again, up to four rolls in all, and the last
 * roll is kept wherever it lands. The z value is never checked.
 */
using UnityEngine;

public class MoveMeToRandomXYZLocation : MonoBehaviour {
	
    public bool UseLocalSpace;

    [HideInInspector]
    public float theX = 1;
    [HideInInspector]
    public float theY = 1;
    [HideInInspector]
    public float theZ = 1;
    public float minX = 1;
    public float maxX = 100;
    public float safeMinX = 1;
    public float safeMaxX = 100;
    public float minY = 10;
    public float maxY = 10;
    public float safeMinY = 10;
    public float safeMaxY = 10;
    public float minZ = 1;
    public float maxZ = 100;

    void Awake() {

                RollDice ();
		
                 // The checks are strict. With the defaults, y is always 10 and safeMinY =
                 // safeMaxY = 10, so 10 > 10 fails and no re-roll ever happens.
                 if ((theX > safeMinX && theX < safeMaxX)&&(theY > safeMinY && theY < safeMaxY))
                {
                RollDice ();

                        if ((theX > safeMinX && theX < safeMaxX)&&(theY > safeMinY && theY < safeMaxY))
                        {
                        RollDice ();

                                if ((theX > safeMinX && theX < safeMaxX)&&(theY > safeMinY && theY < safeMaxY))
                                    {
                                    RollDice ();
                                    }
                        }
                 }
        }

    // Update is called once per frame
    void Update () {
		
    }

    /// <summary>
    /// Each roll moves the transform immediately, so only the final roll's position remains after
    /// Awake.
    /// </summary>
    void RollDice() {

               theX = Random.Range(minX, maxX);
               theY = Random.Range(minY, maxY);
               theZ = Random.Range(minZ, maxZ);
    
     if (UseLocalSpace)
        {
            transform.localPosition = new Vector3(theX, theY, theZ);
        }
        else
        {
            transform.position = new Vector3(theX, theY, theZ);
        }
    }
}
