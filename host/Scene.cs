// The host's stand-in for the game's one Unity scene and its prefabs: builds the objects with the children and
// references that the scripts look up, then steps one frame so that the lobby shows.
using System;
using System.Linq;
using UnityEngine;

public static class Scene
{
	const string BonePath = "Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Neck/Bip001 L Clavicle/Bip001 L UpperArm/Bip001 L Forearm/Bip001 L Hand/bullet";

	/// <summary>
	/// Clears the engine and the static state that a previous run left behind, so Start can run
	/// again in the same process. It opens the prefs file before any manager exists, because
	/// DataManager.Awake reads PlayerPrefs. It registers the UI prefabs, builds the scene objects,
	/// and ends with one Engine.Step.
	/// </summary>
	public static void Start(string prefsFile)
	{
		Engine.Reset();
		// mChooseCheckCount and the wolves list are static, so they would otherwise carry counts
		// and wolves over from the last run.
		UIShopController.mChooseCheckCount = 0;
		enemyManager.wolves.Clear();
		PlayerPrefs.Open(prefsFile);
		// The popup, help and loading panels are registered first, so they are already in
		// Resources before any object built below is created.
		Prefabs();

		// Managers first, in the order their Awake methods need one another.
		Node(null, "Slingshot Manager", typeof(SlingshotManager));
		// The Data Manager comes after the Slingshot Manager because its Awake reads
		// SlingshotManager.Instance.MAX_NUM_SLINGSHOT as the default slingshot count.
		Node(null, "Data Manager", typeof(DataManager));
		Node(null, "Sound Manager", typeof(SoundManager));
		Node(null, "Score Manager", typeof(ScoreManager));
		Node(null, "Timer", typeof(TimerScript));
		Node(null, "Pet Manager", typeof(PetManager));
		// The fox prefab is tagged "fox", has a 2-unit cube collider and a FoxManager, and is
		// registered as "Prefabs/Fox". Like every prefab here, it is also a root object of the
		// scene.
		var fox = Get<GameManager>(null, "Game Manager").foxPrefab = Prefab("Fox", "fox", 2f, typeof(FoxManager));
		fox.transform.position = new Vector3(6, 1, 12);
		// Four effect prefabs with only a Renderer, in the order Hit, Egg Hit, Miss, Bomb,
		// registered as "Prefabs/Effect Hit" and so on.
		Get<EffectManager>(null, "Effect Manager").effectPrefabs = new[] { "Hit", "Egg Hit", "Miss", "Bomb" }.Select(n => Prefab("Effect " + n, null, 0f, typeof(Renderer))).ToArray();
		var player = Get<PlayerController>(null, "Player");
		player.transform.position = new Vector3(0, 1, 0);
		player.bulletPrefab = Projectile();
		Node(null, "Native Extention", typeof(NativeExtention));
		Node(null, "Popup Pos");
		Background();
		var weapon = Get<BulletSupportScript>(null, "Weapon");
		weapon.transform.position = new Vector3(0, 1, 0);
		// Six support prefabs in the order Stone, Mace, Weight, Egg, Fruit, Tool. This is not the
		// order of the Gili weapon models built in Lobby.
		weapon.supportPrefabs = new[] { "Stone", "Mace", "Weight", "Egg", "Fruit", "Tool" }.Select(n => Prefab("Support " + n, null, 0f, typeof(Renderer))).ToArray();
		// The back wall's collider is 200 wide, 50 high and 2 deep, centred at z 45, and it
		// carries the "backWall" tag.
		var wall = Node(null, "Back Wall", typeof(BoxCollider));
		wall.tag = "backWall";
		wall.transform.position = new Vector3(0, 1, 45);
		wall.GetComponent<BoxCollider>().size = new Vector3(200, 50, 2);
		// GameManager.Instance can be used here because the Game Manager object was created above.
		// The wolf prefab is tagged "enemy", has a 2-unit collider, and has its speed set to 0.5.
		var wolf = GameManager.Instance.wolfPrefab = Prefab("Wolf", "enemy", 2f, typeof(enemyManager));
		wolf.GetComponent<enemyManager>().speed = 0.5f;

		// The lobby, HUD and game-over screens are all built under this one root.
		var root = Node(null, "UI Root");
		var ui = Get<UIController>(null, "UI Controller");
		ui.m_lobbyRoot = Lobby(root);
		ui.m_gameRoot = Hud(root);
		ui.m_gameOverRoot = GameOver(root);
		Engine.Step();
	}

