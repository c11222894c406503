/*
 * Keeps the player's counters, unlocks, levels and round values together with fixed price tables
 * in one component that other scripts reach through Instance. Awake reads every key with a
 * first-launch default. For example, only weapon 0 starts unlocked, and the slingshot count
 * defaults to SlingshotManager's maximum. Awake then derives the clip values from clipLevel, and
 * Save writes the same keys back before flushing. Any new persistent field needs a matching read
 * in Awake and a write in Save, or it is lost between launches.
 */
using UnityEngine;

/// <summary>
/// The player's saved data, loaded from PlayerPrefs in Awake and saved when the app goes to the
/// background or quits, and the price tables of the shop and the store.
/// </summary>
public class DataManager : MonoBehaviour {

	public ProtectType myMoney, myWool, gameLevel, m_numSlingshot;
	public ProtectType bestScore, mostWolfKill, rescueSheeps;
	// Free charges of the four boosters.
	public ProtectType m_curMultiCount, m_curDogCount, m_curPierceCount, m_curBombCount;

	public int gameExp;		// 0..99, the level bar
	public int launchedDays;
	public string lastLaunchDay, lastRewardDay;
	public int GameCount;
	// 0 not reached, 1 reached, 2 reward taken.
	public int AchievementRescueSingle50, AchievementRescueSingle100, AchievementRescueSingle200;
	public int AchievementKillWolfSingle200, AchievementKillWolfSingle500, AchievementKillWolfSingle800;
	public int AchievementKillFox100, AchievementDogAttack100;
	public int AchievementRescue1000, AchievementRescue5000, AchievementKillWolf2000, AchievementKillWolf10000;
	public int rescueTotal, killWolfTotal, killFoxTotal, dogSpecialTotal;
	public int BestCombo;
	public int IsGameReview;
	public int foxCount;
	public bool hasGotGift1, hasGotGift2, hasGotGift3;
	public int clipLevel;
	public int prevWeapon;

	/// <summary>
	/// These arrays are fixed at 6 weapons and 4 skills. The Awake and Save loops use the same
	/// counts, and the accessors index them directly, so an index outside those ranges throws.
	/// </summary>
	bool[] weaponUnlocks = new bool[6];
	int[] weaponLevels = new int[6];
	int[] skillLevels = new int[4];		// 0 locked, 1..5
	int[] skillCounts = new int[4];		// shot, pierce, dog, bomb

	// The round's values.
	public int gainedMoney;
	public int CurEquipPrice;
	public int purchaseWay;		// 1: the coin pack was bought in a round, 2: on the game-over screen
	public int clipMax, clipSize;

	// Columns: 0 the amount, 1 the cash price x 10, 2 the wool price.
	int[,] woolPrices = { {120, 60}, {400, 180}, {1000, 450}, {2500, 980} };
	int[,] coinPrices = { {4000, 20, 40}, {12000, 50, 100}, {40000, 150, 300} };
	/// <summary>
	/// The rows match the in-app panel's Slingshot page amounts 5, 30 and 9999.
	/// </summary>
	int[,] tweakerPrices = { {5, 5, 10}, {30, 30, 60}, {9999, 150, 300} };
	// A row per weapon: level 0 the unlock price (coins for 0-2, cash for 3-5), 1..5 the upgrade price in coins.
	int[,] weaponPrices = {
		{0, 500, 1000, 2000, 4000, 8000},
		{3000, 800, 1600, 3200, 6400, 12800},
		{6000, 1000, 2000, 4000, 8000, 16000},
		{6, 1200, 2400, 4800, 9600, 19200},
		{8, 1500, 3000, 6000, 12000, 24000},
		{15, 2000, 4000, 8000, 16000, 32000},
	};
	/// <summary>
	/// GetWeaponPricesAlter uses this at level 0. Weapon 3 unlocks for 120 wool here, against 6 in
	/// weaponPrices.
	/// </summary>
	int[] weaponWoolPrices = {0, 60, 120, 120, 160, 300};
	/// <summary>
	/// A pack size per skill. For example, skill 2 gives 1 per pack and skill 0 gives 10.
	/// </summary>
	int[] bulletBaseCounts = {10, 10, 1, 3};
	int[] skillPrices = {500, 500, 800, 1000};

