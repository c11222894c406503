/// <summary>
/// The requests sent to the phone's side; the purchases have the names of NativeExtention.EInAppPurchseID.
/// </summary>
public enum NativeAction {
	LoasdStore,
	MoreGame,
	ShowGameCenter,
	Rating,

	InAppPurchase001,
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
/// The keys of a request's JSON.
/// </summary>
public static class NativeStringKey {
	public const string action = "action";
}
