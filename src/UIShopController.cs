/*
 * Runs a selection screen where the player picks one of six bullet types and up to two of four
 * boosts, and upgrades bullets, boost skills and an auto-reload clip. Update polls DataManager
 * every frame: it mirrors weapon unlocks into PlayerPrefs, refreshes bullet counts and boost
 * tiles, and calls CostCheck. CostCheck adds up the prices of checked boosts that have no free
 * charges, colours the coin label and pushes the total to DataManager.CurEquipPrice and the
 * lobby's mini slots. Selection handlers write choices into GameManager (itemSlot1, activeSlot1,
 * activeSlot2) and then call SetBulletModel or CostCheck. Upgrades and purchases go through
 * UIPopup confirmations or the skill panel, whose handlers charge myMoney or myWool and raise
 * levels in DataManager. The static mChooseCheckCount and the bUseFreeBooster flags carry state
 * between the boost handlers, and CalculateFreeBooster later spends the flagged free charges.
 */
using UnityEngine;
using System.Collections;

public class UIShopController : MonoBehaviour {

    /// <summary>
    /// Cached instance behind the Instance property; it is filled lazily on first access.
    /// </summary>
    private static UIShopController m_uiShopController;
	/// <summary>
	/// Character object that SetActivity animates and whose hand bone, found through
	/// bulletModelPath, holds one child model per bullet type.
	/// </summary>
	public GameObject m_gili;
    /// <summary>
    /// Static, so every instance shares it; ChooseBoost only clears a slot on uncheck while it is
    /// below 2, and ChooseSlot lowers it each time a slot is unchecked.
    /// </summary>
    public static  int mChooseCheckCount;
    /// <summary>
    /// Bullet-type checkboxes, indexed like m_bulletSpriteNames and m_bulletUnlockNames, so it must
    /// not be longer than those six-entry arrays.
    /// </summary>
    public UICheckbox[] m_Stones;
    /// <summary>
    /// Start writes indices 4 and 5, so this needs at least six entries.
    /// </summary>
    public UISprite[] m_StoneSprites;
    private readonly string[] m_bulletSpriteNames = { "bullet_1", "bullet_2", "bullet_3", "egg", "fruit", "spanner" };
    /// <summary>
    /// Parallel to m_bulletSpriteNames: entry i is the local scale CostCheck gives the preview
    /// sprite when bullet i is checked.
    /// </summary>
    private Vector3[] m_bulletSpriteScales = {new Vector3(93,84,1),new Vector3(92,103,1),new Vector3(89,101,1),
                                                  new Vector3(73,92,1),new Vector3(102,95,1),new Vector3(107,104,1)};

    /// <summary>
    /// Boost tiles: indices 0 to 3 follow chooseBoost1 to chooseBoost4, and updateBoosts also reads
    /// index 4 for the clip, so at least five are needed.
    /// </summary>
    public UICheckboxTowSelect[] m_ChooseBoosts;
    public GameObject m_spriteStones;
    public GameObject chooseSlot1;
    public GameObject chooseSlot2;
    /// <summary>
    /// Per-weapon base prices, refilled by InitChooseMenu from DataManager for whichever money
    /// system is active.
    /// </summary>
    public int[] m_stonePrices;
    /// <summary>
    /// Boost prices indexed like m_ChooseBoosts 0 to 3; CostCheck adds entry i only when boost i is
    /// checked and has no free charges.
    /// </summary>
    public int[] m_choosePrices;
    /// <summary>
    /// One flag per boost 0 to 3: set when that boost was checked while it still had free charges,
    /// so CalculateFreeBooster takes one charge from it.
    /// </summary>
    private bool[] bUseFreeBooster = new bool[4];
    /// <summary>
    /// Labels for bullet counts; entry i shows DataManager.GetBulletCounts(i).
    /// </summary>
    public GameObject[] m_bulletCounts;
    /// <summary>
    /// Total cost of the current selection as last computed by CostCheck; it is cast to int before
    /// it goes to DataManager.CurEquipPrice.
    /// </summary>
    public float m_curCostPrice;
    public float m_nextCostPrice;
    public GameObject m_slot1Count;
    public GameObject m_slot2Count;
    public UILabel m_coinLabel;
    public UILabel m_woolLabel;
    /// <summary>
    /// Upgrade pips: pip i is shown when the selected weapon's level is above i, so at least five
    /// are needed.
    /// </summary>
    public GameObject[] m_bulletUpgrades;
    public GameObject m_bulletUpgradePriceSprite;
    public GameObject m_bulletUpgradeIndicator;
    public UILabel m_bulletUpgradePriceLabel;
    /// <summary>
    /// Spawn points for the upgrade effect; UpgradeClickDelegate uses entry newLevel - 1, so it
    /// needs one entry for each level from 1 to 5.
    /// </summary>
    public GameObject[] m_bulletUpgradeParticlePos;
    public GameObject m_bulletUpgradeParticle;
    public GameObject m_skillUpgradePanel;
    public UISprite m_bulletUpgradeSprite;
    public UIEventListener m_bulletUpgradeButtonEL;
    /// <summary>
    /// Skill whose upgrade panel is open: 0 to 3 are the boost skills and 4 is the clip, set by
    /// ChooseBoost1 to ChooseBoost5.
    /// </summary>
    private int currentSkill;
    /// <summary>
    /// Icon per skill index for the upgrade panel. Its order (pen before dog) differs from
    /// chooseBoost1 to chooseBoost4 (dog before pen), so an index into one cannot be used for the
    /// other.
    /// </summary>
    private string[] skillItem = { "skill_shot", "skill_pen", "skill_dog", "skill_bomb" };

    /// <summary>
    /// Sprite names that both identify a boost tile and are copied onto the choose slot that holds
    /// it; ChooseBoost and ChooseSlot compare checkSprite.spriteName against these.
    /// </summary>
    private readonly string chooseBoost1 = "skill_shot";
    private readonly string chooseBoost2 = "skill_dog";
    private readonly string chooseBoost3 = "skill_pen";
    private readonly string chooseBoost4 = "skill_bomb";
    Vector3 chooseBoostScale1 = new Vector3(109, 123, 1);
    Vector3 chooseBoostScale2 = new Vector3(106, 115, 1);
    Vector3 chooseBoostScale3 = new Vector3(128, 118, 1);
    Vector3 chooseBoostScale4 = new Vector3(98, 124, 1);
    /// <summary>
    /// Name of the last boost resolved by ChooseBoost; if a click matches none of the four names,
    /// the previous value is kept.
    /// </summary>
    private string chooseBoostName = string.Empty;

    /// <summary>
    /// Child path under m_gili to the bone whose first six children are the bullet models chosen in
    /// SetBulletModel.
    /// </summary>
    private string bulletModelPath = "Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Neck/" +
                                      "Bip001 L Clavicle/Bip001 L UpperArm/Bip001 L Forearm/Bip001 L Hand/bullet";

    /// <summary>
    /// PlayerPrefs keys, one per weapon index, that hold 1 for unlocked and 0 for locked.
    /// </summary>
    private readonly string[] m_bulletUnlockNames = { "Unlog_Bulle1", "Unlog_Bulle2", "Unlog_Bulle3", "Unlog_Bulle4", "Unlog_Bulle5", "Unlog_Bulle6" };

    /// <summary>
    /// Throws for an index outside 0 to 5, because the key array has six entries.
    /// </summary>
    public string GetBulletUnlockName(int idx)
    {
        return m_bulletUnlockNames[idx];
    }

    /// <summary>
    /// Lazy singleton: it first looks for a scene instance, and only when none exists creates a new
    /// GameObject with a fresh component, which then has none of the inspector references set.
    /// </summary>
    public static UIShopController Instance
    {
        get {
            if (m_uiShopController == null) {
                m_uiShopController = FindObjectOfType(typeof(UIShopController)) as UIShopController;
                if (m_uiShopController == null) {
                    m_uiShopController = new GameObject("UI Choose Controller").AddComponent<UIShopController>();
                }
            }
            return m_uiShopController;
        }
    }
    /// <summary>
    /// PlayerPrefs.GetInt returns 0 for a missing key, so a weapon whose key was never written
    /// reads as locked.
    /// </summary>
    public int GetBulletUnLockData(int idx)
    {
        return PlayerPrefs.GetInt(GetBulletUnlockName(idx));
    }
    public void SetBulletUnLockData(int idx) 
    { 
        PlayerPrefs.SetInt(GetBulletUnlockName(idx), 1); 
    }
    public void SetBulletLockData(int idx)
    {
        PlayerPrefs.SetInt(GetBulletUnlockName(idx), 0);
    }

