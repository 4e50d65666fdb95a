using UnityEngine;

public class SoldierDestroy : MonoBehaviour {

	public GameObject deathAnimation;
	private bool cheack;
	private HealthController hc;

	// Use this for initialization
	void Start () {
	
		hc = gameObject.GetComponent<HealthController>();
		// Death is driven by HealthController's onDeath event instead of polling health.
		hc.onDeath += playDeathAnim;
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void playDeathAnim(){
		
		deathAnimation.SetActive(true);
		// The object stays two seconds so the death animation can play before removal.
		Invoke ("destroyObject", 2);
	}

	void destroyObject(){
		Destroy (hc.gameObject);
	}
	
}
