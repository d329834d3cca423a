/*
 * Removes this object's Rigidbody component as soon as it starts.
 */
using UnityEngine;


public class DestoryRigidBodyOnStart : MonoBehaviour {
    private Rigidbody _rigidbody;

    // Use this for initialization
    void Start() {

        _rigidbody = GetComponent<Rigidbody>();

        Destroy(_rigidbody);

    }

}
