using UnityEngine;

public class CoinsDrop : MonoBehaviour {
    public AudioSource coins;
	// Use this for initialization
	void Start () {
   
	}
	
	// Update is called once per frame
	void Update () {
       
       // Update runs only on active objects, so this is always true here.
       if(gameObject.activeSelf)
        {
            
    }
}
}
