/*
 * Reports the pivot's signed degree angle from its parent's forward as a string, and finds the
 * scene's TurretAimScript on Awake.
 */
using UnityEngine;

public partial class Tank3DTurretRotationMonitor : MonoBehaviour
{
    public TurretAimScript Turret;
    public Transform Pivot;

    public string Sign
    {
        get
        {
            return Utility.GetSignedDegreeAngle(Pivot.forward, Pivot.parent.forward).ToString();
        }
    }

    void Awake()
    {
        Turret = GameObject.FindObjectOfType<TurretAimScript>();
    }
}
