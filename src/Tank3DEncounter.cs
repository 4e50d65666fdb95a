/*
 * While the player tank stays in this trigger, it re-checks every 5 s. On each check it shows the
 * tutorial or the level encounter object, depending on the level, and raises a static event with
 * the remaining enemy count.
 */
using UnityEngine;
using System.Collections;
using System;

public partial class Tank3DEncounter : MonoBehaviour
{
	public static	Action<int> OnTankEncounter;
	public 	SelectionLayoutController SelectionLayoutController;
	GameObject CurrentTank;

	void OnTriggerEnter(Collider col){
		if (col.gameObject.tag == "PlayerTank")
		{
			collision = col;
			isTriggerStay = true;
			// The coroutine is started by its name, so the string must match the method name. Leaving
			// the zone stops it.
			StartCoroutine("OnTriggerStayDelay");
		}
	}
	bool isTriggerStay;
	public GameObject TutorialEncounter;
	public GameObject LevelEncounter;
	public Collider collision;

	IEnumerator OnTriggerStayDelay ()
	{
		while(isTriggerStay)
		{
			int level = Constants.getLevel ();
			if (collision.gameObject.tag == "PlayerTank") {
				// Levels 0 and 14 use the tutorial object; every other level uses the level one.
				if (level == 0 || level == 14) {

					TutorialEncounter.SetActive (true);
					LevelEncounter.SetActive(false);
					CurrentTank = TutorialEncounter;
				} else {
					

					LevelEncounter.SetActive(true);
					TutorialEncounter.SetActive (false);
					CurrentTank = LevelEncounter;
				}
				// Mathf.Repeat wraps the count into 0–3, so 5 remaining gives id 1. The null check
				// skips the call when nothing is subscribed.
				if (OnTankEncounter != null)
					OnTankEncounter ((int)Mathf.Repeat (GetRemainingEnemies (), 4));
			}

			yield return new WaitForSeconds (5.0f);
		}
		yield return null;
	}

	int GetRemainingEnemies ()
	{
		return FindObjectOfType<Tank3DLevelController> ().RemainingEnemies ();
	}
}
