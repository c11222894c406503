/*
 * Runs the in-game HUD on NGUI. Each Update copies score, money, kill and rescue counts, quest
 * progress, clip fill, wave text and slot bullet counts from the GameManager, DataManager,
 * ScoreManager and TimerScript singletons into labels and sprites. FixedUpdate counts down the
 * achievement banner and the final-wolf showdown tick by tick. The stone, slot, fox and reload
 * handlers change GameManager's current bullet option and the 1.2 selection scale, or open a buy
 * panel when the chosen ammunition is empty. Panels and the showdown go through Pause and Resume,
 * which set Time.timeScale and game state and mute or restore audio, while bShowBuyPanel and
 * buyPanelOn keep panels from stacking.
 */
using UnityEngine;
using System.Collections;

public class UIGameController : MonoBehaviour
{
    /// <summary>
    /// Inspector-assigned HUD objects. Update and the handlers call GetComponent or
    /// transform.FindChild on them with fixed child names such as countLabel, Choose or Cover, so
    /// each object needs the component or child it is queried for.
    /// </summary>
    public GameObject m_scoreLabel;
    public GameObject m_labelBulletsCount;
    public GameObject m_labelSaveCount;
    public GameObject m_labelWolfCount;
    public GameObject m_labelCoinCount;

    public GameObject m_spriteBullets;

	public GameObject m_bulletsButton;
	
	public GameObject m_quest1Label;
	public GameObject m_quest2Label;
    public GameObject m_quest1Sprite;
    public GameObject m_quest2Sprite;
	
	public GameObject m_reloadHint1;
	public GameObject m_reloadHint2;
	
    /// <summary>
    /// The stone button and the four item slots each carry a UICheckbox and a child named Choose
    /// that shows the loaded sprite; the slots also have a Cover filled sprite for their cooldown.
    /// The selected one is scaled to 1.2 and the rest to 1.
    /// </summary>
    public GameObject m_stone;
    public GameObject m_slot1;
    public GameObject m_slot2;
    public GameObject m_slot3;
    public GameObject m_slot4;
    public GameObject m_slotFox;
    public GameObject m_slotReload;
    public GameObject m_exBullets;

    public GameObject m_slot1BulletCount;
    public GameObject m_slot2BulletCount;
    public GameObject m_slot3BulletCount;
    public GameObject m_slot4BulletCount;
    public GameObject m_stoneCount;
    public GameObject m_clipCount;
    public GameObject m_slotFoxCount;

    public GameObject m_achievement;
    public GameObject m_inGameBuy;
	public GameObject m_nextWave;
	
	public GameObject m_hint;
	public GameObject m_hintLabel;
	
    public UISlider m_baseStoneSlider;

    public GameObject m_currency;

    /// <summary>
    /// Reset to false in Start; nothing else in this class reads or writes them.
    /// </summary>
    public bool buySpecial1;
    public bool buySpecial2;
    public bool buySpecial3;

	/// <summary>
	/// pauseOn is true while the pause panel is up and buyPanelOn while a buy panel is up. Both are
	/// cleared by Resume. buyPanelOn also makes PauseOn and BackMain ignore input.
	/// </summary>
	public bool pauseOn;
    public bool buyPanelOn;

    public GameObject m_waveLabel;
    public GameObject m_comboLabel;
    public GameObject m_GetCoinSprite;
    public GameObject m_GetCoinLabel;
    public GameObject m_bonusScoreLabel;
    public GameObject m_bulletPlusParticle;

    public GameObject m_pausePanel;
    public GameObject m_buyPanel;
    public GameObject m_buyFoxPanel;
    public GameObject m_buyBulletPanel;
    public GameObject m_buySpecialPanel;
	public GameObject m_buyAutoPanel;
	
    public GameObject m_RevangePanel;
    /// <summary>
    /// The button that was selected last. The slot handlers use it to restore the checkbox and the
    /// 1.2 highlight when a tap opens a buy panel or fires the dog. It is null until
    /// SetActivity(true), StoneSelect or SlotItemZero assigns it, and the slot handlers dereference
    /// it.
    /// </summary>
    private GameObject m_prevSelectSlot;

    /// <summary>
    /// Atlas sprite names indexed by the SpriteName enum, so the order must match: 11 entries for
    /// 11 enum values, e.g. SpriteName.egg (8) gives "egg".
    /// </summary>
    private string[] m_bulletSpriteNames = {"null", "skill_shot", "skill_pen", "skill_bomb", "skill_dog", "bullet_1", "bullet_2", "bullet_3", "egg", "fruit", "spanner"};
    /// <summary>
    /// Shared index into m_bulletSpriteNames and m_bulletSpriteScale. Values 0 to 4 are the empty
    /// and skill icons, 5 to 10 the stone-grade ammunition.
    /// </summary>
    private enum SpriteName
    {
        empty,
        shot,
        pierce,
        bomb,
        dog,
        bullet1,
        bullet2,
        bullet3,
        egg,
        fruit,
        spanner,
    };
    /// <summary>
    /// Buy-panel icons indexed by m_buyOption, which the slot handlers set to their slot number 1
    /// to 4. Index 0 is never chosen by them.
    /// </summary>
    private string[] m_buySpriteNames = {"null", "skill_shot", "skill_pen", "skill_dog", "skill_bomb"};

    /// <summary>
    /// Local scale for each Choose sprite, in the same order as SpriteName, so the icon keeps its
    /// pixel proportions. SetActivity applies it, e.g. pierce (2) gives 58 by 53.
    /// </summary>
    Vector3[] m_bulletSpriteScale =
    {
        new Vector3(44, 44, 1f),  //empty
        new Vector3(49, 55, 1f),  //shot
        new Vector3(58, 53, 1f),  //pierce 
        new Vector3(44, 56, 1f),  //bomb 
        new Vector3(53, 57, 1f),  //dog 
        new Vector3(48, 44, 1f),  //1
        new Vector3(48, 54, 1f),  //2
        new Vector3(47, 53, 1f),  //3
        new Vector3(39, 48, 1f),  //egg
        new Vector3(53, 50, 1f),  //fruit
        new Vector3(56, 54, 1f),  //spanner
    };

    /// <summary>
    /// Amount shown by GetCoinAnimation as "+ N". Start resets it to 0; this class does not change
    /// it otherwise.
    /// </summary>
    public int shiningCoins;

    
    /// <summary>
    /// Length in seconds of the fake loading bar driven by StartLoading; m_time counts down from
    /// it.
    /// </summary>
    private const float LOADING_TIME = 1.0f;
    private float m_time;

    /// <summary>
    /// Which item slot (1 to 4) opened m_buyPanel. inGameBuy reads it to pick the purchase ID or
    /// the wool price index m_buyOption - 1.
    /// </summary>
    private int m_buyOption = 0;

    /// <summary>
    /// True while the final-wolf showdown runs. Update then does nothing but the hand animation,
    /// and FixedUpdate runs the countdown.
    /// </summary>
    public bool bRevanging = false;
    /// <summary>
    /// Update frames left before the wolf and hand sprites return to their idle images after a tap;
    /// each beat handler sets it to 5.
    /// </summary>
    private int revangingCount;
    /// <summary>
    /// Showdown countdown in FixedUpdate ticks, set to 500 by startFinalWolf.
    /// </summary>
    private int countdownNumber = 0;
    /// <summary>
    /// Taps counted during a showdown; reset by startFinalWolf and incremented by both beat
    /// handlers.
    /// </summary>
    private int beatCount = 0;

    /// <summary>
    /// Achievement IDs passed from checkAchievements to showAchievement to select the banner title,
    /// description and icon.
    /// </summary>
    public enum gameAchievements
    {
        achRescueSingle50,
        achRescueSingle100,
        achRescueSingle200,
        achKillWolfSingle200,
        achKillWolfSingle500,
        achKillWolfSingle800,
        achKillFox100,
        achDogKill100,
        achRescue1000,
        achRescue5000,
        achKillWolf2000,
        achKillWolf10000,
    }
    /// <summary>
    /// True while the achievement banner is visible. checkAchievements returns early while it is
    /// set, so only one banner shows at a time.
    /// </summary>
    private bool bShowAchievement = false;
    /// <summary>
    /// FixedUpdate ticks the banner stays up, set to 400 by showAchievement.
    /// </summary>
    private int achievementStayCount = 0;
    
    /// <summary>
    /// Set while a buy panel is open. showSpecialBuy, showAutoBuy and showBuyBullets return early
    /// while it is set, so panels never stack. The confirm and cancel handlers clear it.
    /// </summary>
    private bool bShowBuyPanel = false;

    /// <summary>
    /// Final-wolf health on a 0 to 100 scale. The progress bar shows wolfHP / 100, and FixedUpdate
    /// compares it with 10 when the countdown ends.
    /// </summary>
    private float wolfHP = 0f;

    /// <summary>
    /// Backing field for Instance.
    /// </summary>
    private static UIGameController m_uiGameController;

    /// <summary>
    /// Sprite choices that SetActivity fills from GameManager's item slots. m_stoneSpriteName is
    /// also used for the current bullet icon when no item is selected and for the buy-bullet panel
    /// icon.
    /// </summary>
    private SpriteName m_bulletSpriteName;
    private SpriteName m_stoneSpriteName;
    private SpriteName m_slot1SpriteName;
    private SpriteName m_slot2SpriteName;
    private SpriteName m_slot3SpriteName;
    private SpriteName m_slot4SpriteName;

    /// <summary>
    /// Lazy singleton accessor. It first looks for an existing UIGameController in the scene. Only
    /// if none exists does it add one to a new GameObject, whose inspector fields are then all
    /// unset.
    /// </summary>
    public static UIGameController Instance
    {
        get
        {
            if (m_uiGameController == null)
            {
                m_uiGameController = FindObjectOfType(typeof(UIGameController)) as UIGameController;
                if (m_uiGameController == null)
                    m_uiGameController = new GameObject("UI Game Controller").AddComponent<UIGameController>();
            }
            return m_uiGameController;
        }
    }

	// Use this for initialization
	void Start () {
        // Hides the achievement banner, the in-game buy panel and the fox and reload slots, and
        // clears the showdown, coin and special-purchase state at scene start.
        bRevanging = false;
        NGUITools.SetActive(m_achievement, false);
        bShowAchievement = false;

        shiningCoins = 0;
        
        NGUITools.SetActive(m_inGameBuy, false);
        
        buySpecial1 = false;
        buySpecial2 = false;
        buySpecial3 = false;
        
        NGUITools.SetActive(m_slotFox, false);
        NGUITools.SetActive(m_slotReload, false);
	}
	
