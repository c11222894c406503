// The rules, branches and error paths that the game rests on, each case through the game's own code as the
// program joins it.
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Grade = GameManager.bulletGrade;
using Opt = GameManager.bulletOption;
using State = GameManager.gameState;

public class RulesTests : GameTest
{
	const string Hud = "UI Root/Game/";
	const string Over = "UI Root/Game Over/";
	const string Shop = "UI Root/Lobby/Shop/";

	// Saved ints written "key=value;key=value".
	static string[] Ints(string list) => list.Split(';', StringSplitOptions.RemoveEmptyEntries).Select(s => "int " + s).ToArray();

	static BulletManager[] Bullets() => UnityEngine.Object.FindObjectsOfType<BulletManager>();

	// The store refuses the rebirth (as after a lost showdown): the round ends; the screen's counting is let run.
	void EndRound()
	{
		NativeExtention.Instance.UncompleteInAppPurchase("19");
		Run("wait 4");
	}

	// The wolves stand still and the next wave is the fifth, whose offer opens when it comes.
	void FifthWave()
	{
		foreach (var w in enemyManager.wolves) w.speed = 0;
		Gm.currLevel = 4;
		Run("wait 30");
	}

	// BulletManager's power, read from a real shot: 50 + step (20, 25, 30, 35, 40, 60 by grade) x (weapon level + 1),
	// or 500 and the bomb skill's percent for a bomb; the shot and pierce skills add theirs, each player level one
	// percent, and the bigger-item mode doubles it.
	[Theory]
	[InlineData(Grade.STONE, Opt.NORMAL, "gameLevel=1", false, 70.7)]
	[InlineData(Grade.MACE, Opt.NORMAL, "weaponLevel1=2;gameLevel=20", false, 150)]
	[InlineData(Grade.WEIGHT, Opt.NORMAL, "weaponLevel2=1;gameLevel=10", false, 121)]
	[InlineData(Grade.EGG, Opt.NORMAL, "gameLevel=1", false, 85.85)]
	[InlineData(Grade.FRUIT, Opt.NORMAL, "weaponLevel4=3;gameLevel=50", false, 315)]
	[InlineData(Grade.TOOL, Opt.NORMAL, "weaponLevel5=5;gameLevel=1", false, 414.1)]
	[InlineData(Grade.STONE, Opt.SHOT, "skillLevel0=3;gameLevel=1", false, 91.91)]
	[InlineData(Grade.STONE, Opt.PIERCE, "skillLevel1=5;gameLevel=1", false, 106.05)]
	[InlineData(Grade.TOOL, Opt.BOMB, "skillLevel3=2;weaponLevel5=5;gameLevel=1", false, 707)]
	[InlineData(Grade.STONE, Opt.NORMAL, "gameLevel=1", true, 141.4)]
	public void Rule_BulletPower(Grade grade, Opt option, string saved, bool bigger, double power)
	{
		Played(Ints(saved));
		StartRound();
		Gm.currBulletGrade = grade;
		Gm.currBulletOption = option;
		if (option != Opt.NORMAL) Gm.bulletCounts[(int)option] = 5;
		PlayerController.Instance.bBiggerItemMode = bigger;
		Run("shoot 900 600", "wait 0.02");
		Assert.Equal(option == Opt.SHOT ? 3 : 1, Bullets().Length);
		Assert.All(Bullets(), b => Assert.Equal(power, b.bulletPower, 2));
	}

