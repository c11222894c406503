// The round: its HUD, its purchases, projectiles, background and game-over screen; the store bridge and the data.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using Xunit;

public class RoundTests : GameTest
{
	/// <summary>
	/// Every HUD object path in these tests is built by appending to this prefix, so renaming the
	/// game panel means changing only this constant.
	/// </summary>
	const string H = "UI Root/Game/";
	/// <summary>
	/// Save entries that unlock all four skill slots; tests concatenate their own skillCount and
	/// money entries onto this array before passing it to Played.
	/// </summary>
	static string[] Unlocked = { "int skillLevel0=1", "int skillLevel1=1", "int skillLevel2=1", "int skillLevel3=1" };

	/// <summary>
	/// Reads the checkbox state of a slot under the HUD, such as "Stone" or "Slot1". Tests use it
	/// to see which ammo slot is highlighted after a tap or after a slot runs empty.
	/// </summary>
	static bool Checked(string slot) => Get<UICheckbox>(H + "Slots/" + slot).isChecked;
	/// <summary>
	/// Moves the first wolf to a fixed z in front of the player. The showdown and game-over tests
	/// call it and then wait, relying on that distance to trigger the Revange Panel.
	/// </summary>
	static void Place(float z) => enemyManager.wolves[0].transform.position = new Vector3(0, 1, z);
	/// <summary>
	/// Polls in 0.02 s steps for up to 1000 steps, about 20 s of game time, and returns quietly if
	/// the object never appears, so the asserts that follow report the failure.
	/// </summary>
	void WaitFor(string path) { for (int i = 0; i < 1000 && !Shown(path); i++) Run("wait 0.02"); }

	[Fact]
	public void Hud()
	{
		Played(Unlocked.Concat(new[] { "int skillCount0=5", "int skillCount1=10", "int skillCount2=1", "int skillCount3=2", "int myMoney=5000" }).ToArray());
		StartRound();
		Gm.currentGameMode = GameManager.gameMode.NORMAL;
		Run("wait 22");
		// A single combo worth 12345 points, shown with a thousands separator as "12,345".
		ScoreManager.Instance.CheckCombo(true, 12345, 0);
		Dm.gainedMoney = 250;
		Gm.p_saveSheep.Value = 3;
		Gm.p_hitWolfNum.Value = 12;
		Gm.extraBulletsCounts = 50;
		Gm.clipCounts = 0;
		Gm.currLevel = 3;
		TimerScript.Instance.countDownSeconds[0] = 60f;
		// One short frame lets the HUD pick up all the values written directly above before they
		// are read.
		Run("wait 0.02");
		Assert.Equal("12,345", Text(H + "Score Label"));
		Assert.Equal("250", Text(H + "Coin Count"));
		Assert.Equal("5000", Text(H + "Currency/countLabel"));
		Assert.Equal("3", Text(H + "Save Count"));
		Assert.Equal("12", Text(H + "Wolf Count"));
		Assert.Equal("50", Text(H + "Bullets Count"));
		Assert.True(Shown(H + "Ex Bullets"));
		// The stone count reads 54 while Bullets Count reads 50; the two labels are fed from
		// different values, so do not expect them to match.
		Assert.Equal("54", Text(H + "Slots/Stone/Count"));
		Assert.Equal("0", Text(H + "Slots/Stone/Clip"));
		// With clipCounts at 0 the clip slider is empty, and the reload mark plus both reload
		// hints are shown instead of the checkmark.
		Assert.Equal(0f, Get<UISlider>(H + "Clip Slider").sliderValue);
		Assert.True(Shown(H + "Slots/Stone/reloadMark") && !Shown(H + "Slots/Stone/Checkmark"));
		Assert.True(Shown(H + "Reload Hint1") && Shown(H + "Reload Hint2"));
		Assert.Equal("第3波", Text(H + "Wave Label"));
		Assert.Equal(new[] { "5", "10", "1", "2" }, Enumerable.Range(1, 4).Select(i => Text(H + "Slots/Slot" + i + "/Count")));
		// Slot1 holds a count of 5 here, and its cover sprite is expected to be about half filled.
		Assert.InRange(Get<UIFilledSprite>(H + "Slots/Slot1/Cover").fillAmount, 0.49f, 0.51f);
		Assert.True(Shown(H + "Next Wave"));
		Assert.Equal("新的一波即将开始", Text(H + "Next Wave/NextWaveLabel"));
		// After two more seconds the next-wave text is replaced by a countdown number, here "5".
		Run("wait 2");
		Assert.Equal("5", Text(H + "Next Wave/NextWaveLabel"));
		Assert.False(Shown(H + "Quest1 Label"));

		// A clip refilled hides the reload mark and the hints; stage 2 has two quests.
		Gm.clipCounts = 6;
		// Switching to stage 2 makes the quest labels appear. Quest1 shows wolves hit out of 40
		// (12/40) and Quest2 shows sheep saved out of 10 (3/10), both from the values set above.
		Gm.currentGameMode = GameManager.gameMode.STAGE;
		Gm.currentStage = 2;
		Run("wait 0.02");
		Assert.True(Shown(H + "Slots/Stone/Checkmark") && !Shown(H + "Slots/Stone/reloadMark") && !Shown(H + "Reload Hint1"));
		Assert.Equal("12/40", Text(H + "Quest1 Label"));
		Assert.Equal("kill", Sprite(H + "Quest1 Sprite"));
		Assert.Equal("3/10", Text(H + "Quest2 Label"));
		Assert.Equal("resque", Sprite(H + "Quest2 Sprite"));
	}

