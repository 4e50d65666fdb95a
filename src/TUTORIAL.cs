/*
 * Runs a step-by-step tank tutorial. Start slides the panel in and prompts driving. Encounter ids
 * from Tank3DEncounter, zoom changes from CameraEffects and the public OnTargetAchieved then move
 * it through turret rotation, firing, zoom and a last tank. WaitTankKill coroutines poll enemy
 * health and hand over to the next step. Each step sets the public static Halt flags to block or
 * allow movement and rotation, and every prompt goes through SetText.
 */
using UnityEngine;
using System.Collections;

public class TUTORIAL : MonoBehaviour
{
    public Transform ButtonFire, ButtonZoom, ButtonPause, Tank1, Tank2, Tank3;
    public Transform TankEncounter1, TankEncounter2, TankEncounter3, TankEncounter0;
    /// <summary>
    /// These are static, so they outlive this object. OnDisable resets them all.
    /// </summary>
    public static bool HaltRotation, HaltLeftRotation, HaltRightRotation, HaltMovement = false;
    public Transform ArrowAnimator;
    public Tank3DTurretRotationMonitor TurretMonitor;
    public TextMesh TutorialText;
    public Transform FireButton, ZoomButton, Left, Right, JoystickPressArrow, ZoomArrow;
    public Transform TutorialPanel;
    public GameObject firingButtonHud, firingButtonArrow;
    /// <summary>
    /// Only a zoom-out sets this; zoom-ins leave it false.
    /// </summary>
    bool ZoomDone;
    void OnEnable()
    {
        Debug.LogError("Tutorial Enable");

        // Both events are static and keep a reference to this instance until OnDisable removes
        // these same handlers.
        Tank3DEncounter.OnTankEncounter += OnTankEncounter;
        CameraEffects.OnZoomChanged += OnZoomChanged;
    }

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
        // Turret rotation stays blocked while driving; encounter id 0 clears it.
        HaltRotation = true;
        TutorialText.text = string.Empty;

        // Raising the panel by 300 lets the tween below bring it back to its placed position over
        // one second; the next wait lets that tween finish before the first prompt types.
        TutorialPanel.localPosition += Vector3.up * 300;
        yield return new WaitForSeconds(1);
        LeanTween.moveLocalY(TutorialPanel.gameObject, TutorialPanel.localPosition.y - 300, 1);
        yield return new WaitForSeconds(1);
        SetText("Use Joystick to maneuvre tank along the arrow trail");
        ButtonFire.gameObject.SetActive(false);
        ButtonZoom.gameObject.SetActive(false);



        yield return new WaitForSeconds(1.5f);

