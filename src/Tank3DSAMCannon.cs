using UnityEngine;

/// <summary>
/// A cannon of a missile site.
/// </summary>
public class Tank3DSAMCannon : MonoBehaviour
{
    /// <summary>
    /// Switches the cannon off when its site dies.
    /// </summary>
    public void Deactivate()
    {
        enabled = false;
    }
}
