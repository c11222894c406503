using UnityEngine;

/// <summary>
/// The round: its state, the ammo of the five slots, the counters and the quests; starts a round when
/// the lobby sets bStartGame and ends it in GameOver.
/// </summary>
public class GameManager : MonoBehaviour {

	// 0: purchases go to the store; any other value: they are paid in wool.
	public static int moneySystem = 0;

	public enum gameState { MENU, GAME, PAUSE, GAMEOVER }
	public enum gameMode { NORMAL, STAGE, ENDLESS }
	public enum bulletGrade { STONE, MACE, WEIGHT, EGG, FRUIT, TOOL }
	// The options index bulletCounts; 0 is the base ammo, named NULL by the HUD and NORMAL by BulletManager.
	public enum bulletOption { NULL = 0, NORMAL = 0, SHOT = 1, PIERCE = 2, DOG = 3, BOMB = 4 }

	public GameObject foxPrefab;
	public GameObject wolfPrefab;

	public gameState currState = gameState.MENU;
	public gameState preState = gameState.MENU;
	public gameMode currentGameMode = gameMode.NORMAL;
	public int currentStage = 1;
	public int currLevel = 1;
	public bool bInBonus;
	public bool bInSpecialWave;
	public bool bWolfStarted;
	public bool gamePausing;
	public bool bDogSpecial;
	public bool bStartGame;
	public bool bPopup;
	public float currExp;

	public bulletGrade currBulletGrade;
	public bulletOption currBulletOption;
	public bulletOption prevBulletOption;
	public bulletGrade itemSlot1;
	public bulletOption itemSlot2, itemSlot3, itemSlot4, itemSlot5;
	public bulletOption activeSlot1, activeSlot2;

	public int[] bulletCounts = new int[5];
	public int clipCounts;
	// Bonus base ammo: a kill adds one up to 50 (the HUD badge), and the next reload moves it into the base ammo.
	public int extraBulletsCounts;
	// The round's skill rounds used, by option (quests 101 to 104).
	public int[] skillUseCounts = new int[5];

	public ProtectType p_saveSheep = new ProtectType();
	public ProtectType p_hitWolfNum = new ProtectType();

	// Stage quests: a row per stage, columns type1, target1, type2, target2 (type2 -1: one quest only).
	// Types as UIGameController.getQuestIcon groups them: 0-5 wolves, 9 gold wolves, 100 sheep, 101-104 skills.
	public int[,] arrayQuest = {
		{0, 20, -1, 0},
		{0, 40, 100, 10},
		{101, 10, 104, 5},
	};

	private static GameManager _instance;