	public string GetBulletSpriteName(int idx)
	{
		return m_bulletSpriteNames[idx];
	}
	public Vector3 GetBulletSpriteScale(int idx)
	{
		return m_bulletSpriteScales[idx];
	}

    /// <summary>
    /// Weapon 0 is forced unlocked here, because the Update loop only syncs indices 1 to 5 from
    /// DataManager.
    /// </summary>
    void Start()
    {
        SetBulletUnLockData(0);
        m_bulletUpgradeButtonEL.onClick = OnBulletUpgradeButtonClick;

        // The two last stone tiles show the premium currency sprite, which depends on moneySystem:
        // 0 uses "diamond", anything else "wool1".
        if (GameManager.moneySystem == 0)
        {
            m_StoneSprites[4].spriteName = "diamond";
            m_StoneSprites[5].spriteName = "diamond";
        }
        else
        {
            m_StoneSprites[4].spriteName = "wool1";
            m_StoneSprites[5].spriteName = "wool1";
        }
    }
    /// <summary>
    /// Runs every frame, so every label, tile state and the cost total track DataManager without
    /// any explicit refresh call.
    /// </summary>
    void Update()
    {
        CostCheck();
        for (int i = 0; i < m_bulletCounts.Length; i++)
        {
            m_bulletCounts[i].GetComponent<UILabel>().text = DataManager.Instance.GetBulletCounts(i).ToString();
        }
        updateBoosts();

        // Mirrors DataManager's unlock state for weapons 1 to 5 into PlayerPrefs, which the loop
        // below then reads back.
        for (int i = 1; i < 6; i++)
        {
            if (DataManager.Instance.GetUnlockWeaponState(i) == true)
            {
                SetBulletUnLockData(i);
            }
            else
            {
                SetBulletLockData(i);
            }
        }
        // Hides the price, lock and cover children of every unlocked stone; nothing in this class
        // shows them again, so a weapon that becomes locked keeps them hidden.
        for (int i = 0; i < m_Stones.Length; i++)
        {
            if (GetBulletUnLockData(i) == 1)
            {
                NGUITools.SetActive(m_Stones[i].gameObject.transform.FindChild("Coin").gameObject, false);
                NGUITools.SetActive(m_Stones[i].gameObject.transform.FindChild("Lock").gameObject, false);
                NGUITools.SetActive(m_Stones[i].gameObject.transform.FindChild("Sprite").gameObject, false);
            }
        }
    }

    /// <summary>
    /// Rebuilds the screen from saved state: upgrade pips for the selected weapon, the looping
    /// "Select" animation, the bullet model, bullet counts, the checked stone and the price labels.
    /// </summary>
    public void SetActivity()
    {
        int level = DataManager.Instance.GetWeaponLevel((int)GameManager.Instance.itemSlot1);
        // Pip i is on when i < level; for example level 3 shows pips 0, 1 and 2 and hides 3 and 4.
        for (int i = 0; i < 5; i++)
        {
            if (i < level)
            {
                NGUITools.SetActive(m_bulletUpgrades[i], true);
            }
            else
            {
                NGUITools.SetActive(m_bulletUpgrades[i], false);
            }
        }

		m_gili.animation.wrapMode=WrapMode.Loop;
		m_gili.animation.Play("Select");
        SetBulletModel();
        for (int i = 0; i < m_bulletCounts.Length; i++)
        {
            m_bulletCounts[i].GetComponent<UILabel>().text = DataManager.Instance.GetBulletCounts(i).ToString();
        }
        int slot1 = (int)GameManager.Instance.itemSlot1;
        // If the remembered weapon is no longer unlocked, the selection falls back to stone 0 and
        // GameManager.itemSlot1 is reset to STONE.
        if (DataManager.Instance.GetUnlockWeaponState(slot1))
        {
            m_Stones[slot1].isChecked = true;
        }
        else
        {
            m_Stones[0].isChecked = true;
            GameManager.Instance.itemSlot1 = GameManager.bulletGrade.STONE;
        }

        InitChooseMenu();
    }

    public void SceneLoad()
    {
        
    }

    /// <summary>
    /// Shows exactly one of the bone's six children for the selected bullet grade: STONE child 4,
    /// MACE 3, WEIGHT 0, FRUIT 2, TOOL 5, EGG 1. The bone's child order must therefore match this
    /// table. It ends with SetBulletUpgrade, so the pips and the next-level price follow the
    /// selection.
    /// </summary>
    public void SetBulletModel()
    {
        Transform bone = m_gili.transform.FindChild(bulletModelPath).transform;
        int childCount = 0;
        int idx = 0;
        // CostCheck also refreshes the preview sprite for whichever stone checkbox is checked.
        CostCheck();
        switch (GameManager.Instance.itemSlot1)
        {
            case GameManager.bulletGrade.STONE:
                for (int i = 0; i < 6; i++)
                {
                    if (i == 4) bone.GetChild(i).gameObject.SetActive(true);
                    else bone.GetChild(i).gameObject.SetActive(false);
                }
                break;
            case GameManager.bulletGrade.MACE:
                for (int i = 0; i < 6; i++)
                {
                    if (i == 3) bone.GetChild(i).gameObject.SetActive(true);
                    else bone.GetChild(i).gameObject.SetActive(false);
                }
                break;
            case GameManager.bulletGrade.WEIGHT:
                for (int i = 0; i < 6; i++)
                {
                    if (i == 0) bone.GetChild(i).gameObject.SetActive(true);
                    else bone.GetChild(i).gameObject.SetActive(false);
                }
                break;
            case GameManager.bulletGrade.FRUIT:
                for (int i = 0; i < 6; i++)
                {
                    if (i == 2) bone.GetChild(i).gameObject.SetActive(true);
                    else bone.GetChild(i).gameObject.SetActive(false);
                }
                // FRUIT and TOOL hold several variants; Random.Range with int arguments excludes
                // the upper bound, so idx runs from 0 to childCount - 1 and exactly one variant is
                // shown. A model with no children leaves the loop empty.
                childCount = bone.GetChild(2).childCount;
                idx = Random.Range(0, childCount);
                for (int i = 0; i < childCount; i++)
                {
                    if (i == idx) bone.GetChild(2).GetChild(i).gameObject.SetActive(true);
                    else bone.GetChild(2).GetChild(i).gameObject.SetActive(false);
                }
                break;
            case GameManager.bulletGrade.TOOL:
                for (int i = 0; i < 6; i++)
                {
                    if (i == 5) bone.GetChild(i).gameObject.SetActive(true);
                    else bone.GetChild(i).gameObject.SetActive(false);
                }

                childCount = bone.GetChild(5).childCount;
                idx = Random.Range(0, childCount);
                for (int i = 0; i < childCount; i++)
                {
                    if (i == idx) bone.GetChild(5).GetChild(i).gameObject.SetActive(true);
                    else bone.GetChild(5).GetChild(i).gameObject.SetActive(false);
                }
                break;
            case GameManager.bulletGrade.EGG:
                for (int i = 0; i < 6; i++)
                {
                    if (i == 1) bone.GetChild(i).gameObject.SetActive(true);
                    else bone.GetChild(i).gameObject.SetActive(false);
                }
                break;
        }
        SetBulletUpgrade();
    }

