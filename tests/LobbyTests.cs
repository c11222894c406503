// The lobby and the shop, the loading and the saved data, each through the buttons a player taps.
using System.Linq;
using UnityEngine;
using Xunit;

public class LobbyTests : GameTest
{
	/// <summary>
	/// Every lobby path below starts from this root, so Shop and In App are its children and Popup
	/// is outside the lobby.
	/// </summary>
	const string L = "UI Root/Lobby/";
	const string Shop = L + "Shop/";
	const string InApp = L + "In App/";
	const string Popup = "Popup Pos/Panel Popup(Clone)";
	/// <summary>
	/// The character's hand bone: its children Stone and Weight are the models held for weapon 0
	/// and weapon 2, and exactly one of them is shown.
	/// </summary>
	const string Bone = L + "Gili/Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Neck/Bip001 L Clavicle/Bip001 L UpperArm/Bip001 L Forearm/Bip001 L Hand/bullet/";

	/// <summary>
	/// Reads the checkbox state of the UICheckbox at the path; UICheckboxTowSelect boosts are read
	/// through Get directly.
	/// </summary>
	static bool Checked(string path) => Get<UICheckbox>(path).isChecked;

	// The app quits (saving) and starts again on the same prefs file.
	void Restart()
	{
		// Quitting comes first so the prefs reach the file before the scene starts again and reads
		// that same file.
		Engine.ApplicationQuit();
		Scene.Start(prefs);
	}

	// What the store stand-in's paid answer sends: the product's place plus one.
	static void Grant(string id) => Find("Native Extention").SendMessage("CompleteInAppPurchase", id);

	[Fact]
	public void LobbyShowsBoardsLevelAndShop()
	{
		// Each saved record feeds a differently named board: BestCombo goes to highestCombo,
		// mostWolfKill to highestKilledWolf and rescueSheeps to highestSavedSheep.
		Played("int bestScore=1200", "int BestCombo=7", "int mostWolfKill=30", "int rescueSheeps=40", "int gameLevel=3",
			"int gameExp=45", "int weaponLevel0=2", "int skillCount0=12", "int skillCount3=4", "int myMoney=777");
		Assert.True(Shown(L + "Right Panel"));
		Assert.Equal(1200, Phone.Scores["bestScore"].Last());
		Assert.Equal(7, Phone.Scores["highestCombo"].Last());
		Assert.Equal(30, Phone.Scores["highestKilledWolf"].Last());
		Assert.Equal(40, Phone.Scores["highestSavedSheep"].Last());
		Assert.Equal("Lv. 3", Text(L + "Right Panel/Character Level/Count"));
		// gameExp is shown as a percentage of the level: 45 gives "45 %" and a bar value of 0.45.
		Assert.Equal("45 %", Text(L + "Right Panel/Character Level/Percent Count"));
		Assert.Equal(0.45f, Get<UISlider>(L + "Right Panel/Character Level/Progress Bar").sliderValue, 3);
		// With no boost chosen, both equip slots show the empty button sprite.
		Assert.Equal("bullet_button1", Sprite(L + "Right Panel/Equip1"));
		Assert.Equal("bullet_button1", Sprite(L + "Right Panel/Equip2"));
		Assert.Equal("777", Text(L + "Right Panel/Panel Show Coin/Coin"));
		// Shop: two pips for weapon level 2, the stone model in hand, ammo counts and prices.
		Assert.True(Shown(Shop + "Upgrade/Pip2"));
		Assert.False(Shown(Shop + "Upgrade/Pip3"));
		// Weapon 0 costs 2000 coins at level 2, against 500 at level 0 and 1000 at level 1 in the
		// other tests.
		Assert.Equal("2000", Text(Shop + "Upgrade/Price Label"));
		Assert.True(Shown(Bone + "Stone"));
		Assert.False(Shown(Bone + "Weight"));
		// skillCount0 feeds Boost1 and skillCount3 feeds Boost4: the boost numbers run one above
		// the saved indexes.
		Assert.Equal("12", Text(Shop + "Boosts/Boost1/Count1"));
		Assert.Equal("4", Text(Shop + "Boosts/Boost4/Count4"));
		// No other weapon has been chosen, so Stone0 is checked and unlocked, while Stone1 is
		// locked at 3000 coins and Stone5 costs 15 diamonds.
		Assert.True(Checked(Shop + "Stones/Stone0"));
		Assert.Equal("3000", Text(Shop + "Stones/Stone1/Coin"));
		Assert.Equal("15", Text(Shop + "Stones/Stone5/Coin"));
		Assert.Equal("diamond", Sprite(Shop + "Stones/Stone5/Sprite"));
		Assert.False(Shown(Shop + "Stones/Stone0/Lock"));
		Assert.True(Shown(Shop + "Stones/Stone1/Lock"));
	}

