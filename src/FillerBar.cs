using UnityEngine;

/// <summary>
/// A bar that fills along its x scale: full at maxValue, empty at 0 or below.
/// </summary>
public class FillerBar : MonoBehaviour
{
    public float maxValue = 100f;

    public void updateBar(float value)
    {
        Vector3 scale = transform.localScale;
        transform.localScale = new Vector3(Mathf.Clamp01(value / maxValue), scale.y, scale.z);
    }
}
