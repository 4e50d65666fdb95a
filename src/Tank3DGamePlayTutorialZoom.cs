/*
 * Runs an in-game tutorial as a chain of steps. Start slides the panel in and asks the player to
 * drive, and tank-encounter events, zoom changes and OnTargetAchieved calls then move it through
 * turret turning, firing, zooming in, zooming out and a last kill. The public static Halt flags
 * are set at each step and cleared in OnDisable. WaitTankKill polls a tank's HealthController
 * every 2 seconds before starting the next step. SetText types each message one letter at a time,
 * and only one typing animation runs at a time.
 */
using UnityEngine;
using System.Collections;

public class Tank3DGamePlayTutorialZoom : MonoBehaviour
{
	public static bool HaltMovement = false;
	public Transform ButtonFire;
	public Transform ButtonZoom;
	public Transform ButtonPause;
	public Transform Tank1;
	public Transform Tank2;
	public Transform Tank3;
	public Transform TankEncounter1;
	public Transform TankEncounter2;
	public Transform TankEncounter3;
	public Transform TankEncounter0;

	public static bool HaltRotation = false;
	public static bool HaltLeftRotation = false;
	public static bool HaltRightRotation = false;

	public Transform ArrowAnimator;
	public Tank3DTurretRotationMonitor TurretMonitor;
	public TextMesh TutorialText;
	public Transform FireButton;
	public Transform ZoomButton;
	public Transform Left;
	public Transform Right;
	public Transform JoystickPressArrow;
	public Transform ZoomArrow;

	public Transform TutorialPanel;

	public GameObject firingButtonHud, firingButtonArrow;

	bool ZoomDone = false;
	/// <summary>
	/// Holds the running text animation so that SetText can stop it before it starts the next one.
	/// Without this, two animations would write to TutorialText at the same time.
	/// </summary>
	IEnumerator routine;
	/// <summary>
	/// These are static events. OnDisable must remove both handlers, or the events would keep
	/// calling this disabled instance.
	/// </summary>
	void OnEnable()
	{
		Debug.LogError("Tutorial Enable");
		Tank3DEncounter.OnTankEncounter += OnTankEncounter;
		CameraEffects.OnZoomChanged += OnZoomChanged;
	}

	/// <summary>
	/// Clears every Halt flag, since static fields keep their values after this component is gone.
	/// </summary>
	void OnDisable()
	{
		Tank3DEncounter.OnTankEncounter -= OnTankEncounter;
		CameraEffects.OnZoomChanged -= OnZoomChanged;
		HaltMovement = false;
		HaltRotation = false;
		HaltLeftRotation = false;
		HaltRightRotation = false;
	}

	// Use this for initialization
	IEnumerator Start()
	{
		ZoomButton.gameObject.SetActive(false);
		if (firingButtonHud != null)
		{
			firingButtonHud.SetActive(false);
		}
		if (firingButtonArrow != null)
		{
			firingButtonArrow.SetActive(false);
		}
		
		HaltRotation = true;
		TutorialText.text = string.Empty;
		// Moves the panel 300 units up. The tween after the first wait moves it back down 300 over
		// 1 second, so the panel slides into its own place.
		TutorialPanel.localPosition += Vector3.up * 300;

		yield return new WaitForSeconds(1f);
		LeanTween.moveLocalY(TutorialPanel.gameObject, TutorialPanel.localPosition.y - 300, 1f);

		yield return new WaitForSeconds(1f);

		SetText("Use Joystick to maneuvre tank along the arrow trail");

		ButtonFire.gameObject.SetActive(false);
		ButtonZoom.gameObject.SetActive(false);
		
		yield return new WaitForSeconds(1.5f);
		JoystickPressArrow.gameObject.SetActive(true);
		// Tank1's kill is the first goal. If Tank1 dies before the turret lesson, WaitTankKill(1)
		// goes straight on to the zoom step.
		StartCoroutine(WaitTankKill(1));
	}

	/// <summary>
	/// Each pass shrinks the arrow for 0.5 s, slides it 90 units up for 1.5 s and restores its
	/// scale for 0.5 s. The 2.5 s wait covers that whole chain. The loop stops once the arrow is
	/// deactivated.
	/// </summary>
	IEnumerator MoveJoystick()
	{
		while (JoystickPressArrow.gameObject.activeSelf)
		{
			LeanTween.scale(JoystickPressArrow.gameObject, Vector2.one * 0.7f, 0.5f).setOnComplete(() =>
			{
				LeanTween.moveLocalY(JoystickPressArrow.gameObject, JoystickPressArrow.transform.localPosition.y + 90, 1.5f).setOnComplete(() =>
				{
					LeanTween.scale(JoystickPressArrow.gameObject, Vector2.one, 0.5f);
				});
			});

			yield return new WaitForSeconds(2.5f);
			// Drops the arrow back by the 90 units the tween added, so each pass starts from the
			// same spot. For example, y 0 goes to 90 and back to 0.
			JoystickPressArrow.transform.localPosition = new Vector3(JoystickPressArrow.transform.localPosition.x, JoystickPressArrow.transform.localPosition.y - 90, JoystickPressArrow.transform.localPosition.z);
		}
	}