	[Fact]
	public void DailyRewardOnFirstLaunchOnly()
	{
		// No saved data, so this is the first launch, and day 1 of the daily panel is ticked.
		Start();
		Assert.True(Shown(L + "Daily"));
		Assert.True(Shown(L + "Daily/Day1/Check"));
		Assert.False(Shown(L + "Daily/Day2/Check"));
		Run("tap " + L + "Daily/Reward Button");
		// The day-1 reward of 400 coins starts from nothing.
		Assert.Equal(400, Dm.myMoney.Value);
		Assert.False(Shown(L + "Daily"));
		Assert.Equal(Today, Dm.lastRewardDay);

		// Starting again on the same day shows no daily panel and pays nothing twice: money stays
		// 400, and it was kept over the restart.
		Restart();
		Assert.False(Shown(L + "Daily"));
		Assert.Equal(1, Dm.launchedDays);
		Assert.Equal(400, Dm.myMoney.Value);
	}

	[Fact]
	public void GiftPacksGoToTheStore()
	{
		// hasGotGift1=1 marks gift 1 as bought, so it shows its bought label in place of a price.
		Played("int hasGotGift1=1", "int numSlingshot=5");
		Run("tap " + L + "Right Panel/Gift Button");
		Assert.True(Shown(L + "Gift Select"));
		Assert.True(Shown(L + "Gift Select/gift1/Bought Label"));
		Assert.False(Shown(L + "Gift Select/gift1/Price Label"));
		// Gifts 2 and 3 cost 6 and 8, and gift 3 is paid in diamonds.
		Assert.Equal("6", Text(L + "Gift Select/gift2/Price Label"));
		Assert.Equal("8", Text(L + "Gift Select/gift3/Price Label"));
		Assert.Equal("diamond", Sprite(L + "Gift Select/gift3/CoinSprite"));

		// A bought gift is ignored: no request, the panel stays open.
		Run("tap " + L + "Gift Select/gift1");
		Assert.Empty(Phone.Requests);
		Assert.True(Shown(L + "Gift Select"));

		// A gift only sends its store request and closes the panel; nothing is granted until the
		// store answers, so slingshots stay at 5, weapon 2 stays locked and the multi count stays
		// 0.
		Run("tap " + L + "Gift Select/gift2");
		Assert.Contains("InAppBuyGift2", Phone.Requests);
		Assert.False(Shown(L + "Gift Select"));
		Assert.False(Dm.hasGotGift2);
		Assert.Equal(5, Dm.m_numSlingshot.Value);
		Assert.False(Dm.GetUnlockWeaponState(2));
		Assert.Equal(0, Dm.m_curMultiCount.Value);
	}

	[Fact]
	public void AchievementsPayFromStateOneOnce()
	{
		// An achievement in state 1 is ready to collect and one in state 2 has been paid; Ach3 has
		// no saved state.
		Played("int myMoney=100", "int AchievementRescueSingle50=1", "int AchievementRescueSingle100=2");
		Run("tap " + L + "Right Panel/Achievement Button");
		Assert.True(Shown(L + "Achievements"));
		for (int i = 1; i <= 12; i++)
			Assert.StartsWith("成就", Text(L + "Achievements/Ach" + i + "/LabelTitle").Trim());
		Assert.Equal("一局营救50只羊, 奖励500金", Text(L + "Achievements/Ach1/LabelDescription"));
		Assert.Equal("kill", Sprite(L + "Achievements/Ach12/icon"));
		// The button sprite follows the state: icon_profile for ready, kkotalk for paid and
		// kakao_talk_invite for not yet reached.
		Assert.Equal("icon_profile", Sprite(L + "Achievements/Ach1/button/Background"));
		Assert.Equal("kkotalk", Sprite(L + "Achievements/Ach2/button/Background"));
		Assert.Equal("kakao_talk_invite", Sprite(L + "Achievements/Ach3/button/Background"));

		Run("tap " + L + "Achievements/Ach1/button");
		// Collecting adds 500 to the 100 coins, making 600, moves the state from 1 to 2 and turns
		// the button into the paid sprite.
		Assert.Equal(600, Dm.myMoney.Value);
		Assert.Equal(2, Dm.AchievementRescueSingle50);
		Assert.Equal("kkotalk", Sprite(L + "Achievements/Ach1/button/Background"));
		// A paid achievement and one not yet reached pay nothing, so money stays 600 and Ach3's
		// state stays 0.
		Run("tap " + L + "Achievements/Ach1/button", "tap " + L + "Achievements/Ach2/button", "tap " + L + "Achievements/Ach3/button");
		Assert.Equal(600, Dm.myMoney.Value);
		Assert.Equal(0, Dm.AchievementRescueSingle200);
	}