    /// <summary>
    /// Fills weapon and boost prices from DataManager and writes them onto the tile labels. Weapon
    /// prices use level 0 of either the normal or the alternate table, chosen by moneySystem.
    /// </summary>
    public void InitChooseMenu()
    {
        if (m_stonePrices != null)
        {
            if (GameManager.moneySystem == 0)
            {
                m_stonePrices[0] = DataManager.Instance.GetWeaponPrices(0, 0);
                m_stonePrices[1] = DataManager.Instance.GetWeaponPrices(1, 0);
                m_stonePrices[2] = DataManager.Instance.GetWeaponPrices(2, 0);
                m_stonePrices[3] = DataManager.Instance.GetWeaponPrices(3, 0);
                m_stonePrices[4] = DataManager.Instance.GetWeaponPrices(4, 0);
                m_stonePrices[5] = DataManager.Instance.GetWeaponPrices(5, 0);
            }
            else
            {
                m_stonePrices[0] = DataManager.Instance.GetWeaponPricesAlter(0, 0);
                m_stonePrices[1] = DataManager.Instance.GetWeaponPricesAlter(1, 0);
                m_stonePrices[2] = DataManager.Instance.GetWeaponPricesAlter(2, 0);
                m_stonePrices[3] = DataManager.Instance.GetWeaponPricesAlter(3, 0);
                m_stonePrices[4] = DataManager.Instance.GetWeaponPricesAlter(4, 0);
                m_stonePrices[5] = DataManager.Instance.GetWeaponPricesAlter(5, 0);
            }
        }
        if (m_choosePrices != null)
        {
            m_choosePrices[0] = (DataManager.Instance.GetSkillPrice(0));
            m_choosePrices[1] = (DataManager.Instance.GetSkillPrice(1));
            m_choosePrices[2] = (DataManager.Instance.GetSkillPrice(2));
            m_choosePrices[3] = (DataManager.Instance.GetSkillPrice(3));
        }
        // Reads m_stonePrices[i] for every stone, so m_stonePrices must be non-null and at least
        // as long as m_Stones.
        if (m_Stones != null)
        {
            for (int i = 0; i < m_Stones.Length; i++)
            {
                m_Stones[i].transform.FindChild("Coin").GetComponent<UILabel>().text = m_stonePrices[i].ToString();
            }
        }
        m_ChooseBoosts[0].transform.FindChild("Coin").GetComponent<UILabel>().text = "5/2min";
        m_ChooseBoosts[1].transform.FindChild("Coin").GetComponent<UILabel>().text = "5/2min";
        m_ChooseBoosts[2].transform.FindChild("Coin").GetComponent<UILabel>().text = "1/3.5min";
        m_ChooseBoosts[3].transform.FindChild("Coin").GetComponent<UILabel>().text = "2/5min";
    }

    /// <summary>
    /// Called every frame. For each boost 0 to 3, level 0 shows the lock, the cover and the
    /// required player level in the Coin label. Any higher level hides the price and lock, shows
    /// the count and level, and shows the upgrade arrow only below level 5.
    /// </summary>
    private void updateBoosts()
    {
        if (m_ChooseBoosts != null)
        {
            int level = DataManager.Instance.GetUnlockSkills(0);
            if (level == 0)
            {
                int unlockLv = DataManager.Instance.skillUnlockLevel[0];
                m_ChooseBoosts[0].transform.FindChild("Coin").GetComponent<UILabel>().text = "Lv"+unlockLv+"解锁";
                NGUITools.SetActive(m_ChooseBoosts[0].transform.FindChild("Arrow").gameObject, false);
                NGUITools.SetActive(m_ChooseBoosts[0].transform.FindChild("Background2").gameObject, false);
                // The count child is named per tile (Count1 to Count4), so each block uses its own
                // name.
                NGUITools.SetActive(m_ChooseBoosts[0].transform.FindChild("Count1").gameObject, false);
                NGUITools.SetActive(m_ChooseBoosts[0].transform.FindChild("Lock").gameObject, true);
                NGUITools.SetActive(m_ChooseBoosts[0].transform.FindChild("Level").gameObject, false);
                NGUITools.SetActive(m_ChooseBoosts[0].transform.FindChild("Cover1").gameObject, true);
            }
            else
            {
                NGUITools.SetActive(m_ChooseBoosts[0].transform.FindChild("Coin").gameObject, false);
                // Example: level 4 shows the arrow, level 5 hides it because that is the maximum.
                NGUITools.SetActive(m_ChooseBoosts[0].transform.FindChild("Arrow").gameObject, level < 5);
                NGUITools.SetActive(m_ChooseBoosts[0].transform.FindChild("Background2").gameObject, true);
                NGUITools.SetActive(m_ChooseBoosts[0].transform.FindChild("Count1").gameObject, true);
                NGUITools.SetActive(m_ChooseBoosts[0].transform.FindChild("Lock").gameObject, false);
                NGUITools.SetActive(m_ChooseBoosts[0].transform.FindChild("Level").gameObject, true);
                NGUITools.SetActive(m_ChooseBoosts[0].transform.FindChild("Cover1").gameObject, false);
            }
            m_ChooseBoosts[0].transform.FindChild("Level").GetComponent<UILabel>().text = "Lv" + level;

            level = DataManager.Instance.GetUnlockSkills(1);
            if (level == 0)
            {
                int unlockLv = DataManager.Instance.skillUnlockLevel[1];
                m_ChooseBoosts[1].transform.FindChild("Coin").GetComponent<UILabel>().text = "Lv" + unlockLv + "解锁";
                NGUITools.SetActive(m_ChooseBoosts[1].transform.FindChild("Arrow").gameObject, false);
                NGUITools.SetActive(m_ChooseBoosts[1].transform.FindChild("Background2").gameObject, false);
                NGUITools.SetActive(m_ChooseBoosts[1].transform.FindChild("Count2").gameObject, false);
                NGUITools.SetActive(m_ChooseBoosts[1].transform.FindChild("Lock").gameObject, true);
                NGUITools.SetActive(m_ChooseBoosts[1].transform.FindChild("Level").gameObject, false);
                NGUITools.SetActive(m_ChooseBoosts[1].transform.FindChild("Cover1").gameObject, true);
            }
            else
            {
                NGUITools.SetActive(m_ChooseBoosts[1].transform.FindChild("Coin").gameObject, false);
                NGUITools.SetActive(m_ChooseBoosts[1].transform.FindChild("Arrow").gameObject, level < 5);
                NGUITools.SetActive(m_ChooseBoosts[1].transform.FindChild("Background2").gameObject, true);
                NGUITools.SetActive(m_ChooseBoosts[1].transform.FindChild("Count2").gameObject, true);
                NGUITools.SetActive(m_ChooseBoosts[1].transform.FindChild("Lock").gameObject, false);
                NGUITools.SetActive(m_ChooseBoosts[1].transform.FindChild("Level").gameObject, true);
                NGUITools.SetActive(m_ChooseBoosts[1].transform.FindChild("Cover1").gameObject, false);
            }
            m_ChooseBoosts[1].transform.FindChild("Level").GetComponent<UILabel>().text = "Lv" + level;

            level = DataManager.Instance.GetUnlockSkills(2);
            if (level == 0)
            {
                int unlockLv = DataManager.Instance.skillUnlockLevel[2];
                m_ChooseBoosts[2].transform.FindChild("Coin").GetComponent<UILabel>().text = "Lv" + unlockLv + "解锁";
                NGUITools.SetActive(m_ChooseBoosts[2].transform.FindChild("Arrow").gameObject, false);
                NGUITools.SetActive(m_ChooseBoosts[2].transform.FindChild("Background2").gameObject, false);
                NGUITools.SetActive(m_ChooseBoosts[2].transform.FindChild("Count3").gameObject, false);
                NGUITools.SetActive(m_ChooseBoosts[2].transform.FindChild("Lock").gameObject, true);
                NGUITools.SetActive(m_ChooseBoosts[2].transform.FindChild("Level").gameObject, false);
                NGUITools.SetActive(m_ChooseBoosts[2].transform.FindChild("Cover1").gameObject, true);
            }
            else
            {
                NGUITools.SetActive(m_ChooseBoosts[2].transform.FindChild("Coin").gameObject, false);
                NGUITools.SetActive(m_ChooseBoosts[2].transform.FindChild("Arrow").gameObject, level < 5);
                NGUITools.SetActive(m_ChooseBoosts[2].transform.FindChild("Background2").gameObject, true);
                NGUITools.SetActive(m_ChooseBoosts[2].transform.FindChild("Count3").gameObject, true);
                NGUITools.SetActive(m_ChooseBoosts[2].transform.FindChild("Lock").gameObject, false);
                NGUITools.SetActive(m_ChooseBoosts[2].transform.FindChild("Level").gameObject, true);
                NGUITools.SetActive(m_ChooseBoosts[2].transform.FindChild("Cover1").gameObject, false);
            }
            m_ChooseBoosts[2].transform.FindChild("Level").GetComponent<UILabel>().text = "Lv" + level;

            level = DataManager.Instance.GetUnlockSkills(3);
            if (level == 0)
            {
                int unlockLv = DataManager.Instance.skillUnlockLevel[3];
                m_ChooseBoosts[3].transform.FindChild("Coin").GetComponent<UILabel>().text = "Lv" + unlockLv + "解锁";
                NGUITools.SetActive(m_ChooseBoosts[3].transform.FindChild("Arrow").gameObject, false);
                NGUITools.SetActive(m_ChooseBoosts[3].transform.FindChild("Background2").gameObject, false);
                NGUITools.SetActive(m_ChooseBoosts[3].transform.FindChild("Count4").gameObject, false);
                NGUITools.SetActive(m_ChooseBoosts[3].transform.FindChild("Lock").gameObject, true);
                NGUITools.SetActive(m_ChooseBoosts[3].transform.FindChild("Level").gameObject, false);
                NGUITools.SetActive(m_ChooseBoosts[3].transform.FindChild("Cover1").gameObject, true);
            }
            else
            {
                NGUITools.SetActive(m_ChooseBoosts[3].transform.FindChild("Coin").gameObject, false);
                NGUITools.SetActive(m_ChooseBoosts[3].transform.FindChild("Arrow").gameObject, level < 5);
                NGUITools.SetActive(m_ChooseBoosts[3].transform.FindChild("Background2").gameObject, true);
                NGUITools.SetActive(m_ChooseBoosts[3].transform.FindChild("Count4").gameObject, true);
                NGUITools.SetActive(m_ChooseBoosts[3].transform.FindChild("Lock").gameObject, false);
                NGUITools.SetActive(m_ChooseBoosts[3].transform.FindChild("Level").gameObject, true);
                NGUITools.SetActive(m_ChooseBoosts[3].transform.FindChild("Cover1").gameObject, false);
            }
            m_ChooseBoosts[3].transform.FindChild("Level").GetComponent<UILabel>().text = "Lv" + level;

            // Tile 4 is the clip, driven by DataManager.clipLevel rather than GetUnlockSkills. At
            // level 0 only its Level label is hidden, and its other children are left as they are.
            level = DataManager.Instance.clipLevel;
            if (level == 0)
            {
                NGUITools.SetActive(m_ChooseBoosts[4].transform.FindChild("Level").gameObject, false);
            }
            else
            {
                NGUITools.SetActive(m_ChooseBoosts[4].transform.FindChild("Arrow").gameObject, level < 5);
                NGUITools.SetActive(m_ChooseBoosts[4].transform.FindChild("Level").gameObject, true);
            }
            m_ChooseBoosts[4].transform.FindChild("Level").GetComponent<UILabel>().text = "Lv" + level;
        }

    }
    /// <summary>
    /// Maps boost numbers 1 to 4 to flags 0 to 3 and stores _check there; any other number is
    /// ignored.
    /// </summary>
    private void CheckChooseBoosts(int _boost, bool _check)
    {
        switch (_boost)
        {
            case 1: {
                    if (_check)
                    {
                        bUseFreeBooster[0] = true;
                    }
                    else
                    {
                        bUseFreeBooster[0] = false;
                    }
                }
                break;
            case 2: {
                    if (_check)
                    {
                        bUseFreeBooster[1] = true;
                    }
                    else
                    {
                        bUseFreeBooster[1] = false;
                    }
                }
                break;
            case 3: {
                    if (_check)
                    {
                        bUseFreeBooster[2] = true;
                    }
                    else
                    {
                        bUseFreeBooster[2] = false;
                    }
                }
                break;
            case 4: {
                    if (_check)
                    {
                        bUseFreeBooster[3] = true;
                    }
                    else
                    {
                        bUseFreeBooster[3] = false;
                    }
                }
                break;
            default:
                break;
        }
        
    }

