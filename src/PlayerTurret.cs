/*
 * Fires volleys of guided rockets at whatever target the AntiAirFireScript under the same root
 * currently holds. Each fire call launches Rounds rockets per pod. Every launch spawns a smoke
 * effect and a rocket, both parented to this turret. The rocket takes the pod's rotation, this
 * turret's damage and the shared target, and is kept from colliding with ignoreCollision.
 */
using UnityEngine;

public class PlayerTurret : MonoBehaviour
{
	public GameObject smoke;
	public GuidedRocket RocketInstance;
	public GameObject ignoreCollision;
	public float rocketSpeed;
	public float damage;
	public float ammoCount = 0.0f;
	/// <summary>
	/// This field holds only the most recently launched rocket.
	/// </summary>
	private GuidedRocket launchedRocket;
	private RocketScript rocket;
	public float fireThreshold = 0.0f;
	public bool OverrideDamage;
	public float fireTimeDelta = 0.0f;
	public int FireBrustCount = 0;
	private Tank3DSoundManager soundManager;
	public GameObject[] RocketPods;
	public float Rounds;
	private AntiAirFireScript _turret;

	// Use this for initialization
	void Start ()
	{
		GameObject rootAirTank = transform.root.gameObject;
		// Start needs an AntiAirFireScript under this root and an object named "SoundManager".
		_turret = rootAirTank.GetComponentInChildren<AntiAirFireScript> ();

		// Get hold of our sound manager
		soundManager = GameObject.Find ("SoundManager").GetComponent<Tank3DSoundManager> ();
		
		// This value replaces whatever rocketSpeed the inspector set.
		rocketSpeed = 1000f;
	}

	public void fire ()
	{
		// The target is read once, so every rocket in the volley shares it.
		GameObject target = _turret.target;
		// Rounds 2 with 3 pods gives 6 rockets. A fractional Rounds of 1.5 still gives two rounds,
		// since j = 0 and 1 pass the test.
		for (int j = 0; j < Rounds; j++) {
			for (int i = 0; i < RocketPods.Length; i++) {
				LaunchRocket (RocketPods [i].transform, target);
			}
		}
	}

	private void LaunchRocket (Transform rocketPod, GameObject target = null)
	{
		GameObject smokeInstance = Instantiate (smoke, transform.position, transform.rotation) as GameObject;
		smokeInstance.transform.parent = gameObject.transform;

		//create
		launchedRocket = (GuidedRocket)Instantiate (RocketInstance, transform.position, transform.rotation);
		launchedRocket.transform.localPosition = transform.position;
		launchedRocket.transform.parent = transform;
		// Only the pod's local rotation is copied. The rocket keeps the turret's position.
		launchedRocket.transform.localRotation = rocketPod.localRotation;
		
		//assign damage
		launchedRocket.damage = damage;

		launchedRocket.target = target;
		
		//prevent from colliding with whatever should not be able to collide
		if (ignoreCollision.collider && ignoreCollision.collider.enabled) {
			// ignoreCollision must be assigned; the check only covers a missing or disabled
			// collider on it.
			Physics.IgnoreCollision (launchedRocket.collider, ignoreCollision.collider);
		}
	}
}