	[Fact]
	public void StartRoundSpendsASlingshot()
	{
		Played("int numSlingshot=3", "int bestScore=900", "int gameLevel=4", "int curMultiCount=2");
		// Boost1 is chosen before the round, so the round uses one of the two stored multi counts
		// instead of coins.
		Run("tap " + Shop + "Boosts/Boost1");
		StartRound();
		var gm = GameManager.Instance;
		// Slots 2 to 5 always hold shot, pierce, dog and bomb in this order.
		Assert.Equal(new[] { GameManager.bulletOption.SHOT, GameManager.bulletOption.PIERCE, GameManager.bulletOption.DOG, GameManager.bulletOption.BOMB },
			new[] { gm.itemSlot2, gm.itemSlot3, gm.itemSlot4, gm.itemSlot5 });
		// Each round takes one slingshot: 3 becomes 2.
		Assert.Equal(2, Dm.m_numSlingshot.Value);
		// The best score and level from before the round are kept, so they can be compared with
		// the results later.
		Assert.Equal(900, UIController.Instance.m_prevBestScore);
		Assert.Equal(4, UIController.Instance.m_prevLevel);
		Assert.Equal(1, Dm.m_curMultiCount.Value);
		Assert.True(Shown("UI Root/Game"));
		Assert.False(Shown("UI Root/Lobby"));
		Assert.Equal(new[] { "skill_shot", "skill_pen", "skill_dog", "skill_bomb" }, new[] { 1, 2, 3, 4 }.Select(i => Sprite("UI Root/Game/Slots/Slot" + i + "/Choose")));
		Assert.Equal(GameManager.gameState.GAME, gm.currState);

		// None left: a popup whose submit opens the slingshot page.
		Played("int numSlingshot=0");
		Run("tap " + L + "Right Panel/Start Button");
		Assert.True(Shown(Popup));
		Assert.True(Shown("UI Root/Lobby"));
		// The popup is removed through the destroy queue, so the short wait comes before checking
		// that it is gone.
		Run("tap " + Popup + "/Submit Button", "wait 0.02");
		Assert.Null(Find(Popup));
		Assert.True(Shown(InApp + "Slingshot Page"));
		Assert.False(Shown(InApp + "Coin Page"));
		// The refused start leaves the game in the menu and spends no slingshot.
		Assert.Equal(GameManager.gameState.MENU, GameManager.Instance.currState);
		Assert.Equal(0, Dm.m_numSlingshot.Value);
	}

