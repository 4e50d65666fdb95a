/*
 * Runs the welcome step before the first battle. While the component is enabled it listens to two
 * MainMenu events. Pressing Play reveals the PlayEnforcer object and types a greeting into its
 * first empty TextMesh, one character at a time. The level-1 event starts the camera fade, logs an
 * analytics step and hides PlayEnforcer again.
 */
using UnityEngine;
using System.Collections;

public class Tank3DBeforePlayTutorial : MonoBehaviour
{
    /// <summary>
    /// Static, so it outlives this component; OnEnable sets it to true and nothing in this class
    /// clears it.
    /// </summary>
    public static bool GoToGameplay = false;

    public Transform OptionsButton;
    public Transform PlayEnforcer;
    private CameraFade fade;

    #region Main Methods
    void OnEnable()
    {
        MainMenu.OnPlayPressed += OnPlayPressed;
        MainMenu.OnLevel1Pressed += OnToGamePlayPressed;

        GoToGameplay = true;
    }
    void OnDisable()
    {
        // Removing works because delegates built from the same method compare by target and
        // method.
        MainMenu.OnPlayPressed -= OnPlayPressed;
        MainMenu.OnLevel1Pressed -= OnToGamePlayPressed;
    }

    void Start()
    {
        // GameObject.Find only finds active objects, so an object named fadeIn must be active when
        // Start runs; OnToGamePlayPressed is the only user of this reference.
        fade = GameObject.Find("fadeIn").GetComponent<CameraFade>();
        OptionsButton.gameObject.SetActive(false);
        GAManager.LogDesignEvent("Welcome");
    }
    void Update()
    {
    }
    #endregion

    #region Event Methods
    private void OnPlayPressed()
    {
        GAManager.LogDesignEvent("Welcome:Play");
        ActivateObject(PlayEnforcer, "Lets get familiar with what we have!", 56);
    }
    private void ActivateObject(Transform objectToActivate, string str, int width)
    {
        objectToActivate.gameObject.SetActive(true);

        TextMesh[] textMeshes = objectToActivate.GetComponentsInChildren<TextMesh>();
        foreach (TextMesh text in textMeshes)
        {
            // Only the first child TextMesh whose text is empty gets the message; the break ends
            // the search, and if no text is empty nothing is typed.
            if (text.text.Equals(string.Empty) == true)
            {
                SetText(text, str, width);
                break;
            }
        }
    }
    private void SetText(TextMesh text, string str, int width)
    {
        StartCoroutine(AnimateText(text, Constants.ResolveTextSize(str, width), 28));
    }
    IEnumerator AnimateText(TextMesh text, string str, int speed)
    {
        // Typewriter effect: at speed 28 each extra character waits 1/28 s, about 0.036 s, so a
        // 56-character string takes about two seconds to appear.
        for (int i = 1; i <= str.Length; ++i)
        {
           text.text = str.Substring(0, i);
            yield return new WaitForSeconds(1f / speed);
        }
    }
    private void OnToGamePlayPressed()
    {
        fade.CallFade();
        GAManager.LogDesignEvent("Welcome:Play:Battle");
        PlayEnforcer.gameObject.SetActive(false);
    }
    #endregion
}