	// The object at a path "Root/child/...", active or not; null if there is none.
	public static GameObject Find(string path)
	{
		// Split(..., 2) yields at most two parts: the root name and the rest as a relative path.
		// For example, " /UI Root/Lobby/Shop/ " is trimmed to "UI Root/Lobby/Shop", giving ["UI
		// Root", "Lobby/Shop"].
		var segs = path.Trim().Trim('/').Split('/', 2);
		var roots = Engine.Roots().Where(g => g.name == segs[0]).ToList();
		// Several roots can share a name, for example a prefab and an instance. An active one is
		// preferred, and the first of them is taken only when none is active.
		var r = roots.FirstOrDefault(g => g.activeSelf) ?? roots.FirstOrDefault();
		if (r == null || segs.Length == 1) return r;
		// The null-conditional operator returns null instead of throwing when the child path does
		// not exist.
		return r.transform.Find(segs[1])?.gameObject;
	}

	// ---- building blocks ----

	static GameObject Node(GameObject parent, string name, params Type[] components)
	{
		// Without a parent the object becomes a scene root. Components are added in the order
		// given.
		var go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		foreach (var t in components) go.AddComponent(t);
		return go;
	}

	static T Get<T>(GameObject parent, string name, params Type[] more) where T : Component
	{
		// T is put in front of the extra types, so it is added first. The T component is returned,
		// not the GameObject.
		return Node(parent, name, more.Prepend(typeof(T)).ToArray()).GetComponent<T>();
	}

	static GameObject Hidden(GameObject parent, string name, params Type[] components)
	{
		var go = Node(parent, name, components);
		// The components are added while the object is still active, and only then is it
		// deactivated.
		go.SetActive(false);
		return go;
	}

	static UILabel Label(GameObject parent, string name, string text = "")
	{
		var l = Get<UILabel>(parent, name);
		l.text = text;
		return l;
	}

	static UISlicedSprite Sprite(GameObject parent, string name, string sprite = "")
	{
		var s = Get<UISlicedSprite>(parent, name);
		s.spriteName = sprite;
		return s;
	}

	static UISlider Slider(GameObject parent, string name)
	{
		return Get<UISlider>(parent, name);
	}

	// A button whose click sends `method` to the target, as NGUI's UIButtonMessage.
	static GameObject Button(GameObject parent, string name, GameObject target, string method, params Type[] more)
	{
		// The UIButtonMessage is added before the extra components. Callers such as the revenge
		// panel's hands then look up the extra sprite by type.
		var go = Node(parent, name);
		Wire(go, target, method);
		foreach (var t in more) go.AddComponent(t);
		return go;
	}

	static void Wire(GameObject go, GameObject target, string method)
	{
		// On click, functionName is sent to target. Most buttons here target their own screen's
		// root object.
		var m = go.AddComponent<UIButtonMessage>();
		m.target = target;
		m.functionName = method;
	}

	// A button that hides a panel (NGUI's button activation).
	static void CloseButton(GameObject panel)
	{
		// The close button is a child of the panel and targets that panel, so hiding the panel
		// hides the button along with it.
		Get<Hide>(panel, "Close Button").target = panel;
	}

	// A checkbox with its "Checkmark" sprite, unchecked.
	static UICheckbox Check(GameObject parent, string name, string sprite, Transform radio = null)
	{
		var box = Get<UICheckbox>(parent, name);
		// The check sprite is a child named "Checkmark" of the checkbox itself.
		box.checkSprite = Sprite(box.gameObject, "Checkmark", sprite);
		box.radioButtonRoot = radio;
		box.isChecked = false;
		return box;
	}

	static T Tween<T>(GameObject go) where T : UITweener
	{
		var t = go.AddComponent<T>();
		// The tween is added disabled, so nothing animates until a script plays it.
		t.enabled = false;
		return t;
	}

	// An effect label that fades out over a second once played.
	static void Fade(GameObject go)
	{
		Tween<TweenAlpha>(go).to = 0f;
	}