    /// <summary>
    /// Takes one free charge from each boost flagged in bUseFreeBooster. The flags are not cleared
    /// here.
    /// </summary>
    public void CalculateFreeBooster()
    {
        if (bUseFreeBooster[0])
        {
            DataManager.Instance.m_curMultiCount.Value--;
        }
        if (bUseFreeBooster[1])
        {
            DataManager.Instance.m_curDogCount.Value--;
        }
        if (bUseFreeBooster[2])
        {
            DataManager.Instance.m_curPierceCount.Value--;
        }
        if (bUseFreeBooster[3])
        {
            DataManager.Instance.m_curBombCount.Value--;
        }
    }

    /// <summary>
    /// Coroutine: waits half a second, then starts the intro, in-game and howling BGM tracks with
    /// the given flags and volume 1.
    /// </summary>
    IEnumerator GameSoundPlay()
    {
        yield return new WaitForSeconds(0.5f);
        SoundManager.Instance.PlayBGM(SoundManager.BGMLIST.INTRO, false, true, 1f);
        SoundManager.Instance.PlayBGM(SoundManager.BGMLIST.INGAME, true, true, 1f);
        SoundManager.Instance.PlayBGM(SoundManager.BGMLIST.HOWLING, true, false, 1f);
    }

    /// <summary>
    /// Stores the current selection cost as an int before returning to the lobby, so the lobby can
    /// see the price, and puts the game back into the MENU state.
    /// </summary>
    private void BackButtonActivity()
    {
        DataManager.Instance.CurEquipPrice = (int)m_curCostPrice;
        UIController.SwitchScene(UIController.EUIScene.Lobby);
        GameManager.Instance.currState = GameManager.gameState.MENU;
    }
    /// <summary>
    /// Selects the stone, records it as prevWeapon, and unchecks every stone checkbox before the
    /// model and cost refresh.
    /// </summary>
    void ChooseStone0()
    {
        print("ChooseStone1");
        GameManager.Instance.itemSlot1 = GameManager.bulletGrade.STONE;
        DataManager.Instance.prevWeapon = (int)GameManager.Instance.itemSlot1;
        foreach (UICheckbox _btn in m_Stones)
        {
            _btn.isChecked = false;
        }
        SetBulletModel();
        CostCheck();
    }