	// A projectile on a wolf: NORMAL is destroyed there, PIERCE passes through, BOMB goes off once and its blast takes
	// all three wolves, SHOT marks its two siblings as hit so that they keep the combo.
	[Theory]
	[InlineData(Opt.NORMAL, "480 320", 0, 0, false)]
	[InlineData(Opt.PIERCE, "480 320", 1, 0, false)]
	[InlineData(Opt.BOMB, "480 320", 0, 3, false)]
	[InlineData(Opt.SHOT, "352 240", 2, 0, true)]
	public void Rule_BulletHits(Opt option, string at, int flying, int kills, bool marked)
	{
		Played();
		StartRound();
		Gm.currBulletOption = option;
		Gm.bulletCounts[(int)option] += 5;
		var wolves = UnityEngine.Object.FindObjectsOfType<enemyManager>();
		Run("shoot " + at);
		for (int i = 0; i < 50 && wolves.All(w => w.health == 100f); i++) Run("wait 0.02");
		Run("wait 0.3");
		Assert.Contains(wolves, w => w.health < 100f);
		Assert.Equal(flying, Bullets().Length);
		Assert.All(Bullets(), b => Assert.Equal(marked, b.bShotBulletHitCheck));
		Assert.Equal(kills, Gm.p_hitWolfNum.Value);
		Assert.Equal(option == Opt.BOMB ? 1 : 0, Run("show").Split('\n').Count(l => l.Trim() == "Effect Bomb(Clone)"));
	}

	// The login streak: a first launch is day 1, the next day adds one, a gap starts again at 1, a second launch the
	// same day keeps it, the day after day 7 is day 1 again. The daily panel checks the streak's days while
	// today's reward is due.
	[Theory]
	[InlineData(0, 1, 1, true)]
	[InlineData(3, 1, 4, true)]
	[InlineData(3, 2, 1, true)]
	[InlineData(3, 0, 3, true)]
	[InlineData(3, 0, 3, false)]
	[InlineData(7, 1, 1, true)]
	public void Rule_DailyStreak(int days, int lastLaunchAgo, int streak, bool rewardDue)
	{
		Start("int launchedDays=" + days, "string lastLaunchDay=" + DaysAgo(lastLaunchAgo),
			"string lastRewardDay=" + (rewardDue ? DaysAgo(1) : Today), "int GameCount=1");
		Assert.Equal(streak, Dm.launchedDays);
		Assert.Equal(Today, Dm.lastLaunchDay);
		Assert.Equal(rewardDue, Shown("UI Root/Lobby/Daily"));
		Assert.Equal(rewardDue ? streak : 0, Enumerable.Range(1, 7).Count(d => Shown("UI Root/Lobby/Daily/Day" + d + "/Check")));
	}

	// Each day's reward: 400, 800, 2 free boosts, 1000, 2000, 5 free boosts, weapon 5 (the fruit, chosen).
	[Theory]
	[InlineData(1, 400, 0, false)]
	[InlineData(2, 800, 0, false)]
	[InlineData(3, 0, 2, false)]
	[InlineData(4, 1000, 0, false)]
	[InlineData(5, 2000, 0, false)]
	[InlineData(6, 0, 5, false)]
	[InlineData(7, 0, 0, true)]
	public void Rule_DailyReward(int day, int money, int free, bool fruit)
	{
		Start("int launchedDays=" + (day - 1), "string lastLaunchDay=" + DaysAgo(1), "int GameCount=1");
		Assert.Equal(day, Dm.launchedDays);
		Run("tap UI Root/Lobby/Daily/Reward Button");
		Assert.Equal(money, Dm.myMoney.Value);
		Assert.Equal(free, Dm.m_curMultiCount.Value);
		Assert.Equal(free, Dm.m_curDogCount.Value);
		Assert.Equal(free, Dm.m_curPierceCount.Value);
		Assert.Equal(free, Dm.m_curBombCount.Value);
		Assert.Equal(fruit, Dm.GetUnlockWeaponState(4));
		Assert.Equal(fruit, Gm.itemSlot1 == Grade.FRUIT);
		Assert.False(Shown("UI Root/Lobby/Daily"));
		Assert.Equal(Today, Dm.lastRewardDay);
	}