	static void Clip(GameObject go, string name, float length)
	{
		// An existing Animation is reused, so a second Clip call on the same object adds its clip
		// next to the first. Background relies on this for day_night and night_day.
		var anim = go.GetComponent<Animation>() ?? go.AddComponent<Animation>();
		anim.AddClip(new AnimationClip { name = name, length = length }, name);
	}

	static GameObject Register(GameObject go, string path)
	{
		Resources.Register(path, go);
		return go;
	}

	// A prefab with a BoxCollider of that size when size > 0.
	static GameObject Prefab(string name, string tag, float size, params Type[] components)
	{
		// With size 0 no collider is added. The object is registered under "Prefabs/" plus its
		// name, for example "Prefabs/Bullet".
		var go = Node(null, name, components);
		if (tag != null) go.tag = tag;
		if (size > 0) go.AddComponent<BoxCollider>().size = new Vector3(size, size, size);
		return Register(go, "Prefabs/" + name);
	}

	// ---- prefabs ----

	static void Prefabs()
	{
		// The popup's submit and close buttons both message the popup object itself. The submit
		// label is a child of the submit button.
		var pop = Register(Node(null, "Panel Popup"), "_UI/Prefeb/Panel Popup");
		var popup = pop.AddComponent<UIPopup>();
		popup.explanationLabel = Label(pop, "Explanation Label");
		popup.submitLabel = Label(Button(pop, "Submit Button", pop, "OnSubmit"), "Submit Label");
		Button(pop, "Close Button", pop, "OnClose");

		var help = Get<UIHelp>(null, "Panel Help");
		Register(help.gameObject, "_UI/Prefeb/Panel Help");
		help.m_helpTextrue = Get<UITexture>(help.gameObject, "Texture");
		// The texture comes from Resources.Load. The as cast leaves it null if what loads there is
		// not a Texture2D.
		help.m_helpTextrue.mainTexture = Resources.Load("Help Textrue/tutorial1", typeof(Texture2D)) as Texture2D;
		help.m_pageLabel = Label(help.gameObject, "Page Label");
		help.m_closeButtonEL = Get<UIEventListener>(help.gameObject, "Return Button");
		// Five labels, Ment1 to Ment5, stored as GameObjects in page order.
		help.tutoMents = Enumerable.Range(1, 5).Select(i => Label(help.gameObject, "Ment" + i).gameObject).ToArray();

		var loading = Register(Node(null, "Panel Loading"), "_UI/Prefeb/Panel Loading");
		Slider(loading, "Progress Bar");
	}

	static GameObject Projectile()
	{
		// The bullet prefab has a 1-unit collider, a Rigidbody, and three child models, Model0 to
		// Model2. Its pierce effect and shadow are separate registered prefabs.
		var b = Prefab("Bullet", null, 1f, typeof(BulletManager), typeof(Rigidbody), typeof(Renderer));
		for (int i = 0; i < 3; i++) Node(b, "Model" + i, typeof(Renderer));
		var m = b.GetComponent<BulletManager>();
		m.effectPrefab = Prefab("Pierce Effect", null, 0f, typeof(EffectScript), typeof(Renderer));
		m.ShadowPrefab = Prefab("Shadow", null, 0f, typeof(Renderer));
		return b;
	}

	static void Background()
	{
		var bg = Get<ChangeDayScript>(null, "bg3");
		// Each of the three layers gets its own new Material rather than a shared one.
		for (int i = 0; i < 3; i++) Node(bg.gameObject, "Layer" + (i + 1), typeof(Renderer)).GetComponent<Renderer>().sharedMaterial = new Material();
		Node(bg.gameObject, "firefly", typeof(ParticleEmitter));
		Clip(bg.gameObject, "day_night", 2f);
		Clip(bg.gameObject, "night_day", 2f);
		// Two 2×2 textures named "day" and "night", in that order.
		bg.bgTextures = new Texture2D[] { new Texture2D(2, 2) { name = "day" }, new Texture2D(2, 2) { name = "night" } };
	}

	// ---- the in-app shop panel (lobby and game) ----

