using UnityEngine;

/// <summary>
/// During GAME, the showdown aside: the wave clock (a new wave of wolves every WAVE_SECONDS) and the
/// cool-downs of the four skills, each of which gives its slot a few rounds when it runs out (the shop's
/// 5/2min, 5/2min, 1/3.5min, 2/5min). Outside a round both start again.
/// </summary>
public class TimerScript : MonoBehaviour {

	private const float WAVE_SECONDS = 30f;
	private float waveSeconds = WAVE_SECONDS;

	// Skills shot, pierce, dog and bomb.
	public float[] countDownSecondsMax = {120f, 120f, 210f, 300f};
	public float[] countDownSeconds = {120f, 120f, 210f, 300f};
	private int[] charges = {5, 5, 1, 2};

	private static TimerScript _instance;

	public static TimerScript Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(TimerScript)) as TimerScript;
				if (_instance == null)
					_instance = new GameObject("Timer").AddComponent<TimerScript>();
			}
			return _instance;
		}
	}

	void Update () {
		GameManager gm = GameManager.Instance;
		if (UIGameController.Instance.bRevanging)
			return;
		if (gm.currState == GameManager.gameState.GAME) {
			waveSeconds -= Time.deltaTime;
			if (waveSeconds <= 0f) {
				waveSeconds += WAVE_SECONDS;
				gm.currLevel++;
				gm.callWolves();
				UIGameController.Instance.ChangeWaveAnimation();
				// Every fifth wave an offer, in the game-over screen's order: the auto reload below
				// level 3, the coin pack after that.
				if (gm.currLevel % 5 == 0) {
					if (DataManager.Instance.clipLevel < 3)
						UIGameController.Instance.showAutoBuy();
					else
						UIGameController.Instance.showSpecialBuy();
				}
			}
			for (int i = 0; i < 4; i++) {
				countDownSeconds[i] -= Time.deltaTime;
				if (countDownSeconds[i] <= 0f) {
					countDownSeconds[i] += countDownSecondsMax[i];
					if (DataManager.Instance.GetUnlockSkills(i) > 0) {
						gm.bulletCounts[i + 1] += charges[i];
						DataManager.Instance.setBulletCounts(i, gm.bulletCounts[i + 1]);
					}
				}
			}
		} else if (gm.currState != GameManager.gameState.PAUSE) {
			waveSeconds = WAVE_SECONDS;
			for (int i = 0; i < 4; i++)
				countDownSeconds[i] = countDownSecondsMax[i];
		}
	}

	// Whole seconds left, rounded up.
	public int secondsToNextWave () {
		return (int)System.Math.Ceiling(waveSeconds);
	}
}