	// Update is called once per frame
    private int counter;
	/// <summary>
	/// Refreshes every HUD value from the managers once per frame. No values are cached here, so
	/// the HUD always reflects the latest game state even while paused, because Update still runs
	/// when Time.timeScale is 0.
	/// </summary>
	void Update () 
    {
        // During the showdown the HUD is frozen. Only the tap animation timer runs: five frames
        // after the last tap, the wolf and both hands go back to their idle sprites.
        if (bRevanging == true)
        {
            if (revangingCount > 0)
            {
                --revangingCount;
                if (revangingCount <= 0)
                {
                    m_RevangePanel.transform.FindChild("wolf").GetComponent<UISlicedSprite>().spriteName = "BOOS1";
                    m_RevangePanel.transform.FindChild("leftHand").GetComponent<UISlicedSprite>().spriteName = "finger3";
                    m_RevangePanel.transform.FindChild("rightHand").GetComponent<UISlicedSprite>().spriteName = "finger1";
                }
            }
            return;
        }

        int currScore = ScoreManager.Instance.GetGameScore();
        // Below 1000 the plain number is used, because the custom format "#,###" renders 0 as an
        // empty string. From 1000 up the group separator is added, e.g. 12345 becomes "12,345"
        // with a comma separator.
        if (currScore < 1000)
            m_scoreLabel.GetComponent<UILabel>().text = currScore.ToString();
        else
            m_scoreLabel.GetComponent<UILabel>().text = string.Format("{0:#,###}", currScore);

        m_currency.transform.FindChild("countLabel").GetComponent<UILabel>().text = DataManager.Instance.myMoney.Value.ToString();

        m_labelSaveCount.GetComponent<UILabel>().text = GameManager.Instance.p_saveSheep.Value.ToString();
        m_labelWolfCount.GetComponent<UILabel>().text = GameManager.Instance.p_hitWolfNum.Value.ToString();

        m_labelBulletsCount.GetComponent<UILabel>().text = GameManager.Instance.extraBulletsCounts.ToString();
        // At exactly 50 extra bullets the extra-bullets marker shows and the button pulses.
        // counter counts Update calls, and on the 11th call the sprite flips between bBtn1 and
        // bBtn2 with its matching scale and counter restarts at 0. counter is not reset when the
        // count leaves 50.
        if (GameManager.Instance.extraBulletsCounts == 50)
        {
            NGUITools.SetActive(m_exBullets, true);
            ++counter;
            if (counter > 10)
            {
                if (m_bulletsButton.GetComponent<UISprite>().spriteName == "bBtn1")
                {
                    m_bulletsButton.GetComponent<UISprite>().spriteName = "bBtn2";
                    m_bulletsButton.transform.localScale = new Vector3(287f, 123f, 1f);
                }
                else
                {
                    m_bulletsButton.GetComponent<UISprite>().spriteName = "bBtn1";
                    m_bulletsButton.transform.localScale = new Vector3(246f, 85f, 1f);
                }
                counter = 0;
            }
        }
        else
        {
            NGUITools.SetActive(m_exBullets, false);
        }

        m_labelCoinCount.GetComponent<UILabel>().text = DataManager.Instance.gainedMoney.ToString();

		// In STAGE mode, arrayQuest row currentStage - 1 holds quest type and target in columns 0
		// and 1, and in columns 2 and 3 for the second quest. The label reads "done/target", e.g.
		// "12/30", and the icon comes from getQuestIcon. The second quest is shown only when
		// questCountOfStage reports 2.
		if(GameManager.Instance.currentGameMode == GameManager.gameMode.STAGE)
		{
			NGUITools.SetActive(m_quest1Label, true);
			NGUITools.SetActive(m_quest1Sprite, true);
			m_quest1Label.GetComponent<UILabel>().text = string.Empty + GameManager.Instance.getCountOfQuest(GameManager.Instance.arrayQuest[GameManager.Instance.currentStage-1, 0]) + "/" + GameManager.Instance.arrayQuest[GameManager.Instance.currentStage-1, 1];
            m_quest1Sprite.GetComponent<UISprite>().spriteName = this.getQuestIcon(GameManager.Instance.arrayQuest[GameManager.Instance.currentStage-1, 0]);
			
			if(GameManager.Instance.questCountOfStage(GameManager.Instance.currentStage) == 2)
			{
				NGUITools.SetActive(m_quest2Label, true);
				NGUITools.SetActive(m_quest2Sprite, true);
				m_quest2Label.GetComponent<UILabel>().text = string.Empty + GameManager.Instance.getCountOfQuest(GameManager.Instance.arrayQuest[GameManager.Instance.currentStage-1, 2]) + "/" + GameManager.Instance.arrayQuest[GameManager.Instance.currentStage-1, 3];
                m_quest2Sprite.GetComponent<UISprite>().spriteName = this.getQuestIcon(GameManager.Instance.arrayQuest[GameManager.Instance.currentStage-1, 2]);
			}
			else
			{
				NGUITools.SetActive(m_quest2Label, false);
				NGUITools.SetActive(m_quest2Sprite, false);
			}
		}
		else
		{
			NGUITools.SetActive(m_quest1Label, false);
			NGUITools.SetActive(m_quest1Sprite, false);
			NGUITools.SetActive(m_quest2Label, false);
			NGUITools.SetActive(m_quest2Sprite, false);
		}
		
        // The cast to float keeps the ratio fractional, e.g. 3 of 6 rounds gives 0.5 instead of
        // integer 0.
        m_baseStoneSlider.sliderValue = (float)GameManager.Instance.clipCounts / DataManager.Instance.clipSize;

        int clipLv = DataManager.Instance.clipLevel;
        // With an empty clip and clip level 0 (manual reload), the stone checkmark gives way to
        // the reload mark. The reload hints appear only if reserve ammunition bulletCounts[0]
        // remains to reload from. Otherwise the checkmark returns and the mark and hints hide.
        if (GameManager.Instance.clipCounts == 0 && clipLv == 0)
        {
            if (m_stone.GetComponent<UICheckbox>().isChecked == true)
                NGUITools.SetActive(m_stone.transform.FindChild("Checkmark").gameObject, false);
            NGUITools.SetActive(m_stone.transform.FindChild("reloadMark").gameObject, true);
            if (GameManager.Instance.bulletCounts[0] > 0)
            {
                NGUITools.SetActive(m_reloadHint1, true);
                NGUITools.SetActive(m_reloadHint2, true);
            }
            else
            {
                NGUITools.SetActive(m_reloadHint1, false);
                NGUITools.SetActive(m_reloadHint2, false);
            }
        }
        else
        {
            NGUITools.SetActive(m_reloadHint1, false);
            NGUITools.SetActive(m_reloadHint2, false);
            if (m_stone.GetComponent<UICheckbox>().isChecked == true)
                NGUITools.SetActive(m_stone.transform.FindChild("Checkmark").gameObject, true);
            NGUITools.SetActive(m_stone.transform.FindChild("reloadMark").gameObject, false);
        }
        m_stoneCount.GetComponent<UILabel>().text = GameManager.Instance.bulletCounts[0].ToString();

        m_clipCount.GetComponent<UILabel>().text = GameManager.Instance.clipCounts.ToString();

        // The bonus state takes precedence over the special wave, and both replace the numbered
        // wave label, which wraps currLevel in fixed text.
        if (GameManager.Instance.bInBonus == true)
        {
            m_waveLabel.GetComponent<UILabel>().text = "奖励";
        }
        else if (GameManager.Instance.bInSpecialWave == true)
        {
            m_waveLabel.GetComponent<UILabel>().text = "金狼";
        }
        else
        {
            m_waveLabel.GetComponent<UILabel>().text = "第" + GameManager.Instance.currLevel.ToString() + "波";
        }


        // Maps the current bullet option to a SpriteName. NULL, meaning the stone is selected,
        // uses the stone sprite picked in SetActivity.
        if (GameManager.Instance.currBulletOption == GameManager.bulletOption.SHOT)
        {
            m_bulletSpriteName = SpriteName.shot;
        }
        else if (GameManager.Instance.currBulletOption == GameManager.bulletOption.PIERCE)
        {
            m_bulletSpriteName = SpriteName.pierce;
        }
        else if (GameManager.Instance.currBulletOption == GameManager.bulletOption.BOMB)
        {
            m_bulletSpriteName = SpriteName.bomb;
        }
        else if (GameManager.Instance.currBulletOption == GameManager.bulletOption.DOG)
        {
            m_bulletSpriteName = SpriteName.dog;
        }
        else if (GameManager.Instance.currBulletOption == GameManager.bulletOption.NULL)
        {
            m_bulletSpriteName = m_stoneSpriteName;
        }

        // Each item slot label shows the reserve count for the option in that slot, using the
        // option's enum value as the bulletCounts index. An empty slot shows no text. m_slot1 to
        // m_slot4 correspond to itemSlot2 to itemSlot5.
        if (GameManager.Instance.itemSlot2 != GameManager.bulletOption.NULL)
            m_slot1BulletCount.GetComponent<UILabel>().text = GameManager.Instance.bulletCounts[(int)GameManager.Instance.itemSlot2].ToString();
        else
            m_slot1BulletCount.GetComponent<UILabel>().text = string.Empty;
        if (GameManager.Instance.itemSlot3 != GameManager.bulletOption.NULL)
            m_slot2BulletCount.GetComponent<UILabel>().text = GameManager.Instance.bulletCounts[(int)GameManager.Instance.itemSlot3].ToString();
        else
            m_slot2BulletCount.GetComponent<UILabel>().text = string.Empty;
        if (GameManager.Instance.itemSlot4 != GameManager.bulletOption.NULL)
            m_slot3BulletCount.GetComponent<UILabel>().text = GameManager.Instance.bulletCounts[(int)GameManager.Instance.itemSlot4].ToString();
        else
            m_slot3BulletCount.GetComponent<UILabel>().text = string.Empty;
        if (GameManager.Instance.itemSlot5 != GameManager.bulletOption.NULL)
            m_slot4BulletCount.GetComponent<UILabel>().text = GameManager.Instance.bulletCounts[(int)GameManager.Instance.itemSlot5].ToString();
        else
            m_slot4BulletCount.GetComponent<UILabel>().text = string.Empty;
        m_slotFoxCount.GetComponent<UILabel>().text = DataManager.Instance.foxCount.ToString();

        // Runs the cooldown covers and the achievement check every frame after the labels are
        // updated.
        checkLayout();
        checkAchievements();

        //wave up
        if (GameManager.Instance.currState == GameManager.gameState.GAME && GameManager.Instance.currentGameMode == GameManager.gameMode.NORMAL)
        {
            // In NORMAL mode during play, the next-wave notice shows for the last 7 seconds. At 7
            // and 6 seconds it shows fixed text, and from 5 down to 1 it shows the number itself.
            // Outside 1 to 7 it hides.
            int secondsLeft = TimerScript.Instance.secondsToNextWave();
			if( (secondsLeft >= 1) && (secondsLeft <= 7) )
            {
                NGUITools.SetActive(m_nextWave, true);
				if (secondsLeft > 5)
				{
					m_nextWave.transform.FindChild("NextWaveLabel").GetComponent<UILabel>().text = "新的一波即将开始";
				}
				else
				{
					m_nextWave.transform.FindChild("NextWaveLabel").GetComponent<UILabel>().text = string.Empty + secondsLeft;
				}
            }
            else
            {
                NGUITools.SetActive(m_nextWave, false);
            }
        }
	}