	// checkAchievements flags the first achievement due, one a frame, and shows its banner: 1000/5000 sheep and
	// 2000/10000 wolves in all, 200/500/800 wolves in a round, 50/100/200 sheep in a round, 100 foxes,
	// 100 dog packs. Two due in the last branch flag only the first. The 10,000 wolves' banner names 2500.
	[Theory]
	[InlineData("rescueTotal=1000", 0, 0, "AchievementRescue1000", "成就: 羊羊守卫者")]
	[InlineData("rescueTotal=5000;AchievementRescue1000=2", 0, 0, "AchievementRescue5000", "成就: 羊羊拯救者")]
	[InlineData("killWolfTotal=2000", 0, 0, "AchievementKillWolf2000", "成就:  恶狼狩猎者")]
	[InlineData("killWolfTotal=10000;AchievementKillWolf2000=2", 0, 0, "AchievementKillWolf10000", "成就: 杀破狼", "累计杀死10000只狼, 奖励2500金")]
	[InlineData("", 200, 0, "AchievementKillWolfSingle200", " 成就: 一只也别想跑")]
	[InlineData("AchievementKillWolfSingle200=2", 500, 0, "AchievementKillWolfSingle500", "成就: 束手就擒")]
	[InlineData("AchievementKillWolfSingle200=2;AchievementKillWolfSingle500=2", 800, 0, "AchievementKillWolfSingle800", "成就: 大开杀戒")]
	[InlineData("AchievementKillWolfSingle200=2;AchievementKillWolfSingle500=2", 799, 0, null, null)]
	[InlineData("", 0, 50, "AchievementRescueSingle50", "成就: 羊羊别跑")]
	[InlineData("AchievementRescueSingle50=2", 0, 200, "AchievementRescueSingle100", " 成就: 我爱羊羊")]
	[InlineData("AchievementRescueSingle50=2;AchievementRescueSingle100=2", 0, 200, "AchievementRescueSingle200", "成就: 上帝之手")]
	[InlineData("killFoxTotal=100;dogSpecialTotal=100", 0, 0, "AchievementKillFox100", "成就: 夺宝奇兵")]
	[InlineData("dogSpecialTotal=100", 0, 0, "AchievementDogAttack100", "成就: 狗群领袖")]
	public void Rule_Achievements(string saved, int wolves, int sheep, string flag, string title, string description = null)
	{
		Played(Ints(saved));
		StartRound();
		Gm.p_hitWolfNum.Value = wolves;
		Gm.p_saveSheep.Value = sheep;
		Run("wait 0.02");
		var flagged = typeof(DataManager).GetFields().Where(f => f.Name.StartsWith("Achievement") && (int)f.GetValue(Dm) == 1).Select(f => f.Name);
		Assert.Equal(flag == null ? new string[0] : new[] { flag }, flagged);
		Assert.Equal(title != null, Shown(Hud + "Achievement"));
		if (title != null) Assert.Equal(title, Text(Hud + "Achievement/LabelTitle"));
		if (description != null) Assert.Equal(description, Text(Hud + "Achievement/LabelDescription"));
	}

	// The game-over level bar: within the level it moves from the old percent to the new only; a level crossed fills
	// to 100 %, shows the new level, refills the slingshots and fills again from 0, also when it lands on exactly 0 %.
	[Theory]
	[InlineData(20, 50, "Lv. 3", 50, 2)]
	[InlineData(40, 40, "Lv. 3", 40, 2)]
	[InlineData(80, 130, "Lv. 4", 30, 5)]
	[InlineData(50, 100, "Lv. 4", 0, 5)]
	public void Rule_GameOverLevelBar(int savedExp, int exp, string level, int percent, int slingshots)
	{
		Played("int gameLevel=3", "int gameExp=" + savedExp, "int numSlingshot=3");
		StartRound();
		Dm.gameExp = exp;
		NativeExtention.Instance.UncompleteInAppPurchase("19");
		Assert.Equal("Lv. 3", Text(Over + "Game Result/Level/Count"));
		Assert.Equal(savedExp + " %", Text(Over + "Game Result/Level/Percent Count"));
		Run("wait 1.4");
		Assert.Equal(exp >= 100 ? "100%" : percent + "%", Text(Over + "Game Result/Level/Percent Count"));
		Run("wait 2.6");
		Assert.Equal(level, Text(Over + "Game Result/Level/Count"));
		Assert.Equal(percent + "%", Text(Over + "Game Result/Level/Percent Count"));
		Assert.Equal(percent / 100f, Get<UISlider>(Over + "Game Result/Level/Progress Bar").sliderValue, 3);
		Assert.Equal(slingshots, Dm.m_numSlingshot.Value);
	}

