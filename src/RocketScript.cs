using UnityEngine;

/// <summary>
/// A rocket in flight; GuidedRocket is the one the turrets fire.
/// </summary>
public class RocketScript : MonoBehaviour { }
