using UnityEngine;

/// <summary>
/// The fox: once hit (BulletManager sets bEffHit) it gives its coins and leaves.
/// </summary>
public class FoxManager : MonoBehaviour {

	public bool bEffHit;
	public int coins = 200;

	void Update () {
		if (bEffHit) {
			DataManager.Instance.gainedMoney += coins;
			DataManager.Instance.killFoxTotal++;
			UIGameController.Instance.shiningCoins = coins;
			UIGameController.Instance.GetCoinAnimation();
			enabled = false;
			Destroy(gameObject);
		}
	}
}
