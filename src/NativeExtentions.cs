/*
 * Routes store, purchase, rating, more-games, leaderboard and score requests to a plugin, and
 * applies the purchase results that come back. One component is found or created lazily through
 * Instance. Awake supplies a NativeAndroid plugin when none was assigned, so every request method
 * depends on Awake or the Inspector having set _plugin. InAppPurchase maps each EInAppPurchseID to
 * a NativeAction and a zero-based index. CompleteInAppPurchase and UncompleteInAppPurchase take
 * that index plus one as text and subtract one again. They then grant or restore wool, coins,
 * weapons, bullets, slingshots, gifts or skills through DataManager, GameManager and the UI
 * controllers.
 */
using UnityEngine;
using System.Collections.Generic;

public class NativeExtention : MonoBehaviour {

	public static string version = "1.0.0";
	
	/// <summary>
	/// Cached instance, filled only by the Instance getter and not by Awake, so a component placed
	/// in a scene is cached once Instance is first read.
	/// </summary>
	private static NativeExtention _instance;

	/// <summary>
	/// When set, InAppPurchase skips the plugin and calls CompleteInAppPurchase directly, so the
	/// item is granted at once.
	/// </summary>
	public bool bypassPurchasing;

	/// <summary>
	/// Receives every request; an Inspector-assigned value is kept, otherwise Awake creates a
	/// NativeAndroid instance.
	/// </summary>
	public NativeBase _plugin;
	
	/// <summary>
	/// Searches the scene with FindObjectOfType first and creates a new GameObject only when none
	/// exists. Unity's bool conversion treats a destroyed component as missing, so after
	/// destruction a fresh instance is found or made.
	/// </summary>
	public static NativeExtention Instance {
		get {
			if (!_instance) {
				_instance = FindObjectOfType(typeof(NativeExtention)) as NativeExtention;
				if (!_instance) {
					var obj = new GameObject("Native Extention");
					_instance = obj.AddComponent(typeof(NativeExtention)) as NativeExtention;
					// Only a newly created object is kept across scene loads; an instance found in
					// the scene keeps its normal lifetime.
					DontDestroyOnLoad(_instance);
				}        		
			}
			return _instance;
		}
	}
	
	/// <summary>
	/// The request methods assume _plugin is set, which happens only here or through the Inspector,
	/// so calling them before Awake has run would fail.
	/// </summary>
	void Awake(){
		if (_plugin == null) {
			// ScriptableObject.CreateInstance is used because the plugin type is a
			// ScriptableObject, not a component that could be added to a GameObject.
			_plugin = ScriptableObject.CreateInstance<NativeAndroid>();
		}	
	}
	

	/// <summary>
	/// Sends the LoasdStore action to the plugin; this class handles no reply to it.
	/// </summary>
	public void LoadStore()
	{

		Debug.Log ("LoadStore");
		var param = new NativeParamBase (NativeAction.LoasdStore);

		_plugin.Request (param);

	}

	/// <summary>
	/// Values run from 0 to 30 in declaration order and equal the indices InAppPurchase assigns,
	/// which CompleteInAppPurchase switches on. Inserting or reordering a member must therefore be
	/// mirrored in both switches.
	/// </summary>
	public enum EInAppPurchseID
	{
		InAppPurchase001 = 0,
		InAppPurchase002,
		InAppPurchase003,
		InAppPurchase004,
		InAppPurchaseC01,
		InAppPurchaseC02,
		InAppPurchaseC03,
		InAppBuyWeapon2,
		InAppBuyWeapon3,
		InAppBuyWeapon4,
		InAppBuyWeapon5,
		InAppBuyWeapon6,
		InAppBuyInGameBullet1,
		InAppBuyInGameBullet2,
		InAppBuyInGameBullet3,
		InAppBuyInGameBullet4,
		InAppWakePetInGame,
		InAppCallFoxInGame,
		InAppRebirth,

		InAppBySlingshot5,
		InAppBySlingshot30,
		InAppBySlingshotMax,

		InAppBuyGift,
		InAppBuyTool,
        InAppBuyGift2,
		InAppBuyGift3,

        InAppUpgradeSkill1,
        InAppUpgradeSkill2,
        InAppUpgradeSkill3,
        InAppUpgradeSkill4,


        InAppBuyAuto,

	}

