/*
 * Launches projectiles from this transform by spawning a ConstantForce prefab and passing this
 * controller's damage to its HelicpoterRocketScript. fire shoots along the launcher's facing, and
 * fire(Transform) aims at a given position. fireBullets shoots a slower bullet with a starting
 * horizontal velocity.
 */
using UnityEngine;

/// <summary>
/// Rocket controller. Used for helicopter rockets too!
/// </summary>
public class HelicopterRocketController : RocketController
{		public GameObject smoke;
		public ConstantForce rocketConstant;
		
		public GameObject ignoreCollision;
		public float rocketSpeed;
		public float damage;
		public float ammoCount;
		
		ConstantForce launchedRocket;
		private HelicpoterRocketScript rocket;
		
		public bool OverrideDamage;

		// Use this for initialization
		void Start()
		{
				// Overrides the inspector value; fireBullets flies its bullets at 20 instead.
				rocketSpeed = 100f;
		}
		
		public void fire()
		{
				// The smoke is parented to the launcher so it moves with it. The rocket is not
				// parented, and relativeForce pushes it along its own forward axis.
				GameObject smokeInstance = Instantiate(smoke, transform.position, transform.rotation) as GameObject;
				smokeInstance.transform.parent = this.gameObject.transform;
				launchedRocket = Instantiate(rocketConstant, transform.position, transform.rotation) as ConstantForce;
				launchedRocket.relativeForce = new Vector3(0, 0, rocketSpeed);		
				float directionX = Mathf.Sin(transform.rotation.eulerAngles.y * 3.14f / 180);
				float directionZ = Mathf.Cos(transform.rotation.eulerAngles.y * 3.14f / 180);
				
				rocket = launchedRocket.gameObject.GetComponent<HelicpoterRocketScript>();
				rocket.damage = this.damage;
		}

		public void fire(Transform player)
		{
				GameObject smokeInstance = Instantiate(smoke, transform.position, transform.rotation) as GameObject;
				smokeInstance.transform.parent = this.gameObject.transform;
				Vector3 rotationVector = new Vector3(0, 0, rocketSpeed);
				rotationVector = transform.TransformDirection(rotationVector);
				// The rocket is launched facing the target.
				launchedRocket = Instantiate(rocketConstant, transform.position, Quaternion.LookRotation(player.position - transform.position)) as ConstantForce;
				launchedRocket.relativeForce = new Vector3(0, 0, rocketSpeed);
				rocket = launchedRocket.gameObject.GetComponent<HelicpoterRocketScript>();
				rocket.damage = this.damage;
				// Collisions between the projectile and the ignoreCollision object are turned off.
				Physics.IgnoreCollision(launchedRocket.collider, ignoreCollision.collider);
		}
		
		public void fireBullets()
		{
				Debug.Log("Fire Bullet ");
				float bulletSpeed = 20;
				launchedRocket = Instantiate(rocketConstant, transform.position, transform.rotation) as ConstantForce;
				launchedRocket.relativeForce = new Vector3(0, 0, bulletSpeed);		
				// The starting velocity uses the launcher's yaw only. At 90 degrees, directionX is
				// about 1 and directionZ about 0, which gives roughly (20, 0, 0); pitch is
				// ignored.
				float directionX = Mathf.Sin(transform.rotation.eulerAngles.y * 3.14f / 180);
				float directionZ = Mathf.Cos(transform.rotation.eulerAngles.y * 3.14f / 180);
				launchedRocket.rigidbody.velocity = new Vector3(directionX * bulletSpeed, 0, directionZ * bulletSpeed);
				
				rocket = launchedRocket.gameObject.GetComponent<HelicpoterRocketScript>();
				rocket.damage = this.damage;
				Physics.IgnoreCollision(launchedRocket.collider, ignoreCollision.collider);
		}
		
		
}
