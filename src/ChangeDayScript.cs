/*
 * Runs the background's day and night cycle from the game level. During GAME, a level that is a
 * multiple of 7 but not of 11 plays "day_night" with the fireflies on, and once it ends puts
 * bgTextures[1] on the first three children; a multiple of 11 puts bgTextures[0] back, plays
 * "night_day" and turns the fireflies off. Pausing freezes the cycle, and GAMEOVER or MENU resets
 * it to day.
 */
using UnityEngine;

public class ChangeDayScript : MonoBehaviour {
	private static ChangeDayScript _instance;

	public Texture2D[] bgTextures;
	
	/// <summary>
	/// Tint bytes for the children's _Color: 171 is the normal tint, and 25 is the dark one set as
	/// night turns to day.
	/// </summary>
	private byte originColor = 171;
	private byte minColor = 25;

	public bool bNightMode;
	public bool bNightSkin;
	bool bStartMode;
	bool bModeEnd;

	float startTime;

	GameObject fireFly;
	
	public static ChangeDayScript Instance
	{
		get
		{
			// Finds the scene's instance the first time it is asked for; if the scene has none, a
			// new object named bg3 gets the component.
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(ChangeDayScript)) as ChangeDayScript;
				
				if (_instance == null)
				{
					_instance = new GameObject("bg3").AddComponent<ChangeDayScript>();
				}
			}
			return _instance;
		}
	}

	/// <summary>
	/// Clears the static reference so a later run searches again.
	/// </summary>
	public void OnApplicationQuit() {
		_instance = null;
	}
	
	// Use this for initialization
	void Start () {
		bStartMode = false;
		bNightMode = false;
		bModeEnd = false;
		bNightSkin = false;
		fireFly = transform.FindChild ("firefly").gameObject;
		fireFly.SetActive (false);
	}
	
	// Update is called once per frame
	void Update () {
		if (GameManager.Instance.gamePausing == true) {
			return;
		}

		if (GameManager.Instance.currState == GameManager.gameState.GAME) {
			// bStartMode only marks that the current phase has begun; the switches themselves
			// happen in the next branch.
			if (bNightMode == false && bStartMode == false) {
				startTime = Time.time;
				bStartMode = true;
			} else if (bNightMode == false && bStartMode == true) {
				// bModeEnd makes the animation start only once, while the level stays at a
				// multiple of 7. A multiple of 11 too is a day level, so it doesn't turn night.
				if(bModeEnd == false && GameManager.Instance.currLevel % 7 == 0 && GameManager.Instance.currLevel % 11 != 0) {
					animation.Play("day_night");
					fireFly.SetActive(true);
					bModeEnd = true;
				} 
				// Also checked on later frames, so the night textures go on only after day_night
				// has finished playing.
				if(bModeEnd == true && (animation.IsPlaying("day_night") == false)) {
					transform.GetChild(0).renderer.material.mainTexture = bgTextures[1];
					transform.GetChild(1).renderer.material.mainTexture = bgTextures[1];
					transform.GetChild(2).renderer.material.mainTexture = bgTextures[1];
					Color32 tempColor = new Color32(originColor, originColor, originColor, 255);
					transform.GetChild(0).renderer.material.SetColor("_Color", tempColor);
					transform.GetChild(1).renderer.material.SetColor("_Color", tempColor);
					transform.GetChild(2).renderer.material.SetColor("_Color", tempColor);
					bModeEnd = false;
					bStartMode = false;
					bNightMode = true;
					bNightSkin = true;
				}
			} else if (bNightMode == true && bStartMode == false) {
				startTime = Time.time;
				bStartMode = true;
			} else if (bNightMode == true && bStartMode == true) {
				if (bModeEnd == false && GameManager.Instance.currLevel % 11 == 0) {
					transform.GetChild(0).renderer.material.mainTexture = bgTextures[0];
					transform.GetChild(1).renderer.material.mainTexture = bgTextures[0];
					transform.GetChild(2).renderer.material.mainTexture = bgTextures[0];
					// The day texture starts at the dark tint before night_day plays.
					Color32 tempColor = new Color32(minColor, minColor, minColor, 255);
					transform.GetChild(0).renderer.material.SetColor("_Color", tempColor);
					transform.GetChild(1).renderer.material.SetColor("_Color", tempColor);
					transform.GetChild(2).renderer.material.SetColor("_Color", tempColor);
					animation.Play("night_day");
					fireFly.SetActive(false);
					bNightSkin = false;
					bModeEnd = true;
				}
				// Once night_day has ended, the flags return to day, and a later multiple of 7
				// such as 28 can start night again.
				if (bModeEnd == true && (animation.IsPlaying("night_day") == false)) {
					bModeEnd = false;
					bStartMode = false;
					bNightMode = false;
				}
			}
		} else if (GameManager.Instance.currState == GameManager.gameState.GAMEOVER ||
			GameManager.Instance.currState == GameManager.gameState.MENU) {
			bModeEnd = false;
			bStartMode = false;
			bNightMode = false;
			bNightSkin = false;
			fireFly.SetActive(false);
			transform.GetChild(0).renderer.material.mainTexture = bgTextures[0];
			transform.GetChild(1).renderer.material.mainTexture = bgTextures[0];
			transform.GetChild(2).renderer.material.mainTexture = bgTextures[0];
			Color32 tempColor = new Color32(originColor, originColor, originColor, 255);
			transform.GetChild(0).renderer.material.SetColor("_Color", tempColor);
			transform.GetChild(1).renderer.material.SetColor("_Color", tempColor);
			transform.GetChild(2).renderer.material.SetColor("_Color", tempColor);
		}

	}

}
