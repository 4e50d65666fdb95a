/*
 * While the player tank is inside this trigger, a 0.5 s loop faces it. When tankHealth is 0 or
 * less and the reload timer is full, the loop fires every rocket controller. Leaving the trigger
 * stops the loop.
 */
using UnityEngine;
using System.Collections;

public class soldiertutorial : MonoBehaviour
{
	public HealthController tankHealth;
	public Animator anim;
	Collider collision;
	bool isTriggerStay;
	public Transform target;
	public HelicopterRocketController[] rocketControllers;
	public float time;
	public GameObject motor;
	/// <summary>
	/// Each pass adds 0.5, so with this default the first pass already meets it.
	/// </summary>
	public float reloadTime = 0.3f;
	float reloadTimer;
	AudioSource audioSource;

	bool canFire = true;
	// Use this for initialization
	void Start ()
	{
		audioSource = GetComponent<AudioSource>();
	}
	// Update is called once per frame
	void Update ()
	{

	}

	void OnTriggerEnter (Collider col)
	{
		if (col.gameObject.tag == "PlayerTank") {
			collision = col;
			isTriggerStay = true;
			StartCoroutine (OnTriggerStayDelay ());
		}
	}

	IEnumerator OnTriggerStayDelay ()
	{
		
		while (isTriggerStay) {
			if (collision.gameObject.tag == "PlayerTank") {
				target = collision.gameObject.transform;
				// Adds the 0.5s wait of each pass.
				reloadTimer += 0.5f;
				// canFire stays false during fireRocket and is set back at its end.
				if (canFire && tankHealth.health <= 0 && reloadTimer >= reloadTime) {
					canFire = false;
					reloadTimer = 0;
					fireRocket ();
					audioSource.Play ();
					anim.SetInteger ("Anim", 2);

				}
			}
			transform.LookAt(target);
			yield return new WaitForSeconds (0.5f);
		}
		yield return null;
	}

	void OnTriggerExit (Collider col)
	{
		if (col.gameObject.tag == "PlayerTank") {
			isTriggerStay = false;
			// Stops the loop at once, along with any other coroutine on this component.
			StopAllCoroutines ();
		}
	}

	public void fireRocket ()
	{
		// Clears the target for an object named SoldierPrefab; the next loop pass sets it again.
		if (name == "SoldierPrefab") {
			target = null;
		}
		if (gameObject.CompareTag ("PlayerTank")) {
			FindObjectOfType<Tank3DSoundManager> ().Play (Tank3DSoundManager.Sound.TankFire);
		}

		foreach (HelicopterRocketController rocketController in rocketControllers) {

			RaycastHit hit;
			// TransformDirection turns the local +z of length 100 into a world direction; Raycast
			// does not need it normalized.
			Vector3 forward = new Vector3 (0, 0, 100);
			forward = rocketController.transform.TransformDirection (forward);
			Debug.DrawLine (rocketController.transform.position, forward * 1000);

			// With one enemy left, a hit EnemyTank or SAM that this rocket's damage would bring to
			// 0 or below is only logged. The rocket fires either way.
			if (FindObjectOfType<Tank3DLevelController> ().RemainingEnemies () == 1) {
				if (Physics.Raycast (rocketController.transform.position, forward, out hit)) {
					if (hit.collider.CompareTag ("EnemyTank") || hit.collider.CompareTag ("SAM")) {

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
