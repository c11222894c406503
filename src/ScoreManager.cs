using UnityEngine;

/// <summary>
/// The round's score and combo: a hit scores and steps the combo, every tenth step pays a bonus, a miss
/// ends the combo.
/// </summary>
public class ScoreManager : MonoBehaviour {

	private int gameScore;
	private int bonusScore;
	private int comboCount;
	private int comboBonus;
	private int bestCombo;

	private static ScoreManager _instance;

	public static ScoreManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(ScoreManager)) as ScoreManager;
				if (_instance == null)
					_instance = new GameObject("Score Manager").AddComponent<ScoreManager>();
			}
			return _instance;
		}
	}

	public int GetGameScore () { return gameScore; }
	public int GetBonusScore () { return bonusScore; }
	public int GetComboCount () { return comboCount; }
	public int GetComboBonus () { return comboBonus; }
	public int GetBestCombo () { return bestCombo; }

	public void ResetScore () {
		gameScore = 0;
		bonusScore = 0;
		comboCount = 0;
		comboBonus = 0;
		bestCombo = 0;
	}

	/// <summary>
	/// A hit adds its score and its coins to the round; a miss (false, 0, 0) ends the combo.
	/// </summary>
	public void CheckCombo (bool hit, int score, int coins) {
		if (!hit) {
			comboCount = 0;
			UIGameController.Instance.ComboFailed();
			return;
		}
		gameScore += score;
		DataManager.Instance.gainedMoney += coins;
		comboCount++;
		if (comboCount > bestCombo)
			bestCombo = comboCount;
		UIGameController.Instance.ComboUpAnimation();
		// Every tenth step of a combo pays ten points a step.
		if (comboCount % 10 == 0) {
			comboBonus = comboCount * 10;
			bonusScore += comboBonus;
			UIGameController.Instance.ComboBonusAnimation();
		}
	}
}