	/// <summary>
	/// Picks the NativeAction of the same name and a zero-based index for the product. With
	/// bypassPurchasing, the index is completed at once as one-based text: InAppBuyWeapon2 gets
	/// index 7 and is completed with "8", which the handler maps back to case 7. Otherwise only the
	/// action is sent, and the result arrives later through the completion handlers.
	/// </summary>
	public void InAppPurchase (EInAppPurchseID inAppPurchaseID){

		Debug.Log ("MoreGame"+inAppPurchaseID);
		// If the id matches no case, for example an integer cast to the enum outside 0 to 30,
		// param stays null and index stays 0.
		NativeParamBase param = null;
		int index = 0;
		switch (inAppPurchaseID) {
			case EInAppPurchseID.InAppPurchase001:
				param = new NativeParamBase(NativeAction.InAppPurchase001);
				index = 0;
				break;
			case EInAppPurchseID.InAppPurchase002:
				param = new NativeParamBase(NativeAction.InAppPurchase002);
				index = 1;
				break;
			case EInAppPurchseID.InAppPurchase003:
				param = new NativeParamBase(NativeAction.InAppPurchase003);
			index = 2;
				break;
			case EInAppPurchseID.InAppPurchase004:
				param = new NativeParamBase(NativeAction.InAppPurchase004);
			index = 3;
				break;
			case EInAppPurchseID.InAppPurchaseC01:
				param = new NativeParamBase(NativeAction.InAppPurchaseC01);
			index = 4;
				break;
			case EInAppPurchseID.InAppPurchaseC02:
				param = new NativeParamBase(NativeAction.InAppPurchaseC02);
			index = 5;
				break;
			case EInAppPurchseID.InAppPurchaseC03:
				param = new NativeParamBase(NativeAction.InAppPurchaseC03);
			index = 6;
					break;
		case EInAppPurchseID.InAppBuyWeapon2:
			param = new NativeParamBase(NativeAction.InAppBuyWeapon2);
			index = 7;
				break;
		case EInAppPurchseID.InAppBuyWeapon3:
			param = new NativeParamBase(NativeAction.InAppBuyWeapon3);
			index = 8;
				break;
		case EInAppPurchseID.InAppBuyWeapon4:
			param = new NativeParamBase(NativeAction.InAppBuyWeapon4);
			index = 9;
				break;
		case EInAppPurchseID.InAppBuyWeapon5:
			param = new NativeParamBase(NativeAction.InAppBuyWeapon5);
			index = 10;
				break;
		case EInAppPurchseID.InAppBuyWeapon6:
			param = new NativeParamBase(NativeAction.InAppBuyWeapon6);
			index = 11;
				break;
		case EInAppPurchseID.InAppBuyInGameBullet1:
			param = new NativeParamBase(NativeAction.InAppBuyInGameBullet1);
			index = 12;
				break;
		case EInAppPurchseID.InAppBuyInGameBullet2:
			param = new NativeParamBase(NativeAction.InAppBuyInGameBullet2);
			index = 13;
				break;
		case EInAppPurchseID.InAppBuyInGameBullet3:
			param = new NativeParamBase(NativeAction.InAppBuyInGameBullet3);
			index = 14;
				break;
		case EInAppPurchseID.InAppBuyInGameBullet4:
			param = new NativeParamBase(NativeAction.InAppBuyInGameBullet4);
			index = 15;
				break;
		case EInAppPurchseID.InAppWakePetInGame:
			param = new NativeParamBase(NativeAction.InAppWakePetInGame);
			index = 16;
				break;
		case EInAppPurchseID.InAppCallFoxInGame:
			param = new NativeParamBase(NativeAction.InAppCallFoxInGame);
			index = 17;
				break;
		case EInAppPurchseID.InAppRebirth:
			param = new NativeParamBase(NativeAction.InAppRebirth);
			index = 18;
				break;
		case EInAppPurchseID.InAppBySlingshot5:
			param = new NativeParamBase(NativeAction.InAppBySlingshot5);
			index = 19;
				break;
		case EInAppPurchseID.InAppBySlingshot30:
			param = new NativeParamBase(NativeAction.InAppBySlingshot30);
			index = 20;
				break;
		case EInAppPurchseID.InAppBySlingshotMax:
			param = new NativeParamBase(NativeAction.InAppBySlingshotMax);
			index = 21;
				break;
		case EInAppPurchseID.InAppBuyGift:
			param = new NativeParamBase(NativeAction.InAppBuyGift);
			index = 22;
				break;
		case EInAppPurchseID.InAppBuyTool:
			param = new NativeParamBase(NativeAction.InAppBuyTool);
			index = 23;
				break;
		case EInAppPurchseID.InAppBuyGift2:
			param = new NativeParamBase(NativeAction.InAppBuyGift2);
			index = 24;
				break;
		case EInAppPurchseID.InAppBuyGift3:
			param = new NativeParamBase(NativeAction.InAppBuyGift3);
			index = 25;
				break;
		case EInAppPurchseID.InAppUpgradeSkill1:
			param = new NativeParamBase(NativeAction.InAppUpgradeSkill1);
			index = 26;
				break;
		case EInAppPurchseID.InAppUpgradeSkill2:
			param = new NativeParamBase(NativeAction.InAppUpgradeSkill2);
			index = 27;
				break;
		case EInAppPurchseID.InAppUpgradeSkill3:
			param = new NativeParamBase(NativeAction.InAppUpgradeSkill3);
			index = 28;
				break;
		case EInAppPurchseID.InAppUpgradeSkill4:
			param = new NativeParamBase(NativeAction.InAppUpgradeSkill4);
			index = 29;
				break;
		case EInAppPurchseID.InAppBuyAuto:
			param = new NativeParamBase(NativeAction.InAppBuyAuto);
			index = 30;
				break;


		}

		if (bypassPurchasing) {
			// The one-based index is passed as text to match the handler's string parameter.
			CompleteInAppPurchase (""+(index+1));

		} else {
			_plugin.Request (param);
		}
		
	}


