using UnityEngine;
using System.Collections;

/// <summary>
/// A series of tutorial text and image . It holds references to the UI Elements and their methods
/// to activate and deactivate the properties. This script is called at the start of the level.
/// see the instance in mission 4 Airstrike and Mine.
/// </summary>
public class AirAndMinesTutorial : MonoBehaviour 
{
	public Camera cam;

	//air and mines

	// image for firing button
	public Transform ButtonFire;
	public GameObject airStrikButton;
	// circular object for camera to follow and display the text
	public GameObject path;

	// a flag for airstrike enable
	public bool aircraftTutorial;
	// a flag for mines enable
	public bool MinesTutorial;


	/// <summary>
	/// the enable flag for airstrike and mines is used to show and destroy mines. 
	/// togglable flags for whether it an airstrike or mine strike.
	/// </summary>
	
	//tutorial text and panel
    public TextMesh TutorialText;
    public Transform TutorialPanel;

	//UI Elements
	public GameObject Fire;
	public GameObject Zoom;
	public GameObject Pause;
	public GameObject Joystick;
	public GameObject Gun;
	public GameObject AutoAim;
    public GameObject tank1;
    public GameObject tank2;
    public GameObject tank3;
	/// <summary>
	/// the above game objects are references to the UI Elements in the game. called when the lvel starts
	/// to disable these UI's. UI's will be enabled when the mission is selected and later in the mission.
	/// </summary>



	public GameObject firstTank;
	public GameObject player;
	public GameObject camTarget;
	public GameObject CamResetPos;

    IEnumerator routine;
	bool canCallBackup = true;

    ///gets the reference of the player tank object
	void Start()
	{
        player = GameObject.FindGameObjectWithTag("PlayerTank");
	}

    ///The main entry to tutorial and corresponding actions to display the text
    /// at the time of tutorial. Based on the airstrick or mines enable flag it
    /// plays the text.
	void StartTutorial()
	{
		setCamera ();
        TutorialPanel.gameObject.SetActive(true);
        TutorialText.text = string.Empty;
		if (aircraftTutorial) 
		{
            // Zero means the airstrike tutorial has not been played. Any other value turns this
            // tutorial object off instead.
            int airstrikeTutorialPlayed = PreferenceManager.getAirStrikeTutorialPlayed();
              
						if(airstrikeTutorialPlayed==0)
						{
							Debug.Log("tutorial text");
            				SetText("You have been surrounded by Enemies. Use Airstrike Button to attack Enemies from air               ");
            				disableButtons ();
						}
						else
						{
						    Debug.Log("tutorial off");
						    gameObject.SetActive(false);	
						}
		}
	}

	void Update()
	{
        // Unity reports a destroyed first tank as null; canCallBackup then keeps this from firing again on
        // later frames.
        if (firstTank == null && canCallBackup)
        {
            CallEnemyBackUp();
        }
	}
    /// <summary>
    /// If the player destrys the first tank, other surrounding tanks starts moving towards the player.
    /// </summary>

    void CallEnemyBackUp()
    {
        // Backup tanks head for where the player is at this moment; nothing here refreshes the
        // destination later.
        tank1.GetComponent<NavMeshAgent>().destination = player.transform.position;
        tank2.GetComponent<NavMeshAgent>().destination = player.transform.position;
        tank3.GetComponent<NavMeshAgent>().destination = player.transform.position;
        canCallBackup = true;
        if (canCallBackup)
        {
            // The tutorial starts 3 seconds after backup is called. Clearing canCallBackup stops Update
            // from rescheduling it every frame.
            Invoke("StartTutorial" , 3);
            canCallBackup = false; 
        }
    }
    ///Sets the tutorial text based on the string and length.
    void SetText(string text)
    {
        // Stops the previous typing routine so two routines never write into the same TextMesh.
        if (routine != null)
        {
            StopCoroutine(routine);
        }
        // Text goes through Constants.ResolveTextSize with 24, then is typed at 80 characters a
        // second, so 100 characters take about 1.25 s at high frame rates.
        routine = AnimateText(Constants.ResolveTextSize(text, 24), 80);
        StartCoroutine(routine);
    }

    ///shows the text in one after another pattern that of typing a message behaviour
    IEnumerator AnimateText(string text, int speed)
    {
        // Starts at one character so the first frame already shows text. An empty string never
        // enters the loop and leaves the text as it was.
        int length = 1;
        while (length <= text.Length)
        {
            TutorialText.text = text.Substring(0, length++);
            yield return new WaitForSeconds(1f / speed);
        }
    }
    /// <summary>
    /// shows an arrow on the firing button. This is called when the tutorial ends.
    /// </summary>
	void showFireArrow()
	{
		if (ButtonFire != null) 
		{
		    airStrikButton.SetActive(true);
			ButtonFire.gameObject.SetActive (true);
			// Ping-pongs the arrow's scale toward 0.7 and back every half second until the arrow
			// is hidden.
			LeanTween.scale(ButtonFire.gameObject , Vector2.one * 0.7f , 0.5f).setLoopPingPong();
		}
    }

	/// <summary>
	/// removes the arrow on the firing button.
	/// </summary>
	void hideFiringArrow()
	{
		if (ButtonFire != null) 
		{
			ButtonFire.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// called after the tutorial for this level ends. Enableand show the
	/// text, UI elements and image
	/// </summary>
	public void enableButtons()
	{
		Fire.SetActive (true);
        Zoom.SetActive(true);
        Pause.SetActive(true);
        Joystick.SetActive(true);
        Gun.SetActive(true);
        AutoAim.SetActive(true);
        ButtonFire.gameObject.SetActive(false);
        Invoke("disablePanel", 1f);
	}	

	/// <summary>
	/// disables all the UI elements so the player wont find difficult if they are seen
	/// all at once.
	/// </summary>
	public void disableButtons()
	{
		Fire.SetActive (false);
		Zoom.SetActive (false);
		Pause.SetActive (false);
		Joystick.SetActive (false);
		Gun.SetActive (false);
		AutoAim.SetActive (false);
	}

    /// <summary>
    /// disabling the text panel so the tutorial playing area could be visible
    /// to the player.
    /// </summary>
    public void disablePanel()
    {
        TutorialPanel.gameObject.SetActive(false);
    }


	///Sets the camera transform to the target point.
	/// Rotates the camera to the target and moves the camera a little and resets.
	void setCamera()
	{
        cam.gameObject.transform.LookAt(tank1.transform);
        // The camera faces tank1, then glides to camTarget over 2 seconds.
        iTween.MoveTo(cam.gameObject, iTween.Hash("position", camTarget.transform.localPosition, "time", 2));
		// Reset at 4 seconds holds the view for 2 seconds after the move ends. The arrow then
		// shows 1.5 s later, 5.5 s after this call.
		Invoke("ResetPosition",4);
	}

    /// Reset the camera back to its position
	void ResetPosition()
    {
        iTween.MoveTo(cam.gameObject, iTween.Hash("position", CamResetPos.transform.position, "time", 2));
        // Zero angles give the identity rotation, which undoes the LookAt from setCamera.
        cam.gameObject.transform.localRotation = Quaternion.EulerAngles(0, 0, 0);
        Invoke("showFireArrow", 1.5f);
    }
}