	/// <summary>
	/// Runs the same 2.5 s cycle as MoveJoystick, but along x by 120 units. The Right loop only
	/// begins once Left is inactive, so when both hints are shown the left hint plays first.
	/// </summary>
	IEnumerator TurnJoystick()
	{
		while (Left.gameObject.activeSelf)
		{
			LeanTween.scale(Left.gameObject, Vector2.one * 0.7f, 0.5f).setOnComplete(() =>
			{
				LeanTween.moveLocalX(Left.gameObject, Left.transform.localPosition.x - 120, 1.5f).setOnComplete(() =>
				{
					LeanTween.scale(Left.gameObject, Vector2.one, 0.5f);
                });
			});

			yield return new WaitForSeconds(2.5f);
			Left.transform.localPosition = new Vector3(Left.transform.localPosition.x + 120, Left.transform.localPosition.y, Left.transform.localPosition.z);
		}

		while (Right.gameObject.activeSelf)
		{
			LeanTween.scale(Right.gameObject, Vector2.one * 0.7f, 0.5f).setOnComplete(() =>
			{
				LeanTween.moveLocalX(Right.gameObject, Right.transform.localPosition.x + 120, 1.5f).setOnComplete(() =>
				{
					LeanTween.scale(Right.gameObject, Vector2.one, 0.5f);
				});
			});

			yield return new WaitForSeconds(2.5f);
			Right.transform.localPosition = new Vector3(Right.transform.localPosition.x - 120, Right.transform.localPosition.y, Right.transform.localPosition.z);
		}
	}

	// Update is called once per frame
	void Update()
	{
	}



	/// <summary>
	/// Handles tank-encounter events by id. Id 0 stops driving and teaches the left turret turn,
	/// aiming TurretAimScript at Tank1. Id 1 skips the turret lesson if Tank1 is still alive. Ids 2
	/// and 3 change nothing.
	/// </summary>
	void OnTankEncounter(int id)
	{
		if (id == 0)
		{
			// Clears HaltRotation but sets HaltMovement and HaltRightRotation, so the only flag
			// left clear for this lesson is left rotation.
			HaltMovement = true;
			HaltRotation = false;
			HaltRightRotation = true;
			TankEncounter0.gameObject.SetActive(false);
			TurretMonitor.gameObject.SetActive(true);
			JoystickPressArrow.gameObject.SetActive(false);
			SetText("Move the joystick leftwards to rotate turret to its left");

			Left.gameObject.SetActive(true);
			StartCoroutine(TurnJoystick());

			Tank3.gameObject.SetActive(true);
			TankEncounter1.gameObject.SetActive(true);
			FindObjectOfType<TurretAimScript>().TargetTank(Tank1);
		}

		if (id == 1)
		{
			TankEncounter1.gameObject.SetActive(false);
			// Unity's bool test on Tank1 is false once the object is destroyed, so GetComponent is
			// never called on a destroyed tank.
			if (Tank1 && Tank1.GetComponent<HealthController>().health > 0)
            {
				ByPassLeftRightTurret();
			}
		}

		if (id == 2)
		{
		}

		if (id == 3)
		{
		}
	}

	/// <summary>
	/// Called on the first zoom-in. It repeats the id 0 setup, but it halts left rotation and aims
	/// at Tank2, which teaches the right turn.
	/// </summary>
	void OnTank2()
	{
		ZoomButton.gameObject.SetActive(false);
		ButtonZoom.gameObject.SetActive(false);
		ZoomArrow.gameObject.SetActive(false);
		FindObjectOfType<TurretAimScript>().TargetTank(Tank2);
		HaltMovement = true;
		HaltRotation = false;
		HaltRightRotation = false;
		HaltLeftRotation = true;
		TankEncounter0.gameObject.SetActive(false);
		TurretMonitor.gameObject.SetActive(true);
		JoystickPressArrow.gameObject.SetActive(false);
		SetText("Move the joystick rightwards to rotate turret to its right");

		Right.gameObject.SetActive(true);
		StartCoroutine(TurnJoystick());

		Tank3.gameObject.SetActive(true);
		TankEncounter1.gameObject.SetActive(true);
		FindObjectOfType<TurretAimScript>().TargetTank(Tank2);
	}

