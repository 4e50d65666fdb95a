/*
 * Drives the in-battle tutorial as a chain of steps, each started by an event or callback, and
 * each changes which prompts, arrows and buttons are shown. Start slides the panel in and asks the
 * player to drive. Tank-encounter events and OnTargetAchieved then lead through turning the turret
 * and firing at Tank1. The zoom events from CameraEffects lead to Tank2 and Tank3, and
 * WaitTankKill polls each target until it dies before opening the next step. The static Halt flags
 * hold each step's movement and rotation locks, and SetText types every prompt into TutorialText,
 * cancelling any prompt still being typed.
 */
using UnityEngine;
using System.Collections;

public class Tank3DGamePlayTutorial : MonoBehaviour
{
    public Transform ButtonFire;
    public Transform ButtonZoom;
    public Transform ButtonPause;
    public Transform Tank1;
    public Transform Tank2;
    public Transform Tank3;
    public GameObject fire;
    public GameObject firing;
    public Transform TankEncounter1;
    public Transform TankEncounter2;
    public Transform TankEncounter3;
    public Transform TankEncounter0;
    /// <summary>
    /// Public static locks shared by every instance; each tutorial step sets them, and OnDisable
    /// returns all four to false.
    /// </summary>
    public static bool HaltMovement = false;
    public static bool HaltRotation;
    public static bool HaltLeftRotation;
    public static bool HaltRightRotation;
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
    public GameObject firingButtonHud;
    public GameObject firingButtonArrow;
    public GameObject fireButtonRocket;
    /// <summary>
    /// Set once the zoom-out step has run; after that OnZoomChanged ignores every later zoom
    /// change.
    /// </summary>
    private bool ZoomDone;
    /// <summary>
    /// The prompt-typing coroutine now running, kept so SetText can stop it before starting the
    /// next one.
    /// </summary>
    private IEnumerator routine;


    #region Main Methods
    void OnEnable()
    {
        Tank3DEncounter.OnTankEncounter += OnTankEncounter;
        CameraEffects.OnZoomChanged += OnZoomChanged;
    }
    void OnDisable()
    {
        Tank3DEncounter.OnTankEncounter -= OnTankEncounter;
        CameraEffects.OnZoomChanged -= OnZoomChanged;

        // Needed because the flags are static: without this reset, a lock set partway through the
        // tutorial would outlive this component and any scene change.
        HaltMovement = false;
        HaltRotation = false;
        HaltLeftRotation = false;
        HaltRightRotation = false;
    }

    /// <summary>
    /// Unity runs an IEnumerator Start as a coroutine, so the waits pace the intro: 1 s pause, a 1
    /// s slide-in with a 1 s wait for it, the first prompt, 1.5 s, then the joystick hint.
    /// </summary>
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
        // Only rotation is locked at first; movement stays free so the player can drive along the
        // arrow trail.
        HaltRotation = true;
        TutorialText.text = string.Empty;
        // Moves the panel 300 units up so that the tween below slides it back down to where it
        // started.
        TutorialPanel.localPosition += Vector3.up * 300;
        yield return new WaitForSeconds(1f);
        LeanTween.moveLocalY(TutorialPanel.gameObject, TutorialPanel.localPosition.y - 300, 1f);
        yield return new WaitForSeconds(1f);
        SetText("Use Joystick to maneuvre tank along the arrow trail");
        ButtonFire.gameObject.SetActive(false);
        ButtonZoom.gameObject.SetActive(false);
        yield return new WaitForSeconds(1.5f);        

