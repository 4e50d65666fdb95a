using UnityEngine;

/// <summary>
/// The help-call settings of one enemy tank, on its child object named AIController and set in the
/// scene: whether it calls and answers calls for help, the health at which it calls, and which
/// batch it belongs to and summons.
/// </summary>
public class AIController : MonoBehaviour
{
    public bool canCallForHelp;
    public float minHealthForHelp;
    public bool canGoForHelp;
    public int batchId;
    public int batchIdForHelp;
    public bool helperIsDifferentBatch;
}
