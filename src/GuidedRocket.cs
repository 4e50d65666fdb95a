/*
 * Flies a rocket or bullet forward each frame, optionally turning toward a target, and deals
 * damage on impact. Start resolves the target through resolveTransformerTarget, and Update moves
 * and steers the rocket. OnCollisionEnter spawns the explosion, calls KillObject, then applies
 * damage according to the tag of what was hit. locateTarget and findnearestTarget search a sphere
 * ahead for named enemies and return the closest one, also passed through
 * resolveTransformerTarget.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuidedRocket : RocketScript
{
    public GameObject explosionParticle;
		
    public float acceleration;
    public float lerpFactor;
    public float timeOut = 5.0f;
    public float damage = 3.0f;
    public float thrust = 4.0f;
    public GameObject target;
    public GameObject target2;
    public bool IsBullet;
    public bool isGuided;
		// Use this for initialization
    void Start()
    {
        // These assignments replace any inspector values for acceleration and lerpFactor.
        acceleration = 0.7f;
        if (target == null)
        {
        }
        else
        {
            target = resolveTransformerTarget(target);
        }
        lerpFactor = 0.99f;
    }

    void OnCollisionEnter(Collision collision)
    {
#region RocketLogic
				// Hits on other rockets, and on anything under a root tagged PlayerTank, return
				// early, so the rocket neither explodes nor is destroyed.
				if(collision.gameObject.CompareTag("Rocket")) {
						return;
				}
				if(collision.transform.root.gameObject.CompareTag("PlayerTank")) {
						return;
				}
#endregion

        if (this.transform.gameObject != null)
        {
            // Only the first contact is used; the explosion's up axis is aligned with that
            // contact's surface normal.
            ContactPoint contactPoint = collision.contacts[0];
            Quaternion rotation = Quaternion.FromToRotation(Vector3.up, contactPoint.normal);


                if (!IsBullet)
                {
                    Instantiate(explosionParticle, contactPoint.point, rotation);
                }
            // Destroy takes effect at the end of the frame, so the damage code below still runs
            // after KillObject.
            KillObject();


            if (collision.gameObject.CompareTag("PlayerTank"))
            {
                if (!IsBullet)
                {
                    GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraEffects>().hitShakeCamera();
                }
                collision.gameObject.GetComponent<HealthController>().getHitWithDamage(damage);
                // Each horizontal component is randomly +0.7 or -0.7 (an even roll from 0 to 9
                // gives +0.7) and is scaled by 5,000,000 as an impulse. The tank is therefore
                // shoved diagonally in one of four directions.
                collision.rigidbody.AddForce(new Vector3(Random.Range(0, 10) % 2 == 0 ? 0.7f : -0.7f, 0, Random.Range(0, 10) % 2 == 0 ? 0.7f : -0.7f) * 5000000, ForceMode.Impulse);
            }
            else if (collision.gameObject.CompareTag("EnemyTank") || collision.gameObject.CompareTag("enemy") || collision.gameObject.CompareTag("heli"))
            {

                // A root named Helicopter_01 takes 60 damage first and may start its death
                // animation. It then still takes the normal damage below.
                if(collision.gameObject.transform.root.gameObject.name == "Helicopter_01")
                {
                    
                    collision.gameObject.GetComponent<HealthController>().getHitWithDamage(60);                    
                    if (collision.gameObject.GetComponent<HealthController>().health <= 0)
                    {
                        collision.gameObject.GetComponent<EnemyCopterScript>().playDeathAnimation();
                    }
                        
                    
                }
                collision.gameObject.GetComponent<HealthController>().getHitWithDamage(damage);
                GameObject playerTank = GameObject.FindGameObjectWithTag("PlayerTank");
                if (playerTank != null)
                {
                    Vector3 plPos = playerTank.transform.position;
                    // Any exception, such as no NavMeshAgent in the parents, is swallowed, so the
                    // hit still counts. An enabled agent is sent to the player's position at
                    // impact time.
                    try
                    {
                        if (collision.gameObject.GetComponentInParent<NavMeshAgent>().enabled)
                            collision.gameObject.GetComponentInParent<NavMeshAgent>().SetDestination(plPos);
                    }
                    catch(System.Exception e){ }
                }
            }
            else if (collision.transform.root.gameObject.CompareTag("EnemyTank"))
            {
                collision.transform.root.gameObject.GetComponent<HealthController>().getHitWithDamage(damage);
                GameObject playerTank = GameObject.FindGameObjectWithTag("PlayerTank");
                if (playerTank != null)
                {
                    Vector3 plPos = playerTank.transform.position;
                    try
                    {
                        if (collision.gameObject.GetComponentInParent<NavMeshAgent>().enabled)
                            collision.gameObject.GetComponentInParent<NavMeshAgent>().SetDestination(plPos);
                    }
                    catch (System.Exception e) { }
                }
            }
            else if (collision.gameObject.CompareTag("SAM"))
            {
                    collision.gameObject.GetComponent<HealthController>().getHitWithDamage(damage);
            }
        }
    }
    /// <summary>
    /// Stops the trail from emitting and lets its animator remove it once its particles die.
    /// DetachChildren keeps the children alive after the rocket itself is destroyed.
    /// </summary>
    void KillObject()
    {
        ParticleEmitter emitter = this.gameObject.GetComponentInChildren<ParticleEmitter>();
        if (emitter != null)
        {
            emitter.emit = false;
        }

        ParticleAnimator animator = this.gameObject.GetComponentInChildren<ParticleAnimator>();
        if (animator != null)

        {
            animator.autodestruct = true;
        }
        this.transform.DetachChildren();
        Destroy(this.gameObject);
    }

    void Update()
    {
#region targetted
        // With the default thrust of 4, the rocket moves 4 × 20 = 80 units per second along its
        // own forward axis.
        transform.Translate(Vector3.forward * thrust * Time.deltaTime * 20.0f);

        if (target != null)
        {
            Vector3 rotation = Quaternion.LookRotation(target.transform.position - transform.position).eulerAngles;
            // With lerpFactor 0.99, each frame turns the rocket 99% of the way toward the target,
            // so steering is nearly instant.
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(rotation), lerpFactor);
        }
        #endregion
    }

    GameObject locateTarget()
    {
        // The search sphere has radius 100 and is centred 20 units ahead of the rocket.
        Collider[] nearTarget = Physics.OverlapSphere(transform.position + transform.forward * 20, 100);
        GameObject[] nearTargets = new GameObject[nearTarget.Length];
        for (int i = 0; i < nearTargets.Length; i++)
        {
            nearTargets[i] = nearTarget[i].gameObject;
        }
        return findnearestTarget(nearTargets);
    }

    GameObject findnearestTarget(GameObject[] ctargets)
    {
        List<GameObject> suitableTargets = new List<GameObject>();
        foreach (var t in ctargets)
        {
            Debug.LogError("Current1 :" + t.transform.root.gameObject);
            float angle = Vector3.Angle(transform.forward, t.transform.position - transform.position);
            // A collider is kept only if it is more than 30 degrees off the forward axis and its
            // root is named Transformer, EnemyTank or EnemyBot-1. Roots are collected, so one
            // enemy may appear several times.
            if (angle > 30)
            {
                if (t.transform.root.gameObject.name == "Transformer" || t.transform.root.gameObject.name == "EnemyTank" || t.transform.root.gameObject.name == "EnemyBot-1")
                {
                    suitableTargets.Add(t.transform.root.gameObject);
                    Debug.LogError("Current :" + t.transform.root.gameObject);
                }

            }
        }
        if (suitableTargets.Count > 0)
        {
            GameObject nearest = suitableTargets[0];
            foreach (var possibleTarget in suitableTargets)
            {
                // Keeps the candidate with the smallest distance; on a tie, the earlier one stays.
                if (Mathf.Abs((possibleTarget.transform.position - transform.position).magnitude) < Mathf.Abs((nearest.transform.position - transform.position).magnitude))
                {
                    nearest = possibleTarget;
                }
                Debug.LogError(nearest);
            }
            return resolveTransformerTarget(nearest);
        }
        return null;       
    }

    GameObject resolveTransformerTarget(GameObject suitableTarget)
    {
        // A Transformer whose HIPS child is active is returned as is. Otherwise, if its FlyingBot
        // child is active, the "follow" object under FlyingBot becomes the target. Anything else
        // passes through unchanged.
        if (suitableTarget != null && suitableTarget.name == "Transformer")
        {
            if (suitableTarget.gameObject.transform.Find("HIPS").gameObject.activeSelf == true)
                return suitableTarget;

            else if (suitableTarget.gameObject.transform.Find("FlyingBot").gameObject.activeSelf == true)
            {

                suitableTarget = suitableTarget.gameObject.transform.Find("FlyingBot").gameObject;
                return suitableTarget.gameObject.transform.Find("follow").gameObject;
            }
        }
        return suitableTarget;
    }

}