	// A level-up at game over unlocks the lowest locked skill whose level (2, 4, 6, 8) is met, at most one a round,
	// and shows its notice; without a level-up nothing unlocks.
	[Theory]
	[InlineData(1, "", 100, 0, "skill_shot")]
	[InlineData(3, "", 100, 0, "skill_shot")]
	[InlineData(3, "skillLevel0=1", 100, 1, "skill_pen")]
	[InlineData(5, "skillLevel0=2;skillLevel1=1", 100, 2, "skill_dog")]
	[InlineData(7, "skillLevel0=1;skillLevel1=1;skillLevel2=1", 100, 3, "skill_bomb")]
	[InlineData(4, "skillLevel0=1;skillLevel1=1", 100, -1, null)]
	[InlineData(3, "", 50, -1, null)]
	public void Rule_SkillUnlockAtGameOver(int level, string saved, int exp, int unlocked, string icon)
	{
		Played(Ints("gameLevel=" + level + ";" + saved));
		var before = Enumerable.Range(0, 4).Select(Dm.GetUnlockSkills).ToArray();
		StartRound();
		Dm.gameExp = exp;
		EndRound();
		for (int i = 0; i < 4; i++) Assert.Equal(i == unlocked ? 1 : before[i], Dm.GetUnlockSkills(i));
		Assert.Equal(icon != null, Shown(Over + "Unlock Notice"));
		if (icon != null) Assert.Equal(icon, Sprite(Over + "Unlock Notice/icon"));
	}

	// The recommended item: the auto reload below level 3, then the wrench, then unlimited slingshots, then coins; its
	// buy button asks the store for that product.
	[Theory]
	[InlineData("clipLevel=0", "auto", "自动换弹", "6", "InAppBuyAuto")]
	[InlineData("clipLevel=3", "spanner", "扳手", "15", "InAppBuyWeapon6")]
	[InlineData("clipLevel=3;weaponUnlock5=1", "tweaker", "无限弹弓", "15", "InAppBySlingshotMax")]
	[InlineData("clipLevel=3;weaponUnlock5=1;numSlingshot=9999", "coin3", "40000金币", "15", "InAppPurchaseC03")]
	public void Rule_RecommendedItem(string saved, string item, string name, string price, string product)
	{
		Played(Ints(saved));
		StartRound();
		EndRound();
		Assert.Equal(item, Sprite(Over + "High Score/item"));
		Assert.Equal(name, Text(Over + "High Score/Text Label"));
		Assert.Equal(price, Text(Over + "High Score/Price Label"));
		Run("tap " + Over + "High Score/Buy Button");
		Assert.Equal(new[] { product }, Phone.Requests);
	}

	// A recommended item at its limit (auto reload 3, wrench owned, 9999 slingshots) is not bought: getRecGoodStatus.
	[Theory]
	[InlineData("clipLevel=0", "clip")]
	[InlineData("clipLevel=3", "wrench")]
	[InlineData("clipLevel=3;weaponUnlock5=1", "slingshots")]
	public void Rule_RecommendedLimit(string saved, string reached)
	{
		Played(Ints(saved));
		StartRound();
		EndRound();
		if (reached == "clip") Dm.clipLevel = 3;
		if (reached == "wrench") Dm.SetUnlockWeaponState(5);
		if (reached == "slingshots") Dm.m_numSlingshot.Value = 9999;
		Run("tap " + Over + "High Score/Buy Button");
		Assert.Empty(Phone.Requests);
		Assert.True(Shown(Over + "High Score/Buy Button"));
	}