	[Fact]
	public void AmmoSlotsAndReload()
	{
		Played(Unlocked.Concat(new[] { "int skillCount0=1", "int skillCount1=5", "int skillCount2=1", "int skillCount3=2" }).ToArray());
		StartRound();
		// Tapping a skill slot selects its bullet type and enlarges that slot to scale 1.2. The
		// previous selection loses both its check and its scale.
		Run("tap " + H + "Slots/Slot2");
		Assert.Equal(GameManager.bulletOption.PIERCE, Gm.currBulletOption);
		Assert.True(Checked("Slot2") && !Checked("Stone"));
		Assert.Equal(1.2f, Find(H + "Slots/Slot2").transform.localScale.x);
		Run("tap " + H + "Slots/Slot4");
		Assert.Equal(GameManager.bulletOption.BOMB, Gm.currBulletOption);
		Assert.True(Checked("Slot4") && !Checked("Slot2"));

		// The dog slot sets the dogs on every wolf and keeps the bomb chosen and highlighted.
		Run("tap " + H + "Slots/Slot3", "wait 0.1");
		Assert.Equal(1.2f, Find(H + "Slots/Slot4").transform.localScale.x);
		Assert.Equal(3, Gm.p_hitWolfNum.Value);
		Assert.Equal(0, Gm.bulletCounts[3]);
		Assert.Equal(1, Dm.dogSpecialTotal);
		Assert.Equal(GameManager.bulletOption.BOMB, Gm.currBulletOption);
		Assert.True(Checked("Slot4") && !Checked("Slot3"));
		Assert.Equal("0", Text(H + "Slots/Slot3/Count"));

		// The last shot round: the slot goes back to the stone once the shot lands (SlotItemZero).
		Run("tap " + H + "Slots/Slot1");
		Assert.Equal(GameManager.bulletOption.SHOT, Gm.currBulletOption);
		// The single SHOT round is fired. Once it lands and the count reaches 0, the option resets
		// to NULL and the Stone slot takes back the check and the 1.2 scale.
		Run("shoot 480 320", "wait 1.5");
		Assert.Equal(0, Gm.bulletCounts[1]);
		Assert.Equal(GameManager.bulletOption.NULL, Gm.currBulletOption);
		Assert.True(Checked("Stone") && !Checked("Slot1"));
		Assert.Equal(1.2f, Find(H + "Slots/Stone").transform.localScale.x);

		// StoneSelect and ReloadSelect refill the clip at clip level 0.
		Run("shoot 480 320", "shoot 480 320");
		Assert.Equal(4, Gm.clipCounts);
		// Tapping the stone refills the clip to 6, and the 2 rounds come out of stock, so 54
		// becomes 52.
		Run("tap " + H + "Slots/Stone");
		Assert.Equal(6, Gm.clipCounts);
		Assert.Equal(52, Gm.bulletCounts[0]);
		// One shot leaves 5 in the clip; ReloadSelect tops it back up to 6 and stock drops from 52
		// to 51.
		Run("shoot 480 320", "send UI Root/Game ReloadSelect");
		Assert.Equal(6, Gm.clipCounts);
		Assert.Equal(51, Gm.bulletCounts[0]);

		// The stone takes the highlight from the bomb slot.
		Run("tap " + H + "Slots/Slot4", "tap " + H + "Slots/Stone");
		Assert.Equal(1f, Find(H + "Slots/Slot4").transform.localScale.x);
	}

