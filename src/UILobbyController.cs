/*
 * Runs the lobby screen of an NGUI menu, with everything persistent read from and written to
 * DataManager. On start it lays out the currency display for one or two currencies, slides in the
 * shop panel, advances a seven-day consecutive-launch counter and opens the daily reward panel if
 * today's reward has not been claimed. The other methods fill and show the gift, achievement and
 * in-app panels, and pay out daily, gift and achievement rewards. StartGame begins an endless run
 * when slingshots remain and otherwise shows a popup that leads to the slingshot shop.
 * GameManager.moneySystem picks the layout throughout: 0 shows coins only, any other value adds
 * wool. FixedUpdate uses frame counters to animate the gift button's halo and to hide the shortage
 * label after a delay.
 */
using UnityEngine;
using System.Collections.Generic;

using System;
public class UILobbyController : MonoBehaviour {

    /// <summary>
    /// Cached singleton reference, filled lazily by Instance.
    /// </summary>
    private static UILobbyController m_uiLobbyController;
    /// <summary>
    /// Returns the cached controller. If there is none, it searches the scene, and if that finds
    /// nothing it creates a new GameObject with this component. A created instance starts with
    /// every inspector-assigned GameObject field unset.
    /// </summary>
    public static UILobbyController Instance
    {
        get
        {
            // Unity's overloaded == also treats a destroyed component as null, so a destroyed
            // controller is looked up or recreated on the next access.
            if (m_uiLobbyController == null)
            {
                m_uiLobbyController = FindObjectOfType(typeof(UILobbyController)) as UILobbyController;
                // If it is still null, create a new instance
                if (m_uiLobbyController == null)
                {
                    m_uiLobbyController = new GameObject("UI Lobby Controller").AddComponent<UILobbyController>();
                }
            }
            return m_uiLobbyController;
        }
    }

    /// <summary>
    /// Lobby mode. Only Shop is ever assigned in this class, in Start and ShowShop.
    /// </summary>
    public enum ELobbyState
    {
        Rank,
        Shop,
    }

    public ELobbyState m_lobbyState;
    /// <summary>
    /// Scene references assigned in the inspector. m_rightPanel must contain "Panel Show Coin" with
    /// children "Coin" and "Wool", which Start looks up by name.
    /// </summary>
    public GameObject m_panelShowCoin, m_gili, m_equipSprite1, m_equipSprite2;
    public GameObject m_shopPanel, m_rightPanel, m_inappPanel, m_dailyPanel, m_giftSelect, m_achievementPanel, m_giftBuyLabel;

    /// <summary>
    /// displayAchievements indexes entries 0 to 11, so this array needs at least twelve entries.
    /// Each needs the children LabelTitle, LabelDescription, icon and button/Background.
    /// </summary>
    public GameObject[] achivements;
    public GameObject m_characterLevel;

    /// <summary>
    /// NonSerialized, so the scene never stores a value and it starts false on each load. Nothing
    /// in this class reads it.
    /// </summary>
    [System.NonSerialized] public bool m_isFriendRankList;
    public GameObject m_giftButton;
    public GameObject m_gift1checkmark,m_gift2checkmark,m_gift3checkmark;

    /// <summary>
    /// Transform.Find path through the character rig down to the hand's "bullet" object.
    /// SetBulletModel toggles the first three children of that object as alternative bullet models.
    /// </summary>
    string bulletModelPath = "Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Neck/Bip001 L Clavicle/Bip001 L UpperArm/Bip001 L Forearm/Bip001 L Hand/bullet";

    // Use this for initialization
	void Start () {
        // With moneySystem 0 only the coin counter shows. Otherwise the wool counter is enabled
        // and both counters are moved to fixed local positions (coin at x -200, wool at 52,18) so
        // they sit side by side.
        if(GameManager.moneySystem == 0){
            Debug.Log("One money");
            NGUITools.SetActive(m_rightPanel.transform.FindChild("Panel Show Coin").FindChild("Wool").gameObject, false);

        }else{
            Debug.Log("Two money");
            NGUITools.SetActive(m_rightPanel.transform.FindChild("Panel Show Coin").FindChild("Wool").gameObject, true);

            m_rightPanel.transform.FindChild("Panel Show Coin").FindChild("Coin").transform.localPosition = new Vector3(-200, 0, 0);
            m_rightPanel.transform.FindChild("Panel Show Coin").FindChild("Wool").transform.localPosition = new Vector3(52, 18, -1);
        }
        // Play(true) runs the shop panel's position tween forward, sliding it into view at
        // startup.
        m_lobbyState = ELobbyState.Shop;
        m_shopPanel.GetComponent<TweenPosition>().Play(true);

        // launchedDays is the day number within the streak, from 1 to 7, and 0 means no launch has
        // been recorded yet. Dates are stored as "dd-MM-yyyy" strings and compared ordinally, so
        // only equality matters: no later or earlier ordering is ever computed.
        int curLaunchedDay = DataManager.Instance.launchedDays;
        Debug.Log("lr " + DataManager.Instance.lastRewardDay);
        // First recorded launch: the streak starts at day 1 with today as the last launch. The
        // daily panel opens unless lastRewardDay already equals today.
        if (curLaunchedDay == 0) {
            DataManager.Instance.launchedDays = 1;
            string currentDate = System.DateTime.Today.ToString("dd-MM-yyyy");
            DataManager.Instance.lastLaunchDay = currentDate;

            if (!currentDate.Equals(DataManager.Instance.lastRewardDay,StringComparison.Ordinal)) {
                NGUITools.SetActive(m_dailyPanel, true);
                m_dailyPanel.GetComponent<PanelDaily>().checkDailyPanel();
            }
        } else {
            // Yesterday's date is formatted the same way as the stored value, so the equality test
            // is the only check for an unbroken streak.
            string yesterday = System.DateTime.Today.AddDays(-1).ToString("dd-MM-yyyy");
            string lastLaunchedDay = DataManager.Instance.lastLaunchDay;
            if (yesterday.Equals(lastLaunchedDay, StringComparison.Ordinal)) {  //launch continously
                Debug.Log("continuous launched");
                int new_launchedDay = DataManager.Instance.launchedDays+1;
                // The streak wraps after seven days. For example, a stored 7 with a launch
                // yesterday becomes 8, which is reset to 1, matching the seven cases in
                // getDailyReward.
                if (new_launchedDay > 7) {
                    new_launchedDay = 1;
                }
                DataManager.Instance.launchedDays = new_launchedDay;
                string currentDate = System.DateTime.Today.ToString("dd-MM-yyyy");
                DataManager.Instance.lastLaunchDay = currentDate;
                // Every branch opens the daily panel with the same test: only lastRewardDay, which
                // getDailyReward sets, suppresses it for the rest of the day.
                if (!currentDate.Equals(DataManager.Instance.lastRewardDay, StringComparison.Ordinal)) {
                    NGUITools.SetActive(m_dailyPanel, true);
                    m_dailyPanel.GetComponent<PanelDaily>().checkDailyPanel();
                }
            } else {
                // A missed day, or a last launch day later than yesterday, resets the streak to 1. A
                // second launch on the same day keeps the running streak.
                string currentDate = System.DateTime.Today.ToString("dd-MM-yyyy");
                if (!currentDate.Equals(lastLaunchedDay, StringComparison.Ordinal))
                    DataManager.Instance.launchedDays = 1;
                DataManager.Instance.lastLaunchDay = currentDate;
                if (!currentDate.Equals(DataManager.Instance.lastRewardDay, StringComparison.Ordinal)) {
                    NGUITools.SetActive(m_dailyPanel, true);
                    m_dailyPanel.GetComponent<PanelDaily>().checkDailyPanel();
                }
            }
        }
    }