        JoystickPressArrow.gameObject.SetActive(true); 
        StartCoroutine(MoveJoystick());
				 
	}

    /// <summary>
    /// Each pass shrinks the arrow to 0.7 in 0.5 s, moves it up 90 over 1.5 s and grows it back in
    /// 0.5 s, filling the 2.5 s wait; the arrow then snaps 90 down. Deactivating the arrow ends the
    /// loop after the current pass.
    /// </summary>
    IEnumerator MoveJoystick()
    {
        while (JoystickPressArrow.gameObject.activeSelf)
        {
            LeanTween.scale(JoystickPressArrow.gameObject, Vector2.one * 0.7f, 0.5f).setOnComplete(
                 () =>
            {
                LeanTween.moveLocalY(JoystickPressArrow.gameObject, JoystickPressArrow.transform.localPosition.y + 90, 1.5f).setOnComplete(
                    () =>
                {
                    LeanTween.scale(JoystickPressArrow.gameObject, Vector2.one, 0.5f);
                }
                    );
            }
                );
            yield return new WaitForSeconds(2.5f);
            JoystickPressArrow.transform.localPosition = new Vector3(JoystickPressArrow.transform.localPosition.x, JoystickPressArrow.transform.localPosition.y - 90, JoystickPressArrow.transform.localPosition.z);
        }
    }

    /// <summary>
    /// Same 2.5 s cycle as MoveJoystick, shifting 120 on x, first for Left while it is active, then
    /// for Right. If Left is inactive at start, as from OnTank2, only Right animates.
    /// </summary>
    IEnumerator TurnJoystick()
    {
        while (Left.gameObject.activeSelf)
        {
            LeanTween.scale(Left.gameObject, Vector2.one * 0.7f, 0.5f).setOnComplete(
                () =>
            {
                LeanTween.moveLocalX(Left.gameObject, Left.transform.localPosition.x - 120, 1.5f).setOnComplete(
                    () =>
                {
                    LeanTween.scale(Left.gameObject, Vector2.one, 0.5f);
                }
                    );
            }
                );
            yield return new WaitForSeconds(2.5f);
            Left.transform.localPosition = new Vector3(Left.transform.localPosition.x + 120, Left.transform.localPosition.y, Left.transform.localPosition.z);
        }
        while (Right.gameObject.activeSelf)
        {
            Debug.LogError(FindObjectOfType<TurretAimScript>().target.name);
            // On each Right pass, an aim target whose root is named SoldierPrefab halts movement
            // and all rotation.
            if (FindObjectOfType<TurretAimScript>().target.transform.root.name == "SoldierPrefab")
            {
                HaltMovement = true;
                HaltRightRotation = true;
                HaltRotation = true;

            }
            LeanTween.scale(Right.gameObject, Vector2.one * 0.7f, 0.5f).setOnComplete(
                () =>
            {
                LeanTween.moveLocalX(Right.gameObject, Right.transform.localPosition.x + 120, 1.5f).setOnComplete(
                    () =>
                {
                    LeanTween.scale(Right.gameObject, Vector2.one, 0.5f);
                }
                    );
            }
                );
            yield return new WaitForSeconds(2.5f);
            Right.transform.localPosition = new Vector3(Right.transform.localPosition.x - 120, Right.transform.localPosition.y, Right.transform.localPosition.z);
        }
    }
    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// The id is the remaining enemy count wrapped into 0–3, resent every 5 s while the player
    /// stays in the zone, so one id can arrive several times. Id 0 starts the left-rotation step
    /// against Tank1. Id 1 goes straight to firing if Tank1 still has health. Ids 2 and 3 do
    /// nothing.
    /// </summary>
    void OnTankEncounter(int id)
    {
        Debug.LogError("ID = " + id);
        if (id == 0)
        {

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
            // A destroyed Tank1 tests false here, so GetComponent is never called on it.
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
    /// Mirrors encounter 0 for right rotation against Tank2, with left rotation halted instead.
    /// Reached from OnLeftDone and from a zoom-in.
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

   
    

    /// <summary>
    /// Runs once WaitTankKill(1) sees Tank1 gone; OnTank2's prompt replaces the one set here.
    /// </summary>
    void OnLeftDone()
    {
        HaltMovement = true;
        HaltRotation = false;
        HaltRightRotation = false;
        Right.gameObject.SetActive(true);
        LeanTween.moveLocal(Right.gameObject, Right.localPosition + Vector3.right * 20, 0.5f).setLoopPingPong();
        SetText("Move the joystick rightwards to rotate turret to its right");
        
            OnTank2();
        GAManager.LogDesignEvent ("Welcome:Play:Battle:Joystick");
    }

    /// <summary>
    /// Runs when the aim reaches Tank1. It hides the rotation hints and polls Tank1 so that its
    /// death moves on to the Tank2 step.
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
    /// Same as OnRightDone, but polls Tank2, whose death only logs an event.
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
    /// Like OnRightDone, but leaves Tank1's active state unchanged.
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
    /// Polls every 2 s until the tank is destroyed or its health is 0 or less. Id 1 then chains to
    /// OnLeftDone, id 2 only logs, and id 3 logs and hides TutorialText's parent. Other ids do
    /// nothing. Several callers start ids 2 and 3, so one tank can have two pollers.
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
            GAManager.LogDesignEvent ("Welcome:Play:Battle:Joystick:" + "FireTank" + 1 );
            OnLeftDone();
        }

        if (id == 2)
        {
            while (Tank2 && Tank2.GetComponent<HealthController>().health > 0)
            {
                yield return new WaitForSeconds(2);
            }


            GAManager.LogDesignEvent ("Welcome:Play:Battle:Joystick:" + "FireTank" + 1+":Zoom:"+"FireTank"+2 );
        }
        if (id == 3)
        {
            while (Tank3 && Tank3.GetComponent<HealthController>().health > 0)
            {
                yield return new WaitForSeconds(2);
            }

			GAManager.LogDesignEvent ("Welcome:Play:Battle:Joystick:" + "FireTank" + 1+":Zoom:"+"FireTank"+2 +":" + "FireTank"+3);
			GAManager.LogDesignEvent ("Welcome:Play:Battle:Joystick:" + "FireTank" + 1+":Zoom:"+"FireTank"+2 +":" + "FireTank"+3+":Result" );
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

    void IntroduceMachineGun()
    {
        SetText("Great ! There is a soldier standing. Kill it");
        Left.gameObject.transform.position = new Vector3(-56f, 5396.5f, 719.9f);
        Left.gameObject.SetActive(true);
    }

    /// <summary>
    /// Starts polling Tank2 and pulses the zoom hint; the zoom-in itself arrives through
    /// OnZoomChanged.
    /// </summary>
    void IntroduceZoom()
    {
        StartCoroutine(WaitTankKill(2));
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
        StartCoroutine(WaitTankKill(3));

        ZoomArrow.gameObject.SetActive(true);
        LeanTween.scale(ZoomArrow.gameObject, Vector2.one * 0.7f, 0.5f).setLoopPingPong();
        SetText("Great! Now Hit Zoom button again to zoom out");
        FireButton.gameObject.SetActive(false);
        ButtonFire.gameObject.SetActive(true);
        ButtonZoom.gameObject.SetActive(true);
        ZoomButton.gameObject.SetActive(true);
    }

    void hitSoldier()
    {
        Left.gameObject.SetActive(true);
    }

    /// <summary>
    /// Zooming in starts the Tank2 step. Zooming out releases the controls and starts the Tank3
    /// step; later zoom changes are left alone.
    /// </summary>
    void OnZoomChanged(bool isZoomed)
    {
        if (ZoomDone)
        {
            return;
        }
        if (isZoomed)
        {

            OnTank2();
            GAManager.LogDesignEvent ("Welcome:Play:Battle:Joystick:" + "FireTank" + 1+":Zoom");
            ZoomButton.gameObject.SetActive(false);
        }
        if (!isZoomed)
        {
            // Only the movement and general rotation halts clear; the left and right halts keep
            // their earlier values.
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
            ZoomDone = true;
        }
    }

    /// <summary>
    /// The null checks let either object be unassigned. The arrow is hidden again after 10 s, but
    /// the HUD stays.
    /// </summary>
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
        // Invoke finds the method by name, so this string must match it exactly.
        Invoke("hideFiringRoow", 10);
    }

    void hideFiringRoow()
    {
        if (firingButtonArrow != null)
        {
            firingButtonArrow.SetActive(false);
        }
    }

    /// <summary>
    /// For Tank1 or Tank2, it freezes movement and rotation but clears the left-rotation halt, then
    /// moves to that tank's firing step. Any other transform is ignored.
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

    /// <summary>
    /// Stopping the previous coroutine keeps one writer on TutorialText, so a new prompt cuts off
    /// an unfinished one. At speed 80 each character takes 1/80 s, so 40 characters take 0.5 s.
    /// </summary>
    private void SetText(string text)
    {
        if (routine != null)
        {
            StopCoroutine(routine);
        }
        routine = this.AnimateText(Constants.ResolveTextSize(text, 24), 80);
        StartCoroutine(routine);
    }

    IEnumerator routine;
    /// <summary>
    /// Writes ever longer prefixes, starting at one character. An empty string writes nothing and
    /// leaves the old text.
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