    /// <summary>
    /// Toggle handler for a boost tile: it resolves the boost from the tile's sprite name, updates
    /// the free-charge flag, then puts the boost into the first empty choose slot or takes it out
    /// of the slot that shows it.
    /// </summary>
    void ChooseBoost(GameObject go)
    {
        if (go.GetComponent<UICheckboxTowSelect>().checkSprite.spriteName == chooseBoost1)
        {
            chooseBoostName = chooseBoost1;
        }
        else if (go.GetComponent<UICheckboxTowSelect>().checkSprite.spriteName == chooseBoost2)
        {
            chooseBoostName = chooseBoost2;
        }
        else if (go.GetComponent<UICheckboxTowSelect>().checkSprite.spriteName == chooseBoost3)
        {
            chooseBoostName = chooseBoost3;
        }
        else if (go.GetComponent<UICheckboxTowSelect>().checkSprite.spriteName == chooseBoost4)
        {
            chooseBoostName = chooseBoost4;
        }
        // Boosts 1 to 4 follow chooseBoost1 to chooseBoost4. A boost checked while it has free
        // charges is flagged, so CalculateFreeBooster spends one at the start of the game.
        int boost = System.Array.IndexOf(new string[] { chooseBoost1, chooseBoost2, chooseBoost3, chooseBoost4 }, chooseBoostName) + 1;
        ProtectType[] freeCounts = { DataManager.Instance.m_curMultiCount, DataManager.Instance.m_curDogCount, DataManager.Instance.m_curPierceCount, DataManager.Instance.m_curBombCount };
        if (boost > 0)
            CheckChooseBoosts(boost, go.GetComponent<UICheckboxTowSelect>().isChecked && freeCounts[boost - 1].Value > 0);
        // The lobby's mini slots show the option of the boost in each choose slot.
        GameManager.bulletOption[] options = { GameManager.bulletOption.NULL, GameManager.bulletOption.SHOT, GameManager.bulletOption.DOG, GameManager.bulletOption.PIERCE, GameManager.bulletOption.BOMB };

        // Slot 1 fills before slot 2; when both are already checked, a newly checked boost gets no
        // slot.
        if (go.GetComponent<UICheckboxTowSelect>().isChecked == true)
        {
            if (chooseSlot1.GetComponent<UICheckbox>().isChecked == false)
            {
                print(go.GetComponent<UICheckboxTowSelect>().checkSprite.spriteName.ToString());
                chooseSlot1.GetComponent<UICheckbox>().isChecked = true;
                chooseSlot1.GetComponent<UICheckbox>().checkSprite.spriteName = chooseBoostName;
                GameManager.Instance.activeSlot1 = options[boost];
            }
            else if (chooseSlot2.GetComponent<UICheckbox>().isChecked == false)
            {
                chooseSlot2.GetComponent<UICheckbox>().isChecked = true;
                chooseSlot2.GetComponent<UICheckbox>().checkSprite.spriteName = chooseBoostName;
                GameManager.Instance.activeSlot2 = options[boost];
            }
        }
        else
        {
            // On uncheck, only the first slot whose sprite equals this boost's name is cleared,
            // and only while mChooseCheckCount is below 2.
            if (mChooseCheckCount < 2)
            {
                if (chooseSlot1.GetComponent<UICheckbox>().isChecked == true && chooseSlot1.GetComponent<UICheckbox>().checkSprite.spriteName == chooseBoostName)
                {
                    chooseSlot1.GetComponent<UICheckbox>().isChecked = false;
                    GameManager.Instance.activeSlot1 = GameManager.bulletOption.NULL;
                }
                else if (chooseSlot2.GetComponent<UICheckbox>().isChecked == true && chooseSlot2.GetComponent<UICheckbox>().checkSprite.spriteName == chooseBoostName)
                {
                    chooseSlot2.GetComponent<UICheckbox>().isChecked = false;
                    GameManager.Instance.activeSlot2 = GameManager.bulletOption.NULL;
                }
            }
        }
        // Recomputes the cost, because checking or unchecking a boost without free charges changes
        // the total.
        CostCheck();
    }
    /// <summary>
    /// ChooseBoost1 to ChooseBoost5 only choose which skill the upgrade panel shows: 0 to 3 are
    /// boost skills and 4 is the clip.
    /// </summary>
    void ChooseBoost1(GameObject go)
    {
        currentSkill = 0;
        showUpgradePanel();
    }
    void ChooseBoost2(GameObject go)
    {
        currentSkill = 1;
        showUpgradePanel();
    }
    void ChooseBoost3(GameObject go)
    {
        currentSkill = 2;
        showUpgradePanel();
    }
    void ChooseBoost4(GameObject go)
    {
        Debug.Log("bomb");
        currentSkill = 3;
        showUpgradePanel();
    }
    void ChooseBoost5(GameObject go)
    {
        Debug.Log("auto");
        currentSkill = 4;
        showUpgradePanel();
    }
    /// <summary>
    /// Handler for a choose slot. When the slot ends up unchecked, the boost it showed is found by
    /// sprite name, its tile is unchecked, its free-use flag is cleared if it has charges, and
    /// mChooseCheckCount goes down by one. A slot that is still checked is forced unchecked.
    /// </summary>
    void ChooseSlot(GameObject go)
    {
        if (!go.GetComponent<UICheckbox>().isChecked)
        {
            if (go.GetComponent<UICheckbox>().checkSprite.spriteName == chooseBoost1)
            {
                go.GetComponent<UICheckbox>().isChecked = false;
                m_ChooseBoosts[0].isChecked = false;

                if (DataManager.Instance.m_curMultiCount.Value > 0)
                {
                    CheckChooseBoosts(1, false);
                }
            }
            else if (go.GetComponent<UICheckbox>().checkSprite.spriteName == chooseBoost2)
            {
                go.GetComponent<UICheckbox>().isChecked = false;
                m_ChooseBoosts[1].isChecked = false;

                if (DataManager.Instance.m_curDogCount.Value > 0)
                {
                    CheckChooseBoosts(2, false);
                }
            }
            else if (go.GetComponent<UICheckbox>().checkSprite.spriteName == chooseBoost3)
            {
                go.GetComponent<UICheckbox>().isChecked = false;
                m_ChooseBoosts[2].isChecked = false;

                if (DataManager.Instance.m_curPierceCount.Value > 0)
                {
                    CheckChooseBoosts(3, false);
                }
            }
            else if (go.GetComponent<UICheckbox>().checkSprite.spriteName == chooseBoost4)
            {
                go.GetComponent<UICheckbox>().isChecked = false;
                m_ChooseBoosts[3].isChecked = false;

                if (DataManager.Instance.m_curBombCount.Value > 0)
                {
                    CheckChooseBoosts(4, false);
                }
            }
            mChooseCheckCount -- ;
            print(mChooseCheckCount.ToString());
        }
        else
        {
            go.GetComponent<UICheckbox>().isChecked = false;
        }
        CostCheck();
        // The slot is matched by GameObject name, so renaming "Choose Slot1" or "Choose Slot2" in
        // the scene would stop GameManager's active slot from being cleared.
        if (go.name == "Choose Slot1")
        {
            GameManager.Instance.activeSlot1 = GameManager.bulletOption.NULL;
        }
        else if (go.name == "Choose Slot2")
        {
            GameManager.Instance.activeSlot2 = GameManager.bulletOption.NULL;
        }
    }

    /// <summary>
    /// Called from Update every frame and after each selection change. The preview sprite follows
    /// the checked stone; if several are checked, the highest index wins.
    /// </summary>
    void CostCheck()
    {
        m_nextCostPrice = 0;
        if (m_Stones != null)
        {
            for (int i = 0; i < m_Stones.Length; i++)
            { 
                if (m_Stones[i].isChecked)
                {
					m_spriteStones.GetComponent<UISprite>().spriteName = m_bulletSpriteNames[i];
					m_spriteStones.transform.localScale = m_bulletSpriteScales[i];
					m_bulletUpgradeSprite.spriteName = m_bulletSpriteNames[i];
					m_bulletUpgradeSprite.transform.localScale = m_bulletSpriteScales[i];
                }
            }
        }
        if (m_ChooseBoosts != null)
        {
            // Only tiles 0 to 3 have a price; tile 4 is never counted. Example: prices {10, 20,
            // 30, 40}, shot checked with 0 free charges and dog checked with 2 free charges gives
            // a total of 10.
            for (int i = 0; i < m_ChooseBoosts.Length; i++)
            {
                if (m_ChooseBoosts[i].isChecked)
                {
                    if (i == 0) 
                    {
                        if (DataManager.Instance.m_curMultiCount.Value <= 0)
                        {
                            m_nextCostPrice += m_choosePrices[i];
                        }
                    }                        
                    else if (i == 1) 
                    {
                        if (DataManager.Instance.m_curDogCount.Value <= 0)
                        {
                            m_nextCostPrice += m_choosePrices[i];
                        }
                    }
                    else if (i == 2) 
                    {
                        if (DataManager.Instance.m_curPierceCount.Value <= 0)
                        {
                            m_nextCostPrice += m_choosePrices[i];
                        }
                    }
                    else if (i == 3) 
                    {
                        if (DataManager.Instance.m_curBombCount.Value <= 0)
                        {
                            m_nextCostPrice += m_choosePrices[i];
                        }
                    }
                }
            }
        }
        m_curCostPrice = m_nextCostPrice;
        if (m_coinLabel != null)
        {
            // The label always shows the money; only its colour changes, red when the selection
            // costs more than the player has and yellow otherwise.
            if (m_curCostPrice > (DataManager.Instance.myMoney.Value))
            {
                m_coinLabel.text = (DataManager.Instance.myMoney.Value).ToString();
                m_coinLabel.color = Color.red;
            }
            else
            {
                m_coinLabel.text = (DataManager.Instance.myMoney.Value).ToString();
                m_coinLabel.color = Color.yellow;
            }
        }
        if (m_woolLabel != null)
        {
            m_woolLabel.text = DataManager.Instance.myWool.Value.ToString();
        }

        // Publishes the total and refreshes the lobby's mini slots, so both follow every
        // recomputation.
        DataManager.Instance.CurEquipPrice = (int)m_curCostPrice;
        UILobbyController.Instance.SetMiniSlot();
    }

