using UnityEngine;

public class TruckMovesTowardsSomething : MonoBehaviour
{
    public Transform target;
    public float speed;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Moves at speed units per second and stops exactly on the target without overshooting.
        float step = speed * Time.deltaTime;

        if (target != null)
            transform.position = Vector3.MoveTowards(transform.position, target.position, step);
    }
}
