/*
 * Start hides the fire and rocket buttons, types the text mesh's own text and pulses a hand.
 * Setting the static isZoom makes Update start StartFire, which after 1.6 s swaps in the rocket
 * button and a second hand. Once enemyTank is gone, Update hides the hints every frame.
 */
using UnityEngine;
using System.Collections;

public class ZoomTutorial : MonoBehaviour {
	/// <summary>
	/// Update clears it on the next frame, so each set triggers StartFire once.
	/// </summary>
	public static bool isZoom;
	public Camera cam;
	public GameObject hand,hand2;
	public bool check = true;
	string str;
	public TextMesh textmesh;
	public GameObject tutorialText;
	public GameObject enemyTank,heli,aim,cameraResetPosition;
	public GameObject zoomButton, fireButton,rocketButton,autoAimButton;


	void Start () {
		fireButton.SetActive (false);
		rocketButton.SetActive (false);
		hand2.SetActive (false);
		hand.SetActive (false);
		tutorialText.SetActive (false);

	
		StartTutorial ();
	}
	
	void Update () {
		if (enemyTank == null) {

			ButtonOff ();

		}

		if (isZoom) {
			isZoom = false;
			StartFire ();
		}
	}
	void StartFire(){
		// Invoke finds Delay by its name.
		Invoke ("Delay", 1.6f);	
		LeanTween.scale (hand2, Vector2.one * 0.7f, 0.5f).setLoopPingPong ();
	}

	void Delay(){
		hand.SetActive (false);
		rocketButton.SetActive (true);
		hand2.SetActive (true);
	}

	void ButtonOff(){
		hand2.SetActive (false);
		hand.SetActive (false);
		tutorialText.SetActive (false);
	}
		

	public void StartTutorial(){
		tutorialText.SetActive (true);
		StartCoroutine (AnimateText (textmesh.text));
		hand.SetActive (true);
		hand2.SetActive (false);
		LeanTween.scale (hand, Vector2.one * 0.7f, 0.5f).setLoopPingPong ();
	}

	IEnumerator AnimateText(string strComplete)
	{
		int i = 0;
		str = "";
		while (i < strComplete.Length) {
			str += strComplete[i++];
			textmesh.text = str;
			yield return new WaitForSeconds(0.03f);
		}
		yield return new WaitForSeconds(2f);

	}
}