    /// <summary>
    /// Fills the three gift entries, then activates the panel. With moneySystem 0, prices come from
    /// giftPrice with a diamond icon; otherwise from giftPriceAlter with a wool icon. Index 0 to 2
    /// maps to gift1 to gift3.
    /// </summary>
    public void showGiftPanel() {
        if (GameManager.moneySystem == 0) {
            m_giftSelect.transform.FindChild("gift1").FindChild("CoinSprite").GetComponent<UISprite>().spriteName = "diamond";
            m_giftSelect.transform.FindChild("gift2").FindChild("CoinSprite").GetComponent<UISprite>().spriteName = "diamond";
            m_giftSelect.transform.FindChild("gift3").FindChild("CoinSprite").GetComponent<UISprite>().spriteName = "diamond";
            m_giftSelect.transform.FindChild("gift1").FindChild("Price Label").GetComponent<UILabel>().text = "" + DataManager.Instance.giftPrice[0];
            m_giftSelect.transform.FindChild("gift2").FindChild("Price Label").GetComponent<UILabel>().text = "" + DataManager.Instance.giftPrice[1];
            m_giftSelect.transform.FindChild("gift3").FindChild("Price Label").GetComponent<UILabel>().text = "" + DataManager.Instance.giftPrice[2];
        } else {
            m_giftSelect.transform.FindChild("gift1").FindChild("CoinSprite").GetComponent<UISprite>().spriteName = "wool1";
            m_giftSelect.transform.FindChild("gift2").FindChild("CoinSprite").GetComponent<UISprite>().spriteName = "wool1";
            m_giftSelect.transform.FindChild("gift3").FindChild("CoinSprite").GetComponent<UISprite>().spriteName = "wool1";
            m_giftSelect.transform.FindChild("gift1").FindChild("Price Label").GetComponent<UILabel>().text = "" + DataManager.Instance.giftPriceAlter[0];
            m_giftSelect.transform.FindChild("gift2").FindChild("Price Label").GetComponent<UILabel>().text = "" + DataManager.Instance.giftPriceAlter[1];
            m_giftSelect.transform.FindChild("gift3").FindChild("Price Label").GetComponent<UILabel>().text = "" + DataManager.Instance.giftPriceAlter[2];
        }
        // For each gift already owned, the price and icon are hidden and the "Bought Label" is
        // shown instead.
        if(DataManager.Instance.hasGotGift1){
            Debug.Log("m1");
            NGUITools.SetActive(m_giftSelect.transform.FindChild("gift1").FindChild("Bought Label").gameObject, true);
            NGUITools.SetActive(m_giftSelect.transform.FindChild("gift1").FindChild("CoinSprite").gameObject, false);
            NGUITools.SetActive(m_giftSelect.transform.FindChild("gift1").FindChild("Price Label").gameObject, false);
        }
        if (DataManager.Instance.hasGotGift2) {
            Debug.Log("m2");
            NGUITools.SetActive(m_giftSelect.transform.FindChild("gift2").FindChild("Bought Label").gameObject, true);
            NGUITools.SetActive(m_giftSelect.transform.FindChild("gift2").FindChild("CoinSprite").gameObject, false);
            NGUITools.SetActive(m_giftSelect.transform.FindChild("gift2").FindChild("Price Label").gameObject, false);
        }
        if (DataManager.Instance.hasGotGift3) {
            Debug.Log("m3");
            NGUITools.SetActive(m_giftSelect.transform.FindChild("gift3").FindChild("Bought Label").gameObject, true);
            NGUITools.SetActive(m_giftSelect.transform.FindChild("gift3").FindChild("CoinSprite").gameObject, false);
            NGUITools.SetActive(m_giftSelect.transform.FindChild("gift3").FindChild("Price Label").gameObject, false);
        }
        // The panel is activated only after its entries are filled, so it never appears with stale
        // prices.
        NGUITools.SetActive(m_giftSelect, true);
    }

    /// <summary>
    /// Set true when the achievement panel is opened. This class never clears it.
    /// </summary>
    public bool bAchivementOn;
    /// <summary>
    /// Opens the achievement panel and redraws every entry from the current DataManager state.
    /// </summary>
    public void showAchievementPanel() {
        bAchivementOn = true;

        NGUITools.SetActive(m_achievementPanel, true);

        displayAchievements();
    }