	[Fact]
	public void InGamePurchases()
	{
		Played("int skillLevel1=1", "int myMoney=600");
		StartRound();
		// An empty skill slot offers its refill; leaving falls back to the stone.
		Run("tap " + H + "Slots/Slot2");
		Assert.True(Shown(H + "Buy Panel"));
		Assert.Equal("skill_pen", Sprite(H + "Buy Panel/item"));
		Assert.Equal("100", Text(H + "Buy Panel/countLabel"));
		Assert.Equal("4", Text(H + "Buy Panel/Price Label"));
		Assert.Equal("diamond", Sprite(H + "Buy Panel/CoinSprite"));
		Assert.Equal(GameManager.gameState.PAUSE, Gm.currState);
		Assert.Equal(0f, Time.timeScale);
		Run("tap " + H + "Buy Panel/Leave Button");
		Assert.False(Shown(H + "Buy Panel"));
		Assert.True(Checked("Stone"));
		Assert.Equal(GameManager.gameState.GAME, Gm.currState);
		Assert.Equal(1f, Time.timeScale);

		// No fox left: the fox panel; buying goes to the store.
		Run("send UI Root/Game FoxSelect");
		Assert.True(Shown(H + "Buy Fox Panel"));
		Assert.Equal("3", Text(H + "Buy Fox Panel/Price Label"));
		Run("tap " + H + "Buy Fox Panel/Buy Button");
		Assert.Equal("InAppCallFoxInGame", Phone.Requests.Last());
		Assert.False(Shown(H + "Buy Fox Panel"));
		Assert.Equal(GameManager.gameState.GAME, Gm.currState);

		// No base ammo left: the coin refill, paid in coins.
		Gm.bulletCounts[0] = 0;
		Gm.clipCounts = 0;
		Run("shoot 480 320");
		Assert.True(Shown(H + "Buy Bullet Panel"));
		Assert.Equal("bullet_1", Sprite(H + "Buy Bullet Panel/item"));
		// The round stays held under it, also through the app going away and back; pause is refused.
		Run("pause", "resume", "tap " + H + "Pause Button");
		Assert.Equal(GameManager.gameState.PAUSE, Gm.currState);
		Assert.Equal(0f, Time.timeScale);
		Assert.False(Shown(H + "Pause Panel"));
		// The refill costs 500 of the 600 coins, leaving 100, and restores 54 in stock and 6 in
		// the clip.
		Run("tap " + H + "Buy Bullet Panel/Buy Button");
		Assert.False(Shown(H + "Buy Bullet Panel"));
		Assert.Equal(100, Dm.myMoney.Value);
		Assert.Equal(54, Gm.bulletCounts[0]);
		Assert.Equal(6, Gm.clipCounts);

		// Too few coins for a refill: the special coin offer, bought at the store.
		Gm.bulletCounts[0] = 0;
		Gm.clipCounts = 0;
		// With only 100 coins left the refill can't be paid, so the special coin offer appears and
		// its Buy Button sends "InAppPurchaseC03" instead.
		Run("shoot 480 320");
		Assert.True(Shown(H + "Buy Special Panel"));
		Assert.Equal("15", Text(H + "Buy Special Panel/Price Label"));
		Assert.Equal(GameManager.gameState.PAUSE, Gm.currState);
		Run("tap " + H + "Buy Special Panel/Buy Button");
		Assert.Equal("InAppPurchaseC03", Phone.Requests.Last());
		Assert.False(Shown(H + "Buy Special Panel"));
		Assert.Equal(GameManager.gameState.GAME, Gm.currState);

		// Every fifth wave below auto-reload level 3: the auto-reload offer.
		foreach (var w in enemyManager.wolves) w.speed = 0;
		Gm.currLevel = 4;
		Run("wait 30");
		Assert.True(Shown(H + "Buy Auto Panel"));
		Assert.Equal("6", Text(H + "Buy Auto Panel/Price Label"));
		Assert.Equal(GameManager.gameState.PAUSE, Gm.currState);
		Run("tap " + H + "Buy Auto Panel/Leave Button");
		Assert.False(Shown(H + "Buy Auto Panel"));
		Assert.Equal(GameManager.gameState.GAME, Gm.currState);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void PauseResumeAndBackToLobby()
	{
		Played("int skillLevel1=1", "int myMoney=100");
		StartRound();
		Dm.gainedMoney = 40;
		Run("tap " + H + "Pause Button");
		Assert.True(Shown(H + "Pause Panel"));
		Assert.Equal(GameManager.gameState.PAUSE, Gm.currState);
		Assert.Equal(0f, Time.timeScale);
		// The app going away and back keeps a game paused in play paused.
		Run("pause", "resume");
		Assert.Equal(GameManager.gameState.PAUSE, Gm.currState);
		Assert.Equal(0f, Time.timeScale);
		Run("tap " + H + "Pause Panel/Resume Button");
		Assert.False(Shown(H + "Pause Panel"));
		Assert.Equal(GameManager.gameState.GAME, Gm.currState);
		Assert.Equal(1f, Time.timeScale);

		// The app going away during normal play pauses the round, and coming back resumes it,
		// since no pause panel was open.
		Run("pause");
		Assert.Equal(GameManager.gameState.PAUSE, Gm.currState);
		Assert.Equal(0f, Time.timeScale);
		Run("resume");
		Assert.Equal(GameManager.gameState.GAME, Gm.currState);
		Assert.Equal(1f, Time.timeScale);

		// With a purchase panel open neither pause nor the way back is taken.
		Run("tap " + H + "Slots/Slot2", "tap " + H + "Pause Button", "send UI Root/Game BackMain", "wait 0.02");
		Assert.False(Shown(H + "Pause Panel"));
		Assert.True(Shown("UI Root/Game"));
		Run("tap " + H + "Buy Panel/Leave Button");

		// Leaving during the final-wolf showdown ends it: the next round's wolves walk and its shots fire.
		Place(0.2f);
		Run("wait 0.5");
		Assert.True(Shown(H + "Revange Panel"));
		// Leaving from the Pause Panel while the Revange Panel is up must fully end the showdown.
		// Otherwise the next round would start with that panel still up or with wolves and shots
		// held.
		Run("tap " + H + "Pause Button", "tap " + H + "Pause Panel/Main Button", "wait 0.02");
		Assert.True(Shown("UI Root/Lobby"));
		Assert.False(Shown("UI Root/Game"));
		Assert.Equal(GameManager.gameState.MENU, Gm.currState);
		Assert.Equal(2, Dm.GameCount);
		Assert.Equal(140, Dm.myMoney.Value);
		// The lobby music comes back after half a second; the next round starts without the pause menu.
		Run("wait 0.6");
		// The AudioSources on Sound Manager are indexed by SoundManager.BGMLIST, so the INTRO and
		// INGAME tracks can be checked separately.
		var music = Find("Sound Manager").GetComponents<AudioSource>();
		Assert.True(music[(int)SoundManager.BGMLIST.INTRO].isPlaying && !music[(int)SoundManager.BGMLIST.INGAME].isPlaying);
		StartRound();
		Assert.False(Shown(H + "Pause Panel"));
		Assert.False(Shown(H + "Revange Panel"));
		float z = enemyManager.wolves[0].transform.position.z;
		// The first wolf's z must drop while the shot fires, and the clip goes from 6 to 5,
		// showing that nothing from the abandoned showdown still holds the new round.
		Run("shoot 100 600", "wait 0.5");
		Assert.True(enemyManager.wolves[0].transform.position.z < z);
		Assert.Equal("5", Text(H + "Slots/Stone/Clip"));
	}

	[Fact]
	public void AchievementBanner()
	{
		// Starting one short of 2000 kills, two stone hits on the same wolf bring the total to
		// 2000 and raise the kill achievement.
		Played("int killWolfTotal=1999");
		StartRound();
		Run("shoot 352 240", "shoot 352 240", "wait 0.5");
		Assert.True(Shown(H + "Achievement"));
		Assert.Equal("成就:  恶狼狩猎者", Text(H + "Achievement/LabelTitle"));
		Assert.Equal("累计杀死2000只狼, 奖励1000金", Text(H + "Achievement/LabelDescription"));
		Assert.Equal("kill", Sprite(H + "Achievement/icon"));
		Assert.Equal(1, Dm.AchievementKillWolf2000);
		// The banner is still up after about 7.5 s and gone by about 8.6 s. The achievement
		// counter stays at 1, so the award is not counted twice.
		Run("wait 7");
		Assert.True(Shown(H + "Achievement"));
		Run("wait 1.1");
		Assert.False(Shown(H + "Achievement"));
		Assert.Equal(1, Dm.AchievementKillWolf2000);
	}

	[Fact]
	public void FinalWolfShowdown()
	{
		Played();
		StartRound();
		Place(0.2f);
		Run("wait 0.5");
		const string R = H + "Revange Panel/";
		Assert.True(Shown(H + "Revange Panel"));
		// The showdown opens with a countdown of 9 and a full progress bar. Each hand tap swaps
		// the wolf and finger sprites and lowers the bar.
		Assert.Equal("9", Text(R + "countdownLabel"));
		Assert.Equal(1f, Get<UISlider>(R + "Progress Bar").sliderValue);
		Run("tap " + R + "leftHand");
		Assert.Equal("BOOS2", Sprite(R + "wolf"));
		Assert.Equal("finger4", Sprite(R + "leftHand"));
		Run("tap " + R + "rightHand");
		Assert.Equal("BOOS3", Sprite(R + "wolf"));
		Assert.Equal("finger2", Sprite(R + "rightHand"));
		// Two taps leave the bar between 0.959 and 0.981, which is about 0.01 to 0.02 per tap. The
		// 88 further taps below therefore bring the 90 total down to 0.1 or lower.
		Assert.InRange(Get<UISlider>(R + "Progress Bar").sliderValue, 0.959f, 0.981f);
		for (int i = 0; i < 44; i++) Run("tap " + R + "leftHand", "tap " + R + "rightHand");
		Assert.True(Get<UISlider>(R + "Progress Bar").sliderValue <= 0.1f);
		Run("wait 5");
		Assert.Equal("BOOS1", Sprite(R + "wolf"));
		// Five seconds later the countdown has gone from 9 to 4 and the wolf is back to BOOS1. The
		// next 5.1 s closes the panel and the round carries on.
		Assert.Equal("4", Text(R + "countdownLabel"));
		Run("wait 5.1");
		Assert.False(Shown(H + "Revange Panel"));
		Assert.Equal(GameManager.gameState.GAME, Gm.currState);
		Assert.False(Shown("UI Root/Game Over"));

		// A wolf left strong offers the rebirth; the store's refusal ends the round.
		Place(0.2f);
		Run("wait 0.5");
		Assert.True(Shown(H + "Revange Panel"));
		Assert.Equal(1f, Get<UISlider>(R + "Progress Bar").sliderValue);
		// Without any taps the bar stays full when the countdown ends, so the rebirth is
		// requested. Phone.AnswerPaid is not set, the request is refused and the game is over.
		Run("wait 10");
		Assert.Equal("InAppRebirth", Phone.Requests.Last());
		Assert.True(Shown("UI Root/Game Over"));
		Assert.Equal(GameManager.gameState.GAMEOVER, Gm.currState);
	}

	[Fact]
	public void EffectsOnTheHud()
	{
		Played("int foxCount=1", "int skillLevel2=1", "int skillCount2=1");
		StartRound();
		// Nine combos are banked first. The three wolves taken by the dogs raise the count to 12,
		// which passes ten and shows the +100 bonus.
		for (int i = 0; i < 9; i++) ScoreManager.Instance.CheckCombo(true, 100, 0);
		// The dogs take the three wolves: the combo passes ten and pays its bonus.
		Run("tap " + H + "Slots/Slot3", "wait 0.02");
		Assert.True(Shown(H + "Combo Label"));
		Assert.Equal("12 [ffc800]连击[-]", Text(H + "Combo Label"));
		Assert.True(Shown(H + "Bonus Score Label"));
		Assert.Equal("+ 100", Text(H + "Bonus Score Label"));
		// A shot aimed away from the wolves at 800,600 breaks the combo, and within 1.5 s both the
		// combo label and the bonus label are hidden.
		Run("shoot 800 600", "wait 1.5");
		Assert.False(Shown(H + "Combo Label"));
		Assert.False(Shown(H + "Bonus Score Label"));

		// Calling the fox and hitting it at 672,192 shows a +200 coin label.
		Run("send UI Root/Game FoxSelect", "shoot 672 192", "wait 0.5");
		Assert.True(Shown(H + "Get Coin Label") && Shown(H + "Get Coin Sprite"));
		Assert.Equal("+ 200", Text(H + "Get Coin Label"));

		// Five more missed shots bring up a hint, which is one of three texts; the test accepts
		// any of them.
		for (int i = 0; i < 5; i++) Run("shoot 800 600");
		Assert.True(Shown(H + "Hint/Hint Label"));
		Assert.Contains(Text(H + "Hint/Hint Label"), new[] { "弹仓空了, 点击石子换弹", "连击越多, 奖励越多", "放出狗群, 一起攻击场上的狼" });

		// Waits up to 40 s of game time for wave 2; the wave label then plays both its position
		// tween and its rotation tween.
		for (int i = 0; i < 2000 && Text(H + "Wave Label") == "第1波"; i++) Run("wait 0.02");
		Assert.Equal("第2波", Text(H + "Wave Label"));
		Assert.True(Get<TweenPosition>(H + "Wave Label").enabled && Get<TweenRotation>(H + "Wave Label").enabled);

		Gm.extraBulletsCounts = 50;
		// The stone tap moves all 50 extra bullets into stock and clip together, so the test
		// compares the sum before and after. The particle emitter runs for about a second.
		int before = Gm.bulletCounts[0] + Gm.clipCounts;
		Run("tap " + H + "Slots/Stone");
		Assert.True(Get<ParticleEmitter>(H + "Bullet Plus Particle").emit);
		Assert.Equal(before + 50, Gm.bulletCounts[0] + Gm.clipCounts);
		Run("wait 1.1");
		Assert.False(Get<ParticleEmitter>(H + "Bullet Plus Particle").emit);
	}

	[Fact]
	public void HelpScreen()
	{
		// Start is used here, with a single launch day and today's dates, instead of Played; under
		// these saves the help popup opens on the first round and holds time at 0.
		Start("int launchedDays=1", "string lastLaunchDay=" + Today, "string lastRewardDay=" + Today);
		StartRound();
		const string P = "Popup Pos/Panel Help(Clone)/";
		Assert.True(Shown("Popup Pos/Panel Help(Clone)"));
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal("1 / 3", Text(P + "Page Label"));
		Assert.True(Shown(P + "Ment1") && !Shown(P + "Ment3"));
		Assert.Equal("按住屏幕拖动瞄准, 松开发射", Text(P + "Ment1"));
		// A negative swipe turns forward. From page 2, two positive swipes go to 1 and then wrap
		// to 3, and a negative swipe from 3 wraps back to 1.
		Run("swipe -100");
		Assert.Equal("2 / 3", Text(P + "Page Label"));
		Assert.Equal("tutorial2", Get<UITexture>(P + "Texture").mainTexture.name);
		Assert.True(Shown(P + "Ment3") && Shown(P + "Ment4") && !Shown(P + "Ment1"));
		Assert.Equal("选择技能道具, 消灭更多的狼", Text(P + "Ment3"));
		Run("swipe 100", "swipe 100");
		Assert.Equal("3 / 3", Text(P + "Page Label"));
		Assert.True(Shown(P + "Ment2") && Shown(P + "Ment5") && !Shown(P + "Ment3"));
		Run("swipe -100");
		Assert.Equal("1 / 3", Text(P + "Page Label"));
		// Swipes on the help screen fire nothing.
		Assert.Equal(6, Gm.clipCounts);
		Run("tap " + P + "Return Button", "wait 0.02");
		Assert.False(Shown("Popup Pos/Panel Help(Clone)"));
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Gm.bPopup);
	}

