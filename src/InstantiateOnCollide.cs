using UnityEngine;

public class InstantiateOnCollide : MonoBehaviour {

    public GameObject myPrefab;  // Assign this in your scene

    void Awake() {
        GetComponent<Collider>().isTrigger = true;
    }

    // Triggered when another Collider enters this trigger
    void OnTriggerEnter(Collider other) {
        // Offset uses world forward, not the object's facing; copies ignore its rotation.
        GameObject obj = GameObject.Instantiate(myPrefab,transform.position-Vector3.forward,Quaternion.identity);
    }
}