    /// <summary>
    /// Handles the frame-counted timers on the fixed step, so their length follows the physics tick
    /// rate. Both keep running only while Time.timeScale is non-zero, which is why startFinalWolf
    /// calls Resume first.
    /// </summary>
    void FixedUpdate()
    {
        #region wolf_revenge
        if(bRevanging == true)
        {
            // Counts 500 down to -1 one tick at a time. The label shows countdownNumber * 0.02
            // truncated, e.g. 499 shows 9 and 0 shows 0. On the first tick after it passes below
            // zero the showdown resolves.
            if(countdownNumber >= 0)
            {
                --countdownNumber;
                m_RevangePanel.transform.FindChild("countdownLabel").GetComponent<UILabel>().text = string.Empty + (int)(countdownNumber * 0.02);
            }
            else
            {
                // With wolfHP at or below 10 the game continues; otherwise continueBuy is called.
                // Since each tap removes 1 or 2 points from 100, reaching 10 takes between 45 and
                // 90 taps before the countdown ends. Both paths hide the panel and clear
                // bRevanging.
                if(wolfHP <= 10f)
                {
                    NGUITools.SetActive(m_RevangePanel, false);
                    GameManager.Instance.continueGame();
                    bRevanging = false;
                }
                else
                {
                    NGUITools.SetActive(m_RevangePanel, false);
                    GameManager.Instance.continueBuy();
                    bRevanging = false;
                }
            }
        }
        #endregion wolf_revenge

        // Hides the banner once its 400 ticks run out, which also lets checkAchievements show the
        // next pending one.
        if(bShowAchievement == true)
        {
            --achievementStayCount;
            if(achievementStayCount <= 0)
            {
                bShowAchievement = false;
                NGUITools.SetActive(m_achievement, false);
            }
        }
    }

    /// <summary>
    /// Shows each of the four skill slots only if its skill index (0 to 3) is unlocked. Each
    /// cooldown cover is filled to elapsed over max, e.g. max 30 with 12 seconds left gives (30 -
    /// 12) / 30 = 0.6.
    /// </summary>
    public void checkLayout()
    {
        #region skilltimer
        int unlockLevel = DataManager.Instance.GetUnlockSkills(0);
        if (unlockLevel == 0)
        {
            NGUITools.SetActive(m_slot1, false);
        }
        else
        {
            NGUITools.SetActive(m_slot1, true);
            float diff = TimerScript.Instance.countDownSecondsMax[0] - TimerScript.Instance.countDownSeconds[0];
            float per = diff / TimerScript.Instance.countDownSecondsMax[0];
            m_slot1.transform.FindChild("Cover").GetComponent<UIFilledSprite>().fillAmount = per;
        }

        unlockLevel = DataManager.Instance.GetUnlockSkills(1);
        if (unlockLevel == 0)
        {
            NGUITools.SetActive(m_slot2, false);
        }
        else
        {
            NGUITools.SetActive(m_slot2, true);
                float diff = TimerScript.Instance.countDownSecondsMax[1] - TimerScript.Instance.countDownSeconds[1];
                float per = diff / TimerScript.Instance.countDownSecondsMax[1];
                m_slot2.transform.FindChild("Cover").GetComponent<UIFilledSprite>().fillAmount = per;
        }
        
        unlockLevel = DataManager.Instance.GetUnlockSkills(2);
        if (unlockLevel == 0)
        {
            NGUITools.SetActive(m_slot3, false);
        }
        else
        {
            NGUITools.SetActive(m_slot3, true);
                float diff = TimerScript.Instance.countDownSecondsMax[2] - TimerScript.Instance.countDownSeconds[2];
                float per = diff / TimerScript.Instance.countDownSecondsMax[2];
                m_slot3.transform.FindChild("Cover").GetComponent<UIFilledSprite>().fillAmount = per;
        }
        
        unlockLevel = DataManager.Instance.GetUnlockSkills(3);
        if (unlockLevel == 0)
        {
            NGUITools.SetActive(m_slot4, false);
        }
        else
        {
            NGUITools.SetActive(m_slot4, true);
                float diff = TimerScript.Instance.countDownSecondsMax[3] - TimerScript.Instance.countDownSeconds[3];
                float per = diff / TimerScript.Instance.countDownSecondsMax[3];
                m_slot4.transform.FindChild("Cover").GetComponent<UIFilledSprite>().fillAmount = per;
        }
            #endregion
	}
    
    /// <summary>
    /// Shows at most one newly met achievement per call, and nothing while a banner is up. The
    /// else-if chain fixes the priority order: lifetime rescue, lifetime kills, single-game kills,
    /// then single-game rescue, fox and dog. Each flag in DataManager is set from 0 to 1 as its
    /// banner is shown, so every achievement triggers once.
    /// </summary>
    public void checkAchievements()
    {
        if(bShowAchievement == true)
        {
            return;
        }
        //detect achievements finished
        if(DataManager.Instance.AchievementRescue1000 == 0 && DataManager.Instance.rescueTotal >= 1000)
        {
            showAchievement(gameAchievements.achRescue1000);
            DataManager.Instance.AchievementRescue1000 = 1;
        }
        else if(DataManager.Instance.AchievementRescue5000 == 0 && DataManager.Instance.rescueTotal >= 5000)
        {
            showAchievement(gameAchievements.achRescue5000);
            DataManager.Instance.AchievementRescue5000 = 1;
        }
        else if(DataManager.Instance.AchievementKillWolf2000 == 0 && DataManager.Instance.killWolfTotal >= 2000)
        {
            showAchievement(gameAchievements.achKillWolf2000);
            DataManager.Instance.AchievementKillWolf2000 = 1;
        }
        else if(DataManager.Instance.AchievementKillWolf10000 == 0 && DataManager.Instance.killWolfTotal >= 10000)
        {
            showAchievement(gameAchievements.achKillWolf10000);
            DataManager.Instance.AchievementKillWolf10000 = 1;
        }
        else if(DataManager.Instance.AchievementKillWolfSingle200 == 0 && GameManager.Instance.p_hitWolfNum.Value >= 200)
        {
            showAchievement(gameAchievements.achKillWolfSingle200);
            DataManager.Instance.AchievementKillWolfSingle200 = 1;
        }
        else if(DataManager.Instance.AchievementKillWolfSingle500 == 0 && GameManager.Instance.p_hitWolfNum.Value >= 500)
        {
            showAchievement(gameAchievements.achKillWolfSingle500);
            DataManager.Instance.AchievementKillWolfSingle500 = 1;
        }
        else if(DataManager.Instance.AchievementKillWolfSingle800 == 0 && GameManager.Instance.p_hitWolfNum.Value >= 800)
        {
            showAchievement(gameAchievements.achKillWolfSingle800);
            DataManager.Instance.AchievementKillWolfSingle800 = 1;
        }
        else if(DataManager.Instance.AchievementRescueSingle50 == 0 && GameManager.Instance.p_saveSheep.Value >= 50)
        {
            showAchievement(gameAchievements.achRescueSingle50);
            DataManager.Instance.AchievementRescueSingle50 = 1;
        }
        else
        {
            // The chain continues inside this block. A pending achievement here still waits until
            // no earlier one is pending, because the shown banner blocks further checks for its
            // 400 ticks.
            if(DataManager.Instance.AchievementRescueSingle100 == 0 && GameManager.Instance.p_saveSheep.Value >= 100)
            {
                showAchievement(gameAchievements.achRescueSingle100);
                DataManager.Instance.AchievementRescueSingle100 = 1;
            }
            else if(DataManager.Instance.AchievementRescueSingle200 == 0 && GameManager.Instance.p_saveSheep.Value >= 200)
            {
                showAchievement(gameAchievements.achRescueSingle200);
                DataManager.Instance.AchievementRescueSingle200 = 1;
            }
            else if(DataManager.Instance.AchievementKillFox100 == 0 && DataManager.Instance.killFoxTotal >= 100)
            {
                showAchievement(gameAchievements.achKillFox100);
                DataManager.Instance.AchievementKillFox100 = 1;
            }
            else if(DataManager.Instance.AchievementDogAttack100 == 0 && DataManager.Instance.dogSpecialTotal >= 100)
            {
                showAchievement(gameAchievements.achDogKill100);
                DataManager.Instance.AchievementDogAttack100 = 1;
            }
        }
    }