	[Fact]
	public void GameOver()
	{
		// numSlingshot is saved as 2 and reads 5 after the game over. gameExp 90 is expected to
		// end at level 2 with a 10% bar.
		Played("int gameExp=90", "int bestScore=1500", "int clipLevel=3", "int numSlingshot=2");
		StartRound();
		ScoreManager.Instance.CheckCombo(true, 2000, 0);
		Gm.p_hitWolfNum.Value = 7;
		Gm.p_saveSheep.Value = 2;
		Place(0.2f);
		WaitFor("UI Root/Game Over");
		const string O = "UI Root/Game Over/";
		// The score counts up from 0: it is part way at 0.6 s and reaches the final 2,000 after
		// about 4.6 s. The best score shown beforehand is the saved 1,500.
		Assert.Equal("0", Text(O + "Game Result/Score Count"));
		Assert.Equal("1,500", Text(O + "Game Result/Best Score"));
		Run("wait 0.6");
		Assert.InRange(int.Parse(Text(O + "Game Result/Score Count").Replace(",", "")), 1, 1999);
		Run("wait 4");
		Assert.Equal("2,000", Text(O + "Game Result/Score Count"));
		Assert.Equal("7", Text(O + "Game Result/Wolf Count"));
		Assert.Equal("2", Text(O + "Game Result/Save Count"));
		Assert.Equal("Lv. 2", Text(O + "Game Result/Level/Count"));
		Assert.Equal("10%", Text(O + "Game Result/Level/Percent Count"));
		Assert.Equal(0.1f, Get<UISlider>(O + "Game Result/Level/Progress Bar").sliderValue, 3);
		Assert.NotNull(Get<TweenScale>(O + "Level Up Effect"));
		Assert.Equal(5, Dm.m_numSlingshot.Value);
		// 2000 beats the saved 1500, so it becomes the new best.
		Assert.Equal(2000, Dm.bestScore.Value);
		Assert.True(Shown(O + "Unlock Notice"));
		Assert.Equal("skill_shot", Sprite(O + "Unlock Notice/icon"));
		Assert.Equal(1, Dm.GetUnlockSkills(0));
		Run("tap " + O + "Unlock Notice/Close Button");
		Assert.False(Shown(O + "Unlock Notice"));

		// Auto reload is full: the wrench is recommended; a paid purchase unlocks it.
		Assert.Equal("spanner", Sprite(O + "High Score/item"));
		Assert.Equal("扳手", Text(O + "High Score/Text Label"));
		Assert.Equal("15", Text(O + "High Score/Price Label"));
		// The store answer is set to paid before the tap, so the wrench, weapon index 5 and
		// product "InAppBuyWeapon6", unlocks at once. The Buy Button stays visible with its label
		// changed.
		Phone.AnswerPaid = true;
		Run("tap " + O + "High Score/Buy Button");
		Assert.Equal("InAppBuyWeapon6", Phone.Requests.Last());
		Assert.True(Dm.GetUnlockWeaponState(5));
		Assert.True(Shown(O + "High Score/Buy Button"));
		Assert.Equal("已购买", Text(O + "High Score/Buy Button/Label"));

		Run("tap " + O + "Main Menu Button", "wait 0.02");
		Assert.True(Shown("UI Root/Lobby"));
		Assert.False(Shown("UI Root/Game Over"));
		Assert.Equal(GameManager.gameState.MENU, Gm.currState);

		// A second round starts with a fresh wolf in each lane, none left from the first.
		StartRound();
		Assert.Equal(3, enemyManager.wolves.Count);
	}

