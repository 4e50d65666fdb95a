/*
 * Places an aim marker over the first helicopter that is on screen and in range. Start finds the
 * marker under the enemy tank's health bar and picks the camera tagged "cam". Every LateUpdate
 * then rebuilds the list of objects tagged "heli", and AimAir gives the first match, or null, to
 * SetAim. SetAim moves the marker to that helicopter's screen position and records it as target,
 * which _Target exposes.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Aim sprite used for "fake" targeting: used with bullets
/// Sets aim sprite in fake world position
/// </summary>
public class AntiAirFireScript : MonoBehaviour
{
		float targetRetireTime;
		List<GameObject> helicopters;
		private Camera MainCameraObject;
		private Vector3 screenPos;
		public GameObject AimSprite;

		public GameObject cTarget;
		public bool isTargeted;
		private bool isLocked;

    public GameObject target;
	//The target for the ai to shoot
		public GameObject _Target {
				get { return target;}

		}

		private RocketController _RocketCont;

		void Start ()
		{
				// Only the first object tagged EnemyTank is used. The marker is the "Aim2" sibling
				// of that tank's health bar slider; without a health controller, AimSprite keeps
				// its inspector value.
				GameObject enemyTank = GameObject.FindGameObjectWithTag ("EnemyTank");
				HealthController healthController = enemyTank.GetComponentInChildren<HealthController> ();
				if (healthController == null) {
						healthController = enemyTank.GetComponent<HealthController> ();
				}
				if (healthController != null) {
						AimSprite = healthController.HealthBarSlider.transform.parent.FindChild ("Aim2").gameObject;
				}
				targetRetireTime = 0f;
				isTargeted = false;
				// Get reference to Main Camera
				Camera[] mainCameraList = GameObject.FindGameObjectWithTag ("MainCamera").GetComponentsInChildren<Camera> ();
				foreach (Camera camera in mainCameraList) {
						if (camera.tag == "cam")
								MainCameraObject = camera;
				}
				_RocketCont = GetComponentInChildren<RocketController> ();
			
				screenPos = new Vector3 (-600, 0, 0);
			
		}

		void LateUpdate ()
		{
				targetRetireTime += Time.deltaTime;
				UpdateList ();
				AimAir ();
		}

		public void SetAim (GameObject go)
		{
				if (go) {
						// The screen point, in pixels, becomes the marker's local position,
						// shifted 2 units right.
						Vector3 Pos = MainCameraObject.WorldToScreenPoint (go.transform.position);
						AimSprite.transform.localPosition = new Vector3 (Pos.x + 2, Pos.y, 0);
						target = go;
						isLocked = true;
				} else {
						// With no target, the marker is parked far outside the view rather than
						// deactivated.
						AimSprite.transform.localPosition = new Vector3 (-60000, -10000, 0);
						isLocked = false;
				}
		}

		//// ANTI AIR LOGIC STARTS
		private float resetTime = 0.2f;
		/// <summary>
		/// This is compared against squared distance, so 320000 allows helicopters up to about
		/// 565.7 units away.
		/// </summary>
		private float MAXdistance = 320000f;
		private float MINdistance;
		private float MINdistance_HELICOPTER;
		
		public void AimAir ()
		{
				// It returns on the first visible helicopter in range, so the order from
				// FindGameObjectsWithTag decides between several candidates.
				if (helicopters.Count > 0) {
						foreach (GameObject helicopter in helicopters) {
								if (IsVisible (helicopter)) {
										float sqrDistance = (helicopter.transform.position - transform.position).sqrMagnitude;
					
										if (sqrDistance < MAXdistance && sqrDistance > MINdistance_HELICOPTER) {
												SetAim (helicopter);
												return;
										} 
								}
						}
				}
				target = null;
				SetAim (null);
		}

		private bool IsVisible (GameObject go)
		{
				// Visibility is taken from the root's "Copter_01" child renderer, which Unity
				// reports as visible if any camera renders it. Roots named
				// "SoldierPrefabBlockyTank" never count.
				GameObject root = go.transform.root.gameObject;
				if (root.name != "SoldierPrefabBlockyTank" && root.transform.FindChild ("Copter_01").gameObject.GetComponentInChildren<Renderer> ().isVisible)
						return true;
				return false;
		}

		public void UpdateList ()
		{
				bool helicopterInListVisible = false;
				helicopters = new List<GameObject> ();
				GameObject[] tanksVisibleInCamera = new GameObject[0];
				if (tanksVisibleInCamera.Length > 0) {
						foreach (GameObject go in tanksVisibleInCamera) {
								if (IsVisible (go)) {
										helicopterInListVisible = true;
								}
						}
			
				}

				GameObject[] taggedHelicopters = GameObject.FindGameObjectsWithTag ("heli");
				helicopters.Clear ();
				helicopters.AddRange (taggedHelicopters);
		}

}
