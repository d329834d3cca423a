using UnityEngine;

/// <summary>
/// Transform helpers for the top-down view, where sprites lie in the XY plane and face along
/// their up axis.
/// </summary>
public static class TransformExt
{
    /// <summary>
    /// The rotation about Z that turns the transform's up axis toward target. A target at the
    /// transform's own position gives back its current rotation.
    /// </summary>
    public static Quaternion GetLookAt2DRotation(this Transform transform, Vector3 target)
    {
        Vector3 direction = target - transform.position;
        if (direction.x == 0f && direction.y == 0f)
        {
            return transform.rotation;
        }

        // Atan2 measures from the X axis; up is 90 degrees further round, so it is taken off.
        float angle = (float)(System.Math.Atan2(direction.y, direction.x) * (180.0 / System.Math.PI)) - 90f;
        return Quaternion.Euler(0f, 0f, angle);
    }
}