	public int[] inGameBulletPrice = {4, 4, 4, 4};
	public int[] inGameBulletPriceAlter = {80, 80, 80, 80};
	public int foxPrice = 3;
	public int foxPriceAlter = 60;
	public int[] giftPrice = {2, 6, 8};
	public int[] giftPriceAlter = {40, 120, 160};
	public int[] skillUpgradeCash = {6, 6, 9, 9};
	public int[] skillUpgradeCashAlter = {120, 120, 180, 180};
	// Coins from each level to the next: rows shot, pierce, dog, bomb and the auto reload.
	public int[,] skillUpgradeMoney = {
		{500, 1000, 2000, 4000, 8000, 16000},
		{500, 1000, 2000, 4000, 8000, 16000},
		{800, 1500, 3000, 6000, 12000, 24000},
		{800, 1500, 3000, 6000, 12000, 24000},
		{1000, 2000, 4000, 8000, 16000, 32000},
	};
	// Power bonus in percent by skill level.
	public int[,] skillUpgradePercentage = {
		{0, 10, 20, 30, 40, 50},
		{0, 10, 20, 30, 40, 50},
		{0, 20, 40, 60, 80, 100},
		{0, 20, 40, 60, 80, 100},
	};
	public int[] skillUnlockLevel = {2, 4, 6, 8};
	// Base ammo of a round and clip size by auto-reload level.
	public int[] clipMaxData = {60, 80, 100, 120, 150, 200};
	/// <summary>
	/// Both tables have six entries, so clipLevel must stay within 0 to 5. Level 2 gives a clip max
	/// of 100 and a clip size of 10.
	/// </summary>
	public int[] clipSizeData = {6, 8, 10, 12, 15, 20};
	public int bulletPrice = 500;
	public int autoGiftPrice = 6;

	/// <summary>
	/// Cached on first access so that later calls skip the search.
	/// </summary>
	private static DataManager _instance;

