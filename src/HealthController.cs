/*
 * Tracks hit points for tanks, SAM sites, helicopters and soldiers, and decides what each kind of
 * object does when it is damaged or killed. Other code calls getHitWithDamage, which lowers
 * health, refreshes the bar and plays effects. On a lethal hit it runs a kill path chosen by
 * object name and tag. Most kill paths end in DelayedDestroy, which pays rewards into the static
 * Constants totals, strips the wreck and starts a coroutine that removes the object after
 * TimeToReclaim seconds. The onDeath delegate and the two SendMessage hooks let other code react
 * to deaths and hits.
 */
using UnityEngine;
using System;
using System.Collections;

public class HealthController : MonoBehaviour {
    public float damage = 10f;
    public float health = 100f;
    /// <summary>
    /// Defaults to an empty lambda, so the Invoke calls below work even when nothing has been
    /// attached.
    /// </summary>
    public Action onDeath = () => { };
    public int killCashValue = 700;
    Camera MainCameraObject;
    public AudioClip ac;
    public GameObject HealthBarSlider;
    public GameObject explosionParticle;
    public GameObject hitParticleSystem;
    public AudioSource iamhit;
    public AudioSource enemyDown;

    /// <summary>
    /// Full health, used as the denominator for the slider fraction; only Start sets it.
    /// </summary>
    private float totalHealth;
    public float TotalHealth { get { return totalHealth; } }
    /// <summary>
    /// Seconds between DelayedDestroy and removal of the object.
    /// </summary>
    private float TimeToReclaim = 5f;
    public FillerBar healthBar;

    public int killGoldValue;

    void Start()
    {
        MainCameraObject = GameObject.FindGameObjectWithTag("MainCamera").GetComponentInChildren<Camera>();
        // Copies the inspector health first; the name checks below then override both values for
        // the four player tank objects, so their bar starts at 1.
        totalHealth = health;
        if (gameObject.name == "PlayerTank1")
        {
            totalHealth = 200f;
            health = 200f;
        }
        else if (gameObject.name == "PlayerTank3")
        {
            totalHealth = 250f;
            health = 250f;
        }
        else if (gameObject.name == "PlayerTank4")
        {
            totalHealth = 270f;
            health = 270f;
        }
        else if (gameObject.name == "PlayerTank2")
        {
            totalHealth = 300f;
            health = 300f;
        }
    }

    void Update()
    {
        // Only enemy tanks and SAM sites have a bar that follows them on screen. It sits 20 pixels
        // left of the unit's screen point and Screen.height / 40 pixels above it, which is 20
        // pixels on an 800-pixel-tall screen (integer division).
        if (this.gameObject.CompareTag("EnemyTank") || this.gameObject.CompareTag("SAM"))
        {

            Vector3 screenPos = MainCameraObject.WorldToScreenPoint(this.gameObject.transform.position);
            if (HealthBarSlider != null)
                HealthBarSlider.transform.localPosition = new Vector3(screenPos.x - 20, screenPos.y + Screen.height / 40, 0);
        }
    }

