using UnityEngine;

/// <summary>
/// A rocket launcher; HelicopterRocketController is the launcher, on tanks and helicopters alike.
/// </summary>
public class RocketController : MonoBehaviour { }
