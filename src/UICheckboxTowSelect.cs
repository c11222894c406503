using UnityEngine;

/// <summary>
/// A shop boost checkbox: at most two of them are checked at once, counted in
/// UIShopController.mChooseCheckCount. Each change is reported to the shop's ChooseBoost.
/// </summary>
public class UICheckboxTowSelect : MonoBehaviour
{
	public UISprite checkSprite;

	bool mChecked;

	public bool isChecked
	{
		get { return mChecked; }
		set
		{
			mChecked = value;
			if (checkSprite != null)
				checkSprite.alpha = value ? 1f : 0f;
		}
	}

	void OnClick()
	{
		if (mChecked)
		{
			// Counted down first, so ChooseBoost sees fewer than two and clears the boost's slot.
			UIShopController.mChooseCheckCount--;
			isChecked = false;
		}
		else if (UIShopController.mChooseCheckCount < 2)
		{
			UIShopController.mChooseCheckCount++;
			isChecked = true;
		}
		else
		{
			return;
		}
		UIShopController.Instance.SendMessage("ChooseBoost", gameObject);
	}
}