    /// <summary>
    /// Only true does anything. It reports four best values to leaderboards through
    /// NativeExtention, shows a loading panel for non-guest users, closes the in-app panel, loops
    /// the character's "Select" animation and refreshes the slot icons, the shop and the level
    /// display.
    /// </summary>
    public void SetActivity(bool _state)
    {
        if (_state) {
            // Each call pairs a plugin leaderboard ID with the matching stored record: best score,
            // best combo, most wolves killed and sheep rescued.
            NativeExtention.Instance.ReportScore(NativeExtention.Instance._plugin.bestScore, DataManager.Instance.bestScore.Value);
            NativeExtention.Instance.ReportScore(NativeExtention.Instance._plugin.highestCombo, DataManager.Instance.BestCombo);
            NativeExtention.Instance.ReportScore(NativeExtention.Instance._plugin.highestKilledWolf, DataManager.Instance.mostWolfKill.Value);
            NativeExtention.Instance.ReportScore(NativeExtention.Instance._plugin.highestSavedSheep, DataManager.Instance.rescueSheeps.Value);


            if (!UIController.Instance.m_isGuest) {
                UIController.Instance.CreateLoadingPanel(true);
            }

            NGUITools.SetActive(m_inappPanel, false);
            // ShowRankOrShopButton has an empty body, so this call has no effect.
            ShowRankOrShopButton();

            m_gili.animation.wrapMode = WrapMode.Loop;
            m_gili.animation.Play("Select");

            SetMiniSlot();

            UIShopController.Instance.SetActivity();


            m_characterLevel.transform.FindChild("Count").GetComponent<UILabel>().text = "Lv. " + DataManager.Instance.gameLevel.Value;
            m_characterLevel.transform.FindChild("Percent Count").GetComponent<UILabel>().text = UIController.Instance.CharacterLevelPercent + " %";
            // CharacterLevelPercent is on a 0 to 100 scale for the label, so it is scaled by 0.01
            // for the slider's 0 to 1 range. For example, 45 gives a label of "45 %" and a slider
            // value of 0.45.
            m_characterLevel.transform.FindChild("Progress Bar").GetComponent<UISlider>().sliderValue = UIController.Instance.CharacterLevelPercent * 0.01f;
        }
        
    }

    /// <summary>
    /// Empty handler. Receiving a click here changes nothing.
    /// </summary>
    void OnRankingButtonClick(GameObject go)
    {
    }

    public void ResetRankPanel()
    {
    }

    /// <summary>
    /// Empty body, although SetActivity and ShowShop both call it.
    /// </summary>
    void ShowRankOrShopButton()
    {
    }
    /// <summary>
    /// giftAnimCount counts fixed steps between halo frames. giftIndex is the position in an
    /// eight-step frame cycle from 0 to 7.
    /// </summary>
    float giftAnimCount = 0;
    int giftIndex = 0;
    void Update(){
        // Once all three gifts are bought, the gift button and its halo are hidden every frame.
        // The animation below also stops, because FixedUpdate resets its count on the same condition.
        if (DataManager.Instance.hasGotGift1 && DataManager.Instance.hasGotGift2 && DataManager.Instance.hasGotGift3) {
            NGUITools.SetActive(m_giftButton, false);
            NGUITools.SetActive(m_giftButton.transform.FindChild("holo").gameObject, false);
            giftAnimCount = 0;
        }
    }
    /// <summary>
    /// Runs on the fixed timestep, so the halo cycle and the shortage-label timer advance at a rate
    /// independent of the rendering frame rate.
    /// </summary>
    void FixedUpdate()
    {
        if (DataManager.Instance.hasGotGift1 && DataManager.Instance.hasGotGift2 && DataManager.Instance.hasGotGift3) {
            NGUITools.SetActive(m_giftButton, false);
            NGUITools.SetActive(m_giftButton.transform.FindChild("holo").gameObject, false);
            giftAnimCount = 0;
        }
        // The counter is raised before the test, so after a reset it reaches 6 on the sixth fixed
        // step and the frame then changes. If the fixed step is left at Unity's default of 0.02 s,
        // that is about 0.12 s per frame.
        giftAnimCount++;
        if (giftAnimCount > 5) {
            // One full pass of the cycle shows holo3 for three steps, holo1 for one, holo2 for
            // three and holo1 for one, then giftIndex returns to 0.
            if (giftIndex == 0) {
                m_giftButton.transform.FindChild("holo").GetComponent<UISlicedSprite>().spriteName = "holo3";
                giftIndex = 1;
            } else if (giftIndex == 1) {
                m_giftButton.transform.FindChild("holo").GetComponent<UISlicedSprite>().spriteName = "holo3";
                giftIndex = 2;
            } else if (giftIndex == 2) {
                m_giftButton.transform.FindChild("holo").GetComponent<UISlicedSprite>().spriteName = "holo3";
                giftIndex = 3;
            } else if (giftIndex == 3) {
                m_giftButton.transform.FindChild("holo").GetComponent<UISlicedSprite>().spriteName = "holo1";
                giftIndex = 4;
            } else if (giftIndex == 4) {
                m_giftButton.transform.FindChild("holo").GetComponent<UISlicedSprite>().spriteName = "holo2";
                giftIndex = 5;
            } else if (giftIndex == 5) {
                m_giftButton.transform.FindChild("holo").GetComponent<UISlicedSprite>().spriteName = "holo2";
                giftIndex = 6;
            } else if (giftIndex == 6) {
                m_giftButton.transform.FindChild("holo").GetComponent<UISlicedSprite>().spriteName = "holo2";
                giftIndex = 7;
            } else if (giftIndex == 7) {
                m_giftButton.transform.FindChild("holo").GetComponent<UISlicedSprite>().spriteName = "holo1";
                giftIndex = 0;
            } 

            giftAnimCount = 0;
        }
        // Hides the shortage label after a delay. showLackMoney sets the flag and zeroes the
        // counter. The label is hidden on the 81st fixed step, when the counter first exceeds 80,
        // and the flag is cleared so counting stops.
        if (bShortMoney) {
            shortMoneyCounter++;
            if (shortMoneyCounter > 80) {
                NGUITools.SetActive(m_inappPanel.transform.FindChild("LackLabel").gameObject, false);
                shortMoneyCounter = 0;
                bShortMoney = false;
            }
        }
    }
    

    /// <summary>
    /// Marks the loading progress as complete.
    /// </summary>
    public void SceneLoad()
    {
        UIController.SetLoadingProgress(1.0f);
    }

    /// <summary>
    /// Returns the lobby to shop mode: it slides the shop panel in, sets the game state to MENU and
    /// has the shop controller rebuild its choose menu.
    /// </summary>
    void ShowShop()
    {
        m_lobbyState = ELobbyState.Shop;

        ShowRankOrShopButton();
        m_shopPanel.GetComponent<TweenPosition>().Play(true);

        GameManager.Instance.currState = GameManager.gameState.MENU;

        UIShopController.Instance.InitChooseMenu();
    }