	static int Read(string what) => what switch
	{
		"wool" => Dm.myWool.Value,
		"money" => Dm.myMoney.Value,
		"slingshots" => Dm.m_numSlingshot.Value,
		"free" => new[] { Dm.m_curMultiCount.Value, Dm.m_curDogCount.Value, Dm.m_curPierceCount.Value, Dm.m_curBombCount.Value }.Distinct().Single(),
		"fox" => Dm.foxCount,
		"clip" => Dm.clipLevel,
		"base" => Gm.bulletCounts[0],
		"option" => (int)Gm.currBulletOption,
		"wolves" => Gm.p_hitWolfNum.Value,
		"started" => Gm.bWolfStarted ? 1 : 0,
		"gifts" => (Dm.hasGotGift1 ? 1 : 0) + (Dm.hasGotGift2 ? 2 : 0) + (Dm.hasGotGift3 ? 4 : 0),
		"bought" => Text(Over + "High Score/Buy Button/Label") == "已购买" ? 1 : 0,
		var w when w.StartsWith("weapon") => Dm.GetUnlockWeaponState(w[6] - '0') ? 1 : 0,
		var s when s.StartsWith("skill") => Dm.GetUnlockSkills(s[5] - '0'),
		var a when a.StartsWith("ammo") => Gm.bulletCounts[a[4] - '0'],
		_ => throw new ArgumentException(what),
	};

	// What each product grants when the store answers paid during a round (from 10 slingshots, 9 after the start),
	// and its analytics event (gift 3's name and the fruit's unit price).
	[Theory]
	[InlineData(1, "wool=120", "GA.Pay 6 AppStore wool1 120 0.05")]
	[InlineData(2, "wool=400", "GA.Pay 18 AppStore wool2 400 0.02")]
	[InlineData(3, "wool=1000", "GA.Pay 45 AppStore wool3 1000 0.045")]
	[InlineData(4, "wool=2500", "")]
	[InlineData(5, "money=4000", "GA.Pay 2 AppStore coin1 4000 0.0005")]
	[InlineData(6, "money=12000", "GA.Pay 5 AppStore coin2 12000 0.000417")]
	[InlineData(7, "money=40000 base=54", "GA.Pay 15 AppStore coin3 40000 0.000375")]
	[InlineData(8, "weapon1=1", "")]
	[InlineData(9, "weapon2=1", "")]
	[InlineData(10, "weapon3=1", "GA.Pay 6 AppStore egg 1 6")]
	[InlineData(11, "weapon4=1", "GA.Pay 8 AppStore fruit 1 8")]
	[InlineData(12, "weapon5=1", "GA.Pay 15 AppStore tools 1 15")]
	[InlineData(13, "ammo1=100 option=1", "GA.Pay 4 AppStore buyShot 100 0.04")]
	[InlineData(14, "ammo2=100 option=2", "GA.Pay 4 AppStore buyPen 100 0.04")]
	[InlineData(15, "ammo3=10 wolves=3", "GA.Pay 4 AppStore buyDogs 10 0.4")]
	[InlineData(16, "ammo4=30 option=4", "GA.Pay 4 AppStore buyBomb 30 0.133333")]
	[InlineData(17, "wolves=3", "")]
	[InlineData(18, "fox=10", "GA.Pay 3 AppStore buyFox 10 0.3")]
	[InlineData(19, "started=0", "")]
	[InlineData(20, "slingshots=14", "GA.Pay 0.5 AppStore Slingshot1 5 0.1")]
	[InlineData(21, "slingshots=39", "GA.Pay 3 AppStore Slingshot2 30 0.1")]
	[InlineData(22, "slingshots=9999", "GA.Pay 15 AppStore Slingshot3 9999 0.0015")]
	[InlineData(23, "slingshots=19 weapon1=1 free=2 gifts=1", "GA.Pay 2 AppStore gift1 1 2")]
	[InlineData(24, "weapon5=1 bought=1", "")]
	[InlineData(25, "slingshots=29 weapon2=1 free=10 gifts=2", "GA.Pay 6 AppStore gift2 1 6")]
	[InlineData(26, "slingshots=39 weapon3=1 free=20 gifts=4", "GA.Pay 8 AppStore gift3 1 8")]
	[InlineData(27, "skill0=5", "GA.Pay 6 AppStore upShot 30 6")]
	[InlineData(28, "skill1=5", "GA.Pay 6 AppStore upPen 30 6")]
	[InlineData(29, "skill2=5", "GA.Pay 9 AppStore upDogs 30 9")]
	[InlineData(30, "skill3=5", "GA.Pay 9 AppStore upBomb 1 9")]
	[InlineData(31, "clip=3 base=114", "")]
	public void Rule_PaidProduct(int id, string grants, string analytics)
	{
		Played("int numSlingshot=10");
		StartRound();
		if (id == 19) Gm.bWolfStarted = true;
		Umeng.GA.Events.Clear();
		NativeExtention.Instance.CompleteInAppPurchase("" + id);
		Run("wait 0.02");
		foreach (var kv in grants.Split(' ').Select(g => g.Split('=')))
			Assert.Equal((kv[0], int.Parse(kv[1])), (kv[0], Read(kv[0])));
		Assert.Equal(analytics, string.Join(" | ", Umeng.GA.Events));
	}