    public GameObject body;
    Vector3 particle_pos;
    /// <summary>
    /// Applies one hit. Soldiers are checked first because their lethal hit returns before the dead
    /// check; every other object gets the shared bar and sound updates and then branches by name
    /// and tag.
    /// </summary>
    public void getHitWithDamage(float damage)
    {

        // A lethal hit on a soldier hides its body, fires onDeath and removes the bar without
        // calling DelayedDestroy, so it pays no reward and gets no wreck handling.
        if(gameObject.name == "SoldierPrefab")
        {
            if(health - damage <= 0)
            {
                health -= damage;
                body.SetActive(false);
                onDeath.Invoke();
                Destroy(HealthBarSlider);
                return;
            }
        }


        // Once health is at or below zero, further hits are ignored. This keeps the kill path, the
        // delayed explosion and the rewards from running twice.
        if (health <= 0)
        {
            return;
        }
        health -= damage;

        // Fraction of full health; for example, 150 of 200 gives 0.75.
        HealthBarSlider.GetComponent<UISlider>().value = health / totalHealth;

        if (this.gameObject.CompareTag("PlayerTank"))
        {
            FindObjectOfType<Tank3DSoundManager>().Stop(Tank3DSoundManager.Sound.TankFire);
        }

        FindObjectOfType<Tank3DSoundManager>().Play(Tank3DSoundManager.Sound.HitExplosion);

        // A helicopter pays its rewards here and returns. It skips particles, the FillerBar update
        // and both SendMessage hooks.
        if(gameObject.name == "Helicopter_01")
        {
            if (health <= 0)
            {
                Destroy(HealthBarSlider);
                Constants.currentCash += killCashValue;
                Constants.currentCoin += killGoldValue;
                onDeath.Invoke();
            }
            return;
        }
        Vector3 particlePos = gameObject.transform.position;
        if (this.gameObject.CompareTag("EnemyTank"))
        {
            Instantiate(hitParticleSystem, particlePos, Quaternion.Euler(new Vector3(0, -170.0833f, 0)));
            if (health <= 0)
            {
                if (enemyDown != null)
                {
                    enemyDown.clip = Resources.Load<AudioClip>("Blocky SOund/may day");
                    enemyDown.Play();
                }

                // Soldier objects skip the help call, which reads an AIController from the
                // children.
                if (name != "SoldierPrefabBlockyTank" && name != "SoldierPrefab")
                {
                    if (GetComponentInChildren<AIController>().canCallForHelp)
                    {
                        callHelpingNPC();
                    }
                }


                // The position is kept in a field because Invoke cannot pass arguments. Delay
                // reads it 3 seconds later to place the explosion and start DelayedDestroy.
                particle_pos = particlePos;
                this.Invoke("Delay", 3f);
                
            }
            else
            {
                if (name != "SoldierPrefabBlockyTank" && name != "SoldierPrefab")
                {
                    // A wounded but living enemy calls for help once health drops to its AI's
                    // minHealthForHelp, and again on every later hit while that holds.
                    if (health <= GetComponentInChildren<AIController>().minHealthForHelp)
                    {
                        if (GetComponentInChildren<AIController>().canCallForHelp)
                        {
                            callHelpingNPC();
                        }
                    }
                }
            }
        }
        else if (this.gameObject.CompareTag("PlayerTank"))
        {
            iamhit.clip = Resources.Load<AudioClip>("Blocky SOund/hit");
            iamhit.Play();
            Instantiate(hitParticleSystem, particlePos, Quaternion.Euler(new Vector3(0, -170.0833f, 0)));
            if (health <= 0)
            {

                Instantiate(explosionParticle, particlePos, Quaternion.Euler(new Vector3(-90, 0, 0)));
                // A player tank explodes and starts cleanup at once, unlike the 3-second delay for
                // enemy tanks.
                DelayedDestroy();
            }
        }
        else if (this.gameObject.CompareTag("SAM"))
        {
            if (health <= 0)
            {
                Instantiate(explosionParticle, particlePos, Quaternion.Euler(new Vector3(-90, 0, 0)));
                DelayedDestroy();
            }
        }
        // FillerBar receives the raw health value, not a fraction.
        if(healthBar != null)
            healthBar.updateBar(health);
        if (health <= 0)
        {
            // Notifies other components on this object. DontRequireReceiver means there is no
            // error when none of them defines the method.
            SendMessage("HealthControllerDeathHook", SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            SendMessage("HealthControllerHitHook", SendMessageOptions.DontRequireReceiver);
        }
    }
    /// <summary>
    /// Invoked by name 3 seconds after an enemy tank's lethal hit.
    /// </summary>
    void Delay()
    {
        Instantiate(explosionParticle, particle_pos, Quaternion.Euler(new Vector3(-90, 0, 0)));
        DelayedDestroy();
    }

    /// <summary>
    /// Sends allied enemy tanks toward the player. The batch to match is the caller's batchId, or
    /// batchIdForHelp when helperIsDifferentBatch is set. Each matching tank with canGoForHelp gets
    /// a NavMeshAgent destination at the player's current position.
    /// </summary>
    void callHelpingNPC()
    {
        GameObject[] tanks = GameObject.FindGameObjectsWithTag("EnemyTank");
        foreach (GameObject tank in tanks)
        {
            int currentBatchid = GetComponentInChildren<AIController>().batchId;
            if (GetComponentInChildren<AIController>().helperIsDifferentBatch)
            {
                currentBatchid = GetComponentInChildren<AIController>().batchIdForHelp; 
            }

            // Helicopters and soldiers are left out of the help call.
            if (tank != null && tank.name != "Helicopter_01" && tank.name != "SoldierPrefabBlockyTank" && tank.name != "SoldierPrefab" && tank.GetComponentInChildren<AIController>().canGoForHelp && tank.GetComponentInChildren<AIController>().batchId == currentBatchid)
            {
                Vector3 playerpos = GameObject.FindGameObjectWithTag("PlayerTank").transform.position;
                tank.GetComponent<NavMeshAgent>().SetDestination(playerpos);
            }
        }
    }


    public GameObject gun;
    public GameObject turret;
    public Vector3 forceVectorGun;
    public Vector3 forceVectorTurret;

    public GameObject[] ObjectsToDisable;
    /// <summary>
    /// Runs once per kill: pays rewards for non-player units, strips AI and pathing, blackens the
    /// wreck, throws off gun and turret, then destroys the object TimeToReclaim seconds later.
    /// </summary>
    private void DelayedDestroy()
    {
        // Rewards are paid only for kills of non-player units; this tag check runs before the tag
        // is cleared further down.
        if (!this.CompareTag("PlayerTank"))
        {
            Constants.currentCash += killCashValue;
            Constants.currentCoin += killGoldValue;
        }
        onDeath.Invoke();

        Destroy(HealthBarSlider);
        if (gameObject.name != "SoldierPrefabBlockyTank" && gameObject.name != "SoldierPrefab")
        {
            if (this.CompareTag("EnemyTank"))
            {
                // Removing the AI child and the NavMeshAgent stops an enemy wreck from thinking or
                // moving.
                Destroy(transform.FindChild("AIController").gameObject);
                NavMeshAgent nav = GetComponent<NavMeshAgent>();
                Destroy(nav);
            }
            for (int i = 0; i < toBlackenOnDeath.Length; i++)
            {
                for (int j = 0; j < toBlackenOnDeath[i].materials.Length; j++)
                {
                    toBlackenOnDeath[i].materials[j].color = deadColor;
                }
            }
            // An empty tag hides the wreck from FindGameObjectsWithTag("EnemyTank") and from this
            // class's tag checks, so callHelpingNPC and Update's bar placement skip it.
            this.tag = string.Empty;
        }


        // Objects with a TankController are frozen in place and lose turret collision, particles
        // and rockets. Objects without one are treated as SAM sites and have their controllers and
        // cannons switched off.
        TankController tankController = GetComponent<TankController>();
        if (tankController != null)
        {

            rigidbody.constraints = RigidbodyConstraints.FreezeAll;

            if (tankController.TankTurret != null)
                GetComponent<TankController>().TankTurret.collider.enabled = false;

            //to disable particles of conducting fire on spontaneously after tank destroyed
            ParticleSystem[] particles = GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem particle in particles)
            {
                particle.gameObject.SetActive(false);
            }

            //to disable Rockets in enemy tanks turretTip when tank is destroyed
            RocketController[] rockets = GetComponentsInChildren<RocketController>();
            foreach (RocketController rocket in rockets)
            {
                rocket.gameObject.SetActive(false);
            }
        }
        else
        {
            Tank3DSAMController[] samControllers = GetComponentsInChildren<Tank3DSAMController>();
            foreach (Tank3DSAMController samController in samControllers)
            {
                samController.enabled = false;
                samController.collider.enabled = false;
            }

            Tank3DSAMCannon[] cannons = GetComponentsInChildren<Tank3DSAMCannon>();
            foreach (Tank3DSAMCannon cannon in cannons)
            {
                cannon.Deactivate();
            }
        }
        // Start falling off - randomly chosen force vector
        int minX = -10;
        // Random.Range with ints excludes the upper bound, so the X and Z impulses fall between
        // -10 and 9; the Y component keeps the inspector value.
        int maxX = 10;
        int minZ = -10;
        int maxZ = 10;

        // The Rigidbody check means the gun and turret are detached only once, even if this runs
        // again.
        if (gun != null && gun.GetComponent<Rigidbody>() == null)
        {
            gun.AddComponent<Rigidbody>();
            gun.AddComponent<BoxCollider>();
            forceVectorGun.Set(UnityEngine.Random.Range(minX, maxX), forceVectorGun.y, UnityEngine.Random.Range(minZ, maxZ));
            gun.rigidbody.AddForce(forceVectorGun, ForceMode.Impulse);
        }
        if (turret != null && turret.GetComponent<Rigidbody>() == null)
        {
            turret.AddComponent<Rigidbody>();
            turret.AddComponent<BoxCollider>();
            forceVectorTurret.Set(UnityEngine.Random.Range(minX, maxX), forceVectorTurret.y, UnityEngine.Random.Range(minZ, maxZ));
            turret.rigidbody.AddForce(forceVectorTurret, ForceMode.Impulse);
        }
        // Removal follows TimeToReclaim seconds later. For an enemy tank that is 5 + 3 = 8 seconds
        // after the lethal hit, counting the Delay.
        StartCoroutine(DestroyAfterTime());
    }
    IEnumerator DestroyAfterTime()
    {
        yield return new WaitForSeconds(TimeToReclaim);
        Destroy(this.gameObject);
    }
    /// <summary>
    /// Renderers whose materials all get deadColor when a non-soldier object dies.
    /// </summary>
    public Renderer[] toBlackenOnDeath;
    public Color deadColor;

}