	static GameObject InApp(GameObject parent, string name, string lack)
	{
		// Both the panel and its LackLabel start hidden. The lobby passes no lack text, while the
		// HUD passes its wool-shortage text.
		var p = Hidden(parent, name, typeof(InAppManager));
		Hidden(p, "LackLabel", typeof(UILabel)).GetComponent<UILabel>().text = lack;
		string[] pages = { "Wool", "Coin", "Slingshot" };
		string[][] amounts = { new[] { "120", "400", "1000" }, new[] { "4000", "12000", "40000" }, new[] { "5", "30", "9999" } };
		for (int i = 0; i < 3; i++)
		{
			// The tab buttons send "WoolTap", "CoinTap" and "SlingshotTap" to the panel.
			Label(Button(p, "Buy " + pages[i] + " Tap", p, pages[i] + "Tap"), "Label", pages[i]);
			var page = Node(p, pages[i] + " Page");
			// All three buy buttons of a page send the same message, for example "BuyCoin", and
			// differ only by name (Buy1 to Buy3) and label. The labels equal column 0 of
			// DataManager's woolPrices (first three rows), coinPrices and tweakerPrices, so Coin
			// page Buy2 reads "12000".
			for (int k = 0; k < 3; k++) Label(Button(page, "Buy" + (k + 1), p, "Buy" + pages[i]), "Label", amounts[i][k]);
		}
		Button(p, "Close Button", p, "Close");
		return p;
	}

	// ---- lobby and shop ----

	static GameObject Lobby(GameObject root)
	{
		var lobby = Get<UILobbyController>(root, "Lobby");
		var go = lobby.gameObject;
		var right = lobby.m_rightPanel = Node(go, "Right Panel");
		// The coin and wool labels are created here, then passed to Shop, so the shop updates the
		// lobby's own counters.
		var coins = lobby.m_panelShowCoin = Node(right, "Panel Show Coin");
		var coinLabel = Label(coins, "Coin");
		var woolLabel = Label(coins, "Wool");
		Button(right, "Start Button", go, "StartGame");
		lobby.m_giftButton = Button(right, "Gift Button", go, "showGiftPanel");
		Sprite(lobby.m_giftButton, "holo", "holo1");
		Button(right, "Achievement Button", go, "showAchievementPanel");
		Button(right, "Shop Button", go, "ShowShop");
		Button(right, "Coin Button", go, "ShowCoinInAppPanel");
		Button(right, "Wool Button", go, "ShowWoolInAppPanel");
		Button(right, "Slingshot Button", go, "ShowSlingshotInAppPanel");
		lobby.m_equipSprite1 = Sprite(right, "Equip1").gameObject;
		lobby.m_equipSprite2 = Sprite(right, "Equip2").gameObject;
		var level = lobby.m_characterLevel = Node(right, "Character Level");
		Label(level, "Count");
		Label(level, "Percent Count");
		Slider(level, "Progress Bar");

		var gili = lobby.m_gili = Node(go, "Gili");
		// Gili gets a one-second "Select" clip on its Animation.
		Clip(gili, "Select", 1f);
		var bone = gili;
		foreach (var seg in BonePath.Split('/')) bone = Node(bone, seg);
		string[] models = { "Weight", "Egg", "Fruit", "Mace", "Stone", "Tool" };
		for (int i = 0; i < 6; i++)
		{
			var model = Node(bone, models[i], typeof(Renderer));
			// Only Fruit (i 2) and Tool (i 5) get three sub-models each, for example Fruit0 to
			// Fruit2.
			if (i == 2 || i == 5) for (int k = 0; k < 3; k++) Node(model, models[i] + k, typeof(Renderer));
		}

		lobby.m_inappPanel = InApp(go, "In App", "");

		var daily = lobby.m_dailyPanel = Hidden(go, "Daily", typeof(PanelDaily));
		// Day1 to Day7 each hold a "Check" sprite.
		for (int d = 1; d <= 7; d++) Sprite(Node(daily, "Day" + d), "Check", "check");
		Button(daily, "Reward Button", go, "getDailyReward");

		var gifts = lobby.m_giftSelect = Hidden(go, "Gift Select");
		for (int i = 1; i <= 3; i++)
		{
			// All three gift buttons send buyGift to the lobby. Each has a hidden "Bought Label"
			// that starts with its text already set.
			var gift = Button(gifts, "gift" + i, go, "buyGift");
			Sprite(gift, "CoinSprite");
			Label(gift, "Price Label");
			Hidden(gift, "Bought Label", typeof(UILabel)).GetComponent<UILabel>().text = "已购买";
		}
		CloseButton(gifts);

		var ach = lobby.m_achievementPanel = Hidden(go, "Achievements");
		lobby.achivements = new GameObject[12];
		// Twelve entries, whose claim buttons send GetAch1 to GetAch12 to the lobby, and which are
		// also stored in lobby.achivements in the same order.
		for (int i = 0; i < 12; i++)
		{
			var a = lobby.achivements[i] = Node(ach, "Ach" + (i + 1));
			Label(a, "LabelTitle");
			Label(a, "LabelDescription");
			Sprite(a, "icon");
			Sprite(Button(a, "button", go, "GetAch" + (i + 1)), "Background");
		}
		CloseButton(ach);

		// The shop is built last, because it needs the Gili object and the two currency labels
		// made above.
		Shop(go, gili, coinLabel, woolLabel);
		return go;
	}

