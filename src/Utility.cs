using UnityEngine;

public static class Utility
{
    /// <summary>
    /// Signed angle in degrees from one direction to the other about the up axis, heights ignored;
    /// positive turns right (clockwise seen from above), as Rotate about up does.
    /// </summary>
    public static float GetSignedDegreeAngle(Vector3 from, Vector3 to)
    {
        return Mathf.Atan2(from.z * to.x - from.x * to.z, from.x * to.x + from.z * to.z) * Mathf.Rad2Deg;
    }
}