	[Fact]
	public void Projectiles()
	{
		Played("int foxCount=1", "int skillLevel3=1", "int skillCount3=1");
		StartRound();
		var wolves = enemyManager.wolves.ToArray();
		var wolf2 = wolves[1];
		Run("shoot 480 320", "wait 0.6");
		// A stone hit takes 70 times 1.01 off the second wolf's 100 health. A second hit puts it
		// into HITED and counts one hit, 100 points and a combo of 1.
		Assert.Equal(100f - 70f * 1.01f, wolf2.health, 3);
		Assert.NotNull(Find("Effect Hit(Clone)"));
		Run("shoot 480 320", "wait 0.6");
		Assert.Equal(enemyManager.state.HITED, wolf2.currState);
		Assert.Equal(1, Gm.p_hitWolfNum.Value);
		Assert.Equal(100, ScoreManager.Instance.GetGameScore());
		Assert.Equal(1, ScoreManager.Instance.GetComboCount());

		// The fox gives its coins once.
		int coins = Dm.gainedMoney;
		// The fox is shot twice, yet it pays 200 coins once, counts one fox kill and is gone after
		// 1.5 s.
		Run("send UI Root/Game FoxSelect", "shoot 672 192", "shoot 672 192", "wait 1.5");
		Assert.Equal(coins + 200, Dm.gainedMoney);
		Assert.Equal(1, Dm.killFoxTotal);
		Assert.Null(Find("Fox(Clone)"));

		// A miss clears the combo and leaves no bullet object behind.
		Run("shoot 800 600", "wait 1.5");
		Assert.Equal(0, ScoreManager.Instance.GetComboCount());
		Assert.Null(Find("Bullet(Clone)"));

		var wolf3 = wolves[2];
		// With bCanHit off, a shot at the third wolf plays the miss effect and leaves its health
		// at 100.
		wolf3.bCanHit = false;
		Run("shoot 608 400", "wait 0.6");
		Assert.NotNull(Find("Effect Miss(Clone)"));
		Assert.Equal(100f, wolf3.health);

		// The last bomb: its blast kills, then SkillCountCheck goes back to the stone.
		Run("tap " + H + "Slots/Slot4", "shoot 352 240", "wait 1");
		Assert.NotNull(Find("Effect Bomb(Clone)"));
		Assert.Equal(enemyManager.state.HITED, wolves[0].currState);
		Assert.Equal(0, Gm.bulletCounts[4]);
		Assert.Equal(GameManager.bulletOption.NULL, Gm.currBulletOption);
		Assert.True(Checked("Stone") && !Checked("Slot4"));
	}

