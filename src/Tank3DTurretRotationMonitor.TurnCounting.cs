/*
 * Tracks turret turns from the joystick. Left angles add up until the total goes below -20, and
 * only then are right angles added until the total goes above 20. Right is reset to 0 when the
 * left part finishes, so right turns made early do not count.
 */
using UnityEngine;

public partial class Tank3DTurretRotationMonitor : MonoBehaviour
{
	float Left, Right;
	bool IsLeftDone, IsRightDone;
	float LearnThreshold = 20f;

	public static System.Action OnLeftDone;
	public static System.Action OnRightDone;

	void OnEnable()
	{
		SingleJoyStickController.OnTurnTurretLeft += OnTurnTurretLeft;
		SingleJoyStickController.OnTurnTurretRight += OnTurnTurretRight;
	}
	void OnDisable()
	{
		SingleJoyStickController.OnTurnTurretLeft -= OnTurnTurretLeft;
		SingleJoyStickController.OnTurnTurretRight -= OnTurnTurretRight;
	}

	void Start()
	{
		
	}

	void Update()
	{

	}

	void OnTurnTurretLeft(float angle)
	{
		if (IsLeftDone)
		{
			return;
		}

		Left += angle;

		// For example, left turns of -8, -9 and -5 add up to -22, which is below -20, so the left
		// part is done.
		if (Left < -LearnThreshold)
		{
			IsLeftDone = true;
			Right = 0;
		}
	}
	void OnTurnTurretRight(float angle)
	{
		if (!IsLeftDone || IsRightDone)
		{
			return;
		}

		Right += angle;

		if (Right > LearnThreshold)
		{
			IsRightDone = true;
		}
	}
}