	[Fact]
	public void InAppPagesAndLackNotice()
	{
		Played("int myMoney=0", "int numSlingshot=5");
		Run("tap " + L + "Right Panel/Wool Button");
		Assert.True(Shown(InApp + "Wool Page"));
		Assert.False(Shown(InApp + "Coin Page"));
		// Close hides the whole In App panel, not just the page that is open.
		Run("tap " + InApp + "Close Button");
		Assert.False(Shown(InApp));
		Run("tap " + L + "Right Panel/Coin Button");
		Assert.True(Shown(InApp + "Coin Page"));
		Assert.False(Shown(InApp + "Wool Page"));
		Assert.False(Shown(InApp + "Buy Wool Tap"));
		Assert.False(Shown(InApp + "LackLabel"));

		// Too few coins for an upgrade: the notice shows and hides itself after its ticks.
		Run("tap " + Shop + "Upgrade/Upgrade Button");
		Assert.True(Shown(InApp + "LackLabel"));
		Assert.Equal("缺少金币, 请购买", Text(InApp + "LackLabel"));
		// The notice is still up at 1.5 seconds and gone by 1.7, so it hides somewhere in between.
		Run("wait 1.5");
		Assert.True(Shown(InApp + "LackLabel"));
		Run("wait 0.2");
		Assert.False(Shown(InApp + "LackLabel"));

		Run("tap " + L + "Right Panel/Slingshot Button");
		Assert.True(Shown(InApp + "Slingshot Page"));
		Assert.False(Shown(InApp + "Coin Page"));
		// Buy Coin Tap only switches to the coin page; the two buys only send store requests, so
		// neither slingshots nor coins change.
		Run("tap " + InApp + "Slingshot Page/Buy2", "tap " + InApp + "Buy Coin Tap", "tap " + InApp + "Coin Page/Buy3");
		Assert.Equal(new[] { "InAppBySlingshot30", "InAppPurchaseC03" }, Phone.Requests);
		Assert.Equal(5, Dm.m_numSlingshot.Value);
		Assert.Equal(0, Dm.myMoney.Value);

		// With all three gifts bought the notice hides all the same.
		Played("int myMoney=0", "int hasGotGift1=1", "int hasGotGift2=1", "int hasGotGift3=1");
		Run("tap " + Shop + "Upgrade/Upgrade Button", "wait 1.7");
		Assert.False(Shown(InApp + "LackLabel"));
	}

	[Fact]
	public void ShopWeaponsGrantAndChoose()
	{
		Played("int myMoney=0");
		// A granted product that unlocks weapon 2 also chooses it: the first slot becomes WEIGHT
		// and prevWeapon becomes 2.
		Grant("9");
		Run("wait 0.02");
		Assert.True(Dm.GetUnlockWeaponState(2));
		Assert.Equal(GameManager.bulletGrade.WEIGHT, GameManager.Instance.itemSlot1);
		Assert.Equal(2, Dm.prevWeapon);
		Assert.False(Shown(Shop + "Stones/Stone2/Lock"));
		Assert.False(Shown(Shop + "Stones/Stone2/Coin"));
		Assert.True(Shown(Shop + "Stones/Stone1/Lock"));
		Assert.True(Checked(Shop + "Stones/Stone2"));
		Assert.False(Checked(Shop + "Stones/Stone0"));
		Assert.Equal("bullet_3", Sprite(Shop + "Preview"));
		Assert.Equal("bullet_3", Sprite(Shop + "Upgrade/Bullet Sprite"));
		// Weapon 2 at level 0 costs 1000 to upgrade, against 500 for the stone.
		Assert.Equal("1000", Text(Shop + "Upgrade/Price Label"));
		Assert.Equal("3000", Text(Shop + "Stones/Stone1/Coin"));
		Assert.Equal("6", Text(Shop + "Stones/Stone3/Coin"));
		Assert.True(Shown(Bone + "Weight"));
		Assert.False(Shown(Bone + "Stone"));

		// Choosing the stone again swaps back the slot, the checkmarks, the preview, the price and
		// the model in hand.
		Run("tap " + Shop + "Stones/Stone0", "wait 0.02");
		Assert.Equal(GameManager.bulletGrade.STONE, GameManager.Instance.itemSlot1);
		Assert.Equal(0, Dm.prevWeapon);
		Assert.True(Checked(Shop + "Stones/Stone0"));
		Assert.False(Checked(Shop + "Stones/Stone2"));
		Assert.Equal("bullet_1", Sprite(Shop + "Preview"));
		Assert.Equal("500", Text(Shop + "Upgrade/Price Label"));
		Assert.True(Shown(Bone + "Stone"));
		Assert.False(Shown(Bone + "Weight"));
	}

