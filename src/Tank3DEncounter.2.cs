using UnityEngine;
using System;

/// <summary>
/// A trigger zone that reports its Id when the player's tank enters it.
/// </summary>
public class Tank3DEncounter : MonoBehaviour
{
    public int Id;

    public static Action<int> OnTankEncounter;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

    void OnTriggerEnter(Collider other)
    {
        // Reports only the object tagged PlayerTank, and only when someone has subscribed.
        if (other.CompareTag("PlayerTank") && OnTankEncounter != null)
        {
            OnTankEncounter(Id);
        }
    }
    void OnTriggerExit(Collider other)
    {

    }
    void OnTriggerStay(Collider other)
    {
    }
}