	[Fact]
	public void WeaponModel()
	{
		// The saved weapon is the mace, whose model appears only during a round and stays shown
		// while paused. It disappears again on the return to the lobby.
		Played("int prevWeapon=1", "int weaponUnlock1=1");
		Assert.False(Shown("Support Mace(Clone)"));
		StartRound();
		Assert.True(Shown("Support Mace(Clone)"));
		Assert.False(Shown("Support Stone(Clone)"));
		Run("tap " + H + "Pause Button", "wait 0.1");
		Assert.True(Shown("Support Mace(Clone)"));
		Run("tap " + H + "Pause Panel/Main Button", "wait 0.1");
		Assert.False(Shown("Support Mace(Clone)"));
	}

	[Fact]
	public void DayAndNight()
	{
		Played();
		StartRound();
		Material layer(int i) => Get<Renderer>("bg3/Layer" + i).material;
		Assert.Equal("day", layer(1).mainTexture.name);
		// Level 7 starts the day_night animation and shows the fireflies. After about 2 s all
		// three layers have the night texture, and layer 1's red channel is checked against
		// 171/255.
		Gm.currLevel = 7;
		Run("wait 0.1");
		Assert.True(Shown("bg3/firefly"));
		Assert.True(Get<Animation>("bg3").IsPlaying("day_night"));
		Run("wait 2.1");
		Assert.All(new[] { 1, 2, 3 }, i => Assert.Equal("night", layer(i).mainTexture.name));
		Assert.Equal(171 / 255f, layer(1).GetColor("_Color").r, 3);

		// Level 11 switches back to day and stops the fireflies, and layer 1's red channel is
		// checked against 25/255.
		Gm.currLevel = 11;
		Run("wait 0.1");
		Assert.All(new[] { 1, 2, 3 }, i => Assert.Equal("day", layer(i).mainTexture.name));
		Assert.Equal(25 / 255f, layer(1).GetColor("_Color").r, 3);
		Assert.False(Shown("bg3/firefly"));
		Assert.True(Get<Animation>("bg3").IsPlaying("night_day"));

		Gm.currLevel = 14;
		Run("wait 4.5");
		Assert.Equal("night", layer(2).mainTexture.name);
		// Leaving mid-night must reset all three layers to day, hide the fireflies and clear
		// bNightMode, so the next round opens in daylight.
		Run("tap " + H + "Pause Button", "tap " + H + "Pause Panel/Main Button", "wait 0.1");
		Assert.All(new[] { 1, 2, 3 }, i => Assert.Equal("day", layer(i).mainTexture.name));
		Assert.Equal(171 / 255f, layer(3).GetColor("_Color").r, 3);
		Assert.False(Shown("bg3/firefly"));
		Assert.False(Get<ChangeDayScript>("bg3").bNightMode);
	}