    /// <summary>
    /// Opens the upgrade confirmation only below level 5 and only if money covers the next level's
    /// price. The charge itself happens in UpgradeClickDelegate.
    /// </summary>
    private void OnBulletUpgradeButtonClick(GameObject go)
    {
        int selectedIdx = (int)GameManager.Instance.itemSlot1;
        int currentLevel = DataManager.Instance.GetWeaponLevel(selectedIdx);
        if (currentLevel < 5)
        {
            // The price is for the target level; for example a weapon at level 2 is quoted
            // GetWeaponPrices(idx, 3).
            int upgradePrice = DataManager.Instance.GetWeaponPrices(selectedIdx, currentLevel + 1);
            int lack = upgradePrice - DataManager.Instance.myMoney.Value;
            if (lack <= 0)
            {
                // The popup is loaded from Resources and parented under the object named "Popup
                // Pos", so that object must exist in the scene.
                GameObject pop = NGUITools.AddChild(GameObject.Find("Popup Pos"), Resources.Load("_UI/Prefeb/Panel Popup") as GameObject);
                pop.GetComponent<UIPopup>().explanationLabel.text = Localization.instance.Get("UpgradeBullet");
                pop.GetComponent<UIPopup>().submitLabel.text = Localization.instance.Get("Upgrade");
                pop.GetComponent<UIPopup>().SetClickDelegate(UpgradeClickDelegate);
            }
            else
            {
               UILobbyController.Instance.lackMoney();
            }
        }
    }
    /// <summary>
    /// On Yes, buys one unit of currentSkill at its skill price if the money suffices; otherwise it
    /// opens a shortage popup whose Yes leads to the coin store through GetCoinClickDelegate.
    /// </summary>
    void BuyClickDelegate(UIPopupState state)
    {
        if (state == UIPopupState.Yes)
        {
            int price = DataManager.Instance.GetSkillPrice(currentSkill);
            int lack = price - DataManager.Instance.myMoney.Value;
            Debug.Log("cost "+price+ " currentSkill"+currentSkill);
            if (lack <= 0)
            {
                DataManager.Instance.myMoney.Value -= price;
                DataManager.Instance.addBulletWithBase(currentSkill, 1);
            }
            else
            {
                GameObject pop = NGUITools.AddChild(GameObject.Find("Popup Pos"), Resources.Load("_UI/Prefeb/Panel Popup") as GameObject);
                pop.GetComponent<UIPopup>().explanationLabel.text = Localization.instance.Get("Coin") + Localization.instance.Get("ShortageMove");
                pop.GetComponent<UIPopup>().submitLabel.text = Localization.instance.Get("Ok");
                pop.GetComponent<UIPopup>().SetClickDelegate(GetCoinClickDelegate);
            }
        }
    }
    /// <summary>
    /// On Yes, maps the selected grade to its weapon index and, below level 5, raises the level,
    /// plays the effect, refreshes the pips and charges the new level's price. Example: level 2
    /// becomes 3, the effect spawns at position 2 and GetWeaponPrices(slot1, 3) is deducted, which
    /// is the price quoted when the popup opened.
    /// </summary>
    void UpgradeClickDelegate(UIPopupState state)
    {
        SoundManager.Instance.PlayEffectSound(SoundManager.EFFECTLIST.BUTTON);

        if (state == UIPopupState.Yes)
        {
            int slot1 = 0;
            int currentLevel = 0;
            // Grade-to-index order here is STONE 0, MACE 1, WEIGHT 2, EGG 3, FRUIT 4, TOOL 5, the
            // same as m_bulletSpriteNames and the unlockBullet methods. Any other grade keeps
            // index 0.
            switch (GameManager.Instance.itemSlot1)
            {
                case GameManager.bulletGrade.STONE:
                    slot1 = 0;
                    break;
                case GameManager.bulletGrade.MACE:
                    slot1 = 1;
                    break;
                case GameManager.bulletGrade.WEIGHT:
                    slot1 = 2;
                    break;
                case GameManager.bulletGrade.EGG:
                    slot1 = 3;
                    break;
                case GameManager.bulletGrade.FRUIT:
                    slot1 = 4;
                    break;
                case GameManager.bulletGrade.TOOL:
                    slot1 = 5;
                    break;
                default:
                    break;
            }
            // The level is checked again here, and the price is read after LevelUpWeapon, so it is
            // the price for the level just reached.
            if (DataManager.Instance.GetWeaponLevel(slot1) < 5)
            {
                DataManager.Instance.LevelUpWeapon(slot1);
                currentLevel = DataManager.Instance.GetWeaponLevel(slot1);
                NGUITools.AddChild(m_bulletUpgradeParticlePos[currentLevel - 1], m_bulletUpgradeParticle);
                SetBulletUpgrade();
                DataManager.Instance.myMoney.Value -= DataManager.Instance.GetWeaponPrices(slot1, currentLevel);
            }
            SoundManager.Instance.PlayEffectSound(SoundManager.EFFECTLIST.UPGRADE);
        }
    }
    /// <summary>
    /// Plays the button sound for any answer, but only Yes opens the coin purchase panel.
    /// </summary>
    void GetCoinClickDelegate(UIPopupState state)
    {
        SoundManager.Instance.PlayEffectSound(SoundManager.EFFECTLIST.BUTTON);
        if (state == UIPopupState.Yes)
        {
            UILobbyController.Instance.ShowCoinInAppPanel();
		}
		
	}

    private void BulletUpgrad()
    {
       
    }