	[Fact]
	public void WeaponUpgradeByPopup()
	{
		Played("int myMoney=5000");
		// With enough coins the upgrade asks first, and the level changes only after Submit.
		Run("tap " + Shop + "Upgrade/Upgrade Button");
		Assert.True(Shown(Popup));
		Assert.Equal(0, Dm.GetWeaponLevel(0));
		Run("tap " + Popup + "/Submit Button", "wait 0.02");
		Assert.Null(Find(Popup));
		Assert.Equal(1, Dm.GetWeaponLevel(0));
		// Level 0 to 1 costs 500: 5000 becomes 4500, and the next step shows 1000.
		Assert.Equal(4500, Dm.myMoney.Value);
		Assert.True(Shown(Shop + "Upgrade/Pip1"));
		Assert.False(Shown(Shop + "Upgrade/Pip2"));
		Assert.Equal("1000", Text(Shop + "Upgrade/Price Label"));

		// Too few coins: the coin page instead of a popup.
		Dm.myMoney.Value = 999;
		Run("tap " + Shop + "Upgrade/Upgrade Button");
		Assert.Null(Find(Popup));
		Assert.True(Shown(InApp + "Coin Page"));
		Assert.Equal(1, Dm.GetWeaponLevel(0));
		Assert.Equal(999, Dm.myMoney.Value);

		// Level 5 does nothing.
		Played("int myMoney=99999", "int weaponLevel0=5");
		Run("tap " + Shop + "Upgrade/Upgrade Button", "wait 0.02");
		Assert.Null(Find(Popup));
		Assert.False(Shown(InApp));
		Assert.Equal(5, Dm.GetWeaponLevel(0));
		Assert.Equal(99999, Dm.myMoney.Value);
	}

	[Fact]
	public void SkillAndAutoReloadUpgrades()
	{
		// skillLevel 0 counts as locked and 5 as full; skill 1 is not saved, so it is 0, which
		// locks Boost2, while Boost3 is full.
		Played("int myMoney=5000", "int skillLevel0=1", "int skillLevel2=5");
		const string Panel = Shop + "Skill Upgrade";
		// A locked and a full skill have no arrow, and their click opens nothing.
		Assert.False(Shown(Shop + "Boosts/Boost2/Arrow"));
		Assert.False(Shown(Shop + "Boosts/Boost3/Arrow"));
		// send calls OnClick on the hidden arrows directly, showing that the handler itself
		// refuses, not only the hidden arrow.
		Run("send \"" + Shop + "Boosts/Boost2/Arrow\" OnClick", "send \"" + Shop + "Boosts/Boost3/Arrow\" OnClick");
		Assert.False(Shown(Panel));

		Run("tap " + Shop + "Boosts/Boost1/Arrow");
		Assert.True(Shown(Panel));
		Assert.Equal("skill_shot", Sprite(Panel + "/item"));
		Assert.Equal("Lv 1", Text(Panel + "/Level"));
		Assert.Equal("1000", Text(Panel + "/Price Label1"));
		Assert.Equal("6", Text(Panel + "/Price Label2"));
		// Level 1 to 2 costs 1000 coins: 5000 becomes 4000; the panel shows "Lv 2" and the boost
		// "Lv2".
		Run("tap " + Panel + "/upButton", "wait 0.02");
		Assert.Equal(4000, Dm.myMoney.Value);
		Assert.Equal(2, Dm.GetUnlockSkills(0));
		Assert.Equal("Lv 2", Text(Panel + "/Level"));
		Assert.Equal("Lv2", Text(Shop + "Boosts/Boost1/Level"));
		// The paid button only sends its store request; the level and coins stay as they were.
		Run("tap " + Panel + "/buyButton");
		Assert.Equal(new[] { "InAppUpgradeSkill1" }, Phone.Requests);
		Assert.Equal(2, Dm.GetUnlockSkills(0));
		Assert.Equal(4000, Dm.myMoney.Value);

		// The auto reload: level 1 sets the clip size and capacity.
		Run("tap " + Panel + "/Close Button", "tap " + Shop + "Boosts/Boost5/Arrow");
		Assert.Equal("auto", Sprite(Panel + "/item"));
		Assert.Equal("1000", Text(Panel + "/Price Label1"));
		Assert.All(new[] { "/buyButton", "/CoinSprite2", "/Price Label2" }, c => Assert.False(Shown(Panel + c), c));
		// Level 1 costs 1000, leaving 3000 coins, and sets a clip of 8 with a capacity of 80.
		Run("tap " + Panel + "/upButton");
		Assert.Equal(3000, Dm.myMoney.Value);
		Assert.Equal(1, Dm.clipLevel);
		Assert.Equal(8, Dm.clipSize);
		Assert.Equal(80, Dm.clipMax);
		Assert.Equal("Lv 1", Text(Panel + "/Level"));
	}

