// Stand-in for NGUI's UICheckbox: a click toggles it, its check sprite shows while it is checked, and checking
// one box under a radio button root unchecks the other boxes under that root.
using UnityEngine;

public class UICheckbox : MonoBehaviour
{
	public UISprite checkSprite;
	public Transform radioButtonRoot;
	public bool optionCanBeNone;

	bool mChecked;

	public bool isChecked
	{
		get { return mChecked; }
		set
		{
			mChecked = value;
			if (checkSprite != null) checkSprite.alpha = value ? 1f : 0f;
			if (value && radioButtonRoot != null) UncheckUnder(radioButtonRoot);
		}
	}

	void UncheckUnder(Transform t)
	{
		UICheckbox box = t.GetComponent<UICheckbox>();
		if (box != null && box != this && box.mChecked) box.isChecked = false;
		for (int i = 0; i < t.childCount; i++) UncheckUnder(t.GetChild(i));
	}

	void OnClick()
	{
		if (!mChecked || optionCanBeNone || radioButtonRoot == null) isChecked = !mChecked;
	}
}