	static void Shop(GameObject lobbyGo, GameObject gili, UILabel coinLabel, UILabel woolLabel)
	{
		var shop = Get<UIShopController>(lobbyGo, "Shop");
		var go = shop.gameObject;
		// The shop is a child of the lobby and is also recorded as the lobby's m_shopPanel.
		lobbyGo.GetComponent<UILobbyController>().m_shopPanel = go;
		Tween<TweenPosition>(go);
		shop.m_gili = gili;
		shop.m_coinLabel = coinLabel;
		shop.m_woolLabel = woolLabel;

		var stones = Node(go, "Stones");
		shop.m_Stones = new UICheckbox[6];
		shop.m_StoneSprites = new UISprite[6];
		for (int i = 0; i < 6; i++)
		{
			var stone = Node(stones, "Stone" + i);
			// The message first: ChooseStone0 unchecks every stone, then the click checks this one.
			if (i == 0) Wire(stone, go, "ChooseStone0");
			var box = shop.m_Stones[i] = stone.AddComponent<UICheckbox>();
			box.checkSprite = Sprite(stone, "Checkmark", "check");
			// Setting the radio root to the Stones node puts the six stone checkboxes in one
			// group.
			box.radioButtonRoot = stones.transform;
			box.isChecked = false;
			Label(stone, "Coin");
			Sprite(stone, "Lock", "lock");
			shop.m_StoneSprites[i] = Sprite(stone, "Sprite", "coin");
		}
		// Six stone prices and four choose prices, all zero as built.
		shop.m_stonePrices = new int[6];
		shop.m_choosePrices = new int[4];
		shop.m_spriteStones = Sprite(go, "Preview").gameObject;

		var boosts = Node(go, "Boosts");
		string[] checks = { "skill_shot", "skill_dog", "skill_pen", "skill_bomb", "auto" };
		shop.m_ChooseBoosts = new UICheckboxTowSelect[5];
		// Only four count objects exist, because the fifth boost, the auto reload, skips
		// everything after its level label.
		shop.m_bulletCounts = new GameObject[4];
		for (int i = 0; i < 5; i++)
		{
			var box = shop.m_ChooseBoosts[i] = Get<UICheckboxTowSelect>(boosts, "Boost" + (i + 1));
			var b = box.gameObject;
			box.checkSprite = Sprite(b, "Checkmark", checks[i]);
			box.isChecked = false;
			Button(b, "Arrow", go, "ChooseBoost" + (i + 1));
			Label(b, "Level");
			if (i == 4) continue;   // the auto reload has a level only
			Label(b, "Coin");
			Sprite(b, "Background2", "bg");
			shop.m_bulletCounts[i] = Label(b, "Count" + (i + 1)).gameObject;
			Sprite(b, "Lock", "lock");
			Sprite(b, "Cover1", "cover");
		}
		// The two slot checkboxes have no radio root, so each is checked on its own. Both send
		// ChooseSlot.
		shop.chooseSlot1 = Check(go, "Choose Slot1", "").gameObject;
		shop.chooseSlot2 = Check(go, "Choose Slot2", "").gameObject;
		Wire(shop.chooseSlot1, go, "ChooseSlot");
		Wire(shop.chooseSlot2, go, "ChooseSlot");

		var up = Node(go, "Upgrade");
		// Five upgrade pips, Pip1 to Pip5, each with a "star" sprite, and five matching particle
		// positions below.
		shop.m_bulletUpgrades = Enumerable.Range(1, 5).Select(i => Sprite(up, "Pip" + i, "star").gameObject).ToArray();
		shop.m_bulletUpgradeSprite = Sprite(up, "Bullet Sprite");
		shop.m_bulletUpgradePriceSprite = Sprite(up, "Price Sprite", "coin").gameObject;
		shop.m_bulletUpgradePriceLabel = Label(up, "Price Label");
		shop.m_bulletUpgradeIndicator = Sprite(up, "Indicator", "arrow").gameObject;
		shop.m_bulletUpgradeButtonEL = Get<UIEventListener>(up, "Upgrade Button");
		shop.m_bulletUpgradeParticlePos = Enumerable.Range(1, 5).Select(i => Node(up, "Particle Pos" + i)).ToArray();
		// The upgrade particle is a registered prefab and a scene root, not a child of the shop.
		shop.m_bulletUpgradeParticle = Prefab("Upgrade Particle", null, 0f, typeof(ParticleEmitter));

		// The skill upgrade panel starts hidden. Its buttons send upSkill and buySkill to the
		// shop.
		var skill = shop.m_skillUpgradePanel = Hidden(go, "Skill Upgrade");
		Sprite(skill, "item");
		foreach (var n in new[] { "Level", "Description", "upText", "Price Label1", "Price Label2" }) Label(skill, n);
		Sprite(skill, "CoinSprite1", "coin");
		Sprite(skill, "CoinSprite2", "diamond");
		Button(skill, "upButton", go, "upSkill");
		Button(skill, "buyButton", go, "buySkill");
		CloseButton(skill);

		Button(go, "Back Button", go, "BackButtonActivity");
	}

