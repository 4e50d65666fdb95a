using UnityEngine;

/// <summary>
/// Sits on the player's turret. Once the turret points at the target it tells the battle
/// tutorial in the scene, once per target.
/// </summary>
public class TurretAimScript : MonoBehaviour
{
    public GameObject target;
    const float aimedAngle = 5f;
    bool achieved;

    public void TargetTank(Transform tank)
    {
        target = tank.gameObject;
        achieved = false;
    }

    void Update()
    {
        if (target == null || achieved)
            return;
        // Pointing means the turret's heading is within aimedAngle degrees of the target's bearing.
        if (Mathf.Abs(Utility.GetSignedDegreeAngle(transform.forward, target.transform.position - transform.position)) > aimedAngle)
            return;
        achieved = true;
        Tank3DGamePlayTutorial gamePlayTutorial = FindObjectOfType<Tank3DGamePlayTutorial>();
        if (gamePlayTutorial != null)
            gamePlayTutorial.OnTargetAchieved(target.transform);
        TUTORIAL tutorial = FindObjectOfType<TUTORIAL>();
        if (tutorial != null)
            tutorial.OnTargetAchieved(target.transform);
        Tank3DGamePlayTutorialZoom zoomTutorial = FindObjectOfType<Tank3DGamePlayTutorialZoom>();
        if (zoomTutorial != null)
            zoomTutorial.OnTargetAchieved(target.transform);
    }
}
