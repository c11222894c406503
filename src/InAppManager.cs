using UnityEngine;

/// <summary>
/// The in-app shop panel with its wool, coin and slingshot pages ("Wool Page", "Coin Page",
/// "Slingshot Page", each with buy buttons "Buy1" to "Buy3"), their tabs, a "LackLabel" and a close
/// button. Wool packs go to the store; coin and slingshot packs go to the store in moneySystem 0 and
/// are paid in wool otherwise.
/// </summary>
public class InAppManager : MonoBehaviour
{
	public enum EInAppState
	{
		Wool,
		Coin,
		Slinghshot,
	}

	private readonly string[] m_pageNames = { "Wool Page", "Coin Page", "Slingshot Page" };

	public void SetInAppState(EInAppState state)
	{
		for (int i = 0; i < m_pageNames.Length; i++)
		{
			NGUITools.SetActive(transform.FindChild(m_pageNames[i]).gameObject, i == (int)state);
		}
	}

	void WoolTap()
	{
		SetInAppState(EInAppState.Wool);
	}

	void CoinTap()
	{
		SetInAppState(EInAppState.Coin);
	}

	void SlingshotTap()
	{
		SetInAppState(EInAppState.Slinghshot);
	}

	// The pack is the button's number: "Buy1" is pack 0.
	int PackIndex(GameObject go)
	{
		return go.name[go.name.Length - 1] - '1';
	}

	void BuyWool(GameObject go)
	{
		NativeExtention.Instance.InAppPurchase(NativeExtention.EInAppPurchseID.InAppPurchase001 + PackIndex(go));
	}

	void BuyCoin(GameObject go)
	{
		int i = PackIndex(go);
		if (GameManager.moneySystem == 0)
			NativeExtention.Instance.InAppPurchase(NativeExtention.EInAppPurchseID.InAppPurchaseC01 + i);
		else
			PayWool(DataManager.Instance.GetCoinPrice(2, i), NativeExtention.EInAppPurchseID.InAppPurchaseC01 + i);
	}

	void BuySlingshot(GameObject go)
	{
		int i = PackIndex(go);
		if (GameManager.moneySystem == 0)
			NativeExtention.Instance.InAppPurchase(NativeExtention.EInAppPurchseID.InAppBySlingshot5 + i);
		else
			PayWool(DataManager.Instance.GetTweakerPrice(2, i), NativeExtention.EInAppPurchseID.InAppBySlingshot5 + i);
	}

	void PayWool(int price, NativeExtention.EInAppPurchseID id)
	{
		if (DataManager.Instance.myWool.Value >= price)
		{
			DataManager.Instance.myWool.Value -= price;
			// The purchase completes under the product's place plus one, as the store would answer.
			NativeExtention.Instance.CompleteInAppPurchase("" + ((int)id + 1));
		}
		else if (gameObject == UIGameController.Instance.m_inGameBuy)
		{
			UIGameController.Instance.lackWool();
		}
		else
		{
			UILobbyController.Instance.lackWool();
		}
	}

	void Close()
	{
		if (gameObject == UIGameController.Instance.m_inGameBuy)
			UIGameController.Instance.closeBuyWool();
		else
			NGUITools.SetActive(gameObject, false);
	}
}
