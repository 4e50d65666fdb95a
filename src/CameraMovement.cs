/*
 * A component with no behaviour: its constructor is empty and it defines no Unity messages.
 */
using UnityEngine;

public class CameraMovement : MonoBehaviour { 

	public CameraMovement () {	

	}
}
