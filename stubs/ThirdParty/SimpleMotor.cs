// Stand-in for the Rotorz SimpleMotor asset: each physics step it brings its Rigidbody's velocity
// to TargetVelocity, at once or at the set acceleration and deceleration rates.
using UnityEngine;

namespace Rotorz.FreeScripts
{
    public class SimpleMotor : MonoBehaviour
    {
        Vector3 direction;
        float speed;
        Rigidbody body;

        public bool EnableAcceleration;
        public bool EnableDeceleration;
        public float Acceleration = 10f;
        public float Deceleration = 10f;

        public Vector3 TargetVelocity
        {
            get => direction * speed;
            set { speed = value.magnitude; direction = speed > 0 ? value / speed : Vector3.zero; }
        }

        public float TargetSpeed { get => speed; set => speed = value; }

        public bool IsMoving => body != null && body.velocity.magnitude > 0.01f;

        void Awake() => body = GetComponent<Rigidbody>();

        void FixedUpdate()
        {
            if (body == null) return;
            Vector3 target = TargetVelocity, change = target - body.velocity;
            bool speedingUp = target.magnitude >= body.velocity.magnitude;
            if (speedingUp ? EnableAcceleration : EnableDeceleration)
                body.velocity = Vector3.MoveTowards(body.velocity, target, (speedingUp ? Acceleration : Deceleration) * Time.deltaTime);
            else
                body.velocity += change;
        }
    }
}
