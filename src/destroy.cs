using UnityEngine;

public class destroy : MonoBehaviour {
	void Start () {
		// Destroys this GameObject 10 seconds after Start. The method is called by its name.
		Invoke ("destroyObject", 10);
	}
	
	// Update is called once per frame
	void Update () {

	}
	void destroyObject(){
		Destroy (this.gameObject);
	}
}