    /// <summary>
    /// Only fills the banner's title, description and icon and starts its 400-tick display. It
    /// changes no money, counters or achievement flags.
    /// </summary>
    public void showAchievement(gameAchievements ach)
    {
        bShowAchievement = true;
        achievementStayCount = 400;

        if (ach == gameAchievements.achRescueSingle50)
        {
            m_achievement.transform.FindChild("LabelTitle").GetComponent<UILabel>().text = "成就: 羊羊别跑";
            m_achievement.transform.FindChild("LabelDescription").GetComponent<UILabel>().text = "一局营救50只羊, 奖励500金";
            m_achievement.transform.FindChild("icon").GetComponent<UISlicedSprite>().spriteName = "resque";
        }
        else if (ach == gameAchievements.achRescueSingle100)
        {
            m_achievement.transform.FindChild("LabelTitle").GetComponent<UILabel>().text = " 成就: 我爱羊羊";
            m_achievement.transform.FindChild("LabelDescription").GetComponent<UILabel>().text = "一局营救100只羊, 奖励1000金";
            m_achievement.transform.FindChild("icon").GetComponent<UISlicedSprite>().spriteName = "resque";
        }
        else if (ach == gameAchievements.achRescueSingle200)
        {
            m_achievement.transform.FindChild("LabelTitle").GetComponent<UILabel>().text = "成就: 上帝之手";
            m_achievement.transform.FindChild("LabelDescription").GetComponent<UILabel>().text = " 一局营救200只羊, 奖励2500金";
            m_achievement.transform.FindChild("icon").GetComponent<UISlicedSprite>().spriteName = "resque";
        }
        else if (ach == gameAchievements.achKillWolfSingle200)
        {
            m_achievement.transform.FindChild("LabelTitle").GetComponent<UILabel>().text = " 成就: 一只也别想跑";
            m_achievement.transform.FindChild("LabelDescription").GetComponent<UILabel>().text = "一局杀死200只狼, 奖励500金";
            m_achievement.transform.FindChild("icon").GetComponent<UISlicedSprite>().spriteName = "kill";
        }
        else if (ach == gameAchievements.achKillWolfSingle500)
        {
            m_achievement.transform.FindChild("LabelTitle").GetComponent<UILabel>().text = "成就: 束手就擒";
            m_achievement.transform.FindChild("LabelDescription").GetComponent<UILabel>().text = "一局杀死500只狼, 奖励1000金";
            m_achievement.transform.FindChild("icon").GetComponent<UISlicedSprite>().spriteName = "kill";
        }
        else if (ach == gameAchievements.achKillWolfSingle800)
        {
            m_achievement.transform.FindChild("LabelTitle").GetComponent<UILabel>().text = "成就: 大开杀戒";
            m_achievement.transform.FindChild("LabelDescription").GetComponent<UILabel>().text = "一局杀死800只狼, 奖励2500金";
            m_achievement.transform.FindChild("icon").GetComponent<UISlicedSprite>().spriteName = "kill";
        }
        else if (ach == gameAchievements.achRescue1000)
        {
            m_achievement.transform.FindChild("LabelTitle").GetComponent<UILabel>().text = "成就: 羊羊守卫者";
            m_achievement.transform.FindChild("LabelDescription").GetComponent<UILabel>().text = "累计营救1000只羊, 奖励1000金";
            m_achievement.transform.FindChild("icon").GetComponent<UISlicedSprite>().spriteName = "resque";
        }
        else if (ach == gameAchievements.achRescue5000)
        {
            m_achievement.transform.FindChild("LabelTitle").GetComponent<UILabel>().text = "成就: 羊羊拯救者";
            m_achievement.transform.FindChild("LabelDescription").GetComponent<UILabel>().text = "累计营救5000只羊, 奖励2500金";
            m_achievement.transform.FindChild("icon").GetComponent<UISlicedSprite>().spriteName = "resque";
        }
        else if (ach == gameAchievements.achKillWolf2000)
        {
            m_achievement.transform.FindChild("LabelTitle").GetComponent<UILabel>().text = "成就:  恶狼狩猎者";
            m_achievement.transform.FindChild("LabelDescription").GetComponent<UILabel>().text = "累计杀死2000只狼, 奖励1000金";
            m_achievement.transform.FindChild("icon").GetComponent<UISlicedSprite>().spriteName = "kill";
        }
        else if (ach == gameAchievements.achKillWolf10000)
        {
            m_achievement.transform.FindChild("LabelTitle").GetComponent<UILabel>().text = "成就: 杀破狼";
            m_achievement.transform.FindChild("LabelDescription").GetComponent<UILabel>().text = "累计杀死10000只狼, 奖励2500金";
            m_achievement.transform.FindChild("icon").GetComponent<UISlicedSprite>().spriteName = "kill";
        }
        else if (ach == gameAchievements.achKillFox100)
        {
            m_achievement.transform.FindChild("LabelTitle").GetComponent<UILabel>().text = "成就: 夺宝奇兵";
            m_achievement.transform.FindChild("LabelDescription").GetComponent<UILabel>().text = "累计杀死100只狐狸, 开局奖励1只狐狸";
            m_achievement.transform.FindChild("icon").GetComponent<UISlicedSprite>().spriteName = "inapp_won";
        }
        else if (ach == gameAchievements.achDogKill100)
        {
            m_achievement.transform.FindChild("LabelTitle").GetComponent<UILabel>().text = "成就: 狗群领袖";
            m_achievement.transform.FindChild("LabelDescription").GetComponent<UILabel>().text = " 累计使用100次狗群技能, 狗群伤害加倍";
            m_achievement.transform.FindChild("icon").GetComponent<UISlicedSprite>().spriteName = "skill_dog";
        }

        NGUITools.SetActive(m_achievement, true);
    }