	public static GameManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(GameManager)) as GameManager;
				if (_instance == null)
					_instance = new GameObject("Game Manager").AddComponent<GameManager>();
			}
			return _instance;
		}
	}

	void Start () {
		// The weapon chosen last time is chosen again.
		itemSlot1 = (bulletGrade)DataManager.Instance.prevWeapon;
	}

	void Update () {
		gamePausing = currState == gameState.PAUSE;

		if (bStartGame) {
			bStartGame = false;
			StartRound();
		}

		// The woken dogs run over the field once: every wolf takes a hit, twice as hard once the dog
		// achievement has been claimed. Chosen from a slot, it spends one dog round.
		if (bDogSpecial && currState == gameState.GAME) {
			bDogSpecial = false;
			DataManager dm = DataManager.Instance;
			float power = 100f * (100 + dm.skillUpgradePercentage[2, dm.GetUnlockSkills(2)]) / 100f;
			if (dm.AchievementDogAttack100 == 2)
				power *= 2f;
			foreach (enemyManager wolf in enemyManager.wolves.ToArray()) {
				wolf.bHit = true;
				wolf.hitDamage = power;
				wolf.hitDir = Vector3.forward;
			}
			if (currBulletOption == bulletOption.DOG) {
				bulletCounts[3]--;
				dm.setBulletCounts(2, bulletCounts[3]);
				skillUseCounts[3]++;
				currBulletOption = prevBulletOption;
			}
		}
	}

	void StartRound () {
		DataManager dm = DataManager.Instance;
		p_saveSheep.Value = 0;
		p_hitWolfNum.Value = 0;
		ScoreManager.Instance.ResetScore();
		skillUseCounts = new int[5];
		extraBulletsCounts = 0;
		currLevel = 1;
		bWolfStarted = false;
		bDogSpecial = false;
		foreach (enemyManager wolf in enemyManager.wolves)
			Destroy(wolf.gameObject);
		enemyManager.wolves.Clear();
		callWolves();

		currBulletGrade = itemSlot1;
		currBulletOption = bulletOption.NULL;
		prevBulletOption = bulletOption.NULL;

		dm.clipMax = dm.clipMaxData[dm.clipLevel];
		dm.clipSize = dm.clipSizeData[dm.clipLevel];
		bulletCounts[0] = dm.clipMax;
		for (int i = 0; i < 4; i++)
			bulletCounts[i + 1] = dm.GetBulletCounts(i);
		clipCounts = 0;
		startReload();

		currState = gameState.GAME;
		Time.timeScale = 1f;
	}

	/// <summary>
	/// Moves base ammo into the clip up to clipSize; a full bonus (50, the HUD badge) first goes into the
	/// base ammo with the bullet-plus particle.
	/// </summary>
	public void startReload () {
		if (extraBulletsCounts >= 50) {
			bulletCounts[0] += extraBulletsCounts;
			extraBulletsCounts = 0;
			UIGameController.Instance.ShowBulletPlusParticle();
		}
		int n = System.Math.Min(DataManager.Instance.clipSize - clipCounts, bulletCounts[0]);
		if (n > 0) {
			clipCounts += n;
			bulletCounts[0] -= n;
		}
	}

	/// <summary>
	/// Goes back to the base ammo when the current skill has run out.
	/// </summary>
	public void SkillCountCheck () {
		if (currState == gameState.GAME && currBulletOption != bulletOption.NULL && bulletCounts[(int)currBulletOption] <= 0)
			UIGameController.Instance.SlotItemZero();
	}

	public void callFox () {
		Instantiate(foxPrefab, foxPrefab.transform.position, foxPrefab.transform.rotation);
	}

	// A wave: a wolf in each lane, where the screen points (352, 240), (480, 320) and (608, 400) aim.
	public void callWolves () {
		for (int i = 0; i < 3; i++)
			Instantiate(wolfPrefab, new Vector3(4 * i - 4, 1, 15 + 5 * i), wolfPrefab.transform.rotation);
	}

	public void callPetWakenInGame () {
		bDogSpecial = true;
	}

	/// <summary>
	/// A wolf reached the sheep: the first one starts the showdown.
	/// </summary>
	public void wolfArrived () {
		if (!bWolfStarted && currState == gameState.GAME) {
			bWolfStarted = true;
			UIGameController.Instance.startFinalWolf();
		}
	}

	public void continueGame () {
		currState = gameState.GAME;
		Time.timeScale = 1f;
		bWolfStarted = false;
	}

	public void continueBuy () {
		NativeExtention.Instance.InAppPurchase(NativeExtention.EInAppPurchseID.InAppRebirth);
	}

	/// <summary>
	/// Records the round's bests, gives one exp per 100 points (100 exp make a level, the rest carries
	/// over), puts the gained coins into the purse and shows the game-over screen.
	/// </summary>
	public void GameOver () {
		DataManager dm = DataManager.Instance;
		int score = ScoreManager.Instance.GetGameScore() + ScoreManager.Instance.GetBonusScore();
		if (score > dm.bestScore.Value)
			dm.bestScore.Value = score;
		if (p_hitWolfNum.Value > dm.mostWolfKill.Value)
			dm.mostWolfKill.Value = p_hitWolfNum.Value;
		if (p_saveSheep.Value > dm.rescueSheeps.Value)
			dm.rescueSheeps.Value = p_saveSheep.Value;
		if (ScoreManager.Instance.GetBestCombo() > dm.BestCombo)
			dm.BestCombo = ScoreManager.Instance.GetBestCombo();
		dm.GameCount++;

		dm.gameExp += score / 100;
		while (dm.gameExp >= 100) {
			dm.gameExp -= 100;
			dm.gameLevel.Value++;
		}
		currExp = dm.gameExp;

		dm.addGainedMoney();
		currState = gameState.GAMEOVER;
		UIController.SwitchScene(UIController.EUIScene.GameOver);
	}

	/// <summary>
	/// The round's progress on a quest type.
	/// </summary>
	public int getCountOfQuest (int type) {
		if (type >= 0 && type <= 5)
			return p_hitWolfNum.Value;
		if (type == 100)
			return p_saveSheep.Value;
		if (type > 100 && type <= 104)
			return skillUseCounts[type - 100];
		// 9, the gold wolves, and unknown types: no such wolves here.
		return 0;
	}

	public int questCountOfStage (int stage) {
		return arrayQuest[stage - 1, 2] < 0 ? 1 : 2;
	}
}
