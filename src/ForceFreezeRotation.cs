/*
 * After every frame's Update, this overwrites the selected local Euler axes with the matching
 * parts of angles and leaves the other axes free. For example, freezeZ with angles.z 0 holds local
 * Z at 0.
 */
using UnityEngine;

public class ForceFreezeRotation : MonoBehaviour {

    public Vector3 angles;
    public bool freezeX;
    public bool freezeY;
    public bool freezeZ;

    void LateUpdate ()
    {
        Vector3 fixAngle = transform.localEulerAngles;

        if (freezeX)
        {
            fixAngle.x = angles.x;
        }

        if (freezeY)
        {
            fixAngle.y = angles.y;
        }

        if (freezeZ)
        {
            fixAngle.z = angles.z;
        }

        transform.localEulerAngles = fixAngle;
    }
}