    /// <summary>
    /// Starts an endless game only while at least one slingshot remains. Otherwise it shows a
    /// shortage popup whose OK button leads to the slingshot in-app panel.
    /// </summary>
    void StartGame()
    {
        print("StartGame");

        if (DataManager.Instance.m_numSlingshot.Value > 0)
        {

        // Item slots 2 to 5 are set to a fixed order of SHOT, PIERCE, DOG and BOMB for every run
        // started here.
        GameManager.Instance.itemSlot2 = GameManager.bulletOption.SHOT;
        GameManager.Instance.itemSlot3 = GameManager.bulletOption.PIERCE;
        GameManager.Instance.itemSlot4 = GameManager.bulletOption.DOG;
        GameManager.Instance.itemSlot5 = GameManager.bulletOption.BOMB;

        GameManager.Instance.bStartGame = true;
        GameManager.Instance.currentGameMode = GameManager.gameMode.ENDLESS;
        UIController.SwitchScene(UIController.EUIScene.Game);

            // Counts of 9999 or more are never decremented. Any lower count loses one slingshot
            // per game started.
            if (DataManager.Instance.m_numSlingshot.Value < 9999) {
                DataManager.Instance.m_numSlingshot.Value--;
            }
            // Stores the best score and level from before the run in UIController.
            UIController.Instance.m_prevBestScore = DataManager.Instance.bestScore.Value;
            UIController.Instance.m_prevLevel = DataManager.Instance.gameLevel.Value;

            UIShopController.Instance.CalculateFreeBooster();
        }else{
            // The popup prefab is loaded from Resources and parented under the scene object named
            // "Popup Pos". Its text is built from Localization keys.
            GameObject pop = NGUITools.AddChild(GameObject.Find("Popup Pos"), Resources.Load("_UI/Prefeb/Panel Popup") as GameObject);
            pop.GetComponent<UIPopup>().explanationLabel.text =Localization.instance.Get("Slingshot")+Localization.instance.Get("ShortageMove");
            pop.GetComponent<UIPopup>().submitLabel.text = Localization.instance.Get("Ok");
            pop.GetComponent<UIPopup>().SetClickDelegate(GetSlingshotClickDelegate);
        }
    }

    /// <summary>
    /// Sets each of the two equipped-slot icons from GameManager.activeSlot1 and activeSlot2. Each
    /// option chooses a sprite name and a localScale that sets the icon's pixel size. For example,
    /// PIERCE gives "skill_pen" at 90 by 83, and NULL gives the empty "bullet_button1" button at
    /// 125 by 135.
    /// </summary>
    public void SetMiniSlot()
    {
        // An option value not covered by a case leaves the sprite and scale as they were.
        switch (GameManager.Instance.activeSlot1)
        {
            case GameManager.bulletOption.SHOT:
                m_equipSprite1.GetComponent<UISprite>().spriteName = "skill_shot";
                m_equipSprite1.transform.localScale = new Vector3(76, 86, 1);
                break;
            case GameManager.bulletOption.PIERCE:
                m_equipSprite1.GetComponent<UISprite>().spriteName = "skill_pen";
                m_equipSprite1.transform.localScale = new Vector3(90, 83, 1);
                break;
            case GameManager.bulletOption.BOMB:
                m_equipSprite1.GetComponent<UISprite>().spriteName = "skill_bomb";
                m_equipSprite1.transform.localScale = new Vector3(69, 87, 1);
                break;
            case GameManager.bulletOption.DOG:
                m_equipSprite1.GetComponent<UISprite>().spriteName = "skill_dog";
                m_equipSprite1.transform.localScale = new Vector3(74, 80, 1);
                break;
            case GameManager.bulletOption.NULL:
                m_equipSprite1.GetComponent<UISprite>().spriteName = "bullet_button1";
                m_equipSprite1.transform.localScale = new Vector3(125, 135, 1);
                break;
        }


        switch (GameManager.Instance.activeSlot2)
        {
            case GameManager.bulletOption.SHOT:
                m_equipSprite2.GetComponent<UISprite>().spriteName = "skill_shot";
                m_equipSprite2.transform.localScale = new Vector3(76, 86, 1);
                break;
            case GameManager.bulletOption.PIERCE:
                m_equipSprite2.GetComponent<UISprite>().spriteName = "skill_pen";
                m_equipSprite2.transform.localScale = new Vector3(90, 83, 1);
                break;
            case GameManager.bulletOption.BOMB:
                m_equipSprite2.GetComponent<UISprite>().spriteName = "skill_bomb";
                m_equipSprite2.transform.localScale = new Vector3(69, 87, 1);
                break;
            case GameManager.bulletOption.DOG:
                m_equipSprite2.GetComponent<UISprite>().spriteName = "skill_dog";
                m_equipSprite2.transform.localScale = new Vector3(74, 80, 1);
                break;
            case GameManager.bulletOption.NULL:
                m_equipSprite2.GetComponent<UISprite>().spriteName = "bullet_button1";
                m_equipSprite2.transform.localScale = new Vector3(125, 135, 1);
                break;
        }
    }

