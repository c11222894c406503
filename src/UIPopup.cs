using UnityEngine;

/// <summary>
/// The one submit button of a popup: the lobby reads it as Submit, the shop as Yes and the game-over
/// screen as BTN_OK.
/// </summary>
public enum UIPopupState
{
	Submit = 0,
	Yes = 0,
	BTN_OK = 0,
	Close = 1,
}

/// <summary>
/// A question popup opened from "_UI/Prefeb/Panel Popup". Its submit and close buttons answer the
/// delegate and close the popup.
/// </summary>
public class UIPopup : MonoBehaviour
{
	public delegate void ClickDelegate(UIPopupState state);

	public UILabel explanationLabel;
	public UILabel submitLabel;

	ClickDelegate m_clickDelegate;

	public void SetClickDelegate(ClickDelegate clickDelegate)
	{
		m_clickDelegate = clickDelegate;
	}

	void OnSubmit()
	{
		Answer(UIPopupState.Submit);
	}

	void OnClose()
	{
		Answer(UIPopupState.Close);
	}

	void Answer(UIPopupState state)
	{
		gameObject.SetActive(false);
		Destroy(gameObject);
		if (m_clickDelegate != null)
			m_clickDelegate(state);
	}
}