	[Fact]
	public void BoostChoiceAndCost()
	{
		Played("int myMoney=5000", "int curMultiCount=1");
		const string Slot1 = Shop + "Choose Slot1", Slot2 = Shop + "Choose Slot2";
		Run("tap " + Shop + "Boosts/Boost1");
		Assert.True(Get<UICheckboxTowSelect>(Shop + "Boosts/Boost1").isChecked);
		// curMultiCount=1 covers the shot boost, so choosing it costs 0.
		Assert.True(Checked(Slot1));
		Assert.Equal("skill_shot", Sprite(Slot1 + "/Checkmark"));
		Assert.Equal("skill_shot", Sprite(L + "Right Panel/Equip1"));
		Assert.Equal(0, Dm.CurEquipPrice);

		Run("tap " + Shop + "Boosts/Boost2");
		Assert.True(Checked(Slot2));
		Assert.Equal("skill_dog", Sprite(Slot2 + "/Checkmark"));
		Assert.Equal("skill_dog", Sprite(L + "Right Panel/Equip2"));
		// No dog count is stored, so the dog boost costs 500 coins.
		Assert.Equal(500, Dm.CurEquipPrice);

		// Tapping the slot takes the boost out again.
		Run("tap " + Slot2);
		Assert.False(Checked(Slot2));
		Assert.False(Get<UICheckboxTowSelect>(Shop + "Boosts/Boost2").isChecked);
		Assert.Equal(0, Dm.CurEquipPrice);
		// Taking Boost2 out of its slot drops its cost and unchecks it, leaving one boost chosen.
		Assert.Equal(1, UIShopController.mChooseCheckCount);
		// A boost tapped in and out again leaves its mini slot empty.
		Run("tap " + Shop + "Boosts/Boost2", "tap " + Shop + "Boosts/Boost2");
		Assert.Equal("bullet_button1", Sprite(L + "Right Panel/Equip2"));

		// The round runs with only the shot boost: its stored count goes from 1 to 0 and no coins
		// are spent.
		StartRound();
		Assert.Equal(0, Dm.m_curMultiCount.Value);
		Assert.Equal(0, Dm.m_curDogCount.Value);
		Assert.Equal(5000, Dm.myMoney.Value);
	}

	[Fact]
	public void LoadingProgressToTheGame()
	{
		const string Loading = "Popup Pos/Panel Loading(Clone)";
		Played();
		Assert.Null(Find(Loading));
		Run("tap " + L + "Right Panel/Start Button");
		Assert.True(Shown(Loading));
		// The loading bar starts near 0, is about halfway at 0.5 seconds and the panel is gone by
		// 1.1 seconds.
		Assert.InRange(Get<UISlider>(Loading + "/Progress Bar").sliderValue, 0f, 0.05f);
		Run("wait 0.5");
		float v = Get<UISlider>(Loading + "/Progress Bar").sliderValue;
		Assert.InRange(v, 0.3f, 0.7f);
		Run("wait 0.6");
		Assert.Null(Find(Loading));
	}

	[Fact]
	public void SavedDataAfterRestart()
	{
		Played("int myMoney=5000", "int AchievementRescueSingle50=1", "int numSlingshot=4");
		Run("tap " + L + "Right Panel/Achievement Button", "tap " + L + "Achievements/Ach1/button");
		Run("tap " + Shop + "Upgrade/Upgrade Button", "tap " + Popup + "/Submit Button");
		Grant("9");
		Run("tap " + Shop + "Boosts/Boost5/Arrow", "tap " + Shop + "Skill Upgrade/upButton", "wait 0.02");
		// 5000 plus the 500 reward, minus the 500 weapon upgrade and the 1000 auto reload, makes
		// 4000; the granted weapon costs no coins.
		Assert.Equal(4000, Dm.myMoney.Value);

		Restart();
		Assert.Equal(4000, Dm.myMoney.Value);
		Assert.Equal("4000", Text(L + "Right Panel/Panel Show Coin/Coin"));
		Assert.Equal(2, Dm.AchievementRescueSingle50);
		Assert.Equal(1, Dm.GetWeaponLevel(0));
		Assert.True(Dm.GetUnlockWeaponState(2));
		Assert.Equal(GameManager.bulletGrade.WEIGHT, GameManager.Instance.itemSlot1);
		Assert.True(Checked(Shop + "Stones/Stone2"));
		Assert.False(Shown(Shop + "Stones/Stone2/Lock"));
		Assert.Equal(1, Dm.clipLevel);
		Assert.Equal(8, Dm.clipSize);
		// No round was played, so the 4 slingshots are saved as they were.
		Assert.Equal(4, Dm.m_numSlingshot.Value);
		Assert.Equal(Today, Dm.lastLaunchDay);
	}
}
