using UnityEngine;

/// <summary>
/// The level's selection layout; Tank3DEncounter only holds a reference to it.
/// </summary>
public class SelectionLayoutController : MonoBehaviour
{
}
