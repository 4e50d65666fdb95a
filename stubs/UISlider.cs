// Replaces NGUI's UISlider: a slider holding its value from 0 to 1 (the health bar).
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public float value = 1f;
}
