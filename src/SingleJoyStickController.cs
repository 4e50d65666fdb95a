/*
 * Drives a tank and its turret from an on-screen joystick. The joystick's move event only stores
 * the latest drag vector. Update reads it, clears any axes blocked by tutorial flags, drives
 * forward or back from the vertical axis and turns the turret from the horizontal axis. It then
 * adjusts the engine and turret sounds and zeroes the vector, so a drag acts only in frames where
 * a move event arrived. The turret's world yaw is kept in turretY and re-applied each frame on top
 * of the body's tilt.
 */
using UnityEngine;
using System;

public class SingleJoyStickController : MonoBehaviour
{
    public CNJoystick joystick;
    public AudioSource turretRotate;
    bool isTurretRotate = false;
    /// <summary>
    /// Drags shorter than this count as released and idle the tank.
    /// </summary>
    private const float touchForce = 0.1f;
	private const float touchX = 60f;
	private const float touchY = 50f;
	private const float turretTorque = 15f;

    public TankController Tank;
    public GameObject TankBody;
    private GameObject turret;
    private float turretY;
    /// <summary>
    /// These static hooks receive the yaw change, in degrees, applied to the turret this frame.
    /// </summary>
    public static Action<float> OnTurnTurretRight = null;
    public static Action<float> OnTurnTurretLeft = null;
    /// <summary>
    /// Change in turret yaw, in degrees, since the last sound update that is needed before the
    /// turret sound fades in.
    /// </summary>
    public float angularThreshold;
    private Vector3 DragVector;
    private float PreviousY;
    private float PreviousX;

    private float DirectionX;
    private float DirectionY;

    Tank3DSoundManager soundManager;
    private void OnFingerLifted()
    {
    }

	private void OnEnable() 
	{
		joystick.JoystickMovedEvent 	+= new JoystickMoveEventHandler( OnMove );
		joystick.FingerLiftedEvent		+= new FingerLiftedEventHandler( OnFingerLifted );
        
	}

    private void OnDisable()
    {
        // Unsubscribing with a new delegate works because delegates compare equal by target and
        // method.
        joystick.JoystickMovedEvent -= new JoystickMoveEventHandler(OnMove);
        joystick.FingerLiftedEvent -= new FingerLiftedEventHandler(OnFingerLifted);
    }

    private void OnMove(Vector3 dragVector)
    {
        DragVector = dragVector;
    }