	// The store's refusal resumes a paused round for the coin pack, the four refills, the fox, the rebirth and the
	// auto reload (7, 13-16, 18, 19, 31); the rebirth's refusal then ends the round. Other refusals leave the round
	// paused, and in the lobby nothing is resumed (the game-over screen: RoundTests).
	[Theory]
	[InlineData(7, true, State.GAME)]
	[InlineData(13, true, State.GAME)]
	[InlineData(14, true, State.GAME)]
	[InlineData(15, true, State.GAME)]
	[InlineData(16, true, State.GAME)]
	[InlineData(18, true, State.GAME)]
	[InlineData(31, true, State.GAME)]
	[InlineData(19, true, State.GAMEOVER)]
	[InlineData(1, true, State.PAUSE)]
	[InlineData(8, true, State.PAUSE)]
	[InlineData(17, true, State.PAUSE)]
	[InlineData(22, true, State.PAUSE)]
	[InlineData(27, true, State.PAUSE)]
	[InlineData(7, false, State.MENU)]
	public void Rule_RefusedPurchase(int id, bool paused, State state)
	{
		Played();
		if (paused)
		{
			StartRound();
			Run("tap " + Hud + "Pause Button");
		}
		NativeExtention.Instance.UncompleteInAppPurchase("" + id);
		Assert.Equal(state, Gm.currState);
		Assert.Equal(state == State.PAUSE ? 0f : 1f, Time.timeScale);
		Assert.Equal(state == State.PAUSE, Shown(Hud + "Pause Panel"));
		Assert.Equal(state == State.GAMEOVER, Shown("UI Root/Game Over"));
		Assert.Equal(state == State.MENU, Shown("UI Root/Lobby"));
	}

