using UnityEngine;

/// <summary>
/// The bridge to the phone's side: store, leaderboards, rating page. This base has no phone and only
/// logs; NativeAndroid hands everything to the phone.
/// </summary>
public class NativeBase : ScriptableObject {

	// Leaderboard ids.
	public string bestScore = "bestScore";
	public string highestCombo = "highestCombo";
	public string highestKilledWolf = "highestKilledWolf";
	public string highestSavedSheep = "highestSavedSheep";

	public virtual void Request (NativeParamBase param) {
		Debug.Log("no phone: " + param.getParamString());
	}

	public virtual void ReportScore (string board, int score) {
		Debug.Log("no phone: score " + score + " on " + board);
	}
}

public class NativeAndroid : NativeBase {

	// The store's catalogue: the products in the order of their ids.
	void OnEnable () {
		Phone.Products = System.Enum.GetNames(typeof(NativeExtention.EInAppPurchseID));
	}

	public override void Request (NativeParamBase param) {
		Phone.Request(param.getParamString());
	}

	public override void ReportScore (string board, int score) {
		Phone.ReportScore(board, score);
	}
}
