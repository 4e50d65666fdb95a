/*
 * A rocket or bullet that flies along its forward axis each frame and turns toward its target. On
 * collision it spawns an explosion, unless it is a bullet, and destroys itself. The damage it
 * deals depends on the tag of what it hit, and struck enemies with a NavMeshAgent are sent toward
 * the player. Hits on anything under a root named "Helicopter_01" and on other rockets are
 * ignored.
 */
using UnityEngine;
using System;

public class HelicpoterRocketScript : MonoBehaviour
{
	public GameObject explosionParticle;
	public float acceleration;
	public float lerpFactor;
	public float damage = 3f;
	public float timeOut = 5.0f;
	public float thrust = 4.0f;
	public GameObject target;
	public GameObject target2;
	public bool IsBullet;
	public bool isGuided;

	// Use this for initialization
	void Start ()
	{
		acceleration = 0.7f;
		// Start replaces any target assigned earlier with the player tank.
		target = GameObject.FindGameObjectWithTag ("PlayerTank");
	}

	void OnCollisionEnter (Collision collision)
	{
		if (collision.transform.root.name == "Helicopter_01")
			return;
		if (collision.gameObject.CompareTag ("Rocket"))
			return;
			


		if (transform.gameObject != null) {
			ContactPoint contact = collision.contacts [0];
			// The explosion's up axis is turned to match the surface normal at the first contact
			// point.
			Quaternion rot = Quaternion.FromToRotation (Vector3.up, contact.normal);

			if (!IsBullet) {
				Instantiate (explosionParticle, contact.point, rot);
			}
			// Destroy only takes effect at the end of the frame, so the damage code below still
			// runs.
			KillObject ();
			
			if (collision.gameObject.CompareTag ("PlayerTank")) {
				if (!IsBullet) {
					GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<CameraEffects> ().hitShakeCamera ();
				}
				collision.gameObject.GetComponent<HealthController> ().getHitWithDamage (damage);
				// Random.Range(0, 10) gives 0 to 9, half of them even, so each horizontal axis
				// gets +0.7 or -0.7 with equal odds. Scaled by 5,000,000, that is an impulse of
				// 3,500,000 per axis.
				collision.rigidbody.AddForce (new Vector3 (UnityEngine.Random.Range (0, 10) % 2 == 0 ? 0.7f : -0.7f, 0f, UnityEngine.Random.Range (0, 10) % 2 == 0 ? 0.7f : -0.7f) * 5000000f, ForceMode.Impulse);
			}else if (collision.gameObject.CompareTag ("EnemyTank") || collision.gameObject.CompareTag ("enemy") || collision.gameObject.CompareTag ("heli")) {
				if (collision.transform.root.gameObject.name == "Helicopter_01") {
					collision.gameObject.GetComponent<HealthController> ().getHitWithDamage (60f);
					if (collision.gameObject.GetComponent<HealthController>().health <= 0)
						collision.gameObject.GetComponent<EnemyCopterScript>().playDeathAnimation();
				}
				collision.gameObject.GetComponent<HealthController> ().getHitWithDamage (damage);
				print(damage);
				print(collision.gameObject.GetComponent<HealthController>().health);
				GameObject player = GameObject.FindGameObjectWithTag ("PlayerTank");
				if (player != null) {
					Vector3 playerPosition = player.transform.position;
					try {
						// If the hit enemy has no NavMeshAgent in its parents, the resulting
						// exception is caught and only the redirect is skipped.
						if (collision.gameObject.GetComponentInParent<NavMeshAgent> ().enabled) {
							collision.gameObject.GetComponentInParent<NavMeshAgent> ().SetDestination (playerPosition);
						}
					} catch (Exception) {

					}
				}
			} else if(collision.transform.root.gameObject.CompareTag("EnemyTank")){
                // This branch covers a child collider whose root is tagged EnemyTank, so the
                // damage goes to the root's HealthController.
                collision.transform.root.gameObject.GetComponent<HealthController>().getHitWithDamage(damage);
                GameObject player = GameObject.FindGameObjectWithTag("PlayerTank");
                if (player != null)
                {
                    Vector3 playerPosition = player.transform.position;
                    try
                    {
                        if (collision.gameObject.GetComponentInParent<NavMeshAgent>().enabled)
                        {
                            collision.gameObject.GetComponentInParent<NavMeshAgent>().SetDestination(playerPosition);
                        }
                    }
                    catch (Exception)
                    {

                    }
                }

            } else if (collision.gameObject.CompareTag ("SAM")) {
				// SAM hits only take damage; their path is not changed.
				collision.gameObject.GetComponent<HealthController> ().getHitWithDamage (damage);
			}
		}
	}

	void KillObject ()
	{
		ParticleEmitter emitter = gameObject.GetComponentInChildren<ParticleEmitter> ();
		if (emitter != null)
			emitter.emit = false;
		ParticleAnimator animator = gameObject.GetComponentInChildren<ParticleAnimator> ();
		if (animator != null)
			animator.autodestruct = true;

		// Detached children, such as a smoke trail, survive the Destroy, and the autodestruct flag
		// lets them clean themselves up.
		transform.DetachChildren ();
		Destroy (gameObject);
	}

	// Update is called once per frame
	void Update ()
	{
		// With the default thrust of 4, the rocket moves 80 units per second.
		transform.Translate (Vector3.forward * thrust * Time.deltaTime * 20);
		if (target != null) {
			Vector3 targetEuler = Quaternion.LookRotation (target.transform.position - transform.position).eulerAngles;
			// lerpFactor is the share of the remaining turn closed each frame. At 0.1, a 50 degree
			// error drops to 45 degrees after one frame.
			transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.Euler (targetEuler), lerpFactor);
		}
	}
}