    /// <summary>
    /// Refreshes the pips and the next-level price for the selected weapon, and hides the price and
    /// indicator once level 5 is reached.
    /// </summary>
    private void SetBulletUpgrade()
    {
        int slot1 = (int)GameManager.Instance.itemSlot1;
        int level1 = DataManager.Instance.GetWeaponLevel(slot1);

        for (int i = 0; i < 5; i++)
        {
            if (i < level1)
            {
                NGUITools.SetActive(m_bulletUpgrades[i], true);
            }
            else
            {
                NGUITools.SetActive(m_bulletUpgrades[i], false);
            }
        }
        if (level1 < 5)
        {
            m_bulletUpgradePriceSprite.SetActive(true);
            m_bulletUpgradePriceLabel.enabled = true;
            // Shows the price of the next level, for example GetWeaponPrices(slot1, 4) at level 3,
            // matching what OnBulletUpgradeButtonClick checks.
            m_bulletUpgradePriceLabel.text = DataManager.Instance.GetWeaponPrices(slot1, level1 + 1).ToString();
            m_bulletUpgradeIndicator.SetActive(true);
        }
        else
        {
            m_bulletUpgradePriceSprite.SetActive(false);
            m_bulletUpgradePriceLabel.enabled = false;
            m_bulletUpgradeIndicator.SetActive(false);
        }
    }
    /// <summary>
    /// unlockBullet2 to unlockBullet6 share one pattern: persist the unlock flag, select that grade
    /// and record it as prevWeapon, check only its stone, hide its price, lock and cover, then
    /// refresh the model and cost.
    /// </summary>
    public void unlockBullet2() {
        Debug.Log("unlock bullet2");
        int weapon = 1;
        SetBulletUnLockData(weapon);
        GameManager.Instance.itemSlot1 = GameManager.bulletGrade.MACE;
        DataManager.Instance.prevWeapon = (int)GameManager.Instance.itemSlot1;
        // Every stone is unchecked first so only the new weapon stays checked and CostCheck picks
        // its sprite.
        foreach (UICheckbox _btn in m_Stones)
        {
            _btn.isChecked = false;
        }
        m_Stones[weapon].isChecked = true;
        NGUITools.SetActive(m_Stones[weapon].gameObject.transform.FindChild("Coin").gameObject, false);
        NGUITools.SetActive(m_Stones[weapon].gameObject.transform.FindChild("Lock").gameObject, false);
        NGUITools.SetActive(m_Stones[weapon].gameObject.transform.FindChild("Sprite").gameObject, false);
        SetBulletModel();
        CostCheck();
    }
    /// <summary>
    /// Weapon index 2, WEIGHT; same steps as unlockBullet2.
    /// </summary>
    public void unlockBullet3() {
        Debug.Log("unlock bullet3");
        int weapon = 2;
        SetBulletUnLockData(weapon);
        GameManager.Instance.itemSlot1 = GameManager.bulletGrade.WEIGHT;
        DataManager.Instance.prevWeapon = (int)GameManager.Instance.itemSlot1;
        foreach (UICheckbox _btn in m_Stones)
        {
            _btn.isChecked = false;
        }
        m_Stones[weapon].isChecked = true;
        NGUITools.SetActive(m_Stones[weapon].gameObject.transform.FindChild("Coin").gameObject, false);
        NGUITools.SetActive(m_Stones[weapon].gameObject.transform.FindChild("Lock").gameObject, false);
        NGUITools.SetActive(m_Stones[weapon].gameObject.transform.FindChild("Sprite").gameObject, false);
        SetBulletModel();
        CostCheck();
    }
    /// <summary>
    /// Weapon index 3 is EGG, matching the grade order used by UpgradeClickDelegate.
    /// </summary>
    public void unlockBullet4() {
        Debug.Log("unlock bullet4");
        int weapon = 3;
        SetBulletUnLockData(weapon);
        GameManager.Instance.itemSlot1 = GameManager.bulletGrade.EGG;
        DataManager.Instance.prevWeapon = (int)GameManager.Instance.itemSlot1;
        foreach (UICheckbox _btn in m_Stones)
        {
            _btn.isChecked = false;
        }
        m_Stones[weapon].isChecked = true;
        NGUITools.SetActive(m_Stones[weapon].gameObject.transform.FindChild("Coin").gameObject, false);
        NGUITools.SetActive(m_Stones[weapon].gameObject.transform.FindChild("Lock").gameObject, false);
        NGUITools.SetActive(m_Stones[weapon].gameObject.transform.FindChild("Sprite").gameObject, false);
        SetBulletModel();
        CostCheck();
    }
    /// <summary>
    /// Weapon index 4, FRUIT; SetBulletModel then shows a random fruit variant.
    /// </summary>
    public void unlockBullet5() {
        Debug.Log("unlock bullet5");
        int weapon = 4;
        SetBulletUnLockData(weapon);
        GameManager.Instance.itemSlot1 = GameManager.bulletGrade.FRUIT;
        DataManager.Instance.prevWeapon = (int)GameManager.Instance.itemSlot1;

        foreach (UICheckbox _btn in m_Stones)
        {
            _btn.isChecked = false;
        }
        m_Stones[weapon].isChecked = true;
        NGUITools.SetActive(m_Stones[weapon].gameObject.transform.FindChild("Coin").gameObject, false);
        NGUITools.SetActive(m_Stones[weapon].gameObject.transform.FindChild("Lock").gameObject, false);
        NGUITools.SetActive(m_Stones[weapon].gameObject.transform.FindChild("Sprite").gameObject, false);
        SetBulletModel();
        CostCheck();
    }
    /// <summary>
    /// Weapon index 5, TOOL; SetBulletModel then shows a random tool variant.
    /// </summary>
    public void unlockBullet6()
    {
        Debug.Log("unlock bullet6");
        int weapon = 5;
        SetBulletUnLockData(weapon);
        GameManager.Instance.itemSlot1 = GameManager.bulletGrade.TOOL;
        DataManager.Instance.prevWeapon = (int)GameManager.Instance.itemSlot1;

        foreach (UICheckbox _btn in m_Stones)
        {
            _btn.isChecked = false;
        }
        m_Stones[weapon].isChecked = true;
        NGUITools.SetActive(m_Stones[weapon].gameObject.transform.FindChild("Coin").gameObject, false);
        NGUITools.SetActive(m_Stones[weapon].gameObject.transform.FindChild("Lock").gameObject, false);
        NGUITools.SetActive(m_Stones[weapon].gameObject.transform.FindChild("Sprite").gameObject, false);
        SetBulletModel();
        CostCheck();
    }