	void OnLeftDone()
	{
		Left.gameObject.SetActive(false);
		Right.gameObject.SetActive(true);
		LeanTween.moveLocal(Right.gameObject, Right.localPosition + Vector3.right * 20f, 0.5f).setLoopPingPong();
		SetText("Move the joystick rightwards to rotate turret to its right");

		GAManager.LogDesignEvent("Welcome:Play:Battle:Joystick");
	}

	/// <summary>
	/// Ends the turret lesson for Tank1 and prompts firing. WaitTankKill(1) leads on to
	/// IntroduceZoom once Tank1 dies.
	/// </summary>
	void OnRightDone()
	{
		Left.gameObject.SetActive(false);
		Right.gameObject.SetActive(false);
		TurretMonitor.gameObject.SetActive(false);
		if (Tank1)
		{
			Tank1.gameObject.SetActive(true);
		}
		StartCoroutine(WaitTankKill(1));

		ButtonFire.gameObject.SetActive(true);
		SetText("Aim and hit fire button to eliminate enemy");
		FireButton.gameObject.SetActive(true);
		LeanTween.scale(FireButton.gameObject, Vector2.one * 0.7f, 0.5f).setLoopPingPong();
	}

	/// <summary>
	/// Same as OnRightDone, except that it waits on Tank2 with WaitTankKill(2), which leads on to
	/// IntroduceZoomOut.
	/// </summary>
	void OnRightDone2()
	{
		Left.gameObject.SetActive(false);
		Right.gameObject.SetActive(false);
		TurretMonitor.gameObject.SetActive(false);
		if (Tank1)
		{
			Tank1.gameObject.SetActive(true);
		}
		StartCoroutine(WaitTankKill(2));

		ButtonFire.gameObject.SetActive(true);
		SetText("Aim and hit fire button to eliminate enemy");
		FireButton.gameObject.SetActive(true);
		LeanTween.scale(FireButton.gameObject, Vector2.one * 0.7f, 0.5f).setLoopPingPong();
	}

	/// <summary>
	/// Like OnRightDone, but it does not reactivate Tank1.
	/// </summary>
	void ByPassLeftRightTurret()
	{
		Left.gameObject.SetActive(false);
		Right.gameObject.SetActive(false);
		TurretMonitor.gameObject.SetActive(false);
		
		StartCoroutine(WaitTankKill(1));
		
		ButtonFire.gameObject.SetActive(true);
		SetText("Aim and hit fire button to eliminate enemy");
		FireButton.gameObject.SetActive(true);
		LeanTween.scale(FireButton.gameObject, Vector2.one * 0.7f, 0.5f).setLoopPingPong();		
	}

	/// <summary>
	/// Polls every 2 seconds, so a step may start up to 2 s after the kill. A destroyed tank also
	/// ends the wait. Id 3 hides the parent of the text, which ends the tutorial's messages.
	/// </summary>
	IEnumerator WaitTankKill(int id)
    {
		if (id == 1)
		{
			while (Tank1 && Tank1.GetComponent<HealthController>().health > 0)
			{
				yield return new WaitForSeconds(2);
			}
			FireButton.gameObject.SetActive(false);
			TankEncounter2.gameObject.SetActive(true);

			GAManager.LogDesignEvent("Welcome:Play:Battle:Joystick:" + "FireTank" + 1);
			IntroduceZoom();
		}

		if (id == 2)
		{
			while (Tank2 && Tank2.GetComponent<HealthController>().health > 0)
			{
				yield return new WaitForSeconds(2);
			}
			// The concatenation gives "Welcome:Play:Battle:Joystick:FireTank1:Zoom:FireTank2".
			GAManager.LogDesignEvent("Welcome:Play:Battle:Joystick:" + "FireTank" + 1 + ":Zoom:" + "FireTank" + 2);
			IntroduceZoomOut();
		}

		if (id == 3)
		{
			while (Tank3 && Tank3.GetComponent<HealthController>().health > 0)
			{
				yield return new WaitForSeconds(2);
			}
			GAManager.LogDesignEvent("Welcome:Play:Battle:Joystick:" + "FireTank" + 1 + ":Zoom:" + "FireTank" + 2 + ":" + "FireTank" + 3);
			GAManager.LogDesignEvent("Welcome:Play:Battle:Joystick:" + "FireTank" + 1 + ":Zoom:" + "FireTank" + 2 + ":" + "FireTank" + 3 + ":Result");

			ZoomArrow.gameObject.SetActive(false);
			FireButton.gameObject.SetActive(false);
			TutorialText.transform.parent.gameObject.SetActive(false);
		}
	}

