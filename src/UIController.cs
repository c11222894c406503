using UnityEngine;

/// <summary>
/// Switches between the lobby, game and game-over screens, and opens the loading and help panels.
/// Its Start is the game's start: it opens the lobby.
/// </summary>
public class UIController : MonoBehaviour
{
	public enum EUIScene
	{
		Lobby,
		Game,
		GameOver,
	}

	private static UIController m_uiController;
	public static UIController Instance
	{
		get
		{
			if (m_uiController == null)
			{
				m_uiController = FindObjectOfType(typeof(UIController)) as UIController;
				if (m_uiController == null)
					m_uiController = new GameObject("UI Controller").AddComponent<UIController>();
			}
			return m_uiController;
		}
	}

	public GameObject m_lobbyRoot, m_gameRoot, m_gameOverRoot;

	public int m_prevBestScore;
	public int m_prevLevel;
	public int m_prevExp;
	public int CharacterLevelPercent;
	// No sign-in service here: every player is a guest.
	public bool m_isGuest = true;
	public float m_prevTimeScale = 1f;

	GameObject m_loadingPanel;

	void Start()
	{
		CharacterLevelPercent = m_prevExp = DataManager.Instance.gameExp;
		// The screens' singletons look for active objects only, so they are found here, while every
		// screen is still shown, and keep their scene objects when the screens are hidden.
		UILobbyController lobby = UILobbyController.Instance;
		UIShopController shop = UIShopController.Instance;
		UIGameController game = UIGameController.Instance;
		UIGameOverController gameOver = UIGameOverController.Instance;
		SwitchScene(EUIScene.Lobby);
	}

	public static void SwitchScene(EUIScene scene)
	{
		UIController ui = Instance;
		NGUITools.SetActive(ui.m_lobbyRoot, scene == EUIScene.Lobby);
		NGUITools.SetActive(ui.m_gameRoot, scene == EUIScene.Game);
		NGUITools.SetActive(ui.m_gameOverRoot, scene == EUIScene.GameOver);
		Time.timeScale = 1f;
		ui.CreateLoadingPanel(true);
		switch (scene)
		{
			case EUIScene.Lobby:
				UILobbyController.Instance.SetActivity(true);
				UIShopController.Instance.SceneLoad();
				UILobbyController.Instance.SceneLoad();
				break;
			case EUIScene.Game:
				UIGameController.Instance.SetActivity(true);
				UIGameController.Instance.SceneLoad();
				break;
			case EUIScene.GameOver:
				UIGameOverController.Instance.SetActivity(true);
				UIGameOverController.Instance.SceneLoad();
				break;
		}
	}

	/// <summary>
	/// true opens the loading panel under "Popup Pos" (once); false closes it.
	/// </summary>
	public void CreateLoadingPanel(bool _state)
	{
		if (_state && m_loadingPanel == null)
		{
			m_loadingPanel = NGUITools.AddChild(GameObject.Find("Popup Pos"), Resources.Load("_UI/Prefeb/Panel Loading") as GameObject);
			m_loadingPanel.transform.FindChild("Progress Bar").GetComponent<UISlider>().sliderValue = 0f;
		}
		else if (!_state && m_loadingPanel != null)
		{
			m_loadingPanel.SetActive(false);
			Destroy(m_loadingPanel);
			m_loadingPanel = null;
		}
	}

	/// <summary>
	/// Shows the progress (0..1) on the loading panel and closes it at 1.
	/// </summary>
	public static void SetLoadingProgress(float progress)
	{
		UIController ui = Instance;
		if (ui.m_loadingPanel == null)
			return;
		ui.m_loadingPanel.transform.FindChild("Progress Bar").GetComponent<UISlider>().sliderValue = progress;
		if (progress >= 1f)
			ui.CreateLoadingPanel(false);
	}

	public void CreateHelpPanel()
	{
		NGUITools.AddChild(GameObject.Find("Popup Pos"), Resources.Load("_UI/Prefeb/Panel Help") as GameObject);
		m_prevTimeScale = Time.timeScale;
		Time.timeScale = 0f;
		GameManager.Instance.bPopup = true;
	}
}