	public void MoreGame()
	{
		var param = new NativeParamBase (NativeAction.MoreGame);
		
		_plugin.Request (param);

	}

	/// <summary>
	/// Calls the plugin's ReportScore directly instead of wrapping an action in NativeParamBase.
	/// </summary>
	public void ReportScore (string  boardID, int score){
		_plugin.ReportScore (boardID, score);
	}

	public void ShowGameCenter()
	{
		NativeParamBase param = new NativeParamBase (NativeAction.ShowGameCenter);
		_plugin.Request (param);
	}

	public void Rating()
	{
		Debug.Log ("Rating");
		var param = new NativeParamBase (NativeAction.Rating);
		_plugin.Request (param);
	}


	#region methods to be called from the native side. Don't change signature. 
	
	/// <summary>
	/// Takes a one-based id and adds the wool amount at position id-1 of GetWoolPrice row 0; for
	/// "2" that is GetWoolPrice(0, 1). Non-numeric text makes int.Parse throw before anything is
	/// added, and the panel then stays open.
	/// </summary>
	public void CompleteBuyWool(string id) {
	
		
		DataManager.Instance.myWool.Value+=DataManager.Instance.GetWoolPrice(0, int.Parse(id)-1);

		UIGameController.Instance.closeBuyWool();
		
		
	}

