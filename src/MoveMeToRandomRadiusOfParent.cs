using UnityEngine;

public class MoveMeToRandomRadiusOfParent : MonoBehaviour {

    public float minRadius = 1;
    public float maxRadius = 10;

    void Awake() {
        // Random.insideUnitCircle already has length up to 1, so the final distance ranges from 0
        // up to radius, not from minRadius.
        float radius = Random.Range(minRadius, maxRadius);
        // The circle lies in the local XY plane; local Z becomes 0.
        transform.localPosition = Random.insideUnitCircle * radius;
    }

    // Update is called once per frame
    void Update () {
		
	}
}
