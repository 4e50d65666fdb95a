// Stand-in for the Upsight ad manager component (Upsight ad service, not rebuilt): AdManager only looks it up.
using UnityEngine;

public class UpsightAdmanager : MonoBehaviour
{
}