	public static DataManager Instance
	{
		get
		{
			// The lookup is lazy. An existing DataManager in the scene is reused, and only when
			// there is none is a new "Data Manager" object created. Its Awake then loads the saved
			// values.
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(DataManager)) as DataManager;
				if (_instance == null)
					_instance = new GameObject("Data Manager").AddComponent<DataManager>();
			}
			return _instance;
		}
	}

	void Awake () {
		myMoney = new ProtectType(PlayerPrefs.GetInt("myMoney", 0));
		myWool = new ProtectType(PlayerPrefs.GetInt("myWool", 0));
		gameLevel = new ProtectType(PlayerPrefs.GetInt("gameLevel", 1));
		// The default needs SlingshotManager.Instance, which is why the host creates the Slingshot
		// Manager before this object.
		m_numSlingshot = new ProtectType(PlayerPrefs.GetInt("numSlingshot", SlingshotManager.Instance.MAX_NUM_SLINGSHOT));
		bestScore = new ProtectType(PlayerPrefs.GetInt("bestScore", 0));
		mostWolfKill = new ProtectType(PlayerPrefs.GetInt("mostWolfKill", 0));
		rescueSheeps = new ProtectType(PlayerPrefs.GetInt("rescueSheeps", 0));
		m_curMultiCount = new ProtectType(PlayerPrefs.GetInt("curMultiCount", 0));
		m_curDogCount = new ProtectType(PlayerPrefs.GetInt("curDogCount", 0));
		m_curPierceCount = new ProtectType(PlayerPrefs.GetInt("curPierceCount", 0));
		m_curBombCount = new ProtectType(PlayerPrefs.GetInt("curBombCount", 0));

		gameExp = PlayerPrefs.GetInt("gameExp", 0);
		launchedDays = PlayerPrefs.GetInt("launchedDays", 0);
		lastLaunchDay = PlayerPrefs.GetString("lastLaunchDay", "");
		lastRewardDay = PlayerPrefs.GetString("lastRewardDay", "");
		GameCount = PlayerPrefs.GetInt("GameCount", 0);
		AchievementRescueSingle50 = PlayerPrefs.GetInt("AchievementRescueSingle50", 0);
		AchievementRescueSingle100 = PlayerPrefs.GetInt("AchievementRescueSingle100", 0);
		AchievementRescueSingle200 = PlayerPrefs.GetInt("AchievementRescueSingle200", 0);
		AchievementKillWolfSingle200 = PlayerPrefs.GetInt("AchievementKillWolfSingle200", 0);
		AchievementKillWolfSingle500 = PlayerPrefs.GetInt("AchievementKillWolfSingle500", 0);
		AchievementKillWolfSingle800 = PlayerPrefs.GetInt("AchievementKillWolfSingle800", 0);
		AchievementKillFox100 = PlayerPrefs.GetInt("AchievementKillFox100", 0);
		AchievementDogAttack100 = PlayerPrefs.GetInt("AchievementDogAttack100", 0);
		AchievementRescue1000 = PlayerPrefs.GetInt("AchievementRescue1000", 0);
		AchievementRescue5000 = PlayerPrefs.GetInt("AchievementRescue5000", 0);
		AchievementKillWolf2000 = PlayerPrefs.GetInt("AchievementKillWolf2000", 0);
		AchievementKillWolf10000 = PlayerPrefs.GetInt("AchievementKillWolf10000", 0);
		rescueTotal = PlayerPrefs.GetInt("rescueTotal", 0);
		killWolfTotal = PlayerPrefs.GetInt("killWolfTotal", 0);
		killFoxTotal = PlayerPrefs.GetInt("killFoxTotal", 0);
		dogSpecialTotal = PlayerPrefs.GetInt("dogSpecialTotal", 0);
		BestCombo = PlayerPrefs.GetInt("BestCombo", 0);
		IsGameReview = PlayerPrefs.GetInt("IsGameReview", 0);
		foxCount = PlayerPrefs.GetInt("foxCount", 0);
		// Booleans are stored as ints. Only a stored 1 counts as true, so any other value reads as
		// false.
		hasGotGift1 = PlayerPrefs.GetInt("hasGotGift1", 0) == 1;
		hasGotGift2 = PlayerPrefs.GetInt("hasGotGift2", 0) == 1;
		hasGotGift3 = PlayerPrefs.GetInt("hasGotGift3", 0) == 1;
		clipLevel = PlayerPrefs.GetInt("clipLevel", 0);
		prevWeapon = PlayerPrefs.GetInt("prevWeapon", 0);
		for (int i = 0; i < 6; i++) {
			// Weapon 0 defaults to unlocked (1) and the rest to locked (0).
			weaponUnlocks[i] = PlayerPrefs.GetInt("weaponUnlock" + i, i == 0 ? 1 : 0) == 1;
			weaponLevels[i] = PlayerPrefs.GetInt("weaponLevel" + i, 0);
		}
		for (int i = 0; i < 4; i++) {
			skillLevels[i] = PlayerPrefs.GetInt("skillLevel" + i, 0);
			skillCounts[i] = PlayerPrefs.GetInt("skillCount" + i, 0);
		}

		// This runs after clipLevel is read, so the clip values follow the saved level. A stored
		// level above 5 throws here.
		clipMax = clipMaxData[clipLevel];
		clipSize = clipSizeData[clipLevel];
	}

	/// <summary>
	/// Only the move to the background saves. Resuming (paused false) does nothing.
	/// </summary>
	void OnApplicationPause (bool paused) {
		if (paused)
			Save();
	}

	void OnApplicationQuit () {
		Save();
	}

	/// <summary>
	/// Writes the same keys Awake reads, with the same encodings, then flushes to storage with
	/// PlayerPrefs.Save.
	/// </summary>
	void Save () {
		PlayerPrefs.SetInt("myMoney", myMoney.Value);
		PlayerPrefs.SetInt("myWool", myWool.Value);
		PlayerPrefs.SetInt("gameLevel", gameLevel.Value);
		PlayerPrefs.SetInt("numSlingshot", m_numSlingshot.Value);
		PlayerPrefs.SetInt("bestScore", bestScore.Value);
		PlayerPrefs.SetInt("mostWolfKill", mostWolfKill.Value);
		PlayerPrefs.SetInt("rescueSheeps", rescueSheeps.Value);
		PlayerPrefs.SetInt("curMultiCount", m_curMultiCount.Value);
		PlayerPrefs.SetInt("curDogCount", m_curDogCount.Value);
		PlayerPrefs.SetInt("curPierceCount", m_curPierceCount.Value);
		PlayerPrefs.SetInt("curBombCount", m_curBombCount.Value);

		PlayerPrefs.SetInt("gameExp", gameExp);
		PlayerPrefs.SetInt("launchedDays", launchedDays);
		PlayerPrefs.SetString("lastLaunchDay", lastLaunchDay);
		PlayerPrefs.SetString("lastRewardDay", lastRewardDay);
		PlayerPrefs.SetInt("GameCount", GameCount);
		PlayerPrefs.SetInt("AchievementRescueSingle50", AchievementRescueSingle50);
		PlayerPrefs.SetInt("AchievementRescueSingle100", AchievementRescueSingle100);
		PlayerPrefs.SetInt("AchievementRescueSingle200", AchievementRescueSingle200);
		PlayerPrefs.SetInt("AchievementKillWolfSingle200", AchievementKillWolfSingle200);
		PlayerPrefs.SetInt("AchievementKillWolfSingle500", AchievementKillWolfSingle500);
		PlayerPrefs.SetInt("AchievementKillWolfSingle800", AchievementKillWolfSingle800);
		PlayerPrefs.SetInt("AchievementKillFox100", AchievementKillFox100);
		PlayerPrefs.SetInt("AchievementDogAttack100", AchievementDogAttack100);
		PlayerPrefs.SetInt("AchievementRescue1000", AchievementRescue1000);
		PlayerPrefs.SetInt("AchievementRescue5000", AchievementRescue5000);
		PlayerPrefs.SetInt("AchievementKillWolf2000", AchievementKillWolf2000);
		PlayerPrefs.SetInt("AchievementKillWolf10000", AchievementKillWolf10000);
		PlayerPrefs.SetInt("rescueTotal", rescueTotal);
		PlayerPrefs.SetInt("killWolfTotal", killWolfTotal);
		PlayerPrefs.SetInt("killFoxTotal", killFoxTotal);
		PlayerPrefs.SetInt("dogSpecialTotal", dogSpecialTotal);
		PlayerPrefs.SetInt("BestCombo", BestCombo);
		PlayerPrefs.SetInt("IsGameReview", IsGameReview);
		PlayerPrefs.SetInt("foxCount", foxCount);
		PlayerPrefs.SetInt("hasGotGift1", hasGotGift1 ? 1 : 0);
		PlayerPrefs.SetInt("hasGotGift2", hasGotGift2 ? 1 : 0);
		PlayerPrefs.SetInt("hasGotGift3", hasGotGift3 ? 1 : 0);
		PlayerPrefs.SetInt("clipLevel", clipLevel);
		PlayerPrefs.SetInt("prevWeapon", prevWeapon);
		for (int i = 0; i < 6; i++) {
			PlayerPrefs.SetInt("weaponUnlock" + i, weaponUnlocks[i] ? 1 : 0);
			PlayerPrefs.SetInt("weaponLevel" + i, weaponLevels[i]);
		}
		for (int i = 0; i < 4; i++) {
			PlayerPrefs.SetInt("skillLevel" + i, skillLevels[i]);
			PlayerPrefs.SetInt("skillCount" + i, skillCounts[i]);
		}
		PlayerPrefs.Save();
	}

	/// <summary>
	/// The arguments come column first, then pack, but the table is indexed [pack, column]. For
	/// example, GetCoinPrice(0, 1) returns 12000.
	/// </summary>
	public int GetWoolPrice (int column, int pack) { return woolPrices[pack, column]; }
	public int GetCoinPrice (int column, int pack) { return coinPrices[pack, column]; }
	public int GetTweakerPrice (int column, int pack) { return tweakerPrices[pack, column]; }

	public int GetWeaponPrices (int weapon, int level) { return weaponPrices[weapon, level]; }

	// The unlock price in wool; upgrades are paid in coins in both money systems.
	public int GetWeaponPricesAlter (int weapon, int level) {
		// For weapon 3, level 0 gives 120 (wool) while level 2 gives 2400 (coins), the same as
		// GetWeaponPrices.
		return level == 0 ? weaponWoolPrices[weapon] : weaponPrices[weapon, level];
	}

	public int GetWeaponLevel (int weapon) { return weaponLevels[weapon]; }
	/// <summary>
	/// There is no upper bound here. Level 5 is the last column of weaponPrices, so a price lookup
	/// after a sixth level-up would throw.
	/// </summary>
	public void LevelUpWeapon (int weapon) { weaponLevels[weapon]++; }

	public bool GetUnlockWeaponState (int weapon) { return weaponUnlocks[weapon]; }
	public void SetUnlockWeaponState (int weapon) { weaponUnlocks[weapon] = true; }

	public int GetUnlockSkills (int skill) { return skillLevels[skill]; }
	public void SetUnlockSkills (int skill, int level) { skillLevels[skill] = level; }

	public int GetBulletBaseCounts (int skill) { return bulletBaseCounts[skill]; }
	public int GetSkillPrice (int skill) { return skillPrices[skill]; }

	public int GetBulletCounts (int skill) { return skillCounts[skill]; }
	public void setBulletCounts (int skill, int count) { skillCounts[skill] = count; }

	// n packs of the skill's base count.
	public void addBulletWithBase (int skill, int n) { skillCounts[skill] += bulletBaseCounts[skill] * n; }

	// n more free charges of each booster.
	public void addFreeCount (int n) {
		// Each of the four boosters gets the same n.
		m_curMultiCount.Value += n;
		m_curDogCount.Value += n;
		m_curPierceCount.Value += n;
		m_curBombCount.Value += n;
	}

	// The coins gained in a round go into the purse.
	public void addGainedMoney () {
		myMoney.Value += gainedMoney;
		// The round total is cleared after it is added, so a second call adds nothing more.
		gainedMoney = 0;
	}
}
