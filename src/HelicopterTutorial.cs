/*
 * Plays a scripted helicopter tutorial once the enemy tank has been destroyed. Update waits for
 * enemyTank to become null and uses check so the sequence starts only once, zooming the camera out
 * first if it is zoomed. A chain of timed Invoke calls then hides the combat buttons, shows the
 * helicopter, flies the camera to it, types out the tutorial text, and returns the camera. Finally
 * the buttons come back with a pulsing hand. The helicopter itself is hidden one second after
 * Start.
 */
using System.Collections;
using UnityEngine;

public class HelicopterTutorial : MonoBehaviour {

    public Camera cam;
	public GameObject hand;
	string str;
	public TextMesh textmesh;
	public GameObject tutorialText;
	public GameObject enemyTank;
	public GameObject heli;
	public GameObject aim;
	public GameObject cameraResetPosition;
	public GameObject zoomButton;
	public GameObject fireButton;
	public GameObject rocketButton;
	public GameObject autoAimButton;
	CameraEffects cameraEffect;

	public bool check = true;

	void Start () {
		 // A MainCamera-tagged object with CameraEffects must exist, because Update reads isZoomed
		 // from it every frame once the enemy tank is gone.
		 cameraEffect = GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<CameraEffects> ();
		hand.SetActive (false);
		tutorialText.SetActive (false);


		Invoke ("Delay", 1);
	}

	void Delay () {
		heli.gameObject.SetActive (false);
	
	}
	void ButtonsOff () {
		fireButton.SetActive (false);
		rocketButton.SetActive (false);
		zoomButton.SetActive (false);
	}

	void ButtonsOn () {
		hand.SetActive (true);
		autoAimButton.SetActive (true);
		fireButton.SetActive (true);
		rocketButton.SetActive (true);
		zoomButton.SetActive (true);
	}

	void Update () {
		
		if (enemyTank == null) {
			// The zoomed case below reaches the same steps through ZoonOut, one second later and
			// after changeZoom has run.
			if (check && !cameraEffect.isZoomed) {
				check = false;
				ButtonsOff ();
				Invoke ("setCamera", 2);
			} else if (check && cameraEffect.isZoomed) {
				check = false;
				Invoke ("ZoonOut", 1);
			} else {
				// After the sequence has started, check stays false, so every later frame parks
				// the aim object at this fixed distant position.
				aim.transform.position = new Vector3 (1000, 1000, 100);

			}
		}
	}

	void ZoonOut () {
		cameraEffect.changeZoom ();
		check = false;
		ButtonsOff ();
		Invoke ("setCamera", 2);
	}

	/// <summary>
	/// Timeline from this call at t: the camera flies for 2 s, the text appears at t+2, and at t+5
	/// the camera starts back and helicopter movement is enabled. ButtonsOn follows at t+6.5.
	/// </summary>
	void setCamera () {
		heli.SetActive (true);
		heli.transform.position = new Vector3 (260.5f, 28.7f, -590.7f);

		Invoke ("enableCopterMovement", 5);
		cam.gameObject.transform.LookAt (heli.transform);
		iTween.MoveTo (cam.gameObject, iTween.Hash ("position", new Vector3 (267.5f, 29.6f, -445.88f), "time", 2));
		Invoke ("setTutorialPosition", 2);
		Invoke ("setOriginalPosition", 5);
	}

	void doNothing () {
	}

	void enableCopterMovement () {
		heli.GetComponent<HelicpoterMoving> ().enabled = true;
	}

	void EnableTutorialButtons () {
		hand.SetActive (true);
		autoAimButton.SetActive (true);
	}
	void setOriginalPosition () {
		// Without a loop count the hand keeps pulsing between full and 0.7 scale every 0.5 s.
		LeanTween.scale (hand, Vector2.one * 0.7f, 0.5f).setLoopPingPong ();
	
		cam.gameObject.transform.localRotation = Quaternion.EulerAngles (0, 0, 0);
		iTween.MoveTo (cam.gameObject, iTween.Hash ("position", cameraResetPosition.transform.position, "time", 2));
		tutorialText.SetActive (false);
		Invoke ("ButtonsOn", 1.5f);

	}

	void setTutorialPosition () {
		tutorialText.SetActive (true);
		// The full string is whatever the mesh holds now. At 0.03 s per character, about 100
		// characters finish before setOriginalPosition hides the text 3 s later.
		StartCoroutine (AnimateText (textmesh.text));

	}

	IEnumerator AnimateText (string strComplete) {
		int i = 0;
		str = string.Empty;
		while (i < strComplete.Length) {
			str += strComplete [i++];
			textmesh.text = str;
			yield return new WaitForSeconds (0.03f);
		}
		yield return  new WaitForSeconds (2f);  

	}



}