        JoystickPressArrow.gameObject.SetActive(true);
        StartCoroutine(MoveJoystick());
    }   
    /// <summary>
    /// Loops while the hint arrow is active. Each pass scales it to 0.7 over 0.5 s, raises it 90
    /// over 1.5 s and scales it back over 0.5 s, so the 2.5 s wait matches the whole chain; the
    /// loop ends once OnTankEncounter(0) hides the arrow.
    /// </summary>
    IEnumerator MoveJoystick()
    {
        while (JoystickPressArrow.gameObject.activeSelf == true)
        {
            LeanTween.scale(JoystickPressArrow.gameObject, Vector2.one * 0.7f, 0.5f).setOnComplete(() =>
            {
                LeanTween.moveLocalY(JoystickPressArrow.gameObject, JoystickPressArrow.transform.localPosition.y + 90, 1.5f).setOnComplete(() =>
                {
                    LeanTween.scale(JoystickPressArrow.gameObject, Vector2.one, 0.5f);
                });
            });
            yield return new WaitForSeconds(2.5f);
            // Moving the arrow back down 90 starts every pass from the same spot; without it the
            // arrow would creep 90 units higher each time.
            JoystickPressArrow.transform.localPosition = new Vector3(JoystickPressArrow.transform.localPosition.x, JoystickPressArrow.transform.localPosition.y - 90, JoystickPressArrow.transform.localPosition.z);
        }
    }
   
    /// <summary>
    /// Animates the Left hint while it is active, then the Right hint while that one is active. It
    /// uses the same 2.5 s pattern as MoveJoystick but slides 120 units sideways; if Left is
    /// already hidden, the first loop is skipped and only Right plays.
    /// </summary>
    IEnumerator TurnJoystick()
    {
        while (Left.gameObject.activeSelf == true)
        {
            LeanTween.scale(Left.gameObject, Vector2.one * 0.7f, 0.5f).setOnComplete(() =>
            {
                LeanTween.moveLocalX(Left.gameObject, Left.transform.localPosition.x - 120, 1.5f).setOnComplete(() =>
                {
                    LeanTween.scale(Left.gameObject, Vector2.one, 0.5f);
                });
            });
            yield return new WaitForSeconds(2.5f);
            Left.transform.localPosition = new Vector3(Left.transform.localPosition.x + 120,Left.transform.localPosition.y,Left.transform.localPosition.z);
        }
        while (Right.gameObject.activeSelf == true)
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
    void Update()
    {
    }

    /// <summary>
    /// Reacts to encounter triggers by id; ids 2 and 3 do nothing here.
    /// </summary>
    void OnTankEncounter(int id)
    {
        // Encounter 0 stops the tank and unlocks rotation but keeps rotation to the right locked,
        // so only a left turn works. It swaps the drive hint for the left-turn hint, shows Tank3
        // and the next encounter, and aims the turret helper at Tank1.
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
            // Unity treats a destroyed Tank1 as false, so this shortcut only runs while Tank1
            // still exists and has health above zero.
            if (Tank1 && Tank1.GetComponent<HealthController>().health > 0f)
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
    /// Zoom-in step: hides the zoom controls and locks rotation to the left so only a right turn
    /// works. It then shows the right-turn hint and aims the turret helper at Tank2.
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
        fireButtonRocket.SetActive(false);
        SetText("Move the joystick rightwards to rotate turret to its right");
        Right.gameObject.SetActive(true);
        StartCoroutine(TurnJoystick());
        TankEncounter1.gameObject.SetActive(true);
        FindObjectOfType<TurretAimScript>().TargetTank(Tank2);
    }

    /// <summary>
    /// Passes the hint from Left to Right and sets Right bobbing 20 units sideways, 0.5 s each way.
    /// </summary>
    void OnLeftDone()
    {
        fireButtonRocket.SetActive(false);
        Left.gameObject.SetActive(false);
        Right.gameObject.SetActive(true);
        LeanTween.moveLocal(Right.gameObject, Right.localPosition + Vector3.right * 20, 0.5f).setLoopPingPong();
        SetText("Move the joystick rightwards to rotate turret to its right");

        GAManager.LogDesignEvent("Welcome:Play:Battle:Joystick");
    }
    /// <summary>
    /// Runs when the turret is on Tank1: clears the turn hints, shows Tank1 if it still exists,
    /// starts waiting for its death and brings in the fire button with a pulsing rocket hint.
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
        SetText("Great ! There is a enemy tank ready to attack. Destroy it !");
        fireButtonRocket.SetActive(true);
        // Sets a fixed world position for this step, whereas OnRightDone2 places the button by
        // local position.
        FireButton.gameObject.transform.position = new Vector3(-1.9f, 5438.5f, 719.9f);
        LeanTween.scale(fireButtonRocket.gameObject, Vector2.one * 0.7f, 0.5f).setLoopPingPong();
    }
    /// <summary>
    /// Tank2 version of OnRightDone: waits on Tank2's death instead and shows the firing HUD and a
    /// pulsing fire button at fixed local positions.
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
        SetText("Great ! There is a soldier standing. Kill it");
        firingButtonHud.SetActive(true);
        firingButtonHud.transform.localPosition = new Vector3(203.4f,-167.5f,109.9f);
        FireButton.gameObject.SetActive(true);
        FireButton.gameObject.transform.localPosition = new Vector3(-146, 5438.5f, 719.3f);
        LeanTween.scale(FireButton.gameObject, Vector2.one * 0.7f, 0.5f).setLoopPingPong();

    }

    /// <summary>
    /// Taken when encounter 1 is reached while Tank1 is alive: drops the turret-turning hints and
    /// goes straight to waiting for Tank1 to be destroyed.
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
    /// Polls every 2 s until the target is destroyed or its health is no longer above zero, then
    /// opens the next step. Id 1 brings in zoom, id 2 asks for a zoom-out, and id 3 ends the
    /// tutorial.
    /// </summary>
    IEnumerator WaitTankKill(int id)
    {
        if (id == 1)
        {
            while (Tank1 && Tank1.GetComponent<HealthController>().health > 0f)
            {
                yield return new WaitForSeconds(2f);
            }
            FireButton.gameObject.SetActive(false);
            TankEncounter2.gameObject.SetActive(true);
            GAManager.LogDesignEvent("Welcome:Play:Battle:Joystick:" + "FireTank" + id);
            IntroduceZoom();
            FindObjectOfType<tempEvent>().TutorialZoomDummy();
        }
        if (id == 2)
        {
            while (Tank2 && Tank2.GetComponent<HealthController>().health > 0f)
            {
                yield return new WaitForSeconds(2f);
            }
            // Adds to the analytics path logged when Tank1 fell, giving
            // Welcome:Play:Battle:Joystick:FireTank1:Zoom:FireTank2.
            GAManager.LogDesignEvent("Welcome:Play:Battle:Joystick:" + "FireTank" + 1 + ":Zoom" + ":" + "FireTank" + 2);
            IntroduceZoomOut();
        }
        if (id == 3)
        {
            while (Tank3 && Tank3.GetComponent<HealthController>().health > 0f)
            {
                yield return new WaitForSeconds(2f);
            }
            GAManager.LogDesignEvent("Welcome:Play:Battle:Joystick:" + "FireTank" + 1 + ":Zoom" + ":" + "FireTank" + 2 + ":" + "FireTank" + 3);
            GAManager.LogDesignEvent("Welcome:Play:Battle:Joystick:" + "FireTank" + 1 + ":Zoom" + ":" + "FireTank" + 2 + ":" + "FireTank" + 3 + ":" + "Result");
            ZoomArrow.gameObject.SetActive(false);
            FireButton.gameObject.SetActive(false);
            // Hiding the text's parent removes the whole prompt panel once the last tank is gone.
            TutorialText.transform.parent.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Unlocks movement again and shows a follow-the-trail prompt.
    /// </summary>
    void ContinuePath()
    {
        SetText("Good Job! Continue following the arrow trail");
        HaltMovement = false;
    }

    /// <summary>
    /// Shows a pulsing zoom hint; the next zoom-in reaches OnZoomChanged, which moves on to
    /// OnTank2.
    /// </summary>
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
    /// <summary>
    /// Uses the same controls as IntroduceZoom with a zoom-out prompt; the zoom-out then reaches
    /// the second branch of OnZoomChanged.
    /// </summary>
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
    /// A zoom-in moves to Tank2 and a zoom-out moves to Tank3; ZoomDone then leaves later zoom
    /// changes alone.
    /// </summary>
    void OnZoomChanged(bool isZoomed)
    {
        if (ZoomDone)
        {
            return;
        }
        if (isZoomed == true)
        {
            OnTank2();
            GAManager.LogDesignEvent("Welcome:Play:Battle:Joystick:" + "FireTank" + 1 + ":Zoom");
            ZoomButton.gameObject.SetActive(false);
        }
        // Zoom-out step: frees movement and rotation, brings in Tank3 and starts waiting for its
        // death. Setting ZoomDone makes this branch run once.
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
            HaltRightRotation = false;
            FireButton.gameObject.SetActive(false);
            ZoomDone = true;
        }
    }

    /// <summary>
    /// Shows the firing HUD and a pulsing arrow, then hides the arrow after 10 s.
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
        // Invoke finds the method by its name string, so renaming hideFiringRoow would stop the
        // arrow from being hidden, with no compile error.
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
    /// Called with the tank the turret has reached. Tank1 and Tank2 each lock movement and rotation
    /// and go to their firing step; Tank3 does nothing.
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
            WaitTankKill(2);
        }
        else if (tank == Tank3)
        {
        }
    }
    /// <summary>
    /// The old routine must stop first: both would write TutorialText.text, mixing two prompts
    /// character by character.
    /// </summary>
    private void SetText(string text)
    {
        if (routine != null)
        {
            StopCoroutine(routine);
        }
        routine = AnimateText(Constants.ResolveTextSize(text, 24), 80);
        StartCoroutine(routine);
    }
    /// <summary>
    /// At speed 80 each character waits 1/80 s, so an 80-character prompt takes about one second to
    /// appear.
    /// </summary>
    IEnumerator AnimateText(string text, int speed)
    {
        for (int i = 1; i <= text.Length; ++i)
        {
            TutorialText.text = text.Substring(0, i);
            yield return new WaitForSeconds(1f / speed);
        }
    }
    #endregion
}