	// ---- the HUD ----

	static GameObject Hud(GameObject root)
	{
		var hud = Get<UIGameController>(root, "Game");
		var go = hud.gameObject;
		hud.m_scoreLabel = Label(go, "Score Label", "0").gameObject;
		hud.m_labelBulletsCount = Label(go, "Bullets Count").gameObject;
		hud.m_labelSaveCount = Label(go, "Save Count").gameObject;
		hud.m_labelWolfCount = Label(go, "Wolf Count").gameObject;
		hud.m_labelCoinCount = Label(go, "Coin Count").gameObject;
		hud.m_spriteBullets = Sprite(go, "Bullets Sprite").gameObject;
		hud.m_bulletsButton = Sprite(go, "Bullets Button", "bBtn1").gameObject;
		hud.m_quest1Label = Label(go, "Quest1 Label").gameObject;
		hud.m_quest2Label = Label(go, "Quest2 Label").gameObject;
		hud.m_quest1Sprite = Sprite(go, "Quest1 Sprite").gameObject;
		hud.m_quest2Sprite = Sprite(go, "Quest2 Sprite").gameObject;
		hud.m_reloadHint1 = Sprite(go, "Reload Hint1", "hint").gameObject;
		hud.m_reloadHint2 = Sprite(go, "Reload Hint2", "hint").gameObject;

		var slots = Node(go, "Slots");
		// A slot is a checkbox in the Slots radio group, wired to a HUD message, with a "Choose"
		// sprite. Here the Checkmark child is created before the UIButtonMessage is added.
		GameObject Slot(string name, string method)
		{
			var box = Check(slots, name, "check", slots.transform);
			Wire(box.gameObject, go, method);
			Sprite(box.gameObject, "Choose");
			return box.gameObject;
		}
		hud.m_stone = Slot("Stone", "StoneSelect");
		// Only the stone slot has a reload mark, and it starts hidden.
		Hidden(hud.m_stone, "reloadMark", typeof(UISlicedSprite)).GetComponent<UISlicedSprite>().spriteName = "reload";
		hud.m_stoneCount = Label(hud.m_stone, "Count").gameObject;
		hud.m_clipCount = Label(hud.m_stone, "Clip").gameObject;
		var s = new GameObject[4];
		var counts = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			// The slot names map to messages, for example "Slot3" sends "Slot3Select". Each slot
			// carries a filled "Cover" sprite and a Count label.
			s[i] = Slot("Slot" + (i + 1), "Slot" + (i + 1) + "Select");
			Get<UIFilledSprite>(s[i], "Cover").spriteName = "cover";
			counts[i] = Label(s[i], "Count").gameObject;
		}
		hud.m_slot1 = s[0]; hud.m_slot2 = s[1]; hud.m_slot3 = s[2]; hud.m_slot4 = s[3];
		hud.m_slot1BulletCount = counts[0]; hud.m_slot2BulletCount = counts[1];
		hud.m_slot3BulletCount = counts[2]; hud.m_slot4BulletCount = counts[3];
		// The fox and reload slots are plain buttons, outside the Slots radio group.
		hud.m_slotFox = Button(go, "Fox Slot", go, "FoxSelect");
		hud.m_slotFoxCount = Label(hud.m_slotFox, "Count").gameObject;
		hud.m_slotReload = Button(go, "Reload Slot", go, "ReloadSelect");
		hud.m_exBullets = Sprite(go, "Ex Bullets", "exBullets").gameObject;
		hud.m_baseStoneSlider = Slider(go, "Clip Slider");