	/// <summary>
	/// Resumes a paused game first, then grants the purchase. Each case updates DataManager or
	/// GameManager and refreshes the matching UI. Most cases also report to Umeng analytics, using
	/// Pay when GameManager.moneySystem is 0 and Buy otherwise. An index with no case, 31 or above,
	/// grants nothing.
	/// </summary>
	public void CompleteInAppPurchase(string id) {
        if (GameManager.Instance.currState == GameManager.gameState.PAUSE) {
            UIGameController.Instance.Resume();
        }

		
		Debug.Log("got string "+id);
		// Converts back to the zero-based index, so "1" becomes case 0. A non-numeric id throws
		// here, after the resume above has already run.
		int result=int.Parse(id)-1;
		switch (result) {

			case 0:
			
			// Here int.Parse(id)-1 equals result, so cases 0 to 3 read wool amounts 0 to 3 from
			// GetWoolPrice row 0.
			DataManager.Instance.myWool.Value+=DataManager.Instance.GetWoolPrice(0, int.Parse(id)-1);
			Umeng.GA.Pay(6.00, Umeng.GA.PaySource.AppStore, "wool1", 120, 0.05f);
			if(GameManager.Instance.currState==GameManager.gameState.PAUSE)
			UIGameController.Instance.closeBuyWool();
				break;
			case 1:

			
			DataManager.Instance.myWool.Value+=DataManager.Instance.GetWoolPrice(0, int.Parse(id)-1);
			Umeng.GA.Pay(18.00, Umeng.GA.PaySource.AppStore, "wool2", 400, 0.02f);
			if(GameManager.Instance.currState==GameManager.gameState.PAUSE)
			UIGameController.Instance.closeBuyWool();
			break;
			case 2:
			
			
			DataManager.Instance.myWool.Value+=DataManager.Instance.GetWoolPrice(0, int.Parse(id)-1);
			Umeng.GA.Pay(45.00, Umeng.GA.PaySource.AppStore, "wool3", 1000, 0.045f);
			if(GameManager.Instance.currState==GameManager.gameState.PAUSE)
			UIGameController.Instance.closeBuyWool();
			break;
			case 3:


			DataManager.Instance.myWool.Value+=DataManager.Instance.GetWoolPrice(0, int.Parse(id)-1);
				break;
			case 4:



			// Coin packs start at index 4, so subtracting another 4 makes them zero-based: id "5"
			// reads GetCoinPrice(0, 0) and "7" reads GetCoinPrice(0, 2).
			DataManager.Instance.myMoney.Value+=DataManager.Instance.GetCoinPrice(0, int.Parse(id)-4-1);
			Umeng.GA.Pay(2.00, Umeng.GA.PaySource.AppStore, "coin1", 4000, 0.0005f);
				break;
			case 5:


			DataManager.Instance.myMoney.Value+=DataManager.Instance.GetCoinPrice(0, int.Parse(id)-4-1);
			Umeng.GA.Pay(5.00, Umeng.GA.PaySource.AppStore, "coin2", 12000, 0.000416666672f);
				break;
			case 6:


			DataManager.Instance.myMoney.Value+=DataManager.Instance.GetCoinPrice(0, int.Parse(id)-4-1);
			Umeng.GA.Pay(15.00, Umeng.GA.PaySource.AppStore, "coin3", 40000, 0.000375000003f);
			// purchaseWay picks the follow-up: 2 completes the game-over offer, 1 refills bullets,
			// and any other value only adds coins.
			if(DataManager.Instance.purchaseWay==2)
			UIGameOverController.Instance.buyRecComplete();
			else if(DataManager.Instance.purchaseWay==1)
			UIGameController.Instance.refillBullets();
			break;
			case 7:

			
			// Unlock states here are one less than the weapon number in the product name, and each
			// is paired with the shop's matching unlockBullet call.
			DataManager.Instance.SetUnlockWeaponState (1);
			UIShopController.Instance.unlockBullet2();
			break;
			case 8:

			
			DataManager.Instance.SetUnlockWeaponState (2);
			UIShopController.Instance.unlockBullet3();
				break;
			case 9:

			DataManager.Instance.SetUnlockWeaponState (3);
			UIShopController.Instance.unlockBullet4();

			// With moneySystem 0 a Pay event with fixed figures is reported; any other value
			// reports a Buy event priced from GetWeaponPricesAlter.
			if(GameManager.moneySystem ==0)
			Umeng.GA.Pay(6.00, Umeng.GA.PaySource.AppStore, "egg", 1, 6.00);
			else
			Umeng.GA.Buy("buyEgg", 1, DataManager.Instance.GetWeaponPricesAlter(0, 3));

				break;
			case 10:

			DataManager.Instance.SetUnlockWeaponState (4);
			UIShopController.Instance.unlockBullet5();

			if(GameManager.moneySystem ==0)
			Umeng.GA.Pay(8.00, Umeng.GA.PaySource.AppStore, "fruit", 1, 8.00);
			else
			Umeng.GA.Buy("buyFruit", 1, DataManager.Instance.GetWeaponPricesAlter(0, 4));
			
			if(GameManager.Instance.currState==GameManager.gameState.GAMEOVER)
			UIGameOverController.Instance.buyRecComplete();
				break;
			case 11:
			DataManager.Instance.SetUnlockWeaponState (5);
			UIShopController.Instance.unlockBullet6();
			if(GameManager.Instance.currState==GameManager.gameState.GAMEOVER)
			UIGameOverController.Instance.buyRecComplete();

			if(GameManager.moneySystem ==0)
			Umeng.GA.Pay(15.00, Umeng.GA.PaySource.AppStore, "tools", 1, 15.00);
			else
			Umeng.GA.Buy("buyTools", 1, DataManager.Instance.GetWeaponPricesAlter(0, 5));
				break;
			case 12:

			
			// bulletCounts is indexed one higher than the DataManager bullet slot, so slot 0 maps
			// to bulletCounts[1]. The grant is ten times the slot's base count. The new total is
			// written back to DataManager before the selection switches to the bought item, and
			// the old option is kept in prevBulletOption.
			GameManager.Instance.bulletCounts [1] += DataManager.Instance.GetBulletBaseCounts (0)*10;
			DataManager.Instance.setBulletCounts (0, GameManager.Instance.bulletCounts[1]);	
			GameManager.Instance.prevBulletOption = GameManager.Instance.currBulletOption;
			GameManager.Instance.currBulletOption = GameManager.Instance.itemSlot2;
			UIGameController.Instance.Slot1ReSelect();
			if(GameManager.moneySystem ==0)
			Umeng.GA.Pay(4.00, Umeng.GA.PaySource.AppStore, "buyShot", 100, 0.04f);
			else
			Umeng.GA.Buy("buySkillShot", 1, DataManager.Instance.inGameBulletPriceAlter[0]);
				break;
			case 13:
			
			GameManager.Instance.bulletCounts [2] += DataManager.Instance.GetBulletBaseCounts (1)*10;
			DataManager.Instance.setBulletCounts (1, GameManager.Instance.bulletCounts[2]);	
			GameManager.Instance.prevBulletOption = GameManager.Instance.currBulletOption;
			GameManager.Instance.currBulletOption = GameManager.Instance.itemSlot3;
			UIGameController.Instance.Slot2ReSelect();
			if(GameManager.moneySystem ==0)
			Umeng.GA.Pay(4.00, Umeng.GA.PaySource.AppStore, "buyPen", 100, 0.04f);
			else
			Umeng.GA.Buy("buySkillPen", 1, DataManager.Instance.inGameBulletPriceAlter[1]);

				break;
			case 14:
			
			GameManager.Instance.bulletCounts [3] += DataManager.Instance.GetBulletBaseCounts (2)*10;
			DataManager.Instance.setBulletCounts (2, GameManager.Instance.bulletCounts[3]);	
			// This case keeps the current bullet selection and calls callPetWakenInGame after
			// storing the count, unlike cases 12, 13 and 15.
			GameManager.Instance.callPetWakenInGame();

			if(GameManager.moneySystem ==0)
			Umeng.GA.Pay(4.00, Umeng.GA.PaySource.AppStore, "buyDogs", 10, 0.4f);
			else
			Umeng.GA.Buy("buySkillDogs", 1, DataManager.Instance.inGameBulletPriceAlter[2]);
				break;
			case 15:

			
			// Slot 3 maps to bulletCounts[4] and itemSlot5, keeping the one-higher offset.
			GameManager.Instance.bulletCounts [4] += DataManager.Instance.GetBulletBaseCounts (3)*10;
			DataManager.Instance.setBulletCounts (3, GameManager.Instance.bulletCounts[4]);
			GameManager.Instance.prevBulletOption = GameManager.Instance.currBulletOption;
			GameManager.Instance.currBulletOption = GameManager.Instance.itemSlot5;
			UIGameController.Instance.Slot4ReSelect();

			if(GameManager.moneySystem ==0)
			Umeng.GA.Pay(4.00, Umeng.GA.PaySource.AppStore, "buyBomb", 30, 0.133333340f);
			else
			Umeng.GA.Buy("buySkillBomb", 1, DataManager.Instance.inGameBulletPriceAlter[3]);
				break;
			case 16:

			
			Debug.Log("wake up doge");
			GameManager.Instance.callPetWakenInGame();
				break;
			case 17:

			
			// Sets foxCount to 10 outright instead of adding to it.
			DataManager.Instance.foxCount=10;

			if(GameManager.moneySystem ==0)
			Umeng.GA.Pay(3.00, Umeng.GA.PaySource.AppStore, "buyFox", 10, 0.3f);
			else
			Umeng.GA.Buy("buyFox", 1, DataManager.Instance.foxPriceAlter);
				break;
			case 18:
			
			Debug.Log("continue game");
			GameManager.Instance.continueGame();
				break;
			case 19:

			// Slingshot products start at index 19, so id minus 19 minus 1 gives tweaker column 0
			// to 2; id "20" reads GetTweakerPrice(0, 0).
			DataManager.Instance.m_numSlingshot.Value += DataManager.Instance.GetTweakerPrice(0, int.Parse(id) - 19-1);

			if(GameManager.moneySystem ==0)
			Umeng.GA.Pay(0.5, Umeng.GA.PaySource.AppStore, "Slingshot1", 5, 0.1);
			else
			Umeng.GA.Buy("buySlingshot1", 1, DataManager.Instance.GetTweakerPrice(2, 0));
			break;
			case 20:
			
			DataManager.Instance.m_numSlingshot.Value += DataManager.Instance.GetTweakerPrice(0, int.Parse(id) - 19-1);
			if(GameManager.moneySystem ==0)
			Umeng.GA.Pay(3.00, Umeng.GA.PaySource.AppStore, "Slingshot2", 30, 0.1f);
			else
			Umeng.GA.Buy("buySlingshot2", 1, DataManager.Instance.GetTweakerPrice(2, 1));
				break;
			case 21:
			
			// Unlike cases 19 and 20, this assigns instead of adding, so it replaces the current
			// slingshot count.
			DataManager.Instance.m_numSlingshot.Value = DataManager.Instance.GetTweakerPrice(0, int.Parse(id) - 19-1);

			if(GameManager.moneySystem ==0)
			Umeng.GA.Pay(15.00, Umeng.GA.PaySource.AppStore, "Slingshot3", 9999, 0.00150015f);
			else
			Umeng.GA.Buy("buySlingshot3", 1, DataManager.Instance.GetTweakerPrice(2, 2));
			if(GameManager.Instance.currState==GameManager.gameState.GAMEOVER)
			UIGameOverController.Instance.buyRecComplete();
				break;
			case 22:

			
			// A gift bundle adds a fixed number of slingshots, unlocks a weapon, adds free counts
			// and sets a flag recording that the gift was bought. Gifts 2 and 3 follow the same
			// steps with larger amounts.
			DataManager.Instance.m_numSlingshot.Value+=10;
			
			DataManager.Instance.SetUnlockWeaponState (1);
			UIShopController.Instance.unlockBullet2();
			DataManager.Instance.addFreeCount(2);
			DataManager.Instance.hasGotGift1=true;

			if(GameManager.moneySystem ==0)
			Umeng.GA.Pay(2.00, Umeng.GA.PaySource.AppStore, "gift1", 1, 2.00);
			else
			Umeng.GA.Buy("buyGift1", 1, DataManager.Instance.giftPriceAlter[0]);

			break;
			case 23:
			Debug.Log("buy tools");
			DataManager.Instance.SetUnlockWeaponState (5);
			UIShopController.Instance.unlockBullet6();
			// Case 23 reuses weapon unlock state 5 and calls buyRecComplete whatever the game
			// state.
			UIGameOverController.Instance.buyRecComplete();
			
				break;
			case 24:

			
			DataManager.Instance.m_numSlingshot.Value+=20;
			
			DataManager.Instance.SetUnlockWeaponState (2);
			UIShopController.Instance.unlockBullet3();
			DataManager.Instance.addFreeCount(10);
			DataManager.Instance.hasGotGift2=true;
			
			if(GameManager.moneySystem ==0)
			Umeng.GA.Pay(6.00, Umeng.GA.PaySource.AppStore, "gift2", 1, 6.00);
			else
			Umeng.GA.Buy("buyGift2", 1, DataManager.Instance.giftPriceAlter[1]);
			
				break;
			case 25:

			
			DataManager.Instance.m_numSlingshot.Value+=30;

			DataManager.Instance.SetUnlockWeaponState (3);
			UIShopController.Instance.unlockBullet4();
			DataManager.Instance.addFreeCount(20);
			DataManager.Instance.hasGotGift3=true;
		
			
			if(GameManager.moneySystem ==0)
			Umeng.GA.Pay(8.00, Umeng.GA.PaySource.AppStore, "gift3", 1, 8.00);
			else
			Umeng.GA.Buy("buyGift3", 1, DataManager.Instance.giftPriceAlter[2]);
			
				break;

			case 26:

			Debug.Log("iap26");
           		// Cases 26 to 29 pass skill slots 0 to 3 to SetUnlockSkills, each with the same
           		// second argument 5, and then redraw the upgrade panel.
           		DataManager.Instance.SetUnlockSkills(0, 5);
           		UIShopController.Instance.refreshUpgradePanel();

			if(GameManager.moneySystem ==0)
			Umeng.GA.Pay(6.00, Umeng.GA.PaySource.AppStore, "upShot", 30, 6.00);
			else
			Umeng.GA.Buy("buyUpShot", 1, DataManager.Instance.skillUpgradeCashAlter[0]);
				break;
			case 27:

			Debug.Log("iap27");
			DataManager.Instance.SetUnlockSkills(1, 5);
			UIShopController.Instance.refreshUpgradePanel();
			if(GameManager.moneySystem ==0)
			Umeng.GA.Pay(6.00, Umeng.GA.PaySource.AppStore, "upPen", 30, 6.00);
			else
			Umeng.GA.Buy("buyUpPen", 1, DataManager.Instance.skillUpgradeCashAlter[1]);
				break;
			case 28:

			Debug.Log("iap28");
			DataManager.Instance.SetUnlockSkills(2, 5);
			UIShopController.Instance.refreshUpgradePanel();

			if(GameManager.moneySystem ==0)
			Umeng.GA.Pay(9.00, Umeng.GA.PaySource.AppStore, "upDogs", 30, 9.00);
			else
			Umeng.GA.Buy("buyUpDogs", 1, DataManager.Instance.skillUpgradeCashAlter[2]);
				break;
			case 29:

			Debug.Log("iap29");
			DataManager.Instance.SetUnlockSkills(3, 5);
			UIShopController.Instance.refreshUpgradePanel();

			if(GameManager.moneySystem ==0)
			Umeng.GA.Pay(9.00, Umeng.GA.PaySource.AppStore, "upBomb", 1, 9.00);
			else
			Umeng.GA.Buy("buyUpBomb", 1, DataManager.Instance.skillUpgradeCashAlter[3]);
				break;
			case 30:

			Debug.Log("iap30");
			// Sets clipLevel to 3, then refills bullets during play, or completes the game-over
			// offer when the game is over.
			DataManager.Instance.clipLevel=3;
			if(GameManager.Instance.currState!=GameManager.gameState.GAMEOVER)
			UIGameController.Instance.refillBullets();
			else
			UIGameOverController.Instance.buyRecComplete();
				break;
		}

	}
	
