using UnityEngine;

public class PrintFps : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnGUI(){
		
		// Instant frame rate from the last frame only, so it fluctuates every frame.
		GUI.Label(new Rect(20, 80, 100, 100),(1 / Time.deltaTime).ToString());
	}
}