	[Fact]
	public void StoreBridge()
	{
		Played("int bestScore=1234", "int skillLevel0=1", "int skillLevel1=1");
		// Played reports the saved best score to the phone under "bestScore". Each NativeExtention
		// call records its request name as it stands, including "LoasdStore".
		Assert.Equal(new[] { 1234 }, Phone.Scores["bestScore"]);
		var n = NativeExtention.Instance;
		n.Rating();
		n.MoreGame();
		n.ShowGameCenter();
		n.LoadStore();
		Assert.Equal(new[] { "Rating", "MoreGame", "ShowGameCenter", "LoasdStore" }, Phone.Requests);

		StartRound();
		// Refused: the round goes on.
		Run("tap " + H + "Slots/Slot2", "tap " + H + "Buy Panel/Buy Button");
		Assert.Equal("InAppBuyInGameBullet2", Phone.Requests.Last());
		Assert.Equal(GameManager.gameState.GAME, Gm.currState);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(0, Gm.bulletCounts[2]);
		// Granted: ten base packs of pierce rounds, chosen at once.
		Phone.AnswerPaid = true;
		// A paid answer adds 100 pierce rounds to both the round and the saved data, and selects
		// the PIERCE slot straight away.
		Run("tap " + H + "Slots/Slot2", "tap " + H + "Buy Panel/Buy Button");
		Assert.Equal(100, Gm.bulletCounts[2]);
		Assert.Equal(100, Dm.GetBulletCounts(1));
		Assert.Equal(GameManager.bulletOption.PIERCE, Gm.currBulletOption);
		Assert.True(Checked("Slot2") && !Checked("Stone"));
		Assert.Equal(GameManager.gameState.GAME, Gm.currState);

		// Too little wool opens the wool page; the phone's CompleteBuyWool pays the pack and closes it.
		GameManager.moneySystem = 1;
		try
		{
			Run("tap " + H + "Slots/Slot1", "tap " + H + "Buy Panel/Buy Button");
			Assert.True(Shown(H + "In Game Buy/Wool Page") && Shown(H + "In Game Buy/LackLabel"));
			Assert.Equal(GameManager.gameState.PAUSE, Gm.currState);
			// The phone's completion call for pack "2" credits 400 wool, closes the In Game Buy
			// page and resumes the round.
			n.CompleteBuyWool("2");
			Assert.Equal(400, Dm.myWool.Value);
			Assert.False(Shown(H + "In Game Buy"));
			Assert.Equal(GameManager.gameState.GAME, Gm.currState);
		}
		finally
		{
			GameManager.moneySystem = 0;
		}
	}

