// Stand-in for NGUI's UISlider: a progress bar's value, kept from 0 to 1 as NGUI clamps it.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	float mValue = 1f;

	public float sliderValue
	{
		get { return mValue; }
		set { mValue = Mathf.Clamp01(value); }
	}
}
