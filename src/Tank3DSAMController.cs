using UnityEngine;

/// <summary>
/// The launcher of a missile site; a dead site disables it together with its collider.
/// </summary>
public class Tank3DSAMController : MonoBehaviour
{
}
