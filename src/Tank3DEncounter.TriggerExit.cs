using UnityEngine;
using System;

public partial class Tank3DEncounter : MonoBehaviour
{
    public int Id;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "PlayerTank")
        {
            isTriggerStay = false;
            StopAllCoroutines();
        }
    }
    void OnTriggerStay(Collider other)
    {
    }
}
