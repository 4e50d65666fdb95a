/*
 * Drives a unit that chases the player tank and fires all its launchers in timed volleys. Start
 * faces the player and starts OnTriggerStayDelay, which calls fireRocket. Update keeps the
 * NavMeshAgent heading for the player and either spins the rotor or turns an object named
 * SoldierPrefab toward the player.
 */
using UnityEngine;
using System.Collections;

public class HelicopterFireTutorial : MonoBehaviour 
{
	public GameObject player;
	private NavMeshAgent agent;
	private Transform defaultPosition;
	public Transform target;
	public HelicopterRocketController[] rocketControllers;
	
	//time between two rockets firing
	public float time;
	public GameObject motor;
	
	float reloadTimer=0;
	Collider collision;
	
	bool isTriggerStay =false;
	bool canFire=true;
	

	public float reloadTime=0.3f;


	void Start () 
	{
		transform.LookAt (GameObject.FindGameObjectWithTag ("PlayerTank").transform.position);
		agent = GetComponent<NavMeshAgent> ();
		// This stores the object's own Transform reference, not a copy, so setDeafult makes target
		// follow this object.
		defaultPosition = transform;
		isTriggerStay = true;
		StartCoroutine (OnTriggerStayDelay ());
		// Starting the timer at reloadTime lets the first volley fire on the coroutine's first
		// step.
		reloadTimer = reloadTime;

	}
	
	// Update is called once per frame
	void Update () 
	{
		if (name != "SoldierPrefab") 
		{
			motor.transform.Rotate (Vector3.up * Time.deltaTime * 1000, Space.World);
		} 
		else 
		{
			transform.LookAt (player.transform.position);
			
		}
		agent.SetDestination(player.transform.position);

	}
	void setDeafult () {
		target = defaultPosition;	
	}
	
	void OnTriggerEnter(Collider col) 
	{
	}

	IEnumerator OnTriggerStayDelay()
	{

		// Once reload time has passed, canFire is cleared and the loop waits 1 s. It triggers again
		// only after fireRocket sets canFire back to true.
		while (isTriggerStay) 
		{
			reloadTimer+= Time.deltaTime;
			if(canFire && reloadTimer >= reloadTime)
			{
				canFire=false;
				reloadTimer=0;
				fireRocket();
				// reloadTimer does not grow during this wait, so with reloadTime 0.3 the volleys
				// come about 1.3 s apart.
				yield return new WaitForSeconds (1);
			}
			else
			{
				yield return null;
			}
		}
		yield return null;
	}
	void OnTriggerExit(Collider collision) 
	{
	}

	public void fireRocket()
	{
		if (name == "SoldierPrefab") 
		{
			target = null;
			
		}
		if (gameObject.CompareTag ("PlayerTank")) 
		{
			FindObjectOfType <Tank3DSoundManager>().Play (Tank3DSoundManager.Sound.TankFire);
		}
		
		foreach (HelicopterRocketController rocketController in rocketControllers) 
		{
			RaycastHit hit;
			Vector3 forward = new Vector3(0,0,100);
			forward = rocketController.transform.TransformDirection(forward);
			Debug.DrawLine(rocketController.transform.position,forward * 1000);
			
			// The raycast runs only when exactly one enemy remains. It logs a kill shot only if
			// that hit would bring the enemy's health to zero or below; every launcher fires
			// either way.
			if((FindObjectOfType <Tank3DLevelController>().RemainingEnemies() == 1) && Physics.Raycast(rocketController.transform.position, forward, out hit))
			{
				if(hit.collider.CompareTag ("EnemyTank") || hit.collider.CompareTag ("SAM"))
				{
						if(hit.collider.GetComponentInChildren<HealthController>().health- rocketController.damage <=0){
						     print (hit.collider.name);
						     Debug.Log ("{{{{{{{{{{{{{{{{{{{{{KILLSHOT}}}}}}}}}}}}}}}}}}}}}");
						}
				}
			} 
			
			rocketController.fire();
		}
		canFire = true;
	}
}
