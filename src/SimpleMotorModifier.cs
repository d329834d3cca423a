/*
 * Acts as a trigger zone. While a collider carrying a SimpleMotor is inside, it turns on that
 * motor's acceleration and deceleration and applies this zone's rates; leaving turns both flags
 * off.
 */
using UnityEngine;
using Rotorz.FreeScripts;

public class SimpleMotorModifier : MonoBehaviour
{
    [SerializeField]
    private float _acceleration = 10f;
    [SerializeField]
    private float _deceleration = 10f;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter(Collider colliderInfo) {

        SimpleMotor motor = colliderInfo.gameObject.GetComponent<SimpleMotor>();

        if (motor != null)
          { 
                motor.EnableAcceleration = true;
                motor.EnableDeceleration = true;
                motor.Acceleration = _acceleration;
                motor.Deceleration = _deceleration;
         }

     }
     
     void OnTriggerExit(Collider colliderInfo) {

        SimpleMotor motor = colliderInfo.gameObject.GetComponent<SimpleMotor>();

        // Exit only clears the flags; the rates written on entry stay on the motor until something
        // else sets them.
        if (motor != null)
          { 
                motor.EnableAcceleration = false;
                motor.EnableDeceleration = false;
         }

     }
    
}