	[Fact]
	public void ProtectedValue()
	{
		var p = new ProtectType(12345);
		// All instance fields of ProtectType are read by reflection. Only the field named
		// do_not_hacking may show the number as plain text.
		var fields = typeof(ProtectType).GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
		var values = fields.Select(f => (f.Name, v: f.GetValue(p))).ToList();
		Assert.Equal(new[] { "do_not_hacking" }, values.Where(x => x.v != null && x.v.ToString().Contains("12345")).Select(x => x.Name));
		// The key is one string field; the other is the AES cipher text of the number under it.
		var strings = values.Where(x => x.v is string).Select(x => (string)x.v).ToList();
		// The key is told apart from the cipher text by being 16 characters with no trailing "=";
		// the cipher text is the other string field.
		string key = strings.Single(s => s.Length == 16 && !s.EndsWith("="));
		string cipher = strings.Single(s => s != key);
		using (var aes = Aes.Create())
		{
			aes.Key = Encoding.UTF8.GetBytes(key);
			// The cipher text is Base64-decoded and decrypted with AES-CBC, with the key bytes
			// given as both key and IV, and must give back "12345".
			Assert.Equal("12345", Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(cipher), Encoding.UTF8.GetBytes(key))));
		}
		Assert.Equal(12345, p.Value);
		// Negative values round-trip too, through both Value and GetDisplayValue.
		p.Value = -7;
		Assert.Equal(-7, p.Value);
		Assert.Equal(-7, p.GetDisplayValue);
	}

	[Fact]
	public void LoadImage()
	{
		// A unique temporary file name keeps parallel runs apart; the finally block deletes the
		// file even when an assert fails.
		string png = Path.Combine(Path.GetTempPath(), "slingshot-" + Guid.NewGuid().ToString("N") + ".png");
		File.WriteAllBytes(png, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAMAAAACCAIAAAASFvFNAAAAEElEQVR4nGP4z8AAQQxwFgBB0gX7h/C5SAAAAABJRU5ErkJggg=="));
		try
		{
			Texture t = Utils.loadImage("file://" + png);
			Assert.NotNull(t);
			Assert.Equal(3, t.width);
			Assert.Equal(2, t.height);
		}
		finally
		{
			File.Delete(png);
		}
	}

	// Rule: a purchase on the game-over screen leaves the round over (no shots, no walking wolves); the recommended
	// auto reload (new players) and the coin pack (everything else owned) both go there. A refusal gives the Buy
	// Button back; the auto reload paid shows as bought.
	[Theory]
	[InlineData(false, "InAppBuyAuto", "int clipLevel=0")]
	[InlineData(false, "InAppPurchaseC03", "int clipLevel=3", "int weaponUnlock5=1", "int numSlingshot=9999")]
	[InlineData(true, "InAppBuyAuto", "int clipLevel=0")]
	public void Rule_PurchaseOnGameOverKeepsRoundOver(bool paid, string product, params string[] saved)
	{
		Played(saved);
		StartRound();
		Place(0.2f);
		WaitFor("UI Root/Game Over");
		Phone.AnswerPaid = paid;
		// The four-second wait lets the game-over screen finish before the tap. The request name
		// shows which offer was made, and the label reads "已购买" only when paid.
		Run("wait 4", "tap UI Root/Game Over/High Score/Buy Button");
		Assert.Equal(product, Phone.Requests.Last());
		Assert.True(Shown("UI Root/Game Over/High Score/Buy Button"));
		Assert.Equal(paid ? "已购买" : "购买", Text("UI Root/Game Over/High Score/Buy Button/Label"));
		int clip = Gm.clipCounts;
		// A shot after the purchase must not use up a clip round, and the state must still be
		// GAMEOVER.
		Run("shoot 480 320", "wait 0.5");
		Assert.Equal(GameManager.gameState.GAMEOVER, Gm.currState);
		Assert.Equal(clip, Gm.clipCounts);
	}
}