    /// <summary>
    /// Boost skills open the panel only at levels 1 to 4, so they are skipped while locked (0) or
    /// maxed (5). The clip opens at level 0 too, where the panel offers its unlock, and is skipped
    /// only at 5.
    /// </summary>
    void showUpgradePanel()
    {
        if (currentSkill < 4)
        {
            int allLevel = DataManager.Instance.GetUnlockSkills(currentSkill);
            if (allLevel == 0 || allLevel == 5)
            {
                return;
            }
            refreshUpgradePanel();
            NGUITools.SetActive(m_skillUpgradePanel, true);
        }
        else 
        {
            int clipLv = DataManager.Instance.clipLevel;
            if (clipLv == 5)
            {
                return;
            }
            refreshUpgradePanel();
            NGUITools.SetActive(m_skillUpgradePanel, true);
        }
    }
    /// <summary>
    /// Fills the panel for currentSkill. The percentage shown is for the next level, but the coin
    /// price is indexed by the current level. Example: at level 2 the text uses
    /// skillUpgradePercentage[s, 3] and the price skillUpgradeMoney[s, 2], which is exactly what
    /// upSkill charges.
    /// </summary>
    public void refreshUpgradePanel()
    {
        if (currentSkill < 4)
        {
            m_skillUpgradePanel.transform.FindChild("item").GetComponent<UISlicedSprite>().spriteName = skillItem[currentSkill];
            int allLevel = DataManager.Instance.GetUnlockSkills(currentSkill);
            m_skillUpgradePanel.transform.FindChild("Level").GetComponent<UILabel>().text = "Lv " + allLevel;
            if (allLevel < 5)
            {
                m_skillUpgradePanel.transform.FindChild("Description").GetComponent<UILabel>().text = "Lv " + allLevel + " -> Lv" + (allLevel + 1);
                m_skillUpgradePanel.transform.FindChild("upText").GetComponent<UILabel>().text = ("攻击力提升" + DataManager.Instance.skillUpgradePercentage[currentSkill, allLevel + 1] + "%");
                m_skillUpgradePanel.transform.FindChild("Price Label1").GetComponent<UILabel>().text = "" + DataManager.Instance.skillUpgradeMoney[currentSkill, allLevel];
                NGUITools.SetActive(m_skillUpgradePanel.transform.FindChild("upButton").gameObject, true);
                NGUITools.SetActive(m_skillUpgradePanel.transform.FindChild("CoinSprite1").gameObject, true);
                NGUITools.SetActive(m_skillUpgradePanel.transform.FindChild("Price Label1").gameObject, true);
                NGUITools.SetActive(m_skillUpgradePanel.transform.FindChild("buyButton").gameObject, true);
                NGUITools.SetActive(m_skillUpgradePanel.transform.FindChild("CoinSprite2").gameObject, true);
                NGUITools.SetActive(m_skillUpgradePanel.transform.FindChild("Price Label2").gameObject, true);
                // The second price is the buy-with-premium price: skillUpgradeCash when
                // moneySystem is 0, skillUpgradeCashAlter otherwise, each with a matching currency
                // icon.
                if (GameManager.moneySystem == 0)
                {
                    m_skillUpgradePanel.transform.FindChild("CoinSprite2").GetComponent<UISprite>().spriteName = "diamond";
                    m_skillUpgradePanel.transform.FindChild("Price Label2").GetComponent<UILabel>().text = "" + DataManager.Instance.skillUpgradeCash[currentSkill];
                }
                else
                {
                    m_skillUpgradePanel.transform.FindChild("CoinSprite2").GetComponent<UISprite>().spriteName = "wool1";
                    m_skillUpgradePanel.transform.FindChild("Price Label2").GetComponent<UILabel>().text = "" + DataManager.Instance.skillUpgradeCashAlter[currentSkill];
                }
            }
            else {
                m_skillUpgradePanel.transform.FindChild("Description").GetComponent<UILabel>().text = "满级";
                m_skillUpgradePanel.transform.FindChild("upText").GetComponent<UILabel>().text = ("攻击力提升" + DataManager.Instance.skillUpgradePercentage[currentSkill, allLevel] + "%");
                NGUITools.SetActive(m_skillUpgradePanel.transform.FindChild("upButton").gameObject, false);
                NGUITools.SetActive(m_skillUpgradePanel.transform.FindChild("buyButton").gameObject, false);
                NGUITools.SetActive(m_skillUpgradePanel.transform.FindChild("CoinSprite1").gameObject, false);
                NGUITools.SetActive(m_skillUpgradePanel.transform.FindChild("CoinSprite2").gameObject, false);
                NGUITools.SetActive(m_skillUpgradePanel.transform.FindChild("Price Label1").gameObject, false);
                NGUITools.SetActive(m_skillUpgradePanel.transform.FindChild("Price Label2").gameObject, false);
            }
        }
        else
        {
            // The clip uses row 4 of skillUpgradeMoney, so that table needs at least five rows and
            // a column for each clip level from 0 to 4.
            m_skillUpgradePanel.transform.FindChild("item").GetComponent<UISlicedSprite>().spriteName = "auto";
            int autolv = DataManager.Instance.clipLevel;
            m_skillUpgradePanel.transform.FindChild("Level").GetComponent<UILabel>().text = "Lv " + autolv;
            // The coin price shows below level 5 (the level-5 branch hides it); the buy price never shows.
            NGUITools.SetActive(m_skillUpgradePanel.transform.FindChild("upButton").gameObject, true);
            NGUITools.SetActive(m_skillUpgradePanel.transform.FindChild("CoinSprite1").gameObject, true);
            NGUITools.SetActive(m_skillUpgradePanel.transform.FindChild("Price Label1").gameObject, true);
            NGUITools.SetActive(m_skillUpgradePanel.transform.FindChild("buyButton").gameObject, false);
            NGUITools.SetActive(m_skillUpgradePanel.transform.FindChild("CoinSprite2").gameObject, false);
            NGUITools.SetActive(m_skillUpgradePanel.transform.FindChild("Price Label2").gameObject, false);
            if (autolv == 0)
            {
                m_skillUpgradePanel.transform.FindChild("Description").GetComponent<UILabel>().text = "Lv " + autolv + " -> Lv" + (autolv + 1);
                m_skillUpgradePanel.transform.FindChild("upText").GetComponent<UILabel>().text = ("解锁自动换弹");
                m_skillUpgradePanel.transform.FindChild("Price Label1").GetComponent<UILabel>().text = "" + DataManager.Instance.skillUpgradeMoney[currentSkill, autolv];
            }
            else if (autolv == 5)
            {
                m_skillUpgradePanel.transform.FindChild("Description").GetComponent<UILabel>().text = "满级";
                m_skillUpgradePanel.transform.FindChild("upText").GetComponent<UILabel>().text = ("扩大换弹量和弹仓");
                NGUITools.SetActive(m_skillUpgradePanel.transform.FindChild("upButton").gameObject, false);
                NGUITools.SetActive(m_skillUpgradePanel.transform.FindChild("CoinSprite1").gameObject, false);
                NGUITools.SetActive(m_skillUpgradePanel.transform.FindChild("Price Label1").gameObject, false);
            }
            else
            {
                m_skillUpgradePanel.transform.FindChild("Description").GetComponent<UILabel>().text = "Lv " + autolv + " -> Lv" + (autolv + 1);
                m_skillUpgradePanel.transform.FindChild("upText").GetComponent<UILabel>().text = ("扩大换弹量和弹仓");
                m_skillUpgradePanel.transform.FindChild("Price Label1").GetComponent<UILabel>().text = "" + DataManager.Instance.skillUpgradeMoney[currentSkill, autolv];
            }
        }
    }

    /// <summary>
    /// Charges skillUpgradeMoney[currentSkill, currentLevel] and raises the level by one. If money
    /// is short, the panel closes and the lobby's lack-of-money prompt appears. The level-5 cap
    /// relies on the panel hiding upButton at that level.
    /// </summary>
    private void upSkill()
    {
        Debug.Log("up skill");
        if (currentSkill < 4)
        {
            int allLevel = DataManager.Instance.GetUnlockSkills(currentSkill);
            int price = DataManager.Instance.skillUpgradeMoney[currentSkill,allLevel];
            if (DataManager.Instance.myMoney.Value -price>=0)
            {
                DataManager.Instance.myMoney.Value -= price;
                DataManager.Instance.SetUnlockSkills(currentSkill, allLevel + 1);
                refreshUpgradePanel();
            }
            else
            {
                NGUITools.SetActive(m_skillUpgradePanel, false);
                UILobbyController.Instance.lackMoney();
            }
        }
        else
        {
            int autolv = DataManager.Instance.clipLevel;
            int price = DataManager.Instance.skillUpgradeMoney[currentSkill, autolv];
            if (DataManager.Instance.myMoney.Value - price >= 0)
            {
                DataManager.Instance.myMoney.Value -= price;
                // The clip level rises before the tables are read, so clipMaxData and clipSizeData
                // need an entry for each level up to 5. Example: level 0 pays skillUpgradeMoney[4,
                // 0] and then takes clipMax and clipSize from entry 1.
                DataManager.Instance.clipLevel++;
                DataManager.Instance.clipMax = DataManager.Instance.clipMaxData[DataManager.Instance.clipLevel];
                DataManager.Instance.clipSize = DataManager.Instance.clipSizeData[DataManager.Instance.clipLevel];
                refreshUpgradePanel();
            }
            else
            {
                NGUITools.SetActive(m_skillUpgradePanel, false);
                UILobbyController.Instance.lackMoney();
            }
        }
    }
    /// <summary>
    /// With moneySystem 0, skills 0 to 3 start a store purchase for their own product and
    /// currentSkill 4 does nothing. Otherwise the price comes from myWool.
    /// </summary>
    private void buySkill() {
        Debug.Log("buy skill");
        if (GameManager.moneySystem == 0)
        {
            if (currentSkill == 0)
            {
                NativeExtention.Instance.InAppPurchase(NativeExtention.EInAppPurchseID.InAppUpgradeSkill1);
            }
            else if (currentSkill == 1)
            {
                NativeExtention.Instance.InAppPurchase(NativeExtention.EInAppPurchseID.InAppUpgradeSkill2);
            }
            else if (currentSkill == 2)
            {
                NativeExtention.Instance.InAppPurchase(NativeExtention.EInAppPurchseID.InAppUpgradeSkill3);
            }
            else if (currentSkill == 3)
            {
                NativeExtention.Instance.InAppPurchase(NativeExtention.EInAppPurchseID.InAppUpgradeSkill4);
            }
        }
        else
        {
            int price = DataManager.Instance.skillUpgradeCashAlter[currentSkill];
            if (DataManager.Instance.myWool.Value - price >= 0)
            {
                // The completion id is the string of 27 plus currentSkill, for example "29" for
                // skill 2. Wool is deducted after the call, and only when the balance covers the
                // price.
                NativeExtention.Instance.CompleteInAppPurchase("" + (27 + currentSkill));
                DataManager.Instance.myWool.Value -= price;
            }
            else
            {
                NGUITools.SetActive(m_skillUpgradePanel, false);
                UILobbyController.Instance.lackWool();
            }
        }
    }
}