    /// <summary>
    /// Shows exactly one of the three bullet models under bulletModelPath, chosen by the grade in
    /// itemSlot1. The enum's default value selects child 2, MACE selects child 1 and WEIGHT selects
    /// child 0. Any other grade leaves all three unchanged.
    /// </summary>
    void SetBulletModel()
    {
        if (GameManager.Instance.itemSlot1 == default(GameManager.bulletGrade))
        {
            Transform clip = m_gili.transform.FindChild(bulletModelPath).transform;
            clip.GetChild(2).gameObject.SetActive(true);
            clip.GetChild(1).gameObject.SetActive(false);
            clip.GetChild(0).gameObject.SetActive(false);
        }
        else if (GameManager.Instance.itemSlot1 == GameManager.bulletGrade.MACE)
        {
            Transform clip = m_gili.transform.FindChild(bulletModelPath).transform;
            clip.GetChild(2).gameObject.SetActive(false);
            clip.GetChild(1).gameObject.SetActive(true);
            clip.GetChild(0).gameObject.SetActive(false);
        }
        else if (GameManager.Instance.itemSlot1 == GameManager.bulletGrade.WEIGHT)
        {
            Transform clip = m_gili.transform.FindChild(bulletModelPath).transform;
            clip.GetChild(2).gameObject.SetActive(false);
            clip.GetChild(1).gameObject.SetActive(false);
            clip.GetChild(0).gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Opens the in-app panel on its slingshot page with the shortage label hidden. In coin-only
    /// mode it also hides the wool tab and moves the coin tab to a fixed position to fill the gap.
    /// </summary>
    public void ShowSlingshotInAppPanel() {
        NGUITools.SetActive(m_inappPanel, true);
        m_inappPanel.GetComponent<InAppManager>().SetInAppState(InAppManager.EInAppState.Slinghshot);
        NGUITools.SetActive(m_inappPanel.transform.FindChild("LackLabel").gameObject, false);
        if(GameManager.moneySystem == 0){
            NGUITools.SetActive(m_inappPanel.transform.FindChild("Buy Wool Tap").gameObject, false);
            m_inappPanel.transform.FindChild("Buy Coin Tap").transform.localPosition = new Vector3(140f, 186.2498f, -4f);
        }
    }
    /// <summary>
    /// Timer state shared with FixedUpdate for hiding the shortage label.
    /// </summary>
    bool bShortMoney = false;
    private int shortMoneyCounter = 0;
    /// <summary>
    /// Shows the shortage label and restarts its 81-step timer. Calling it again while the label is
    /// visible restarts the count from zero.
    /// </summary>
    public void showLackMoney() {
        NGUITools.SetActive(m_inappPanel.transform.FindChild("LackLabel").gameObject, true);
        bShortMoney = true;
        shortMoneyCounter = 0;
    }
    /// <summary>
    /// Same as the slingshot version but opens the coin page, with the same coin-only tab
    /// adjustment.
    /// </summary>
    public void ShowCoinInAppPanel() {
        NGUITools.SetActive(m_inappPanel, true);
        m_inappPanel.GetComponent<InAppManager>().SetInAppState(InAppManager.EInAppState.Coin);
        NGUITools.SetActive(m_inappPanel.transform.FindChild("LackLabel").gameObject, false);
        if(GameManager.moneySystem == 0){
            NGUITools.SetActive(m_inappPanel.transform.FindChild("Buy Wool Tap").gameObject, false);
            m_inappPanel.transform.FindChild("Buy Coin Tap").transform.localPosition = new Vector3(140f, 186.2498f, -4f);
        }
    }

    /// <summary>
    /// Opens the wool page. No coin-only adjustment is made here, since wool only exists when
    /// moneySystem is not 0.
    /// </summary>
    public void ShowWoolInAppPanel() {
        NGUITools.SetActive(m_inappPanel, true);
        m_inappPanel.GetComponent<InAppManager>().SetInAppState(InAppManager.EInAppState.Wool);
        NGUITools.SetActive(m_inappPanel.transform.FindChild("LackLabel").gameObject, false);
    }

    /// <summary>
    /// Popup callback: only Submit opens the slingshot shop. It goes through Instance rather than
    /// this object.
    /// </summary>
    void GetSlingshotClickDelegate(UIPopupState state)
    {
        if (state == UIPopupState.Submit)
        {
            Instance.ShowSlingshotInAppPanel();
        }
    }
    /// <summary>
    /// Popup callback: only Submit opens the coin shop.
    /// </summary>
    void GetCoinClickDelegate(UIPopupState state)
    {
        if (state == UIPopupState.Submit)
        {
            Instance.ShowCoinInAppPanel();
        }
    }

    /// <summary>
    /// Pays the reward for the current streak day. Days 1, 2, 4 and 5 add 400, 800, 1000 and 2000
    /// to myMoney. Days 3 and 6 add 2 and 5 free counts. Day 7 unlocks a bullet and sets a weapon
    /// unlock state. A value outside 1 to 7 pays nothing but still marks today as claimed.
    /// </summary>
    void getDailyReward(){
        Debug.Log("get reward");
        int curLaunchDay = DataManager.Instance.launchedDays;
        if (curLaunchDay == 1) {
            DataManager.Instance.myMoney.Value += 400;
        } else if (curLaunchDay == 2) {
            DataManager.Instance.myMoney.Value += 800;
        } else if (curLaunchDay == 3) {
            DataManager.Instance.addFreeCount(2);
        } else if (curLaunchDay == 4) {
            DataManager.Instance.myMoney.Value += 1000;
        } else if (curLaunchDay == 5) {
            DataManager.Instance.myMoney.Value += 2000;
        } else if (curLaunchDay == 6) {
            DataManager.Instance.addFreeCount(5);
        } else if (curLaunchDay == 7) {
            UIShopController.Instance.unlockBullet5();
            DataManager.Instance.SetUnlockWeaponState(4);
        }
        // Recording today in lastRewardDay is what stops Start from opening the daily panel again
        // on a later launch the same day.
        string currentDate = System.DateTime.Today.ToString("dd-MM-yyyy");
        DataManager.Instance.lastRewardDay = currentDate;
        NGUITools.SetActive(m_dailyPanel, false);
    }

    /// <summary>
    /// Gift number 1 to 3 of the last buyGift click, parsed from the clicked object's name.
    /// </summary>
    public int currentGift;
    /// <summary>
    /// The first "gift" in the name is removed and the rest is parsed, so "gift2" gives 2. A name
    /// without "gift" is parsed whole, and int.Parse throws FormatException on anything
    /// non-numeric.
    /// </summary>
    void buyGift(GameObject go) {
        string str = go.name;
        string substr = "gift";
        int substrPosition = str.IndexOf(substr);

        str = (substrPosition < 0)
            ? str
            : str.Remove(substrPosition, substr.Length);
        currentGift = int.Parse(str);
        Debug.Log("gift "+ currentGift);
        // Clicking a gift that is already owned returns at once, and the selection panel stays
        // open.
        if ((currentGift == 1 && DataManager.Instance.hasGotGift1) || (currentGift == 2 && DataManager.Instance.hasGotGift2) || (currentGift == 3 && DataManager.Instance.hasGotGift3)) {
            return;
        }else{
            NGUITools.SetActive(m_giftSelect, false);
            // In wool mode the price is giftPriceAlter[currentGift - 1], so gift 3 costs entry 2.
            // With enough wool the price is deducted and the purchase is completed locally by ID.
            // Otherwise the wool shop opens with the shortage label.
            if(GameManager.moneySystem == 1){
                int giftCostWool = DataManager.Instance.giftPriceAlter[currentGift-1];
                if(DataManager.Instance.myWool.Value >= giftCostWool){
                    DataManager.Instance.myWool.Value -= giftCostWool;
                    if (currentGift == 1) {
                        // The completion ID is "23" for gift 1 and currentGift + 23 for the
                        // others, giving "25" for gift 2 and "26" for gift 3.
                        NativeExtention.Instance.CompleteInAppPurchase("23");
                    } else {
                        NativeExtention.Instance.CompleteInAppPurchase("" + (currentGift + 23));
                    }
                }else{
                    lackWool();
                }
            }else{
                // In coin mode each gift goes through the platform store purchase with its own
                // purchase ID, and no currency is deducted here.
                if (currentGift == 1) {
                    NativeExtention.Instance.InAppPurchase(NativeExtention.EInAppPurchseID.InAppBuyGift);
                } else if (currentGift == 2) {
                    NativeExtention.Instance.InAppPurchase(NativeExtention.EInAppPurchseID.InAppBuyGift2);
                } else if (currentGift == 3) {
                    NativeExtention.Instance.InAppPurchase(NativeExtention.EInAppPurchseID.InAppBuyGift3);
                }
            }
        }
    }

    

    /// <summary>
    /// Redraws all twelve achievement entries with fixed title, description and icon strings, plus
    /// a button background chosen from the achievement's state. State 0, state 1 and any other
    /// value each get their own sprite. State 1 is the one the GetAch handlers accept, and they
    /// move it to 2.
    /// </summary>
    public void displayAchievements() {
        // The branches are not in index order, but each index from 0 to 11 matches exactly one of
        // them. Slots 0 to 5 are single-run rescue and kill goals, 6 and 7 are the fox and dog
        // goals, and 8 to 11 are cumulative goals.
        for (int i = 0; i < 12; i++) {
            if (i == 0) {
                achivements[i].transform.FindChild("LabelTitle").GetComponent<UILabel>().text = "成就: 羊羊别跑";
                achivements[i].transform.FindChild("LabelDescription").GetComponent<UILabel>().text = "一局营救50只羊, 奖励500金";
                achivements[i].transform.FindChild("icon").GetComponent<UISlicedSprite>().spriteName = "resque";
                if (DataManager.Instance.AchievementRescueSingle50 == 0) {
                    achivements[i].transform.FindChild("button").FindChild("Background").GetComponent<UISlicedSprite>().spriteName = "kakao_talk_invite";
                } else if (DataManager.Instance.AchievementRescueSingle50 == 1) {
                    achivements[i].transform.FindChild("button").FindChild("Background").GetComponent<UISlicedSprite>().spriteName = "icon_profile";
                } else {
                    achivements[i].transform.FindChild("button").FindChild("Background").GetComponent<UISlicedSprite>().spriteName = "kkotalk";
                }
            } else if (i == 1) {
                achivements[i].transform.FindChild("LabelTitle").GetComponent<UILabel>().text = " 成就: 我爱羊羊";
                achivements[i].transform.FindChild("LabelDescription").GetComponent<UILabel>().text = "一局营救100只羊, 奖励1000金";
                achivements[i].transform.FindChild("icon").GetComponent<UISlicedSprite>().spriteName = "resque";
                if (DataManager.Instance.AchievementRescueSingle100 == 0) {
                    achivements[i].transform.FindChild("button").FindChild("Background").GetComponent<UISlicedSprite>().spriteName = "kakao_talk_invite";
                } else if (DataManager.Instance.AchievementRescueSingle100 == 1) {
                    achivements[i].transform.FindChild("button").FindChild("Background").GetComponent<UISlicedSprite>().spriteName = "icon_profile";
                } else {
                    achivements[i].transform.FindChild("button").FindChild("Background").GetComponent<UISlicedSprite>().spriteName = "kkotalk";
                }
            } else if (i == 2) {
                achivements[i].transform.FindChild("LabelTitle").GetComponent<UILabel>().text = "成就: 上帝之手";
                achivements[i].transform.FindChild("LabelDescription").GetComponent<UILabel>().text = " 一局营救200只羊, 奖励2500金";
                achivements[i].transform.FindChild("icon").GetComponent<UISlicedSprite>().spriteName = "resque";
                if (DataManager.Instance.AchievementRescueSingle200 == 0) {
                    achivements[i].transform.FindChild("button").FindChild("Background").GetComponent<UISlicedSprite>().spriteName = "kakao_talk_invite";
                } else if (DataManager.Instance.AchievementRescueSingle200 == 1) {
                    achivements[i].transform.FindChild("button").FindChild("Background").GetComponent<UISlicedSprite>().spriteName = "icon_profile";
                } else {
                    achivements[i].transform.FindChild("button").FindChild("Background").GetComponent<UISlicedSprite>().spriteName = "kkotalk";
                }
            } else if (i == 3) {
                achivements[i].transform.FindChild("LabelTitle").GetComponent<UILabel>().text = " 成就: 一只也别想跑";
                achivements[i].transform.FindChild("LabelDescription").GetComponent<UILabel>().text = "一局杀死200只狼, 奖励500金";
                achivements[i].transform.FindChild("icon").GetComponent<UISlicedSprite>().spriteName = "kill";
                if (DataManager.Instance.AchievementKillWolfSingle200 == 0) {
                    achivements[i].transform.FindChild("button").FindChild("Background").GetComponent<UISlicedSprite>().spriteName = "kakao_talk_invite";
                } else if (DataManager.Instance.AchievementKillWolfSingle200 == 1) {
                    achivements[i].transform.FindChild("button").FindChild("Background").GetComponent<UISlicedSprite>().spriteName = "icon_profile";
                } else {
                    achivements[i].transform.FindChild("button").FindChild("Background").GetComponent<UISlicedSprite>().spriteName = "kkotalk";
                }
            } else if (i == 4) {
                achivements[i].transform.FindChild("LabelTitle").GetComponent<UILabel>().text = "成就: 束手就擒";
                achivements[i].transform.FindChild("LabelDescription").GetComponent<UILabel>().text = "一局杀死500只狼, 奖励1000金";
                achivements[i].transform.FindChild("icon").GetComponent<UISlicedSprite>().spriteName = "kill";
                if (DataManager.Instance.AchievementKillWolfSingle500 == 0) {
                    achivements[i].transform.FindChild("button").FindChild("Background").GetComponent<UISlicedSprite>().spriteName = "kakao_talk_invite";
                } else if (DataManager.Instance.AchievementKillWolfSingle500 == 1) {
                    achivements[i].transform.FindChild("button").FindChild("Background").GetComponent<UISlicedSprite>().spriteName = "icon_profile";
                } else {
                    achivements[i].transform.FindChild("button").FindChild("Background").GetComponent<UISlicedSprite>().spriteName = "kkotalk";
                }
            } else if (i == 5) {
                achivements[i].transform.FindChild("LabelTitle").GetComponent<UILabel>().text = "成就: 大开杀戒";
                achivements[i].transform.FindChild("LabelDescription").GetComponent<UILabel>().text = "一局杀死800只狼, 奖励2500金";
                achivements[i].transform.FindChild("icon").GetComponent<UISlicedSprite>().spriteName = "kill";
                if (DataManager.Instance.AchievementKillWolfSingle800 == 0) {
                    achivements[i].transform.FindChild("button").FindChild("Background").GetComponent<UISlicedSprite>().spriteName = "kakao_talk_invite";
                } else if (DataManager.Instance.AchievementKillWolfSingle800 == 1) {
                    achivements[i].transform.FindChild("button").FindChild("Background").GetComponent<UISlicedSprite>().spriteName = "icon_profile";
                } else {
                    achivements[i].transform.FindChild("button").FindChild("Background").GetComponent<UISlicedSprite>().spriteName = "kkotalk";
                }
            } else if (i == 8) {
                achivements[i].transform.FindChild("LabelTitle").GetComponent<UILabel>().text = "成就: 羊羊守卫者";
                achivements[i].transform.FindChild("LabelDescription").GetComponent<UILabel>().text = "累计营救1000只羊, 奖励1000金";
                achivements[i].transform.FindChild("icon").GetComponent<UISlicedSprite>().spriteName = "resque";
                if (DataManager.Instance.AchievementRescue1000 == 0) {
                    achivements[i].transform.FindChild("button").FindChild("Background").GetComponent<UISlicedSprite>().spriteName = "kakao_talk_invite";
                } else if (DataManager.Instance.AchievementRescue1000 == 1) {
                    achivements[i].transform.FindChild("button").FindChild("Background").GetComponent<UISlicedSprite>().spriteName = "icon_profile";
                } else {
                    achivements[i].transform.FindChild("button").FindChild("Background").GetComponent<UISlicedSprite>().spriteName = "kkotalk";
                }
            } else if (i == 9) {
                achivements[i].transform.FindChild("LabelTitle").GetComponent<UILabel>().text = "成就: 羊羊拯救者";
                achivements[i].transform.FindChild("LabelDescription").GetComponent<UILabel>().text = "累计营救5000只羊, 奖励2500金";
                achivements[i].transform.FindChild("icon").GetComponent<UISlicedSprite>().spriteName = "resque";
                if (DataManager.Instance.AchievementRescue5000 == 0) {
                    achivements[i].transform.FindChild("button").FindChild("Background").GetComponent<UISlicedSprite>().spriteName = "kakao_talk_invite";
                } else if (DataManager.Instance.AchievementRescue5000 == 1) {
                    achivements[i].transform.FindChild("button").FindChild("Background").GetComponent<UISlicedSprite>().spriteName = "icon_profile";
                } else {
                    achivements[i].transform.FindChild("button").FindChild("Background").GetComponent<UISlicedSprite>().spriteName = "kkotalk";
                }
            } else if (i == 10) {
                achivements[i].transform.FindChild("LabelTitle").GetComponent<UILabel>().text = "成就:  恶狼狩猎者";
                achivements[i].transform.FindChild("LabelDescription").GetComponent<UILabel>().text = "累计杀死2000只狼, 奖励1000金";
                achivements[i].transform.FindChild("icon").GetComponent<UISlicedSprite>().spriteName = "kill";
                if (DataManager.Instance.AchievementKillWolf2000 == 0) {
                    achivements[i].transform.FindChild("button").FindChild("Background").GetComponent<UISlicedSprite>().spriteName = "kakao_talk_invite";
                } else if (DataManager.Instance.AchievementKillWolf2000 == 1) {
                    achivements[i].transform.FindChild("button").FindChild("Background").GetComponent<UISlicedSprite>().spriteName = "icon_profile";
                } else {
                    achivements[i].transform.FindChild("button").FindChild("Background").GetComponent<UISlicedSprite>().spriteName = "kkotalk";
                }
            } else if (i == 11) {
                achivements[i].transform.FindChild("LabelTitle").GetComponent<UILabel>().text = "成就: 杀破狼";
                achivements[i].transform.FindChild("LabelDescription").GetComponent<UILabel>().text = "累计杀死10000只狼, 奖励2500金";
                achivements[i].transform.FindChild("icon").GetComponent<UISlicedSprite>().spriteName = "kill";
                if (DataManager.Instance.AchievementKillWolf10000 == 0) {
                    achivements[i].transform.FindChild("button").FindChild("Background").GetComponent<UISlicedSprite>().spriteName = "kakao_talk_invite";
                } else if (DataManager.Instance.AchievementKillWolf10000 == 1) {
                    achivements[i].transform.FindChild("button").FindChild("Background").GetComponent<UISlicedSprite>().spriteName = "icon_profile";
                } else {
                    achivements[i].transform.FindChild("button").FindChild("Background").GetComponent<UISlicedSprite>().spriteName = "kkotalk";
                }
            } else if (i == 6) {
                achivements[i].transform.FindChild("LabelTitle").GetComponent<UILabel>().text = "成就: 夺宝奇兵";
                achivements[i].transform.FindChild("LabelDescription").GetComponent<UILabel>().text = "累计杀死100只狐狸, 开局奖励1只狐狸";
                achivements[i].transform.FindChild("icon").GetComponent<UISlicedSprite>().spriteName = "inapp_won";
                if (DataManager.Instance.AchievementKillFox100 == 0) {
                    achivements[i].transform.FindChild("button").FindChild("Background").GetComponent<UISlicedSprite>().spriteName = "kakao_talk_invite";
                } else if (DataManager.Instance.AchievementKillFox100 == 1) {
                    achivements[i].transform.FindChild("button").FindChild("Background").GetComponent<UISlicedSprite>().spriteName = "icon_profile";
                } else {
                    achivements[i].transform.FindChild("button").FindChild("Background").GetComponent<UISlicedSprite>().spriteName = "kkotalk";
                }
            } else if (i == 7) {
                achivements[i].transform.FindChild("LabelTitle").GetComponent<UILabel>().text = "成就: 狗群领袖";
                achivements[i].transform.FindChild("LabelDescription").GetComponent<UILabel>().text = " 累计使用100次狗群技能, 狗群伤害加倍";
                achivements[i].transform.FindChild("icon").GetComponent<UISlicedSprite>().spriteName = "skill_dog";
                if (DataManager.Instance.AchievementDogAttack100 == 0) {
                    achivements[i].transform.FindChild("button").FindChild("Background").GetComponent<UISlicedSprite>().spriteName = "kakao_talk_invite";
                } else if (DataManager.Instance.AchievementDogAttack100 == 1) {
                    achivements[i].transform.FindChild("button").FindChild("Background").GetComponent<UISlicedSprite>().spriteName = "icon_profile";
                } else {
                    achivements[i].transform.FindChild("button").FindChild("Background").GetComponent<UISlicedSprite>().spriteName = "kkotalk";
                }
            }
        }
    }
    /// <summary>
    /// The GetAch handlers follow one pattern, with GetAchN matching entry N minus 1 of
    /// displayAchievements. Each pays only when the state is 1, then sets it to 2 so a repeated
    /// click pays nothing, and redraws the panel. This one adds 500 to myMoney.
    /// </summary>
    void GetAch1() {
        Debug.Log("ach 1");
        if (DataManager.Instance.AchievementRescueSingle50 == 1) {
            DataManager.Instance.myMoney.Value += 500;
            DataManager.Instance.AchievementRescueSingle50 = 2;
            displayAchievements();
        }
    }
    /// <summary>
    /// Pays 1000 for the second rescue entry.
    /// </summary>
    void GetAch2() {
        Debug.Log("ach 2");
        if (DataManager.Instance.AchievementRescueSingle100 == 1) {
            DataManager.Instance.myMoney.Value += 1000;
            DataManager.Instance.AchievementRescueSingle100 = 2;
            displayAchievements();
        }
    }
    /// <summary>
    /// Pays 2500 for the third rescue entry.
    /// </summary>
    void GetAch3() {
        Debug.Log("ach 3");
        if (DataManager.Instance.AchievementRescueSingle200 == 1) {
            DataManager.Instance.myMoney.Value += 2500;
            DataManager.Instance.AchievementRescueSingle200 = 2;
            displayAchievements();
        }
    }
    /// <summary>
    /// Pays 500 for the first single-run wolf entry.
    /// </summary>
    void GetAch4() {
        Debug.Log("ach 4");
        if (DataManager.Instance.AchievementKillWolfSingle200 == 1) {
            DataManager.Instance.myMoney.Value += 500;
            DataManager.Instance.AchievementKillWolfSingle200 = 2;
            displayAchievements();
        }
    }
    /// <summary>
    /// Pays 1000 for the second single-run wolf entry.
    /// </summary>
    void GetAch5() {
        Debug.Log("ach 5");
        if (DataManager.Instance.AchievementKillWolfSingle500 == 1) {
            DataManager.Instance.myMoney.Value += 1000;
            DataManager.Instance.AchievementKillWolfSingle500 = 2;
            displayAchievements();
        }
    }
    /// <summary>
    /// Pays 2500 for the third single-run wolf entry.
    /// </summary>
    void GetAch6() {
        Debug.Log("ach 6");
        if (DataManager.Instance.AchievementKillWolfSingle800 == 1) {
            DataManager.Instance.myMoney.Value += 2500;
            DataManager.Instance.AchievementKillWolfSingle800 = 2;
            displayAchievements();
        }
    }
    /// <summary>
    /// Adds one to foxCount instead of paying money.
    /// </summary>
    void GetAch7() {
        Debug.Log("ach 7");
        if (DataManager.Instance.AchievementKillFox100 == 1) {
            DataManager.Instance.foxCount++;
            DataManager.Instance.AchievementKillFox100 = 2;
            displayAchievements();
        }
    }
    /// <summary>
    /// Only moves the state from 1 to 2 and redraws. No value changes here.
    /// </summary>
    void GetAch8() {
        Debug.Log("ach 8");
        if (DataManager.Instance.AchievementDogAttack100 == 1) {
            DataManager.Instance.AchievementDogAttack100 = 2;
            displayAchievements();
        }
    }
    /// <summary>
    /// Pays 1000 for the first cumulative rescue entry.
    /// </summary>
    void GetAch9() {
        Debug.Log("ach 9");
        if (DataManager.Instance.AchievementRescue1000 == 1) {
            DataManager.Instance.myMoney.Value += 1000;
            DataManager.Instance.AchievementRescue1000 = 2;
            displayAchievements();
        }
    }
    /// <summary>
    /// Pays 2500 for the second cumulative rescue entry.
    /// </summary>
    void GetAch10() {
        Debug.Log("ach 10");
        if (DataManager.Instance.AchievementRescue5000 == 1) {
            DataManager.Instance.myMoney.Value += 2500;
            DataManager.Instance.AchievementRescue5000 = 2;
            displayAchievements();
        }
    }
    /// <summary>
    /// Pays 1000 for the first cumulative wolf entry.
    /// </summary>
    void GetAch11() {
        Debug.Log("ach 11");
        if (DataManager.Instance.AchievementKillWolf2000 == 1) {
            DataManager.Instance.myMoney.Value += 1000;
            DataManager.Instance.AchievementKillWolf2000 = 2;
            displayAchievements();
        }
    }
    /// <summary>
    /// Pays 2500 for the second cumulative wolf entry.
    /// </summary>
    void GetAch12() {
        Debug.Log("ach 12");
        if (DataManager.Instance.AchievementKillWolf10000 == 1) {
            DataManager.Instance.myMoney.Value += 2500;
            DataManager.Instance.AchievementKillWolf10000 = 2;
            displayAchievements();
        }
    }

    /// <summary>
    /// Opens the coin shop with a fixed shortage message. The order matters: ShowCoinInAppPanel
    /// hides LackLabel, so showLackMoney must come after it to make the label visible and start its
    /// timer.
    /// </summary>
    public void lackMoney() {
        Instance.ShowCoinInAppPanel();
        m_inappPanel.transform.FindChild("LackLabel").GetComponent<UILabel>().text = "缺少金币, 请购买";
        Instance.showLackMoney();
    }
    /// <summary>
    /// Wool version of lackMoney, with the same ordering constraint. buyGift calls it when wool is
    /// short.
    /// </summary>
    public void lackWool() {
        Instance.ShowWoolInAppPanel();
        m_inappPanel.transform.FindChild("LackLabel").GetComponent<UILabel>().text = "缺少羊毛, 请购买";
        Instance.showLackMoney();
    }
}