    // Use this for initialization
    void Start()
    {
        turret = Tank.TankTurret;
        // Starting world yaw. Later frames add to this value instead of reading the transform
        // back.
        turretY = turret.transform.rotation.eulerAngles.y;
        soundManager = FindObjectOfType<Tank3DSoundManager>();
    }
    float lastDragY;
    float lastDragX;
	static bool isDriving;
    Vector3 prevRotation;
    // Update is called once per frame
    void Update()
    {
        if (Tank3DGamePlayTutorial.HaltMovement)
            DragVector = new Vector3(DragVector.x, 0, DragVector.z);
        if (Tank3DGamePlayTutorial.HaltRotation)
            DragVector = new Vector3(0, DragVector.y, DragVector.z);
        if (Tank3DGamePlayTutorial.HaltLeftRotation && DragVector.x < 0)
            DragVector = new Vector3(0, DragVector.y, DragVector.z);
        if (Tank3DGamePlayTutorial.HaltRightRotation && DragVector.x > 0)
            DragVector = new Vector3(0, DragVector.y, DragVector.z);
        // The engine sound fades out when the vertical drag is unchanged from last frame and
        // within 0.1 of zero; otherwise it plays and fades in.
        if(lastDragY == DragVector.y && lastDragY < 0.1f && lastDragY > -0.1f)
        {
            soundManager.TankMove.volume = Mathf.Lerp(soundManager.TankMove.volume, 0, Time.deltaTime);
        }
        else
        {
            soundManager.Play(Tank3DSoundManager.Sound.TankMove);
            soundManager.TankMove.volume = Mathf.Lerp(soundManager.TankMove.volume, 1, Time.deltaTime);
        }
        lastDragY = DragVector.y;
        // Inside the 0.1 dead zone the tank idles and the turret holds its stored yaw.
        if (DragVector.magnitude < touchForce)
        {
			isDriving = false;
            Tank.setIdle();
            // Setting world angles from the body's pitch and roll, then zeroing local X and Z,
            // keeps the turret flat on the hull while holding its world yaw.
            turret.transform.eulerAngles = new Vector3(TankBody.transform.rotation.eulerAngles.x, turretY, TankBody.transform.rotation.eulerAngles.z);
            turret.transform.localEulerAngles = new Vector3(0, turret.transform.localRotation.eulerAngles.y, 0);
        }
        else
        {
            // Only drags past 0.3 up or down move the tank. Between the dead zone and 0.3, only
            // the turret turns.
            if (DragVector.y > 0.3)
            {
                Tank.followTurret();
                //updating turret rot
                turret.transform.eulerAngles = new Vector3(TankBody.transform.rotation.eulerAngles.x, turretY, TankBody.transform.rotation.eulerAngles.z);
                turret.transform.localEulerAngles = new Vector3(0, turret.transform.localRotation.eulerAngles.y, 0);
                isDriving = true;
            }
            if (DragVector.y < -0.3)
            {
                Tank.moveBackward();
                turret.transform.eulerAngles = new Vector3(TankBody.transform.rotation.eulerAngles.x, turretY, TankBody.transform.rotation.eulerAngles.z);
                turret.transform.localEulerAngles = new Vector3(0, turret.transform.localRotation.eulerAngles.y, 0);
                isDriving = true;
            }
            lastDragX = DragVector.x;
            if (DragVector.x > 0)
            {
                // Each yaw step is drag x times turretTorque times frame time; for example, 1 × 15
                // × 0.02 = 0.3 degrees.
                turretY = turretY + DragVector.x * turretTorque * Time.deltaTime;
                if (null != OnTurnTurretRight)
                    OnTurnTurretRight.Invoke(DragVector.x * turretTorque * Time.deltaTime);
                turret.transform.eulerAngles = new Vector3(TankBody.transform.rotation.eulerAngles.x, turretY, TankBody.transform.rotation.eulerAngles.z);
                turret.transform.localEulerAngles = new Vector3(0, turret.transform.localRotation.eulerAngles.y, 0);
            }
            else if (DragVector.x < 0)
            {
                turretY = turretY + DragVector.x * turretTorque * Time.deltaTime;
                if (null != OnTurnTurretLeft)
                    OnTurnTurretLeft.Invoke(DragVector.x * turretTorque * Time.deltaTime);
                turret.transform.eulerAngles = new Vector3(TankBody.transform.rotation.eulerAngles.x, turretY, TankBody.transform.rotation.eulerAngles.z);
                turret.transform.localEulerAngles = new Vector3(0, turret.transform.localRotation.eulerAngles.y, 0);
            }
        }
        // prevRotation updates only when the threshold is crossed, so slow turning builds up until
        // it does. Volume changes by 4 times the frame time, and while turning the engine volume
        // is set to the same value.
        if (Mathf.Abs(prevRotation.y - turret.transform.eulerAngles.y) > angularThreshold)
        {
            float volume = Mathf.Lerp(turretRotate.volume, 1, Time.deltaTime * 4);
            soundManager.TankMove.volume = volume;
            turretRotate.volume = volume;
            prevRotation = turret.transform.eulerAngles;
        }
        else
        {
            turretRotate.volume = Mathf.Lerp(turretRotate.volume, 0, Time.deltaTime * 4);
        }
        // Clearing the drag means the next frame sees zero unless OnMove fires again.
        DragVector = Vector3.zero;
    }
}
