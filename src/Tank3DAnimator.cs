using UnityEngine;
using System.Collections;

/// <summary>
/// Shows the arrows one at a time in array order, then hides them all and starts again, giving a
/// moving trail.
/// </summary>
public class Tank3DAnimator : MonoBehaviour
{
    public Transform[] Arrows;
    public int ArrowsPerSecond;

    /// <summary>
    /// Start from an empty trail so the first arrow appears alone.
    /// </summary>
    void OnEnable()
    {
        HideArrows();
        StartCoroutine(AnimateArrows());
    }
    void OnDisable()
    {
        // Leaves every arrow visible while the script is disabled; OnEnable starts the trail again.
        StopAllCoroutines();
        foreach (var arrow in Arrows)
        {
            if (arrow != null)
                arrow.gameObject.SetActive(true);
        }
    }
    IEnumerator AnimateArrows()
    {
        int index = 0;

        while (true)
        {
            // With ArrowsPerSecond at 4, one arrow appears every 0.25 seconds; a value of zero
            // makes the wait infinite.
            yield return new WaitForSeconds(1f / ArrowsPerSecond);
            if (index == Arrows.Length)
            {
                index = 0;
                HideArrows();
            }
            Arrows[index++].gameObject.SetActive(true);
        }
    }

    void HideArrows()
    {
        foreach (var arrow in Arrows)
            arrow.gameObject.SetActive(false);
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