    /// <summary>
    /// Unity calls this on focus loss and return. Losing focus pauses through Pause, which records
    /// the previous state. On return, play and audio resume only if that recorded state was not
    /// PAUSE. A game that was already paused before going to the background therefore stays paused
    /// with its panel.
    /// </summary>
    public void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus == true)
        {
            this.Pause();
        }
        else
        {
            // Audio is unmuted only for channels the player has enabled in SoundManager.
            if (GameManager.Instance.preState != GameManager.gameState.PAUSE)
            {
                GameManager.Instance.currState = GameManager.Instance.preState;

                Time.timeScale = 1.0f;

                if (SoundManager.Instance.m_isBGMSoundPlay == true)
                    SoundManager.Instance.MuteBgmSwitch(false);
                if (SoundManager.Instance.m_isEffectSoundPlay == true)
                    SoundManager.Instance.MuteEffSwitch(false);
            }
        }
    }

    /// <summary>
    /// Sets up the HUD at game start when called with true; false does nothing. It selects the
    /// stone, picks each slot's icon and scale from GameManager's slot contents, records the stone
    /// as the selected slot, starts the first-game help and switches the background music.
    /// </summary>
    public void SetActivity(bool _state)
    {
        if (_state)
        {

            // Both Choose icons are shown first. A slot holding NULL then hides its own icon in
            // the switches below.
            NGUITools.SetActive(m_slot1.transform.FindChild("Choose").gameObject, true);
            NGUITools.SetActive(m_slot2.transform.FindChild("Choose").gameObject, true);

            m_stone.GetComponent<UICheckbox>().isChecked = true;
            OffEffectLabelActive();

            // itemSlot1 holds the stone grade, mapped to the bullet1 to spanner sprites. itemSlot2
            // to itemSlot5 hold bullet options for m_slot1 to m_slot4. A NULL slot keeps its
            // previous SpriteName, which before any assignment is empty (0).
            switch(GameManager.Instance.itemSlot1)
            {
                case GameManager.bulletGrade.STONE:
                    m_stoneSpriteName = SpriteName.bullet1;
                    break;
                case GameManager.bulletGrade.MACE:
                    m_stoneSpriteName = SpriteName.bullet2;
                    break;
                case GameManager.bulletGrade.WEIGHT:
                    m_stoneSpriteName = SpriteName.bullet3;
                    break;
                case GameManager.bulletGrade.EGG:
                    m_stoneSpriteName = SpriteName.egg;
                    break;
                case GameManager.bulletGrade.FRUIT:
                    m_stoneSpriteName = SpriteName.fruit;
                    break;
                case GameManager.bulletGrade.TOOL:
                    m_stoneSpriteName = SpriteName.spanner;
                    break;
            }
            switch (GameManager.Instance.itemSlot2)
            {
                case GameManager.bulletOption.SHOT:
                    m_slot1SpriteName = SpriteName.shot;
                    break;
                case GameManager.bulletOption.PIERCE:
                    m_slot1SpriteName = SpriteName.pierce;
                    break;
                case GameManager.bulletOption.BOMB:
                    m_slot1SpriteName = SpriteName.bomb;
                    break;
                case GameManager.bulletOption.DOG:
                    m_slot1SpriteName = SpriteName.dog;
                    break;
                case GameManager.bulletOption.NULL:
                    NGUITools.SetActive(m_slot1.transform.FindChild("Choose").gameObject, false);
                    break;
            }
            switch (GameManager.Instance.itemSlot3)
            {
                case GameManager.bulletOption.SHOT:
                    m_slot2SpriteName = SpriteName.shot;
                    break;
                case GameManager.bulletOption.PIERCE:
                    m_slot2SpriteName = SpriteName.pierce;
                    break;
                case GameManager.bulletOption.BOMB:
                    m_slot2SpriteName = SpriteName.bomb;
                    break;
                case GameManager.bulletOption.DOG:
                    m_slot2SpriteName = SpriteName.dog;
                    break;
                case GameManager.bulletOption.NULL:
                    NGUITools.SetActive(m_slot2.transform.FindChild("Choose").gameObject, false);
                    break;
            }
            switch (GameManager.Instance.itemSlot4)
            {
                case GameManager.bulletOption.SHOT:
                    m_slot3SpriteName = SpriteName.shot;
                    break;
                case GameManager.bulletOption.PIERCE:
                    m_slot3SpriteName = SpriteName.pierce;
                    break;
                case GameManager.bulletOption.BOMB:
                    m_slot3SpriteName = SpriteName.bomb;
                    break;
                case GameManager.bulletOption.DOG:
                    m_slot3SpriteName = SpriteName.dog;
                    break;
                case GameManager.bulletOption.NULL:
                    NGUITools.SetActive(m_slot3.transform.FindChild("Choose").gameObject, false);
                    break;
            }
            switch (GameManager.Instance.itemSlot5)
            {
                case GameManager.bulletOption.SHOT:
                    m_slot4SpriteName = SpriteName.shot;
                    break;
                case GameManager.bulletOption.PIERCE:
                    m_slot4SpriteName = SpriteName.pierce;
                    break;
                case GameManager.bulletOption.BOMB:
                    m_slot4SpriteName = SpriteName.bomb;
                    break;
                case GameManager.bulletOption.DOG:
                    m_slot4SpriteName = SpriteName.dog;
                    break;
                case GameManager.bulletOption.NULL:
                    NGUITools.SetActive(m_slot4.transform.FindChild("Choose").gameObject, false);
                    break;
            }

            // Sprite names and scales are looked up by SpriteName value, so the enum and both
            // tables must stay in the same order.
            m_stone.transform.FindChild("Choose").GetComponent<UISlicedSprite>().spriteName = m_bulletSpriteNames[(int)m_stoneSpriteName];
            m_spriteBullets.GetComponent<UISprite>().spriteName = m_bulletSpriteNames[(int)m_stoneSpriteName];
            m_slot1.transform.FindChild("Choose").GetComponent<UISlicedSprite>().spriteName = m_bulletSpriteNames[(int)m_slot1SpriteName];
            m_slot2.transform.FindChild("Choose").GetComponent<UISlicedSprite>().spriteName = m_bulletSpriteNames[(int)m_slot2SpriteName];
            m_slot3.transform.FindChild("Choose").GetComponent<UISlicedSprite>().spriteName = m_bulletSpriteNames[(int)m_slot3SpriteName];
            m_slot4.transform.FindChild("Choose").GetComponent<UISlicedSprite>().spriteName = m_bulletSpriteNames[(int)m_slot4SpriteName];

            // init bullet scale
            m_stone.transform.FindChild("Choose").transform.localScale = m_bulletSpriteScale[(int)m_stoneSpriteName];
            m_slot1.transform.FindChild("Choose").transform.localScale = m_bulletSpriteScale[(int)m_slot1SpriteName];
            m_slot2.transform.FindChild("Choose").transform.localScale = m_bulletSpriteScale[(int)m_slot2SpriteName];
            m_slot3.transform.FindChild("Choose").transform.localScale = m_bulletSpriteScale[(int)m_slot3SpriteName];
            m_slot4.transform.FindChild("Choose").transform.localScale = m_bulletSpriteScale[(int)m_slot4SpriteName];

            // The stone starts highlighted at 1.2 and the others at 1, matching m_prevSelectSlot
            // and the checked stone checkbox.
            m_stone.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
            m_slot1.transform.localScale = new Vector3(1f, 1f, 1f);
            m_slot2.transform.localScale = new Vector3(1f, 1f, 1f);
            m_slot3.transform.localScale = new Vector3(1f, 1f, 1f);
            m_slot4.transform.localScale = new Vector3(1f, 1f, 1f);

            m_prevSelectSlot = m_stone;

            m_bulletPlusParticle.GetComponent<ParticleEmitter>().emit = false;

            StartCoroutine(ShowHelpPanel());

            // Stops the intro track and starts the howling and in-game tracks; the meaning of the
            // extra flags lies in SoundManager.PlayBGM.
            SoundManager.Instance.PlayBGM(SoundManager.BGMLIST.INTRO, false);
            SoundManager.Instance.PlayBGM(SoundManager.BGMLIST.HOWLING, true);
            SoundManager.Instance.PlayBGM(SoundManager.BGMLIST.INGAME, true, true);
        }
    }

    /// <summary>
    /// Waits half a second of scaled time, then opens the help panel only for the very first game
    /// (GameCount 0). BackMain raises GameCount when the player leaves a game.
    /// </summary>
    IEnumerator ShowHelpPanel()
    {
        yield return new WaitForSeconds(0.5f);
        if (DataManager.Instance.GameCount == 0)
            UIController.Instance.CreateHelpPanel();
    }

    /// <summary>
    /// Starts a fixed one-second loading bar, reset to LOADING_TIME on every call.
    /// </summary>
    public void SceneLoad()
    {
        m_time = LOADING_TIME;
        StartCoroutine(StartLoading());
    }

    /// <summary>
    /// Reports progress as elapsed over total, e.g. 0.25 after a quarter second. The last frame can
    /// push m_time below zero and the value slightly above 1, so 1.0 is set explicitly once the
    /// loop ends.
    /// </summary>
    IEnumerator StartLoading()
    {
        while (m_time > 0.0f)
        {
            m_time -= Time.deltaTime;
            UIController.SetLoadingProgress((LOADING_TIME - m_time) / LOADING_TIME);
            yield return null;
        }
        UIController.SetLoadingProgress(1.0f);
    }

    /// <summary>
    /// Clears the banner at once and zeroes its timer, so a buy panel can open without the banner
    /// on screen. The slot, fox and special-buy handlers call it before showing a panel.
    /// </summary>
    private void hideAchievement()
    {
        if (bShowAchievement == true)
        {
            achievementStayCount = 0;
            bShowAchievement = false;
            NGUITools.SetActive(m_achievement, false);
        }
    }

    /// <summary>
    /// Moves the checkbox tick from the previously selected button to slot 1 without changing the
    /// bullet option.
    /// </summary>
    public void Slot1ReSelect()
    {
        m_prevSelectSlot.GetComponent<UICheckbox>().isChecked = false;
        m_slot1.GetComponent<UICheckbox>().isChecked = true;
    }

    /// <summary>
    /// A tap on slot 1 opens the refill panel if the slot's ammunition is empty or already in use.
    /// It undoes the checkbox change by re-checking the previous button and restores the previous
    /// bullet option. Otherwise it switches GameManager's bullet option to the slot's contents and
    /// moves the 1.2 highlight.
    /// </summary>
    public void Slot1Select()
    {
        if (GameManager.Instance.bulletCounts[(int)GameManager.Instance.itemSlot2] == 0 ||
            GameManager.Instance.currBulletOption == GameManager.Instance.itemSlot2) 
        {
            hideAchievement();
            
            m_prevSelectSlot.GetComponent<UICheckbox>().isChecked = true;
            GameManager.Instance.currBulletOption = GameManager.Instance.prevBulletOption;
            bShowBuyPanel = true;
            this.Pause();
            // The panel shows GetBulletBaseCounts(0) * 10 as the refill amount, e.g. a base count
            // of 5 shows 50. The price comes from index 0 of the diamond or wool price table,
            // depending on GameManager.moneySystem.
            m_buyOption = 1;
            m_buyPanel.transform.FindChild("item").GetComponent<UISlicedSprite>().spriteName = m_buySpriteNames[m_buyOption];
            
            int refill = DataManager.Instance.GetBulletBaseCounts(m_buyOption-1)*10;
            m_buyPanel.transform.FindChild("countLabel").GetComponent<UILabel>().text = refill.ToString();
            
            NGUITools.SetActive(m_buyPanel, true);
            buyPanelOn = true;
            if(GameManager.moneySystem == 0)
            {
                m_buyPanel.transform.FindChild("Price Label").GetComponent<UILabel>().text = string.Empty + DataManager.Instance.inGameBulletPrice[0];
                m_buyPanel.transform.FindChild("CoinSprite").GetComponent<UISprite>().spriteName = "diamond";
            }
            else
            {
                m_buyPanel.transform.FindChild("Price Label").GetComponent<UILabel>().text = string.Empty + DataManager.Instance.inGameBulletPriceAlter[0];
                m_buyPanel.transform.FindChild("CoinSprite").GetComponent<UISprite>().spriteName = "wool1";
            }
        }
        else
        {
            // The old option is saved before switching, so that a later buy-panel tap can restore
            // it.
            GameManager.Instance.prevBulletOption = GameManager.Instance.currBulletOption;
            GameManager.Instance.currBulletOption = GameManager.Instance.itemSlot2;
            print("Slot1");

            m_stone.transform.localScale = new Vector3(1f, 1f, 1f);
            m_slot1.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
            m_slot2.transform.localScale = new Vector3(1f, 1f, 1f);
            m_slot3.transform.localScale = new Vector3(1f, 1f, 1f);
            m_slot4.transform.localScale = new Vector3(1f, 1f, 1f);
            // A dog, an empty slot or empty ammunition does not become the remembered selection.
            // bDogSpecial is raised for GameManager, the checkbox goes back to the previous button
            // and the 1.2 scale goes back to the stone or slot 2 if that was the previous one.
            // currBulletOption keeps the new value.
            if (GameManager.Instance.itemSlot2 == GameManager.bulletOption.DOG ||
                GameManager.Instance.itemSlot2 == GameManager.bulletOption.NULL ||
                GameManager.Instance.bulletCounts[(int)GameManager.Instance.itemSlot2] == 0)
            {
                GameManager.Instance.bDogSpecial = true;

                m_prevSelectSlot.GetComponent<UICheckbox>().isChecked = true;
                m_slot1.transform.localScale = new Vector3(1.0f, 1.0f, 1f);

                if (m_prevSelectSlot == m_stone)
                {
                    m_stone.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
                }
                else if (m_prevSelectSlot == m_slot2)
                {
                    m_slot2.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
                }
            }
            else
            {
                m_prevSelectSlot = m_slot1;
            }
        }
    }
    
    /// <summary>
    /// Moves the checkbox tick from the previously selected button to slot 2.
    /// </summary>
    public void Slot2ReSelect()
    {
        m_prevSelectSlot.GetComponent<UICheckbox>().isChecked = false;
        m_slot2.GetComponent<UICheckbox>().isChecked = true;
    }

    /// <summary>
    /// Same flow as Slot1Select for slot 2 (itemSlot3), with buy option 2 and price index 1. Here
    /// only a dog is kept from becoming the remembered selection.
    /// </summary>
    public void Slot2Select()
    {
        if (GameManager.Instance.bulletCounts[(int)GameManager.Instance.itemSlot3] == 0 ||
            GameManager.Instance.currBulletOption == GameManager.Instance.itemSlot3)
        {
            hideAchievement();
            
            m_prevSelectSlot.GetComponent<UICheckbox>().isChecked = true;
			GameManager.Instance.currBulletOption = GameManager.Instance.prevBulletOption;
            bShowBuyPanel = true;
            this.Pause();
            m_buyOption = 2;
            m_buyPanel.transform.FindChild("item").GetComponent<UISlicedSprite>().spriteName = m_buySpriteNames[m_buyOption];
            
            int refill = DataManager.Instance.GetBulletBaseCounts(m_buyOption-1)*10;
            m_buyPanel.transform.FindChild("countLabel").GetComponent<UILabel>().text = refill.ToString();
            
            NGUITools.SetActive(m_buyPanel, true);
            buyPanelOn = true;
            if(GameManager.moneySystem == 0)
            {
                m_buyPanel.transform.FindChild("Price Label").GetComponent<UILabel>().text = string.Empty + DataManager.Instance.inGameBulletPrice[1];
                m_buyPanel.transform.FindChild("CoinSprite").GetComponent<UISprite>().spriteName = "diamond";
            }
            else
            {
                m_buyPanel.transform.FindChild("Price Label").GetComponent<UILabel>().text = string.Empty + DataManager.Instance.inGameBulletPriceAlter[1];
                m_buyPanel.transform.FindChild("CoinSprite").GetComponent<UISprite>().spriteName = "wool1";
            }
        }
        else
        {
            GameManager.Instance.prevBulletOption = GameManager.Instance.currBulletOption;
            GameManager.Instance.currBulletOption = GameManager.Instance.itemSlot3;
            print("Slot2");

            m_stone.transform.localScale = new Vector3(1f, 1f, 1f);
            m_slot1.transform.localScale = new Vector3(1f, 1f, 1f);
            m_slot2.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
            m_slot3.transform.localScale = new Vector3(1f, 1f, 1f);
            m_slot4.transform.localScale = new Vector3(1f, 1f, 1f);
            if (GameManager.Instance.itemSlot3 == GameManager.bulletOption.DOG)
            {
                GameManager.Instance.bDogSpecial = true;

                m_prevSelectSlot.GetComponent<UICheckbox>().isChecked = true;
                m_slot2.transform.localScale = new Vector3(1.0f, 1.0f, 1f);

                if (m_prevSelectSlot == m_stone)
                {
                    m_stone.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
                }
                else if (m_prevSelectSlot == m_slot1)
                {
                    m_slot1.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
                }
            }
            else
            {
                m_prevSelectSlot = m_slot2;
            }
        }
    }

    /// <summary>
    /// Slot 3 (itemSlot4) opens the buy panel only when its ammunition is empty, not when it is
    /// already in use. Buy option 3 and price index 2 are used.
    /// </summary>
    public void Slot3Select()
    {
        if (GameManager.Instance.bulletCounts[(int)GameManager.Instance.itemSlot4] == 0)
        {
            hideAchievement();
            
            m_prevSelectSlot.GetComponent<UICheckbox>().isChecked = true;
            GameManager.Instance.currBulletOption = GameManager.Instance.prevBulletOption;
            bShowBuyPanel = true;
            this.Pause();
            m_buyOption = 3;
            m_buyPanel.transform.FindChild("item").GetComponent<UISlicedSprite>().spriteName = m_buySpriteNames[m_buyOption];
            
            int refill = DataManager.Instance.GetBulletBaseCounts(m_buyOption-1)*10;
            m_buyPanel.transform.FindChild("countLabel").GetComponent<UILabel>().text = refill.ToString();
            
            NGUITools.SetActive(m_buyPanel, true);
            buyPanelOn = true;
            if(GameManager.moneySystem == 0)
            {
                m_buyPanel.transform.FindChild("Price Label").GetComponent<UILabel>().text = string.Empty + DataManager.Instance.inGameBulletPrice[2];
                m_buyPanel.transform.FindChild("CoinSprite").GetComponent<UISprite>().spriteName = "diamond";
            }
            else
            {
                m_buyPanel.transform.FindChild("Price Label").GetComponent<UILabel>().text = string.Empty + DataManager.Instance.inGameBulletPriceAlter[2];
                m_buyPanel.transform.FindChild("CoinSprite").GetComponent<UISprite>().spriteName = "wool1";
            }
        }
        else
        {
            // Sets PetManager's bUseSazawhoo flag on every successful slot 3 selection, before the
            // option changes.
            PetManager.Instance.bUseSazawhoo = true;

            GameManager.Instance.prevBulletOption = GameManager.Instance.currBulletOption;
            GameManager.Instance.currBulletOption = GameManager.Instance.itemSlot4;
            print("Slot3");

            m_stone.transform.localScale = new Vector3(1f, 1f, 1f);
            m_slot1.transform.localScale = new Vector3(1f, 1f, 1f);
            m_slot2.transform.localScale = new Vector3(1f, 1f, 1f);
            m_slot3.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
            m_slot4.transform.localScale = new Vector3(1f, 1f, 1f);
            // Using a dog from this slot also raises DataManager.dogSpecialTotal, which feeds the
            // dog achievement in checkAchievements. Unlike slots 1 and 2, the final else gives the
            // 1.2 scale back to whichever button was selected before.
            if (GameManager.Instance.itemSlot4 == GameManager.bulletOption.DOG)
            {
                GameManager.Instance.bDogSpecial = true;

                //use dog data
                DataManager.Instance.dogSpecialTotal++;

                m_prevSelectSlot.GetComponent<UICheckbox>().isChecked = true;
                m_slot3.transform.localScale = new Vector3(1.0f, 1.0f, 1f);

                if (m_prevSelectSlot == m_stone)
                {
                    m_stone.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
                }
                else if (m_prevSelectSlot == m_slot1)
                {
                    m_slot1.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
                }
                else
                {
                    m_prevSelectSlot.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
                }
            }
            else
            {
                m_prevSelectSlot = m_slot3;
            }
        }
    }
    
    /// <summary>
    /// Moves the checkbox tick from the previously selected button to slot 4.
    /// </summary>
    public void Slot4ReSelect()
    {
        m_prevSelectSlot.GetComponent<UICheckbox>().isChecked = false;
        m_slot4.GetComponent<UICheckbox>().isChecked = true;
    }

    /// <summary>
    /// Same flow as Slot1Select for slot 4 (itemSlot5), with buy option 4 and price index 3. Only a
    /// dog is kept from becoming the remembered selection.
    /// </summary>
    public void Slot4Select()
    {
        if (GameManager.Instance.bulletCounts[(int)GameManager.Instance.itemSlot5] == 0 ||
            GameManager.Instance.currBulletOption == GameManager.Instance.itemSlot5)
        {
            hideAchievement();
            
            m_prevSelectSlot.GetComponent<UICheckbox>().isChecked = true;
            GameManager.Instance.currBulletOption = GameManager.Instance.prevBulletOption;
            bShowBuyPanel = true;
            this.Pause();
            m_buyOption = 4;
            m_buyPanel.transform.FindChild("item").GetComponent<UISlicedSprite>().spriteName = m_buySpriteNames[m_buyOption];
            
            int refill = DataManager.Instance.GetBulletBaseCounts(m_buyOption-1)*10;
            m_buyPanel.transform.FindChild("countLabel").GetComponent<UILabel>().text = refill.ToString();
            
            NGUITools.SetActive(m_buyPanel, true);
            buyPanelOn = true;
            if(GameManager.moneySystem == 0)
            {
                m_buyPanel.transform.FindChild("Price Label").GetComponent<UILabel>().text = string.Empty + DataManager.Instance.inGameBulletPrice[3];
                m_buyPanel.transform.FindChild("CoinSprite").GetComponent<UISprite>().spriteName = "diamond";
            }
            else
            {
                m_buyPanel.transform.FindChild("Price Label").GetComponent<UILabel>().text = string.Empty + DataManager.Instance.inGameBulletPriceAlter[3];
                m_buyPanel.transform.FindChild("CoinSprite").GetComponent<UISprite>().spriteName = "wool1";
            }
        }
        else
        {
            GameManager.Instance.prevBulletOption = GameManager.Instance.currBulletOption;
            GameManager.Instance.currBulletOption = GameManager.Instance.itemSlot5;
            print("Slot4");

            m_stone.transform.localScale = new Vector3(1f, 1f, 1f);
            m_slot1.transform.localScale = new Vector3(1f, 1f, 1f);
            m_slot2.transform.localScale = new Vector3(1f, 1f, 1f);
            m_slot3.transform.localScale = new Vector3(1f, 1f, 1f);
            m_slot4.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
            if (GameManager.Instance.itemSlot5 == GameManager.bulletOption.DOG)
            {
                GameManager.Instance.bDogSpecial = true;

                m_prevSelectSlot.GetComponent<UICheckbox>().isChecked = true;
                m_slot4.transform.localScale = new Vector3(1.0f, 1.0f, 1f);

                if (m_prevSelectSlot == m_stone)
                {
                    m_stone.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
                }
                else if (m_prevSelectSlot == m_slot1)
                {
                    m_slot1.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
                }
            }
            else
            {
                m_prevSelectSlot = m_slot4;
            }
        }
    }

    /// <summary>
    /// Selects the stone: the bullet option becomes NULL and the stone is highlighted. With no
    /// reserve ammunition it offers the bullet purchase. With reserve and clip level 0 it starts a
    /// manual reload on every tap.
    /// </summary>
    public void StoneSelect()
    {
        print("Stone");

        GameManager.Instance.prevBulletOption = GameManager.Instance.currBulletOption;
        GameManager.Instance.currBulletOption = GameManager.bulletOption.NULL;

        m_stone.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
        m_slot1.transform.localScale = new Vector3(1f, 1f, 1f);
        m_slot2.transform.localScale = new Vector3(1f, 1f, 1f);
        m_slot3.transform.localScale = new Vector3(1f, 1f, 1f);
        m_slot4.transform.localScale = new Vector3(1f, 1f, 1f);

        if (GameManager.Instance.bulletCounts[0] <= 0)
        {
            // buy bullets
            this.showBuyBullets();
        }
        else
        {
            int clipLv = DataManager.Instance.clipLevel;
            if (clipLv == 0)
            {
                GameManager.Instance.startReload();
            }
        }
        m_prevSelectSlot = m_stone;
    }

    /// <summary>
    /// Forces the stone to be selected, including its checkbox. leaveGameBuy calls it to drop back
    /// to the stone after a cancelled item purchase.
    /// </summary>
    public void SlotItemZero()
    {
        m_stone.GetComponent<UICheckbox>().isChecked = true;
        m_prevSelectSlot = m_stone;
        StoneSelect();
    }

    /// <summary>
    /// Calls a fox and spends one from DataManager.foxCount if any remain. At zero it pauses and
    /// opens the fox buy panel with the diamond or wool price. The count is only decremented on the
    /// calling path, so it never goes below zero here.
    /// </summary>
    void FoxSelect()
    {
        if (DataManager.Instance.foxCount > 0)
        {
            GameManager.Instance.callFox();
            DataManager.Instance.foxCount--;
        }
        else
        {
            //no fox left
            this.hideAchievement();
            
            bShowBuyPanel = true;
            this.Pause();
            NGUITools.SetActive(m_buyFoxPanel, true);
            buyPanelOn = true;
            if(GameManager.moneySystem == 0)
            {
            m_buyFoxPanel.transform.FindChild("Price Label").GetComponent<UILabel>().text = string.Empty + DataManager.Instance.foxPrice;
            m_buyFoxPanel.transform.FindChild("CoinSprite").GetComponent<UISprite>().spriteName = "diamond";
            }
            else
            {
            m_buyFoxPanel.transform.FindChild("Price Label").GetComponent<UILabel>().text = string.Empty + DataManager.Instance.foxPriceAlter;
            m_buyFoxPanel.transform.FindChild("CoinSprite").GetComponent<UISprite>().spriteName = "wool1";
            }
        }
    }

    /// <summary>
    /// A manual reload is only possible at clip level 0; at higher levels the tap does nothing.
    /// </summary>
    void ReloadSelect()
    {
        int clipLv = DataManager.Instance.clipLevel;
        if (clipLv == 0)
        {
            GameManager.Instance.startReload();
        }
    }

    /// <summary>
    /// Returns without effect once the wolf phase has started, after game over, or while another
    /// buy panel is open. It pauses by setting Time.timeScale and the state directly rather than
    /// through Pause, so preState is not recorded and audio is not muted. The price shown is
    /// GetCoinPrice(1, 2) divided by 10, e.g. 99 gives 9.9.
    /// </summary>
    public void showSpecialBuy()
    {
        if(GameManager.Instance.bWolfStarted)
            return;
        if (GameManager.Instance.currState == GameManager.gameState.GAMEOVER)
            return;
        if (bShowBuyPanel)
            return;
        this.hideAchievement();
        bShowBuyPanel = true;
        Time.timeScale = 0.0f;
        NGUITools.SetActive(m_buySpecialPanel, true);
        buyPanelOn = true;
        GameManager.Instance.currState = GameManager.gameState.PAUSE;

        if(GameManager.moneySystem == 0)
        {
            m_buySpecialPanel.transform.FindChild("Price Label").GetComponent<UILabel>().text = string.Empty + (DataManager.Instance.GetCoinPrice(1, 2) / 10f).ToString();
            m_buySpecialPanel.transform.FindChild("CoinSprite").GetComponent<UISprite>().spriteName = "diamond";
        }
        else
        {
            // wool
        }
	}

	/// <summary>
	/// Same guards and direct pause as showSpecialBuy, for the auto-purchase panel priced by
	/// DataManager.autoGiftPrice.
	/// </summary>
	public void showAutoBuy()
	{
		if(GameManager.Instance.bWolfStarted)
            return;
        if (GameManager.Instance.currState == GameManager.gameState.GAMEOVER)
            return;
        if (bShowBuyPanel)
            return;
        this.hideAchievement();
        bShowBuyPanel = true;
        Time.timeScale = 0.0f;
        NGUITools.SetActive(m_buyAutoPanel, true);
        buyPanelOn = true;
        GameManager.Instance.currState = GameManager.gameState.PAUSE;
				
		if(GameManager.moneySystem == 0)
        {
            m_buyAutoPanel.transform.FindChild("Price Label").GetComponent<UILabel>().text = string.Empty + DataManager.Instance.autoGiftPrice.ToString();
            m_buyAutoPanel.transform.FindChild("CoinSprite").GetComponent<UISprite>().spriteName = "diamond";
        }
        else
        {
            // wool
        }

	}

    /// <summary>
    /// Hides the bullet, fox, special and item buy panels without resuming play or clearing
    /// bShowBuyPanel or buyPanelOn.
    /// </summary>
    public void clearPanels()
    {
        NGUITools.SetActive(m_buyBulletPanel, false);
        NGUITools.SetActive(m_buyFoxPanel, false);
        NGUITools.SetActive(m_buySpecialPanel, false);
        NGUITools.SetActive(m_buyPanel, false);
    }
    
    /// <summary>
    /// Opens the pause panel unless a buy panel is up, so the two never overlap.
    /// </summary>
    void PauseOn()
    {
        if(buyPanelOn == true)
        {
            return;
        }
        NGUITools.SetActive(m_pausePanel, true);
        pauseOn = true;
        this.Pause();
    }

	/// <summary>
	/// preState must be saved before currState is overwritten; otherwise the state that Resume and
	/// OnApplicationPause restore would always be PAUSE. Both audio channels are muted regardless
	/// of the player's settings.
	/// </summary>
	void Pause()
    {
        Time.timeScale = 0.0f;
        
        GameManager.Instance.preState = GameManager.Instance.currState;
        GameManager.Instance.currState = GameManager.gameState.PAUSE;
        
        SoundManager.Instance.MuteBgmSwitch(true);
        SoundManager.Instance.MuteEffSwitch(true);
    }

    /// <summary>
    /// Closes the pause panel if open and clears buyPanelOn. It always returns to GAME at normal
    /// speed, whatever state was recorded, and unmutes only the channels the player has enabled.
    /// bShowBuyPanel is left to the caller.
    /// </summary>
    public void Resume()
    {
        if(pauseOn == true)
        {
		    pauseOn = false;
            NGUITools.SetActive(m_pausePanel, false);
        }

        if(buyPanelOn == true)
        {
            buyPanelOn = false;
        }

        GameManager.Instance.currState = GameManager.gameState.GAME;

        Time.timeScale = 1.0f;

        if (SoundManager.Instance.m_isBGMSoundPlay == true)
            SoundManager.Instance.MuteBgmSwitch(false);
        if (SoundManager.Instance.m_isEffectSoundPlay == true)
            SoundManager.Instance.MuteEffSwitch(false);
    }


    /// <summary>
    /// Ignored while a buy panel is up. Resume runs first so time and audio are normal before the
    /// lobby loads. The game count and this game's gained money are committed to DataManager before
    /// the scene switch.
    /// </summary>
    void BackMain()
    {
        if(buyPanelOn == true)
        {
            return;
        }
        this.Resume();
        // Leaving ends a final-wolf showdown, as its own outcome does.
        NGUITools.SetActive(m_RevangePanel, false);
        bRevanging = false;

        DataManager.Instance.GameCount++;
        DataManager.Instance.addGainedMoney();

        UIController.SwitchScene( UIController.EUIScene.Lobby );
        GameManager.Instance.currState = GameManager.gameState.MENU;
        if (SoundManager.Instance.m_isBGMSoundPlay == true)
            SoundManager.Instance.MuteBgmSwitch(false);
        if (SoundManager.Instance.m_isEffectSoundPlay == true)
            SoundManager.Instance.MuteEffSwitch(false);
        
        // The music coroutine runs on SoundManager's instance rather than on this component, so it
        // is not tied to this object when the scene changes.
        SoundManager.Instance.StartCoroutine(MainSoundPlay());
    }

    /// <summary>
    /// After half a second it stops the in-game track and starts the intro track again, with the
    /// 0.6 argument passed on to SoundManager.PlayBGM.
    /// </summary>
    IEnumerator MainSoundPlay()
    {
        yield return new WaitForSeconds(0.5f);
        SoundManager.Instance.PlayBGM (SoundManager.BGMLIST.INGAME, false);
        SoundManager.Instance.PlayBGM(SoundManager.BGMLIST.INTRO, true, true, 0.6f);
    }

    public void ShowBulletPlusParticle()
    {
        StartCoroutine(BulletPlusParticle());
    }

    /// <summary>
    /// Emits the bullet-plus particles for one second of scaled time, so a pause stretches the
    /// effect.
    /// </summary>
    IEnumerator BulletPlusParticle()
    {
        m_bulletPlusParticle.GetComponent<ParticleEmitter>().emit = true;
        yield return new WaitForSeconds(1f);
        m_bulletPlusParticle.GetComponent<ParticleEmitter>().emit = false;
    }

    /// <summary>
    /// Restarts the wave label's position and rotation tweens from the beginning each time the wave
    /// changes.
    /// </summary>
    public void ChangeWaveAnimation()
    {
        m_waveLabel.GetComponent<TweenPosition>().Reset();
        m_waveLabel.GetComponent<TweenPosition>().Play(true);
        m_waveLabel.GetComponent<TweenRotation>().Reset();
        m_waveLabel.GetComponent<TweenRotation>().Play(true);
    }

    /// <summary>
    /// Reactivates the combo label if a failed combo hid it, then replays its scale animation and
    /// fade. The text is the current combo count followed by a suffix coloured with NGUI's
    /// [ffc800]...[-] markup.
    /// </summary>
    public void ComboUpAnimation()
    {
        Debug.Log("combo up");
        if(! m_comboLabel.activeSelf)
            m_comboLabel.SetActive(true);
        m_comboLabel.animation.Play("combo_scale");
        m_comboLabel.GetComponent<TweenAlpha>().Reset();
        m_comboLabel.GetComponent<TweenAlpha>().Play(true);
        m_comboLabel.GetComponent<UILabel>().text = ScoreManager.Instance.GetComboCount().ToString() + " [ffc800]连击[-]";
    }

    /// <summary>
    /// Shows "+ N" with ScoreManager's combo bonus, replaying the scale animation and restarting
    /// the fade and position tweens from the start.
    /// </summary>
    public void ComboBonusAnimation()
    {
        if(! m_bonusScoreLabel.activeSelf)
            m_bonusScoreLabel.SetActive(true);
        m_bonusScoreLabel.animation.Play("bonus_scale");
        m_bonusScoreLabel.GetComponent<TweenAlpha>().Reset();
        m_bonusScoreLabel.GetComponent<TweenAlpha>().Play(true);
        m_bonusScoreLabel.GetComponent<TweenPosition>().Reset();
        m_bonusScoreLabel.GetComponent<TweenPosition>().Play(true);
        m_bonusScoreLabel.GetComponent<UILabel>().text = "+ " + ScoreManager.Instance.GetComboBonus().ToString();
    }

    /// <summary>
    /// Hides the combo and bonus labels. ComboUpAnimation and ComboBonusAnimation reactivate them
    /// when needed.
    /// </summary>
    public void ComboFailed()
    {
        m_comboLabel.SetActive(false);
        m_bonusScoreLabel.SetActive(false);
    }

    /// <summary>
    /// Both coin objects are reactivated together if either is hidden. The tweens are then reset
    /// and replayed, so repeated pickups restart the float-up effect instead of stacking.
    /// </summary>
    public void GetCoinAnimation()
    {
        if(! m_GetCoinLabel.activeSelf || ! m_GetCoinSprite.activeSelf)
        {
            m_GetCoinSprite.SetActive(true);
            m_GetCoinLabel.SetActive(true);
        }
        m_GetCoinSprite.GetComponent<TweenPosition>().Reset();
        m_GetCoinSprite.GetComponent<TweenPosition>().Play(true);
        m_GetCoinSprite.GetComponent<TweenAlpha>().Reset();
        m_GetCoinSprite.GetComponent<TweenAlpha>().Play(true);
        m_GetCoinLabel.GetComponent<TweenPosition>().Reset();
        m_GetCoinLabel.GetComponent<TweenPosition>().Play(true);
        m_GetCoinLabel.GetComponent<TweenAlpha>().Reset();
        m_GetCoinLabel.GetComponent<TweenAlpha>().Play(true);
        m_GetCoinLabel.GetComponent<UILabel>().text = "+ " + shiningCoins.ToString();
    }

    /// <summary>
    /// Hides the combo, bonus and coin labels. SetActivity calls it so no leftover effects show at
    /// game start.
    /// </summary>
    public void OffEffectLabelActive()
    {
        m_comboLabel.SetActive(false);
        m_bonusScoreLabel.SetActive(false);
        m_GetCoinLabel.SetActive(false);
        m_GetCoinSprite.SetActive(false);
    }

    /// <summary>
    /// Confirms the item purchase for the slot stored in m_buyOption. With moneySystem 0 it starts
    /// the store purchase for that slot. Otherwise the wool price at index m_buyOption - 1 is
    /// checked. On success the purchase is completed with ID 12 + m_buyOption, e.g. slot 2 gives
    /// "14", and the wool is deducted afterwards; on shortage the wool shop opens.
    /// </summary>
    void inGameBuy()
    {
        NGUITools.SetActive(m_buyPanel, false);
        bShowBuyPanel = false;
            
        if(GameManager.moneySystem == 0)
        {
            if(m_buyOption == 1)
                NativeExtention.Instance.InAppPurchase(NativeExtention.EInAppPurchseID.InAppBuyInGameBullet1);
            else if(m_buyOption == 2)
                NativeExtention.Instance.InAppPurchase(NativeExtention.EInAppPurchseID.InAppBuyInGameBullet2);
            else if(m_buyOption == 3)
                NativeExtention.Instance.InAppPurchase(NativeExtention.EInAppPurchseID.InAppBuyInGameBullet3);
            else if(m_buyOption == 4)
                NativeExtention.Instance.InAppPurchase(NativeExtention.EInAppPurchseID.InAppBuyInGameBullet4);
        }
        else
        {
            NGUITools.SetActive(m_buyFoxPanel, false);
            int wools = DataManager.Instance.inGameBulletPriceAlter[m_buyOption - 1];
            if(DataManager.Instance.myWool.Value - wools >= 0)
            {
                NativeExtention.Instance.CompleteInAppPurchase(string.Empty + (12 + m_buyOption));
                DataManager.Instance.myWool.Value -= wools;
            }
            else
            {
                lackWool();
            }
        }
    }

    /// <summary>
    /// Sets buyPanelOn and clears bShowBuyPanel, then either starts the store fox purchase or, in
    /// the wool system, completes purchase ID 18 and deducts foxPriceAlter. A shortage opens the
    /// wool shop.
    /// </summary>
    void inGameBuyFox()
    {
        buyPanelOn = true;
        bShowBuyPanel = false;
        
        if(GameManager.moneySystem == 0)
        {
            NGUITools.SetActive(m_buyFoxPanel, false);
            NativeExtention.Instance.InAppPurchase(NativeExtention.EInAppPurchseID.InAppCallFoxInGame);

        }
        else
        {
            NGUITools.SetActive(m_buyFoxPanel, false);
            int wools = DataManager.Instance.foxPriceAlter;
            if(DataManager.Instance.myWool.Value - wools >= 0)
            {
                NativeExtention.Instance.CompleteInAppPurchase(string.Empty + 18);
                DataManager.Instance.myWool.Value -= wools;
            }
            else
            {
                Debug.Log("lack wool");
                lackWool();
            }
        }
        
    }

    /// <summary>
    /// Stops time and marks a panel open before choosing which panel to show. A second call while a
    /// panel is up does nothing. As in showSpecialBuy, preState is not recorded and audio stays on.
    /// The bullet panel's icon is the current stone-grade sprite.
    /// </summary>
    public void showBuyBullets()
    {
        if (bShowBuyPanel)
            return;
        bShowBuyPanel = true;
        buyPanelOn = true;
        Time.timeScale = 0.0f;
        int cost = DataManager.Instance.bulletPrice;
        // If the player has enough money the coin refill panel is shown. If not, the special
        // purchase panel is offered in its place. Either branch sets the PAUSE state.
        if (DataManager.Instance.myMoney.Value - cost >= 0)
        {
            NGUITools.SetActive(m_buyBulletPanel, true);
            GameManager.Instance.currState = GameManager.gameState.PAUSE;
            m_buyBulletPanel.transform.FindChild("item").GetComponent<UISlicedSprite>().spriteName = m_bulletSpriteNames[(int)m_stoneSpriteName];
        }
        else
        {
            NGUITools.SetActive(m_buySpecialPanel, true);
	        GameManager.Instance.currState = GameManager.gameState.PAUSE;
		
            if(GameManager.moneySystem == 0)
            {
                 m_buySpecialPanel.transform.FindChild("Price Label").GetComponent<UILabel>().text = string.Empty + (DataManager.Instance.GetCoinPrice(1, 2) / 10f).ToString();
                m_buySpecialPanel.transform.FindChild("CoinSprite").GetComponent<UISprite>().spriteName = "diamond";
            }
            else
            {
            }
        }
    }

    /// <summary>
    /// Resumes play first, then checks the price again before charging. When the coins suffice, the
    /// price is deducted before refillBullets so the refill only follows a completed payment. A
    /// shortage only logs.
    /// </summary>
    void inGameBuyBullets()
    {
        this.Resume();

        bShowBuyPanel = false;
        NGUITools.SetActive(m_buyBulletPanel, false);
        int cost = DataManager.Instance.bulletPrice;
        if (DataManager.Instance.myMoney.Value - cost >= 0)
        {
            DataManager.Instance.myMoney.Value -= cost;
            this.refillBullets();
        }
        else
        {
            Debug.Log("lack money");
        }
    }

    /// <summary>
    /// Resets the clip tables for the current clip level and replaces the reserve with a full
    /// clipMax rather than adding to it. For example, at clip level 2 both values come from index 2
    /// of clipMaxData and clipSizeData. A reload starts at once.
    /// </summary>
    public void refillBullets()
    {
        DataManager.Instance.clipMax = DataManager.Instance.clipMaxData[ DataManager.Instance.clipLevel ];
        DataManager.Instance.clipSize = DataManager.Instance.clipSizeData[ DataManager.Instance.clipLevel ];
        GameManager.Instance.bulletCounts[0] = DataManager.Instance.clipMax;
        GameManager.Instance.startReload();
    }

    /// <summary>
    /// Sets DataManager.purchaseWay to 1 before starting the store purchase; the wool system branch
    /// does nothing.
    /// </summary>
    void inGameBuySpecial()
    {
        if(GameManager.moneySystem == 0)
        {
            NGUITools.SetActive(m_buySpecialPanel, false);
            bShowBuyPanel = false;
            DataManager.Instance.purchaseWay = 1;

            NativeExtention.Instance.InAppPurchase(NativeExtention.EInAppPurchseID.InAppPurchaseC03);
        }
        else
        {
            // wool
        }
    }

    /// <summary>
    /// Closes the auto panel and starts the store purchase for it; the wool branch does nothing.
    /// </summary>
    void inGameBuyAuto()
    {
        if(GameManager.moneySystem == 0)
        {
            NGUITools.SetActive(m_buyAutoPanel, false);
            bShowBuyPanel = false;
            NativeExtention.Instance.InAppPurchase(NativeExtention.EInAppPurchseID.InAppBuyAuto);
        }
        else
        {
            // wool
        }
    }

    /// <summary>
    /// Cancels the item purchase by falling back to the stone. SlotItemZero runs while
    /// bShowBuyPanel is still set, so if the stone is also empty the nested showBuyBullets call
    /// returns early instead of opening a second panel. Play resumes and the flag is cleared
    /// afterwards.
    /// </summary>
    void leaveGameBuy()
    {
        Debug.Log("zero");
        GameManager.Instance.currBulletOption = GameManager.bulletOption.NULL;
        this.SlotItemZero();
        this.Resume();
        NGUITools.SetActive(m_buyPanel, false);
        bShowBuyPanel = false;
    }

    /// <summary>
    /// Cancels the bullet purchase: resumes play, hides the panel and allows new panels.
    /// </summary>
    void leaveGameBuyBullets()
    {
        this.Resume();
        NGUITools.SetActive(m_buyBulletPanel, false);
        bShowBuyPanel = false;
    }

    /// <summary>
    /// Cancels the fox purchase the same way.
    /// </summary>
    void leaveGameBuyFox()
    {
        this.Resume();
        NGUITools.SetActive(m_buyFoxPanel, false);
        bShowBuyPanel = false;
    }

    /// <summary>
    /// Cancels the special purchase the same way.
    /// </summary>
    void leaveGameBuySpecial()
    {
        this.Resume();
        NGUITools.SetActive(m_buySpecialPanel, false);
        bShowBuyPanel = false;
    }

	/// <summary>
	/// Cancels the auto purchase the same way.
	/// </summary>
	void leaveGameBuyAuto()
	{
		this.Resume();
        NGUITools.SetActive(m_buyAutoPanel, false);
        bShowBuyPanel = false;
	}

    #region wolf_revenge
    /// <summary>
    /// Starts the tap showdown. Resume comes first so Time.timeScale is 1 and FixedUpdate runs the
    /// 500-tick countdown. Both buy panels are hidden. The wolf starts at 100 HP with a full bar,
    /// and Update stops refreshing the HUD while bRevanging is set.
    /// </summary>
    public void startFinalWolf()
    {
        this.Resume();
        NGUITools.SetActive(m_buyPanel, false);
        NGUITools.SetActive(m_buyFoxPanel, false);

        //start revange 
        NGUITools.SetActive(m_RevangePanel, true);
        bRevanging = true;
        countdownNumber = 500;
        beatCount = 0;
        wolfHP = 100f;
        m_RevangePanel.transform.FindChild("Progress Bar").GetComponent<UISlider>().sliderValue = wolfHP / 100f;
    }

    /// <summary>
    /// A left-hand tap shows the hit pose for 5 Update frames and removes 1 or 2 HP, since the int
    /// form of Random.Range excludes its maximum of 3. The bar then shows wolfHP / 100, e.g. 97
    /// gives 0.97.
    /// </summary>
    void beatFinalWolfLeft()
    {
        Debug.Log("beat wolf");
        m_RevangePanel.transform.FindChild("wolf").GetComponent<UISlicedSprite>().spriteName = "BOOS2";
        m_RevangePanel.transform.FindChild("leftHand").GetComponent<UISlicedSprite>().spriteName = "finger4";
        revangingCount = 5;
        ++beatCount;

        wolfHP -= Random.Range(1, 3);
        m_RevangePanel.transform.FindChild("Progress Bar").GetComponent<UISlider>().sliderValue = wolfHP / 100f;
    }

    /// <summary>
    /// The right-hand tap does the same with the other hit pose and hand sprite.
    /// </summary>
    void beatFinalWolfRight()
    {
        Debug.Log("beat wolf");
        m_RevangePanel.transform.FindChild("wolf").GetComponent<UISlicedSprite>().spriteName = "BOOS3";
        m_RevangePanel.transform.FindChild("rightHand").GetComponent<UISlicedSprite>().spriteName = "finger2";
        revangingCount = 5;
        ++beatCount;

        wolfHP -= Random.Range(1, 3);
        m_RevangePanel.transform.FindChild("Progress Bar").GetComponent<UISlider>().sliderValue = wolfHP / 100f;
    }
    #endregion wolf_revenge

    /// <summary>
    /// Maps a quest type to its icon: 0 to 5 give kill, 9 gives inapp_won, 100 gives resque and 101
    /// to 104 give the skill icons. Any other number returns an empty name, which leaves the quest
    /// sprite blank.
    /// </summary>
    string getQuestIcon(int questNumber)
    {
        #region normal
        if(questNumber == 0)
        {
            return "kill"; //wolf
        }
        if(questNumber == 1)
        {
            return "kill"; //wolf
        }
        if(questNumber == 2)
        {
            return "kill"; //wolf
        }
        if(questNumber == 3)
        {
            return "kill"; //wolf
        }
        if(questNumber == 4)
        {
            return "kill"; //wolf
        }
        if(questNumber == 5)
        {
            return "kill"; //wolf
        }
        #endregion normal

        #region special
        //gold wolf
        if(questNumber == 9)
        {
            return "inapp_won";
        }
        #endregion special

        #region rescue
        if(questNumber == 100)
        {
            return "resque";
        }
        #endregion rescue

        #region bullet_option
        //bullets normal
        if(questNumber == 101)
        {
            return "skill_shot"; //skill_shot
        }
        if(questNumber == 102)
        {
            return "skill_pen"; //skill_pen
        }
        if(questNumber == 103)
        {
            return "skill_dog"; //skill_dog
        }
        if(questNumber == 104)
        {
            return "skill_bomb"; //skill_bomb
        }
        #endregion bullet_option

        return string.Empty;
    }

    /// <summary>
    /// Picks a random localized hint under the key "Hint" plus a number. Random.Range with int
    /// arguments excludes 5, so the range is 1 to 4, or 2 to 4 at clip level 0, where Hint1 is
    /// skipped. The hint then shows and its fade and position tweens replay from the start.
    /// </summary>
    public void showHint()
    {
        int start = 1;
        
        int clipLv = DataManager.Instance.clipLevel;
        if(clipLv == 0)
        {
            start = 2;
        }
        
        int r = Random.Range(start, 5);
        m_hintLabel.GetComponent<UILabel>().text = Localization.instance.Get("Hint" + r);

        NGUITools.SetActive(m_hint, true);
        if(! m_hintLabel.activeSelf)
        {
            m_hintLabel.SetActive(true);
        }

        m_hintLabel.GetComponent<TweenAlpha>().Reset();
        m_hintLabel.GetComponent<TweenAlpha>().Play(true);
        m_hintLabel.GetComponent<TweenPosition>().Reset();
        m_hintLabel.GetComponent<TweenPosition>().Play(true);
    }
    
    /// <summary>
    /// Pauses the game and opens the in-game shop in its wool state with the shortage label.
    /// closeBuyWool resumes and hides it again.
    /// </summary>
    public void lackWool()
    {
        this.Pause();
        NGUITools.SetActive(m_inGameBuy, true);
        m_inGameBuy.GetComponent<InAppManager>().SetInAppState(InAppManager.EInAppState.Wool);
        NGUITools.SetActive(m_inGameBuy.transform.FindChild("LackLabel").gameObject, true);
    }
    
    /// <summary>
    /// Resumes play through Resume and hides the in-game shop opened by lackWool.
    /// </summary>
    public void closeBuyWool()
    {
        this.Resume();
        NGUITools.SetActive(m_inGameBuy, false);
    }
}