		var achievement = hud.m_achievement = Node(go, "Achievement");
		Label(achievement, "LabelTitle");
		Label(achievement, "LabelDescription");
		Sprite(achievement, "icon");
		hud.m_inGameBuy = InApp(go, "In Game Buy", "缺少羊毛, 请购买");
		hud.m_nextWave = Hidden(go, "Next Wave");
		Label(hud.m_nextWave, "NextWaveLabel");
		hud.m_hint = Hidden(go, "Hint");
		var hint = hud.m_hintLabel = Label(hud.m_hint, "Hint Label").gameObject;
		// The hint label both fades and moves once its tweens are played.
		Fade(hint);
		Tween<TweenPosition>(hint);
		hud.m_currency = Node(go, "Currency");
		Label(hud.m_currency, "countLabel");

		var wave = hud.m_waveLabel = Label(go, "Wave Label").gameObject;
		Tween<TweenPosition>(wave);
		Tween<TweenRotation>(wave);
		var combo = hud.m_comboLabel = Label(go, "Combo Label").gameObject;
		Clip(combo, "combo_scale", 0.3f);
		Fade(combo);
		var coinSprite = hud.m_GetCoinSprite = Sprite(go, "Get Coin Sprite", "coin").gameObject;
		var coinLabel = hud.m_GetCoinLabel = Label(go, "Get Coin Label").gameObject;
		// The coin sprite and the coin label each get a position tween and a fade.
		foreach (var g in new[] { coinSprite, coinLabel })
		{
			Tween<TweenPosition>(g);
			Fade(g);
		}
		var bonus = hud.m_bonusScoreLabel = Label(go, "Bonus Score Label").gameObject;
		Clip(bonus, "bonus_scale", 0.3f);
		Fade(bonus);
		Tween<TweenPosition>(bonus);
		hud.m_bulletPlusParticle = Node(go, "Bullet Plus Particle", typeof(ParticleEmitter));

		Button(go, "Pause Button", go, "PauseOn");
		var pause = hud.m_pausePanel = Hidden(go, "Pause Panel");
		Button(pause, "Resume Button", go, "Resume");
		Button(pause, "Main Button", go, "BackMain");
		hud.m_buyPanel = BuyPanel(go, "Buy Panel", "inGameBuy", "leaveGameBuy");
		hud.m_buyFoxPanel = BuyPanel(go, "Buy Fox Panel", "inGameBuyFox", "leaveGameBuyFox");
		hud.m_buyBulletPanel = BuyPanel(go, "Buy Bullet Panel", "inGameBuyBullets", "leaveGameBuyBullets");
		// BuyPanel created the "Price Label" child, so Find succeeds here. With the default
		// bulletPrice of 500, the label reads "500".
		hud.m_buyBulletPanel.transform.Find("Price Label").GetComponent<UILabel>().text = DataManager.Instance.bulletPrice.ToString();
		hud.m_buySpecialPanel = BuyPanel(go, "Buy Special Panel", "inGameBuySpecial", "leaveGameBuySpecial");
		hud.m_buyAutoPanel = BuyPanel(go, "Buy Auto Panel", "inGameBuyAuto", "leaveGameBuyAuto");

