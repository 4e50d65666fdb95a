/*
 * Reads the keyboard each frame and turns it into calls on the assigned TankController: Space
 * fires, A and D turn the turret while held, and the arrow keys drive.
 */
using UnityEngine;

public class KeyBoardController : MonoBehaviour
{
    public TankController Tank;

    // Update is called once per frame
    void Update()
    {
        #region rocketfire
        if (Input.GetKeyDown(KeyCode.Space))
        {
            // The camera shakes before the shot; this needs a CameraEffects component on the
            // MainCamera-tagged object.
            GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraEffects>().fireShakeCamera();

            Tank.fireRocket();
        }
        #endregion

        #region turn turret around
        if (Input.GetKey(KeyCode.A))
        {
            Tank.turnTurretLeft();
        }
        if (Input.GetKey(KeyCode.D))
        {
            Tank.turnTurretRight();
        }
        #endregion

        #region move tank around
        // Releasing any arrow idles the tank first. An arrow still held is checked afterwards in
        // the same frame and restores its movement.
        if (Input.GetKeyUp(KeyCode.UpArrow) || Input.GetKeyUp(KeyCode.DownArrow)
            || Input.GetKeyUp(KeyCode.LeftArrow) || Input.GetKeyUp(KeyCode.RightArrow))
        {
            Tank.setIdle();
        }
        if (Input.GetKey(KeyCode.UpArrow))
        {
            Tank.moveForward();
        }
        if (Input.GetKey(KeyCode.DownArrow))
        {
            Tank.moveBackward();
        }
        if (Input.GetKey(KeyCode.RightArrow))
        {
            Tank.moveRight();
        }
        if (Input.GetKey(KeyCode.LeftArrow))
        {
            Tank.moveLeft();
        }
        #endregion

    }
}