	void ContinuePath()
	{
		SetText("Good Job! Continue following the arrow trail");
		HaltMovement = false;
	}

	// Zoom Part

	void IntroduceZoom()
	{
		ZoomButton.gameObject.SetActive(true);
		ZoomArrow.gameObject.SetActive(true);
		LeanTween.scale(ZoomArrow.gameObject, Vector2.one * 0.7f, 0.5f).setLoopPingPong();

		SetText("Great! Hit Zoom button to target farther enemies");
		FireButton.gameObject.SetActive(false);
		ButtonFire.gameObject.SetActive(true);
		ButtonZoom.gameObject.SetActive(true);
		ZoomButton.gameObject.SetActive(true);
	}

	void IntroduceZoomOut()
	{
		ZoomArrow.gameObject.SetActive(true);
		LeanTween.scale(ZoomArrow.gameObject, Vector2.one * 0.7f, 0.5f).setLoopPingPong();

		SetText("Great! Now Hit Zoom button again to zoom out");
		FireButton.gameObject.SetActive(false);
		ButtonFire.gameObject.SetActive(true);
		ButtonZoom.gameObject.SetActive(true);
		ZoomButton.gameObject.SetActive(true);
	}

	/// <summary>
	/// Runs until the first zoom-out; ZoomDone then leaves later zoom changes alone.
	/// </summary>
	void OnZoomChanged(bool isZoomed)
	{
		if (ZoomDone)
		{
			return;
		}

		// Zooming in starts the Tank2 turret lesson.
		if (isZoomed)
		{
			OnTank2();
			GAManager.LogDesignEvent("Welcome:Play:Battle:Joystick:" + "FireTank" + 1 + ":Zoom");
			ZoomButton.gameObject.SetActive(false);
		}

		// Zooming out clears the movement and rotation halts, shows Tank3 and waits for its kill.
		if (!isZoomed)
		{
			FireButton.gameObject.SetActive(false);
			
			HaltMovement = false;
			HaltRotation = false;
			
			ButtonFire.gameObject.SetActive(true);
			SetText("Great Soldier! Now Eliminate the incoming tank as well by aiming and hiting Firing Button");
			TankEncounter3.gameObject.SetActive(false);
			Tank3.gameObject.SetActive(true);
			StartCoroutine(WaitTankKill(3));
			
			ZoomArrow.gameObject.SetActive(false);
			ZoomButton.gameObject.SetActive(false);
			FireButton.gameObject.SetActive(false);
			// Set last, so every later zoom change is ignored.
			ZoomDone = true;
		}
	}

	void SHowFiringPanel()
	{
		if (firingButtonHud != null)
		{
			firingButtonHud.SetActive(true);
		}
		
		if (firingButtonArrow != null)
		{
			firingButtonArrow.SetActive(true);
			LeanTween.scale(firingButtonArrow.gameObject, Vector2.one * 0.7f, 0.5f).setLoopPingPong();
		}
		
		// Invoke finds the method by this string. The string must match hideFiringRoow exactly, or
		// the arrow is never hidden.
		Invoke("hideFiringRoow", 10f);
	}

	void hideFiringRoow()
	{
		if (firingButtonArrow != null)
		{
			firingButtonArrow.SetActive(false);
		}
	}

	/// <summary>
	/// Compares by reference. Tank1 leads to the WaitTankKill(1) path and Tank2 to the
	/// WaitTankKill(2) path. Tank3, or any other transform, changes nothing.
	/// </summary>
	public void OnTargetAchieved(Transform tank)
	{
		if (tank == Tank1)
        {
			HaltMovement = true;
			HaltRotation = true;
			HaltLeftRotation = false;
			OnRightDone();
		}
		else if (tank == Tank2)
		{
			HaltMovement = true;
			HaltRotation = true;
			HaltLeftRotation = false;
			OnRightDone2();
		}
		else if (tank == Tank3)
        {
        }
	}

	void SetText(string text)
	{
		if (routine != null)
		{
			StopCoroutine(routine);
		}

		// The text goes through Constants.ResolveTextSize with 24 first, then types at 80
		// characters per second.
		routine = AnimateText(Constants.ResolveTextSize(text, 24), 80);
		StartCoroutine(routine);
	}

	/// <summary>
	/// Shows one more character on each step. For example, "Hi" shows "H" and then "Hi", 1/80 s
	/// apart. An empty string never enters the loop, so the previous text stays on screen.
	/// </summary>
	IEnumerator AnimateText(string text, int speed)
	{
		int length = 1;
		while (length <= text.Length)
		{
			TutorialText.text = text.Substring(0, length++);
			yield return new WaitForSeconds(1f / speed);
		}
	}
}
