using UnityEngine;

/// <summary>
/// Moves, turns and fires the tank for its controllers; speeds are per second, so movement does
/// not depend on the frame rate.
/// </summary>
public class TankController : MonoBehaviour
{
    public GameObject TankTurret;
    public float moveSpeed = 10f;
    public float turnSpeed = 45f;
    public float turretSpeed = 30f;

    Tank3DSoundManager soundManager;

    void Start()
    {
        soundManager = FindObjectOfType<Tank3DSoundManager>();
    }

    public void moveForward()
    {
        Move(transform.forward * moveSpeed);
    }

    public void moveBackward()
    {
        Move(transform.forward * -moveSpeed);
    }

    public void moveLeft()
    {
        Turn(transform, -turnSpeed);
        soundManager.Play(Tank3DSoundManager.Sound.TankMove);
    }

    public void moveRight()
    {
        Turn(transform, turnSpeed);
        soundManager.Play(Tank3DSoundManager.Sound.TankMove);
    }

    /// <summary>
    /// Drives the way the turret faces while the hull turns toward it at turnSpeed.
    /// </summary>
    public void followTurret()
    {
        Vector3 heading = TankTurret.transform.forward;
        float step = turnSpeed * Time.deltaTime;
        transform.Rotate(new Vector3(0, Mathf.Clamp(Utility.GetSignedDegreeAngle(transform.forward, heading), -step, step), 0), Space.World);
        Move(heading * moveSpeed);
    }

    /// <summary>
    /// The tank only moves while a move is called each frame, so idling just stops the engine sound.
    /// </summary>
    public void setIdle()
    {
        soundManager.Stop(Tank3DSoundManager.Sound.TankMove);
    }

    public void turnTurretLeft()
    {
        Turn(TankTurret.transform, -turretSpeed);
    }

    public void turnTurretRight()
    {
        Turn(TankTurret.transform, turretSpeed);
    }

    /// <summary>
    /// Fires every launcher under the tank, e.g. the one on the turret tip.
    /// </summary>
    public void fireRocket()
    {
        foreach (HelicopterRocketController launcher in GetComponentsInChildren<HelicopterRocketController>())
            launcher.fire();
        soundManager.Play(Tank3DSoundManager.Sound.TankFire);
    }

    void Move(Vector3 velocity)
    {
        transform.position += velocity * Time.deltaTime;
        soundManager.Play(Tank3DSoundManager.Sound.TankMove);
    }

    void Turn(Transform part, float speed)
    {
        part.Rotate(new Vector3(0, speed * Time.deltaTime, 0), Space.Self);
    }
}
