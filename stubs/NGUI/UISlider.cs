// Stand-in for NGUI's UISlider: a progress bar's value from 0 to 1.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public float sliderValue = 1f;
}