	/// <summary>
	/// Handles a purchase that did not complete, using the same one-based id. Indices 6, 12 to 15,
	/// 17, 18 and 30 resume a paused game, and at game over the buy button is shown again. Only
	/// index 18 has further handling: a failed rebirth ends the game through GameOver.
	/// </summary>
	public void UncompleteInAppPurchase(string id) {
		int result=int.Parse(id)-1;
		if(result==6||result==12||result==13||result==14||result==15||result==17||result==18||result==30)
		{
			if(GameManager.Instance.currState==GameManager.gameState.PAUSE)
			UIGameController.Instance.Resume();
		}
		if(GameManager.Instance.currState==GameManager.gameState.GAMEOVER)
		NGUITools.SetActive(UIGameOverController.Instance.m_buyButton, true);
		
		
		switch (result) {
			
				
			
			case 18:
				Debug.Log("continue game failed");
				GameManager.Instance.GameOver();
				break;
			
		}

	}

	/// <summary>
	/// Called from the native side and only logs.
	/// </summary>
	public void Authorized()
	{
		Debug.Log("Authorized");
	}


	#endregion
	
	/// <summary>
	/// Only logs its name and reads none of its arguments.
	/// </summary>
	public void SendMessage (string message, string receiverId, string executeUrl)
	{
		Debug.Log("SendMessage");

	}
	
	/// <summary>
	/// Like SendMessage, it only logs and reads none of its arguments.
	/// </summary>
	public void SendImageMessage (string templateId, string receiverId, string imagePath, string executeUrl, Dictionary<string, string> metaInfo)
	{
		Debug.Log("SendImageMessage");
	}

	

}

/// <summary>
/// Carries one NativeAction. getParamString serializes it as a JSON object holding the action's
/// enum name under NativeStringKey.action; the method is virtual, so subclasses can add fields.
/// </summary>
public class NativeParamBase
{
	
	public NativeAction _action;
	public NativeParamBase(NativeAction action){
		_action = action;
	}
	
	public virtual string getParamString(){
		var obj = new SimpleJSON.JSONClass ();
		// Enum ToString yields the member name, so NativeAction.MoreGame is written as "MoreGame".
		obj [NativeStringKey.action] = _action.ToString ();
		return obj.ToString ();
	}
}
