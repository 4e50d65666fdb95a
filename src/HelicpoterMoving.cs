/*
 * Moves an enemy helicopter, or an object named "SoldierPrefab", toward the object tagged
 * "PlayerTank" and fires rockets while that tank is inside its trigger. Start finds the tank by
 * tag, so one must exist. Update spins the motor and resets the NavMeshAgent destination every
 * frame. OnTriggerEnter starts the polling coroutine that fires, and OnTriggerExit stops it and
 * resets target. When isTutorial is set, the coroutine still tracks the tank but never fires.
 */
using UnityEngine;
using System.Collections;

public class HelicpoterMoving : MonoBehaviour
{
	public GameObject player;
	private NavMeshAgent agent;
	private Transform defaultPosition;
	public Transform target;
	public HelicopterRocketController[] rocketControllers;
	public float time;
	public GameObject motor;
	float reloadTimer;
	public float reloadTime = 0.3f;
	public bool isTutorial;
	private Collider collision;
	private bool isTriggerStay;
	private bool canFire = true;

	void Start ()
	{
		player = GameObject.FindGameObjectWithTag ("PlayerTank").gameObject;
		target = GameObject.FindGameObjectWithTag ("PlayerTank").transform;
		transform.LookAt (GameObject.FindGameObjectWithTag ("PlayerTank").transform.position);
		agent = GetComponent<NavMeshAgent> ();
		defaultPosition = transform;
	}

	void Update ()
	{
		// Soldiers, and any object lacking a motor or agent, skip both the rotor spin and the
		// pathing.
		if (name != "SoldierPrefab" && motor != null && agent != null) {
			// The rotor turns 1000 degrees per second about world up.
			motor.transform.Rotate (Vector3.up * Time.deltaTime * 1000.0f, Space.World);
			agent.SetDestination (player.transform.position);
		}
	}

	void setDeafult ()
	{
		target = defaultPosition;
	}

	void OnTriggerEnter (Collider col)
	{
		if (col.gameObject.tag == "PlayerTank") {
			collision = col;
			isTriggerStay = true;
			StartCoroutine (OnTriggerStayDelay ());
		}
	}

	/// <summary>
	/// Polls every 0.2s while the tank stays in the trigger; reloadTimer grows by those 0.2s, so a
	/// rocket leaves once reloadTime has passed.
	/// </summary>
	IEnumerator OnTriggerStayDelay ()
	{
		while (isTriggerStay) {
			if (collision.gameObject.tag == "PlayerTank") {
				target = collision.gameObject.transform;
				// With the default reloadTime of 0.3, the timer reads 0.2 on entry and 0.4 on the
				// next poll. That poll fires and resets it, so a rocket leaves every 0.4 s.
				reloadTimer += 0.2f;

				if (canFire && reloadTimer >= reloadTime && !isTutorial) {
					canFire = false;
					reloadTimer = 0.0f;
					fireRocket ();
				}
				
				if (name == "SoldierPrefab") {
					transform.LookAt (GameObject.FindGameObjectWithTag ("PlayerTank").transform.position);
				}
			}
			yield return new WaitForSeconds (0.2f);
		}

		yield return null;
	}

	void OnTriggerExit (Collider col)
	{
		if (col.gameObject.tag == "PlayerTank") {
			setDeafult ();
			isTriggerStay = false;
			// StopAllCoroutines ends the polling loop at once instead of waiting for its next
			// isTriggerStay check.
			StopAllCoroutines ();
		}
	}

	/// <summary>
	/// Each controller gets a raycast check along its forward axis, and then every controller fires
	/// whether or not anything was hit. The raycast only logs a killing shot when exactly one enemy
	/// remains.
	/// </summary>
	public void fireRocket ()
	{
		if (name == "SoldierPrefab") {
			target = null;
		}

		foreach (HelicopterRocketController rocketController in rocketControllers) {
			RaycastHit hit;
			Vector3 forward = new Vector3 (0.0f, 0.0f, 100.0f);
			// The local offset (0, 0, 100) becomes a world-space direction along the controller's
			// forward axis.
			forward = rocketController.transform.TransformDirection (forward);
			Debug.DrawLine (rocketController.transform.position, forward * 1000f);

			// A Tank3DLevelController must exist in the scene. It is looked up again for every
			// controller on every shot.
			if (GameObject.FindObjectOfType<Tank3DLevelController> ().RemainingEnemies () == 1) {
				bool didHit = Physics.Raycast (rocketController.transform.position, forward, out hit);
				if (didHit) {
					if (hit.collider.CompareTag ("EnemyTank") || hit.collider.CompareTag ("SAM")) {
						// With health 3 and damage 3 the result is 0 and the kill is logged. With
						// health 5 it is 2, and nothing is logged.
						if (hit.collider.GetComponentInChildren<HealthController> ().health - rocketController.damage <= 0) {
							print (hit.collider.name);
							Debug.Log ("{{{{{{{{{{{{{{{{{{{{{KILLSHOT}}}}}}}}}}}}}}}}}}}}}");
						}
					}
				}
			}
			
			rocketController.fire ();
		}
		canFire = true;
	}
}