		var rev = hud.m_RevangePanel = Hidden(go, "Revange Panel");
		Sprite(rev, "wolf", "BOOS1");
		// The sprite is added by Button as an extra component after the message. Its sprite name
		// is set through GetComponent.
		Button(rev, "leftHand", go, "beatFinalWolfLeft", typeof(UISlicedSprite)).GetComponent<UISlicedSprite>().spriteName = "finger3";
		Button(rev, "rightHand", go, "beatFinalWolfRight", typeof(UISlicedSprite)).GetComponent<UISlicedSprite>().spriteName = "finger1";
		Label(rev, "countdownLabel");
		Slider(rev, "Progress Bar");
		return go;
	}

	/// <summary>
	/// Each buy panel starts hidden. Its Buy and Leave buttons message the HUD root, not the panel,
	/// with the buy and leave names given.
	/// </summary>
	static GameObject BuyPanel(GameObject hud, string name, string buy, string leave)
	{
		var p = Hidden(hud, name);
		Sprite(p, "item");
		Label(p, "countLabel");
		Label(p, "Price Label");
		Sprite(p, "CoinSprite");
		Button(p, "Buy Button", hud, buy);
		Button(p, "Leave Button", hud, leave);
		return p;
	}

	// ---- the game-over screen ----

	static GameObject GameOver(GameObject root)
	{
		var over = Get<UIGameOverController>(root, "Game Over");
		var go = over.gameObject;
		var result = over.m_gameResult = Node(go, "Game Result");
		over.m_bestScoreCountLavel = Label(result, "Best Score");
		over.m_wolfCountLabel = Label(result, "Wolf Count");
		over.m_saveCountLabel = Label(result, "Save Count");
		over.m_scoreCountLabel = Label(result, "Score Count");
		over.m_prevBestScoreCountLabel = Label(result, "Prev Best Score");
		over.m_highScoreCountLabel = Label(result, "High Score Count");
		var level = Node(result, "Level");
		over.m_levelCountLabel = Label(level, "Count");
		over.m_levelPercentCountLabel = Label(level, "Percent Count");
		over.m_levelSlider = Slider(level, "Progress Bar");

		var high = over.m_highScore = Node(go, "High Score");
		Sprite(high, "Wool Sprite");
		Sprite(high, "item");
		Label(high, "Text Label");
		Label(high, "Price Label");
		// The buy button is shown, while the done button starts hidden.
		over.m_buyButton = Button(high, "Buy Button", go, "buyRecommandGoods");
		Label(over.m_buyButton, "Label", "购买");
		over.m_buyDoneButton = Hidden(high, "Buy Done Button");
		// Leave sends CallChoose and Main Menu sends CallMainMenu, both to the game-over root.
		over.m_leaveButton = Button(go, "Leave Button", go, "CallChoose");
		Button(go, "Main Menu Button", go, "CallMainMenu");

		var notice = over.m_unlockNotice = Hidden(go, "Unlock Notice");
		Sprite(notice, "icon");
		Button(notice, "Close Button", go, "closeNotice");

		over.m_scoreEffectCircle = Sprite(go, "Score Effect Circle", "circle").gameObject;
		over.m_scoreEffectLine = Sprite(go, "Score Effect Line", "line").gameObject;
		over.m_highScoreParticlePos = Node(go, "Particle Pos");
		// Like the shop's upgrade particle, this is a registered prefab at scene root.
		over.m_highScoreParticle = Prefab("High Score Particle", null, 0f, typeof(ParticleEmitter));
		over.m_levelUpEffectSprite = Sprite(go, "Level Up Effect", "levelup").gameObject;
		return go;
	}
}

// Hides its target when clicked: the close buttons of panels whose scripts have no close method.
public class Hide : MonoBehaviour
{
	/// <summary>
	/// CloseButton sets this to the panel that owns the button.
	/// </summary>
	public GameObject target;

	void OnClick()
	{
		NGUITools.SetActive(target, false);
	}
}