	// The refill panels of the four skill slots and the fox: count (ten base packs) and price, in diamonds
	// (moneySystem 0) or wool (1).
	[Theory]
	[InlineData("tap UI Root/Game/Slots/Slot1", "Buy Panel", 0, "skill_shot", "100", "4", "diamond")]
	[InlineData("tap UI Root/Game/Slots/Slot2", "Buy Panel", 0, "skill_pen", "100", "4", "diamond")]
	[InlineData("tap UI Root/Game/Slots/Slot3", "Buy Panel", 0, "skill_dog", "10", "4", "diamond")]
	[InlineData("tap UI Root/Game/Slots/Slot4", "Buy Panel", 0, "skill_bomb", "30", "4", "diamond")]
	[InlineData("tap UI Root/Game/Slots/Slot1", "Buy Panel", 1, "skill_shot", "100", "80", "wool1")]
	[InlineData("tap UI Root/Game/Slots/Slot2", "Buy Panel", 1, "skill_pen", "100", "80", "wool1")]
	[InlineData("tap UI Root/Game/Slots/Slot3", "Buy Panel", 1, "skill_dog", "10", "80", "wool1")]
	[InlineData("tap UI Root/Game/Slots/Slot4", "Buy Panel", 1, "skill_bomb", "30", "80", "wool1")]
	[InlineData("send UI Root/Game FoxSelect", "Buy Fox Panel", 0, null, null, "3", "diamond")]
	[InlineData("send UI Root/Game FoxSelect", "Buy Fox Panel", 1, null, null, "60", "wool1")]
	public void Rule_RefillPanels(string open, string panel, int moneySystem, string item, string count, string price, string coin)
	{
		Played(Ints("skillLevel0=1;skillLevel1=1;skillLevel2=1;skillLevel3=1"));
		StartRound();
		try
		{
			GameManager.moneySystem = moneySystem;
			Run(open);
		}
		finally
		{
			GameManager.moneySystem = 0;
		}
		Assert.True(Shown(Hud + panel));
		Assert.Equal(State.PAUSE, Gm.currState);
		if (item != null) Assert.Equal(item, Sprite(Hud + panel + "/item"));
		if (count != null) Assert.Equal(count, Text(Hud + panel + "/countLabel"));
		Assert.Equal(price, Text(Hud + panel + "/Price Label"));
		Assert.Equal(coin, Sprite(Hud + panel + "/CoinSprite"));
	}

	// The showdown's outcome when its countdown ends: a wolf at 10 HP or less lets the round go on, a stronger one
	// offers the rebirth, which the store's paid answer grants and its refusal turns into the game over.
	[Theory]
	[InlineData(90, false, State.GAME, false)]
	[InlineData(44, false, State.GAMEOVER, true)]
	[InlineData(0, true, State.GAME, true)]
	public void Rule_ShowdownOutcome(int taps, bool paid, State state, bool rebirthOffered)
	{
		Played();
		StartRound();
		enemyManager.wolves[0].transform.position = new Vector3(-4, 1, 0.02f);
		Run("wait 0.1");
		Assert.True(Shown(Hud + "Revange Panel"));
		for (int i = 0; i < taps; i++) Run("tap " + Hud + "Revange Panel/" + (i % 2 == 0 ? "leftHand" : "rightHand"));
		Phone.AnswerPaid = paid;
		Run("wait 10.2");
		Assert.False(Shown(Hud + "Revange Panel"));
		Assert.Equal(rebirthOffered, Phone.Requests.Contains("InAppRebirth"));
		Assert.Equal(state, Gm.currState);
		if (state == State.GAME) Assert.False(Gm.bWolfStarted);
		Assert.Equal(state == State.GAMEOVER, Shown("UI Root/Game Over"));
	}

	// The boost cost (CostCheck): each checked boost without free charges counts its price (500, 500, 800, 1000 in
	// the boosts' order); a third boost is refused, a second tap unchecks.
	[Theory]
	[InlineData("1", "", 500)]
	[InlineData("2", "", 500)]
	[InlineData("3", "", 800)]
	[InlineData("4", "", 1000)]
	[InlineData("1 4", "curMultiCount=1", 1000)]
	[InlineData("2 3", "curDogCount=2;curPierceCount=1", 0)]
	[InlineData("4 3", "curBombCount=1", 800)]
	[InlineData("1 2 3", "", 1000)]
	[InlineData("1 1", "", 0)]
	public void Rule_BoostCost(string boosts, string saved, int cost)
	{
		Played(Ints(saved));
		foreach (var b in boosts.Split(' ')) Run("tap " + Shop + "Boosts/Boost" + b);
		Run("wait 0.02");
		Assert.Equal(cost, Dm.CurEquipPrice);
	}

	// ProtectType keeps its number under its own key; Init again starts a new key and keeps working.
	[Theory]
	[InlineData(5000, -42)]
	public void Rule_ProtectType(int first, int second)
	{
		var p = new ProtectType(first);
		Assert.Equal(first, p.Value);
		p.Init(second);
		Assert.Equal(second, p.Value);
		p.Value = first;
		Assert.Equal(first, p.Value);
	}

