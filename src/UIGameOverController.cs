/*
 * Runs the game-over screen. SetActivity(true) fills the best-score label and starts coroutines
 * that count up the wolf, saved and score labels and animate the level bar. It also picks one
 * recommended purchase, unlocks at most one newly reached skill, and stores the current exp in
 * UIController as the starting point for the next game-over. Animations come from NGUI tween
 * components added at runtime, kept in fields so CallMainMenu can reset and destroy them before
 * the screen is shown again. currentRecGood is set once per showing, and updateRecommand,
 * buyRecommandGoods and getRecGoodStatus all read it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIGameOverController : MonoBehaviour {
	
	private static UIGameOverController m_uiGameOverController; //싱글톤을 위해.
	
	public UILabel m_bestScoreCountLavel;
	
	
	public UILabel m_wolfCountLabel;		//늑대수
	public UILabel m_saveCountLabel;		
	
	
	public UILabel m_levelCountLabel;		//레벨
	public UISlider m_levelSlider;			//레벨 퍼센테이지
	public UILabel m_levelPercentCountLabel;
	
	public UILabel m_scoreCountLabel;		//점수.
	public UILabel m_prevBestScoreCountLabel;
	public UILabel m_highScoreCountLabel;
	
	private recommandationGoods currentRecGood;	//  0 : auto  1 : tools  2 : shots  3 : money
	
	public GameObject m_buyButton;
	public GameObject m_buyDoneButton;
	
	public GameObject m_leaveButton;
	
	public GameObject m_gameResult;
	public GameObject m_highScore;
	public GameObject m_unlockNotice;
	
	public GameObject m_scoreEffectCircle;
	public GameObject m_scoreEffectLine;
	
	public GameObject m_highScoreParticlePos;
	public GameObject m_highScoreParticle;
	
	public GameObject m_levelUpEffectSprite;
	
	/// <summary>
	/// Sprite names indexed by skill index 0..3, the same range the unlock loop in SetActivity
	/// scans, so showUnlockNotice can pick an icon straight from the unlocked index.
	/// </summary>
	string[] skillItem = {"skill_shot", "skill_pen", "skill_dog", "skill_bomb"};
	
	//tween
	TweenPosition m_gameResultTweenPosition;
	TweenScale m_gameResultTweenScale;
	TweenPosition m_highScoreTweenPosition;
	TweenScale m_scoreEffectCircleTweenScale;
	TweenScale m_scoreEffectLineTweenScale;
	TweenScale m_levelUpEffectSpriteTweenScale;
	TweenScale m_unlockNoticeTweenScale;
	TweenAlpha m_scoreEffectCircleTweenAlpha;
	TweenAlpha m_scoreEffectLineTweenAlpha;
	TweenAlpha m_levelUpEffectSpriteTweenAlpha;
	
	/// <summary>
	/// Lazily resolves the instance: first any UIGameOverController in the scene, and only if none
	/// exists a new bare GameObject carrying the component.
	/// </summary>
	public static UIGameOverController Instance {
		get {
			if (m_uiGameOverController == null) {
				m_uiGameOverController = FindObjectOfType(typeof(UIGameOverController)) as UIGameOverController;
				if (m_uiGameOverController == null)
					m_uiGameOverController = new GameObject("UI GameOver Controller").AddComponent<UIGameOverController>();
			}
			return m_uiGameOverController;
		}
	}
	
	// Use this for initialization
	void Start() {
		// moneySystem 0 shows the diamond icon on the recommendation panel and any other value
		// shows wool, matching the price branch that updateRecommand uses for the same panel.
		if(GameManager.moneySystem == 0)
		{
			m_highScore.transform.FindChild("Wool Sprite").GetComponent<UISprite>().spriteName = "diamond";
		}
		else
		{
			m_highScore.transform.FindChild("Wool Sprite").GetComponent<UISprite>().spriteName = "wool1";
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void ShowGameCenter() {
		print("ShowGameCenter");
	}
	
	public void SetActivity(bool _state) {
		
		if (_state == true) {
			int prevBestScore = UIController.Instance.m_prevBestScore;
				// Values under 1000 use plain ToString, partly because the "#,###" pattern renders
				// 0 as an empty string; larger values get group separators, e.g. 12345 becomes
				// "12,345".
				if (prevBestScore < 1000)
					m_bestScoreCountLavel.text = prevBestScore.ToString();
				else 
					m_bestScoreCountLavel.text = string.Format("{0:#,###}", prevBestScore);
			
			StartCoroutine(SetIntCountLabel(m_wolfCountLabel, GameManager.Instance.p_hitWolfNum.Value));
			
			StartCoroutine(SetIntCountLabel(m_saveCountLabel, GameManager.Instance.p_saveSheep.Value));
			
			// The old exp is passed by value here, so overwriting m_prevExp at the end of this
			// method does not change the bar animation that is already running.
			StartCoroutine(SetLevelLabel(UIController.Instance.m_prevExp, (int)GameManager.Instance.currExp));
			
			StartCoroutine(SetIntCountLabel(m_scoreCountLabel, ScoreManager.Instance.GetGameScore() + ScoreManager.Instance.GetBonusScore()));
			
			// Scales the result panel from 0 to full size over 0.3 s, at the same time as the
			// slide tween that GameOverPageAni adds 0.1 s later.
			m_gameResultTweenScale = m_gameResult.AddComponent<TweenScale>();
			m_gameResultTweenScale.from = new Vector3(0, 0, 0);
			m_gameResultTweenScale.to = new Vector3(1, 1, 1);
			m_gameResultTweenScale.duration = 0.3f;
			
			currentRecGood = nextGoodsToBuy();
			
			updateRecommand();
			
			// Every showing starts with only the buy button visible; buyRecommandGoods and
			// buyRecComplete change this afterwards.
			NGUITools.SetActive(m_buyButton, true);
			NGUITools.SetActive(m_buyDoneButton, false);
			NGUITools.SetActive(m_leaveButton, false);
			
			
			StartCoroutine(GameOverPageAni());
			
			// Skill unlocks are checked only when the level rose during this game.
			if(UIController.Instance.m_prevLevel < DataManager.Instance.gameLevel.Value)
			{
				int unlockedSkillNum = -1;
				
				// Scans the skills in index order and unlocks only the first locked one whose
				// required level is reached, so even a jump past several thresholds unlocks a
				// single skill per game-over; the rest wait for a later level-up.
				for(int i = 0; i < 4; i++)
				{
					int unlockStateSkill = DataManager.Instance.GetUnlockSkills(i);
					if(unlockStateSkill == 0)
					{
						int unlockLevelSkill = DataManager.Instance.skillUnlockLevel[i];
						if(DataManager.Instance.gameLevel.Value >= unlockLevelSkill)
						{
							DataManager.Instance.SetUnlockSkills(i, 1);
							unlockedSkillNum = i;
							break;
						}
					}
				}
				if(unlockedSkillNum != -1)
				{
					showUnlockNotice(unlockedSkillNum);
					StartCoroutine(unlockNoticeAni());
				}
				else
				{
					NGUITools.SetActive(m_unlockNotice, false);
				}
			}
			else
			{
				NGUITools.SetActive(m_unlockNotice, false);
			}
			// Runs after all coroutines have started, making the current exp the previous value
			// for both the lobby display and the next game-over.
			UIController.Instance.CharacterLevelPercent = (int)GameManager.Instance.currExp;
			UIController.Instance.m_prevExp = (int)GameManager.Instance.currExp;
		}
	}
	
	/// <summary>
	/// Shows "0", waits 0.3 s, then steps through 50 fractions i*0.02 at 0.02 s each, so the label
	/// runs for roughly 1.3 s in all.
	/// </summary>
	IEnumerator SetIntCountLabel(UILabel uiLabel, int count) {
		uiLabel.text = "0";
		yield return new WaitForSeconds(0.3f);
		for(int i = 0; i < 50; i++) {
            // For count 2500 at i 25 this gives (int)(2500*25*0.02) = 1250, shown as "1,250". The
            // last step is i 49, which is 98 %, so the exact count is set after the loop.
            int val =  (int)(count * i * 0.02f);
		    if(val < 1000)
			    uiLabel.text = val.ToString();
		    else 
			    uiLabel.text = string.Format("{0:#,###}", val);
			
			yield return new WaitForSeconds(0.02f);
        }
		if(count < 1000)
			uiLabel.text = count.ToString();
		else
			uiLabel.text = string.Format("{0:#,###}", count);
	}
	
	/// <summary>
	/// Both percents are 0..100. If a level was gained, the bar fills to 100, then refills from 0 to
	/// a_curPercent; otherwise it fills from the old percent to the new one.
	/// </summary>
	IEnumerator SetLevelLabel(int prevPercent, int a_curPercent) {
		int curPercent = 0;
		// Going from nonzero to exactly 0 means the bar landed on a full level, so the fill target
		// becomes 100; curPercent only matters in the first branch, taken without a level-up.
		if(prevPercent != 0 && a_curPercent == 0){
			curPercent = 100;
		}
		else{
			curPercent = a_curPercent;
		}
		
		m_levelCountLabel.text = "Lv. " + UIController.Instance.m_prevLevel;
		m_levelPercentCountLabel.text = prevPercent.ToString() + " %";
		
		// sliderValue is 0..1, so each percent is scaled by 0.01; for example 40 becomes 0.4.
		m_levelSlider.sliderValue = prevPercent * 0.01f;
		
		// Waits the same 0.3 s as SetIntCountLabel so the counters and the bar start together.
		yield return new WaitForSeconds(0.3f);
		
		// 퍼센테이지 상승
		if(UIController.Instance.m_prevLevel >= DataManager.Instance.gameLevel.Value){
			// Without a level-up, fills linearly from prevPercent to curPercent. For 40 to 70 the
			// text reads 40, 40, 41 … 69, and then exactly 70 after the loop.
			for(int i = 0; i < 50; i++) {
	            m_levelPercentCountLabel.text = ((int)(prevPercent + (curPercent - prevPercent) * i * 0.02f)).ToString() + "%";
				m_levelSlider.sliderValue = (prevPercent + (curPercent - prevPercent) * i * 0.02f) * 0.01f;
				yield return new WaitForSeconds(0.02f);
	        }
			
			m_levelCountLabel.text = "Lv. " + DataManager.Instance.gameLevel.Value;
			m_levelPercentCountLabel.text = curPercent.ToString() + "%";
			m_levelSlider.sliderValue = curPercent * 0.01f;
		}
		else{
			//점수가 넘쳐서 퍼센테이지가 한바퀴 돌경우.
			for(int i = 0; i < 50; i++) {
	            m_levelPercentCountLabel.text = ((int)(prevPercent + (100 - prevPercent) * i * 0.02f)).ToString() + "%";
				m_levelSlider.sliderValue = (prevPercent + (100 - prevPercent) * i * 0.02f) * 0.01f;
				yield return new WaitForSeconds(0.02f);
	        }
			m_levelCountLabel.text = "Lv. " + DataManager.Instance.gameLevel.Value;
			m_levelPercentCountLabel.text = "100%";
			m_levelSlider.sliderValue = 1;
		}
		
		// 레벨 변경 OR 레벨 유지
		if(UIController.Instance.m_prevLevel < DataManager.Instance.gameLevel.Value){
			// 레벨 변경
			SoundManager.Instance.PlayEffectSound(SoundManager.EFFECTLIST.LEVEL_UP, 1, 1);
			
			// The level-up burst grows to 1.4x over 0.7 s; the 1 s wait below lets it finish
			// before the 0.5 s fade-out begins.
			m_levelUpEffectSpriteTweenScale = m_levelUpEffectSprite.AddComponent<TweenScale>();
			m_levelUpEffectSpriteTweenScale.from = new Vector3( 0, 0, 0);
			m_levelUpEffectSpriteTweenScale.to = new Vector3( 1.4f, 1.4f, 1);
			m_levelUpEffectSpriteTweenScale.duration = 0.7f;
			
			yield return new WaitForSeconds(1);
			
			m_levelUpEffectSpriteTweenAlpha = m_levelUpEffectSprite.AddComponent<TweenAlpha>();
			m_levelUpEffectSpriteTweenAlpha.from = 1;
			m_levelUpEffectSpriteTweenAlpha.to = 0;
			m_levelUpEffectSpriteTweenAlpha.duration = 0.5f;
			
			// A level-up refills slingshots up to MAX_NUM_SLINGSHOT but never lowers a count that
			// is already higher.
			if (DataManager.Instance.m_numSlingshot.Value < SlingshotManager.Instance.MAX_NUM_SLINGSHOT)
				DataManager.Instance.m_numSlingshot.Value = SlingshotManager.Instance.MAX_NUM_SLINGSHOT;
		}
		
		// 한바퀴 돈 뒤 남은 퍼센테이지 상승
		if(UIController.Instance.m_prevLevel < DataManager.Instance.gameLevel.Value){
			// After the wrap, refills from 0 to the new percent; for 80 to 30 across a level the
			// bar goes 80 to 100, plays the burst, then goes 0 to 30.
			for(int i = 0; i < 50; i++) {
	            m_levelPercentCountLabel.text = ((int)(a_curPercent * i * 0.02f)).ToString() + "%";
				m_levelSlider.sliderValue = a_curPercent * i * 0.02f * 0.01f;
				yield return new WaitForSeconds(0.02f);
	        }
			m_levelCountLabel.text = "Lv. " + DataManager.Instance.gameLevel.Value;
			m_levelPercentCountLabel.text = a_curPercent.ToString() + "%";
			m_levelSlider.sliderValue = a_curPercent * 0.01f;
		}
		
	}
	
	//게임오버 화면 연출
	IEnumerator GameOverPageAni() {
		yield return new WaitForSeconds(0.1f);
		
		// The result panel slides from x 0 to -320 while the recommendation panel drops from y
		// 1000 to 0, both over 0.2 s.
		m_gameResultTweenPosition = m_gameResult.AddComponent<TweenPosition>();
		m_gameResultTweenPosition.from = new Vector3(0, 0, 0);
		m_gameResultTweenPosition.to = new Vector3(-320, 0, 0);
		m_gameResultTweenPosition.duration = 0.2f;
		
		
		m_highScoreTweenPosition = m_highScore.AddComponent<TweenPosition>();
		m_highScoreTweenPosition.from = new Vector3(200, 1000, 0);
		m_highScoreTweenPosition.to = new Vector3(200, 0, 0);
		m_highScoreTweenPosition.duration = 0.2f;
		
		
		// The circle and line effects scale up over 0.2 s while the alpha tweens added in the same
		// frame fade them out over 0.3 s, so they flash and vanish.
		m_scoreEffectCircleTweenScale = m_scoreEffectCircle.AddComponent<TweenScale>();
		m_scoreEffectCircleTweenScale.from = new Vector3( 0, 0, 1);
		m_scoreEffectCircleTweenScale.to = new Vector3( 362, 189, 1);
		m_scoreEffectCircleTweenScale.duration = 0.2f;
		
		m_scoreEffectLineTweenScale = m_scoreEffectLine.AddComponent<TweenScale>();
		m_scoreEffectLineTweenScale.from = new Vector3( 0, 0, 1);
		m_scoreEffectLineTweenScale.to = new Vector3( 617, 4, 1);
		m_scoreEffectLineTweenScale.duration = 0.2f;
		
		// Spawns a copy of the particle prefab as a child of the marker object, so it appears at
		// that position.
		NGUITools.AddChild(m_highScoreParticlePos, m_highScoreParticle);
		SoundManager.Instance.PlayEffectSound(SoundManager.EFFECTLIST.HIGH_SCORE, 1, 1);
		
		m_scoreEffectCircleTweenAlpha = m_scoreEffectCircle.AddComponent<TweenAlpha>();
		m_scoreEffectCircleTweenAlpha.from = 1;
		m_scoreEffectCircleTweenAlpha.to = 0;
		m_scoreEffectCircleTweenAlpha.duration = 0.3f;
		
		m_scoreEffectLineTweenAlpha = m_scoreEffectLine.AddComponent<TweenAlpha>();
		m_scoreEffectLineTweenAlpha.from = 1;
		m_scoreEffectLineTweenAlpha.to = 0;
		m_scoreEffectLineTweenAlpha.duration = 0.3f;
	}
	
	/// <summary>
	/// Only sets the icon and keeps the notice hidden; unlockNoticeAni makes it visible 1.3 s
	/// later, around when the counters finish.
	/// </summary>
	void showUnlockNotice(int index){
		NGUITools.SetActive(m_unlockNotice, false);
		
		m_unlockNotice.transform.FindChild("icon").GetComponent<UISlicedSprite>().spriteName = skillItem[index];
	}
	
	void closeNotice(){
		NGUITools.SetActive(m_unlockNotice, false);
	}
	
	IEnumerator unlockNoticeAni(){
		yield return new WaitForSeconds(1.3f);
		NGUITools.SetActive(m_unlockNotice, true);
		// Pops the notice from 0.2x to 1.5x over 0.3 s.
		m_unlockNoticeTweenScale = m_unlockNotice.AddComponent<TweenScale>();
		m_unlockNoticeTweenScale.from = new Vector3(0.2f, 0.2f, 1);
		m_unlockNoticeTweenScale.to = new Vector3(1.5f, 1.5f, 1);
		m_unlockNoticeTweenScale.duration = 0.3f;
	}
	
	public void SceneLoad() {
		UIController.SetLoadingProgress(1);
	}
	
	void CallMainMenu() {
		UIController.SwitchScene(UIController.EUIScene.Lobby);
		GameManager.Instance.currState = GameManager.gameState.MENU;
		
		SoundManager.Instance.PlayBGM(SoundManager.BGMLIST.SCORE, false, false, 1);
		SoundManager.Instance.PlayBGM(SoundManager.BGMLIST.INTRO, true, true, 0.6f);
		
		// Each tween stored by SetActivity, SetLevelLabel or GameOverPageAni is reset and its
		// component destroyed, so the fresh components added at the next showing do not stack on
		// old ones.
		if(m_gameResultTweenPosition != null){
			m_gameResultTweenPosition.Reset();
		}
		Destroy(m_gameResultTweenPosition);
		
		if(m_highScoreTweenPosition != null){
			m_highScoreTweenPosition.Reset();
		}
		Destroy(m_highScoreTweenPosition);		
		
		if(m_gameResultTweenScale != null){
			m_gameResultTweenScale.Reset();
		}
		Destroy(m_gameResultTweenScale);
		
		if(m_scoreEffectCircleTweenScale != null){
			m_scoreEffectCircleTweenScale.Reset();
		}
		Destroy(m_scoreEffectCircleTweenScale);
		
		if(m_scoreEffectLineTweenScale != null){
			m_scoreEffectLineTweenScale.Reset();
		}
		Destroy(m_scoreEffectLineTweenScale);
		
		if(m_scoreEffectCircleTweenAlpha != null){
			m_scoreEffectCircleTweenAlpha.Reset();
		}
		Destroy(m_scoreEffectCircleTweenAlpha);
		
		if(m_scoreEffectLineTweenAlpha != null){
			m_scoreEffectLineTweenAlpha.Reset();
		}
		Destroy(m_scoreEffectLineTweenAlpha);		
		
		if(m_levelUpEffectSpriteTweenScale != null){
			m_levelUpEffectSpriteTweenScale.Reset();
		}
		Destroy(m_levelUpEffectSpriteTweenScale);
		
		if(m_levelUpEffectSpriteTweenAlpha != null){
			m_levelUpEffectSpriteTweenAlpha.Reset();
		}
		Destroy(m_levelUpEffectSpriteTweenAlpha);
	}
	
	void CallChoose() {
		GameManager.Instance.currState = GameManager.gameState.MENU;
		
		SoundManager.Instance.PlayBGM(SoundManager.BGMLIST.SCORE, false, false, 1);
		SoundManager.Instance.PlayBGM(SoundManager.BGMLIST.INTRO, true, true, 1);
		SoundManager.Instance.SetBGMVolume(SoundManager.BGMLIST.INTRO, 0.6f, 1);
	}
	
	void OkClickDelegate(UIPopupState state) {
		SoundManager.Instance.PlayEffectSound(SoundManager.EFFECTLIST.BUTTON);
		// Only the OK button calls the rating request, grants 5 wool and sets IsGameReview to 1;
		// any other state only plays the click sound.
		if (state == UIPopupState.BTN_OK) {
			NativeExtention.Instance.Rating();
			DataManager.Instance.myWool.Value += 5;
			DataManager.Instance.IsGameReview = 1;
		}
	}
	
	/// <summary>
	/// Recommends goods in a fixed priority: Auto while clipLevel is below 3, then Tools while
	/// weapon 5 is locked, then Shots while slingshots are below 9999, and Money otherwise.
	/// </summary>
	recommandationGoods nextGoodsToBuy(){
		if(DataManager.Instance.clipLevel < 3){
			return recommandationGoods.Auto;
		}
		if(DataManager.Instance.GetUnlockWeaponState(5) == false){
			return recommandationGoods.Tools;
		}
		if(DataManager.Instance.m_numSlingshot.Value < 9999){
			return recommandationGoods.Shots;
		}
		return recommandationGoods.Money;
		
	}
	
	/// <summary>
	/// Fills the item sprite, title and price of the recommendation panel for currentRecGood. The
	/// price source depends on moneySystem, and for Shots, and for Money with moneySystem 0, the
	/// value is divided by 10f, so 60 shows as "6".
	/// </summary>
	void updateRecommand(){
		if(currentRecGood == recommandationGoods.Tools){
			m_highScore.transform.FindChild("item").GetComponent<UISlicedSprite>().spriteName = "spanner";
			m_highScore.transform.FindChild("Text Label").GetComponent<UILabel>().text = "扳手";
			if(GameManager.moneySystem == 0)
			{
				m_highScore.transform.FindChild("Price Label").GetComponent<UILabel>().text = string.Empty + DataManager.Instance.GetWeaponPrices(5, 0);
			}
			else
			{
				m_highScore.transform.FindChild("Price Label").GetComponent<UILabel>().text = string.Empty + DataManager.Instance.GetWeaponPricesAlter(5, 0);
			}
		}
		else if(currentRecGood == recommandationGoods.Auto){
			m_highScore.transform.FindChild("item").GetComponent<UISlicedSprite>().spriteName = "auto";
			m_highScore.transform.FindChild("Text Label").GetComponent<UILabel>().text = "自动换弹";
			if(GameManager.moneySystem == 0)
			{
				m_highScore.transform.FindChild("Price Label").GetComponent<UILabel>().text = string.Empty+DataManager.Instance.autoGiftPrice;
			}
			else
			{
				m_highScore.transform.FindChild("Price Label").GetComponent<UILabel>().text = string.Empty + DataManager.Instance.autoGiftPrice;
			}
		}
		else if(currentRecGood == recommandationGoods.Shots){
			m_highScore.transform.FindChild("item").GetComponent<UISlicedSprite>().spriteName = "tweaker";
			m_highScore.transform.FindChild("Text Label").GetComponent<UILabel>().text ="无限弹弓";
			if(GameManager.moneySystem == 0)
			{
				m_highScore.transform.FindChild("Price Label").GetComponent<UILabel>().text = string.Empty + (DataManager.Instance.GetTweakerPrice(1,2)/10f).ToString();
			}
			else
			{
				m_highScore.transform.FindChild("Price Label").GetComponent<UILabel>().text = string.Empty + (DataManager.Instance.GetTweakerPrice(2,2)/10f).ToString();
			}
		}
		else{
			m_highScore.transform.FindChild("item").GetComponent<UISlicedSprite>().spriteName = "coin3";
			m_highScore.transform.FindChild("Text Label").GetComponent<UILabel>().text = "40000金币";
			if(GameManager.moneySystem == 0)
			{
				m_highScore.transform.FindChild("Price Label").GetComponent<UILabel>().text = string.Empty + (DataManager.Instance.GetCoinPrice(1,2)/10f).ToString();
			}
			else
			{
				m_highScore.transform.FindChild("Price Label").GetComponent<UILabel>().text = string.Empty + DataManager.Instance.GetCoinPrice(2,2).ToString();
			}
		}
	}
	
	/// <summary>
	/// Hides both buttons until buyRecComplete or a refusal shows the buy button again, which prevents a second
	/// tap while a purchase is pending.
	/// </summary>
	public void buyRecommandGoods(){
		// Because currentRecGood stays fixed for this showing, a purchase made here makes this
		// check true and blocks a repeat purchase.
		bool recLimit = getRecGoodStatus();
		if(recLimit == true){
			// limit value
			return;
		}
		
		NGUITools.SetActive(m_buyButton, false);
		NGUITools.SetActive(m_buyDoneButton, false);
		
		Debug.Log("buy recommand");
		// moneySystem 0 starts a store purchase with an ID chosen per good, and the Money case
		// first sets purchaseWay to 2. Any other value calls CompleteInAppPurchase directly with a
		// code per good.
		if(GameManager.moneySystem == 0)
		{
			if(currentRecGood == recommandationGoods.Tools){
				NativeExtention.Instance.InAppPurchase( NativeExtention.EInAppPurchseID.InAppBuyWeapon6 );
			}
			else if(currentRecGood == recommandationGoods.Auto){
				NativeExtention.Instance.InAppPurchase( NativeExtention.EInAppPurchseID.InAppBuyAuto );
			}
			else if(currentRecGood == recommandationGoods.Shots){
				NativeExtention.Instance.InAppPurchase( NativeExtention.EInAppPurchseID.InAppBySlingshotMax );
			}
			else{
				DataManager.Instance.purchaseWay = 2;
				NativeExtention.Instance.InAppPurchase( NativeExtention.EInAppPurchseID.InAppPurchaseC03 );
			}
		}
		else
		{
			if(currentRecGood == recommandationGoods.Tools){
				NativeExtention.Instance.CompleteInAppPurchase("12");
			}
			else if(currentRecGood == recommandationGoods.Auto){
				NativeExtention.Instance.CompleteInAppPurchase("31");
			}
			else if(currentRecGood == recommandationGoods.Shots){
				NativeExtention.Instance.CompleteInAppPurchase("22");
			}
			else{
				NativeExtention.Instance.CompleteInAppPurchase("7");
			}
		}
	}
	
	/// <summary>
	/// Uses the same thresholds as nextGoodsToBuy, so it returns true when the recommended good is
	/// already at its limit; Money never is.
	/// </summary>
	public bool getRecGoodStatus(){
		if(currentRecGood == recommandationGoods.Auto){
			return DataManager.Instance.clipLevel >= 3;
		}
		else if(currentRecGood == recommandationGoods.Tools){
			return DataManager.Instance.GetUnlockWeaponState(5);	// weapon 5 is wrench
		}
		else if(currentRecGood == recommandationGoods.Shots){
			return DataManager.Instance.m_numSlingshot.Value >= 9999;
		}
		return false;
	}
	
	/// <summary>
	/// Brings back only the buy button with its caption changed; m_buyDoneButton stays hidden.
	/// </summary>
	public void buyRecComplete(){
		NGUITools.SetActive(m_buyButton, true);
		m_buyButton.transform.FindChild("Label").GetComponent<UILabel>().text = "已购买";
	}
	
	public enum recommandationGoods{
		Auto,
		Tools,
		Shots,
		Money
	}
}
