using UnityEngine;

public class MoveMeToRandomRadiusOfParent : MonoBehaviour {

    public float minRadius = 1;
    public float maxRadius = 10;

    void Awake() {
        // The direction is normalized, so the distance from the parent is radius, between minRadius
        // and maxRadius.
        float radius = Random.Range(minRadius, maxRadius);
        // The circle lies in the local XY plane; local Z becomes 0.
        transform.localPosition = Random.insideUnitCircle.normalized * radius;
    }

    // Update is called once per frame
    void Update () {
		
	}
}