	// Every fifth wave offers the auto reload below level 3, its price written into the auto panel, and
	// the coin pack from level 3; either pauses the round and holds off the pause menu and the way back.
	[Theory]
	[InlineData(0, "Buy Auto Panel", "6")]
	[InlineData(3, "Buy Special Panel", "15")]
	public void Rule_FifthWaveOffer(int clipLevel, string panel, string price)
	{
		Played("int clipLevel=" + clipLevel);
		StartRound();
		FifthWave();
		Assert.True(Shown(Hud + panel));
		Assert.Equal(price, Text(Hud + panel + "/Price Label"));
		Assert.Equal("diamond", Sprite(Hud + panel + "/CoinSprite"));
		Assert.Equal(State.PAUSE, Gm.currState);
		Assert.Equal(0f, Time.timeScale);
		Run("tap " + Hud + "Pause Button");
		Assert.False(Shown(Hud + "Pause Panel"));
		Run("send UI Root/Game BackMain");
		Assert.True(Shown(Hud + panel));
	}

	// After a refill or a fox asked of the store (refused here), the base-ammo refill (coins enough or not: the
	// special offer) and the fifth wave's auto offer open again.
	[Theory]
	[InlineData("tap UI Root/Game/Slots/Slot1", "Buy Panel", "Buy Bullet Panel")]
	[InlineData("tap UI Root/Game/Slots/Slot1", "Buy Panel", "Buy Special Panel")]
	[InlineData("tap UI Root/Game/Slots/Slot1", "Buy Panel", "Buy Auto Panel")]
	[InlineData("send UI Root/Game FoxSelect", "Buy Fox Panel", "Buy Bullet Panel")]
	[InlineData("send UI Root/Game FoxSelect", "Buy Fox Panel", "Buy Special Panel")]
	[InlineData("send UI Root/Game FoxSelect", "Buy Fox Panel", "Buy Auto Panel")]
	public void Rule_OffersAfterInGameBuy(string open, string panel, string offer)
	{
		Played("int skillLevel0=1", "int myMoney=" + (offer == "Buy Bullet Panel" ? 1000 : 0));
		StartRound();
		Run(open);
		Assert.True(Shown(Hud + panel));
		Run("tap " + Hud + panel + "/Buy Button");
		Assert.Equal(State.GAME, Gm.currState);
		if (offer == "Buy Auto Panel")
			FifthWave();
		else
		{
			Gm.clipCounts = 0;
			Gm.bulletCounts[0] = 0;
			Run("shoot 900 600");
		}
		Assert.True(Shown(Hud + offer));
	}

	// After a skill's upgrade to level 5 hid the upgrade panel's buttons and prices, the next panel below level 5
	// shows its own again: a skill's buyButton, CoinSprite2 and Price Label2, the auto reload's upButton,
	// CoinSprite1 and Price Label1.
	[Theory]
	[InlineData("Boost2", "2000", "upButton,CoinSprite1,Price Label1,buyButton,CoinSprite2,Price Label2")]
	[InlineData("Boost5", "4000", "upButton,CoinSprite1,Price Label1")]
	public void Rule_UpgradePanelAfterLevelFive(string next, string price, string shown)
	{
		const string P = Shop + "Skill Upgrade/";
		Played("int myMoney=100000", "int skillLevel0=4", "int skillLevel1=2", "int clipLevel=2");
		Run("tap " + Shop + "Boosts/Boost1/Arrow", "tap " + P + "upButton");
		Assert.Equal(5, Dm.GetUnlockSkills(0));
		Assert.False(Shown(P + "upButton"));
		Assert.False(Shown(P + "buyButton"));
		Run("tap " + P + "Close Button", "tap " + Shop + "Boosts/" + next + "/Arrow");
		Assert.Equal("Lv 2", Text(P + "Level"));
		Assert.Equal(price, Text(P + "Price Label1"));
		foreach (var n in shown.Split(',')) Assert.True(Shown(P + n), n + " hidden");
	}
}
