// Replaces CN Controls' CNJoystick (on-screen touch joystick); the touch screen is a device, so the host drags and lifts it.
using UnityEngine;

public delegate void JoystickMoveEventHandler(Vector3 dragVector);
public delegate void FingerLiftedEventHandler();

public class CNJoystick : MonoBehaviour
{
	public event JoystickMoveEventHandler JoystickMovedEvent;
	public event FingerLiftedEventHandler FingerLiftedEvent;
	bool fingerDown;
	Vector3 dragVector;

	/// <summary>
	/// Host: holds a finger on the stick, dragged by dragVector (each axis -1 to 1); the stick
	/// reports it every frame until Lift.
	/// </summary>
	public void Drag(Vector3 dragVector)
	{
		fingerDown = true;
		this.dragVector = dragVector;
	}

	/// <summary>
	/// Host: lifts the finger off the stick.
	/// </summary>
	public void Lift()
	{
		fingerDown = false;
		if (FingerLiftedEvent != null)
			FingerLiftedEvent();
	}

	void Update()
	{
		if (fingerDown && JoystickMovedEvent != null)
			JoystickMovedEvent(dragVector);
	}
}
