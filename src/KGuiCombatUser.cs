/*
 * Drives the in-combat player UI: a factory panel for choosing and buying units, the ammo and
 * money readouts, the rank label and the contact hint badges. InitPanel must run first, because it
 * subscribes the message handlers that deliver player info, ammo names, unit selection and
 * purchase-panel open and close, and it builds the name-to-entry map that OnSelectUnit and Update
 * index. Reset then picks which HUD pieces the factory panel hides and selects a default unit.
 * While the factory panel is open, Update recomputes every unit's purchase state every 0.1 seconds
 * and redraws the selected unit's ammo rows and buttons, the same way OnSelectUnit does on demand.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class KGuiCombatUser : MonoBehaviour
{
	public GameObject m_playerInfoGO;
	public KGuiTabManager m_factoryTabMgr;
	public KGuiTab m_initFactoryTab;
	public KGuiTabManager m_unitBKTabMgr;
	public KGuiTab m_initUnitBKTab;
	public KGuiFirstUseUnitPanel m_firstUseUnitPanel;
	public GameObject m_leftPanel;
	public GameObject m_rightPanel;
	public GameObject m_fireControl;
	public GameObject m_unitInfoPanel;
	public KGuiUnitParam m_guiMyUnitParam;
	public KGuiUnitParam m_guiEnemyUnitParam;
	public UILabel m_moneyLabel;
	public KGuiRespawnUnit m_guiRespawnUnit;
	private KMsgHandler1<KPlayerInfo> m_msgSyncPlayerInfo;
	private KPlayerInfo m_pi;
	public UILabel m_labelAmmo;
	public UILabel m_labelAmmoCnt;
	public UISprite[] m_iconAmmoList;
	private KMsgHandler2<string, string> m_msgSyncCurrentAmmoName;
	public UILabel m_rank;
	public UILabel m_labelArmorRate;
	public UILabel m_labelArmorValue;
	public UILabel m_labelSpeedRate;
	public UILabel m_labelSpeedValue;
	public UILabel m_labelReloadRate;
	public UILabel m_labelHitRate;
	public UILabel m_labelDetectRate;
	public UILabel m_labelDetectValue;
	public UILabel m_labelRepairRate;
	public UILabel m_labelRepairValue;
	public UILabel m_labelLaserSightCpt;
	public UILabel m_labelLaserInterceptorCpt;
	public UILabel m_labelPlasmaStealthCpt;
	/// <summary>
	/// Refreshes the money label every 0.1 s, while the rank is recomputed only on the 3 s
	/// m_rankTimer below.
	/// </summary>
	private KTimer m_timer = new KTimer(0.1f);
	private KTimer m_rankTimer = new KTimer(3f);
	/// <summary>
	/// Each entry is also keyed in m_mapGuiUnitStatus by its unit-name label text. That text must
	/// match a unit name in the user database, because Update and OnSelectUnit use it for database
	/// lookups.
	/// </summary>
	public List<KGuiUnitBuyInfo> m_unitStatus = new List<KGuiUnitBuyInfo>();
	private Dictionary<string, KGuiUnitBuyInfo> m_mapGuiUnitStatus = new Dictionary<string, KGuiUnitBuyInfo>();
	/// <summary>
	/// Set by OnOpenFactoryPanel and cleared by OnCloseFactoryPanel. It gates the purchase-state
	/// recompute in Update, which then runs at most once per 0.1 s m_updateGuiUnitStatus tick.
	/// </summary>
	private bool m_needUpdateGuiUnitStatus;
	private KTimer m_updateGuiUnitStatus = new KTimer(0.1f);
	/// <summary>
	/// Empty means no selection. It must not be null, because OnSelectUnit and OnUpdateSelectUnit
	/// read its Length.
	/// </summary>
	public string m_curSelectUnit;
	public KGuiString m_msgParam;
	private KMsgHandler1<string> m_msgOnSelectUnit;
	public GameObject m_btnUnlockUnit;
	public GameObject m_btnPurchase;
	public GameObject m_notEnoughMoney;
	public GameObject m_notEnoughAmmo;
	public GameObject m_factoryPanel;
	public UILabel m_timeConsumeLabel;
	public KGuiCombatAmmoItem[] m_guiAmmoItemList;
	public KGuiUnitLockItem[] m_guiUnitLockList;
	private KMsgHandler0 m_msgOpenPurchaseUnitPanel;
	private KMsgHandler0 m_msgOnClosePurchaseUnitPanel;
	public GameObject m_contactHint1;
	public GameObject m_contactHint2;
	public UILabel m_msgHintLabel1;
	public UILabel m_msgHintLabel2;
	public GameObject m_fireBtn;
	public GameObject m_autoFireHint;
	public KGuiCutdownClock m_guiCutdownClock;
	/// <summary>
	/// HUD objects that OnOpenFactoryPanel hides and OnCloseFactoryPanel shows again. It is filled
	/// only by Reset, so before Reset runs opening the panel hides nothing.
	/// </summary>
	private List<GameObject> m_disableUIList = new List<GameObject>();

	/// <summary>
	/// Wires the five message handlers to their methods and fills the unit map. The handlers stay
	/// subscribed until OnDestroy.
	/// </summary>
	public void InitPanel()
	{
		this.m_msgSyncPlayerInfo = new KMsgHandler1<KPlayerInfo>(this.SetGuiPlayerInfo);
		this.m_msgSyncPlayerInfo.SubscribeMsg("SetGuiPlayerInfo", -1);
		this.m_msgSyncCurrentAmmoName = new KMsgHandler2<string, string>(this.SyncCurrentAmmoName);
		this.m_msgSyncCurrentAmmoName.SubscribeMsg("SyncCurrentAmmoName", -1);
		this.m_msgOnSelectUnit = new KMsgHandler1<string>(this.OnSelectUnit);
		this.m_msgOnSelectUnit.SubscribeMsg("OnSelectUnit", -1);
		this.m_msgOpenPurchaseUnitPanel = new KMsgHandler0(this.OpenPurchaseUnitPanel);
		this.m_msgOpenPurchaseUnitPanel.SubscribeMsg("OpenPurchaseUnitPanel", -1);
		this.m_msgOnClosePurchaseUnitPanel = new KMsgHandler0(this.OnCloseUnitPurchasePanel);
		this.m_msgOnClosePurchaseUnitPanel.SubscribeMsg("OnCloseUnitPurchasePanel", -1);
		this.m_firstUseUnitPanel.InitFirstUseUnitPanel();
		for (int i = 0; i != this.m_unitStatus.Count; i++)
		{
			// Dictionary.Add throws if two entries share the same label text, or if InitPanel runs
			// a second time on the same map.
			this.m_mapGuiUnitStatus.Add(this.m_unitStatus[i].m_labelUnitName.text, this.m_unitStatus[i]);
		}
	}

	/// <summary>
	/// Releases the five subscriptions made in InitPanel.
	/// </summary>
	private void OnDestroy()
	{
		KMessageManager.UnSubscribeMsg(this.m_msgSyncPlayerInfo);
		KMessageManager.UnSubscribeMsg(this.m_msgSyncCurrentAmmoName);
		KMessageManager.UnSubscribeMsg(this.m_msgOnSelectUnit);
		KMessageManager.UnSubscribeMsg(this.m_msgOpenPurchaseUnitPanel);
		KMessageManager.UnSubscribeMsg(this.m_msgOnClosePurchaseUnitPanel);
	}

	private void OnEnable()
	{
		// If the factory panel or the purchase panel UI was still visible, the HUD stays hidden
		// when this component is re-enabled, matching what OnOpenFactoryPanel leaves.
		if (this.m_factoryPanel.activeSelf || KGameManager.GetGuiUnitPurchasePanel().m_uiGO.activeSelf)
		{
			KGameManager.Get().m_combatState.m_uiHUD.gameObject.SetActive(false);
		}
		// The purchase panel's root is active only while this component is enabled, since
		// OnDisable turns it off. Whether its UI shows is controlled separately through m_uiGO.
		KGameManager.GetGuiUnitPurchasePanel().gameObject.SetActive(true);
		for (int i = 0; i != this.m_unitStatus.Count; i++)
		{
			// Prices are reloaded from the user database on every enable, so any price change
			// since the last enable shows up here.
			this.m_unitStatus[i].m_priceLabel.text = KGameManager.Get().m_dbUserInfo.GetUnitByName(this.m_unitStatus[i].m_labelUnitName.text).m_price.ToString();
		}
		this.UpdateGuiUnitLockInfo();
	}

	private void OnDisable()
	{
		KGameManager.GetGuiUnitPurchasePanel().gameObject.SetActive(false);
	}

	/// <summary>
	/// Sets each lock item's visuals from the database lock type. Locked units show their gold
	/// unlock cost, permanently unlocked units hide the item, and time-unlocked units show a timer.
	/// </summary>
	public void UpdateGuiUnitLockInfo()
	{
		for (int i = 0; i != this.m_guiUnitLockList.Length; i++)
		{
			KDBUnit unitByName = KGameManager.Get().m_dbUserInfo.GetUnitByName(this.m_guiUnitLockList[i].m_unitName);
			if (unitByName == null)
			{
				// Stops at the first name the database does not know, so later items keep whatever
				// state they had.
				break;
			}
			this.m_guiUnitLockList[i].m_dbUnit = unitByName;
			switch (unitByName.m_eLockType)
			{
			case KDBUnit.ELockType.eLock:
				this.m_guiUnitLockList[i].ShowLockUI();
				this.m_guiUnitLockList[i].m_costGold.text = unitByName.m_costGold.ToString();
				break;
			case KDBUnit.ELockType.eUnlockForever:
				this.m_guiUnitLockList[i].HideGuiLockItem();
				break;
			case KDBUnit.ELockType.eUnlockByTime:
				this.m_guiUnitLockList[i].ShowUnlockTimer();
				break;
			}
		}
	}

	/// <summary>
	/// Stores the player info that Update needs before it refreshes money and rank, and shows that
	/// player's unit stats.
	/// </summary>
	private void SetGuiPlayerInfo(KPlayerInfo _pi)
	{
		this.m_pi = _pi;
		this.m_guiMyUnitParam.UpdateUnitParam(_pi.m_unit);
	}

	/// <summary>
	/// The sprite name is built from the ammo type. For example, type "ap12.7" gives "ammo_ap12.7",
	/// the same default that Reset applies.
	/// </summary>
	public void SyncCurrentAmmoName(string _ammoType, string _ammoName)
	{
		this.m_labelAmmo.text = KLocalizeManager.GetLocalizeAmmoText(_ammoName);
		for (int i = 0; i != this.m_iconAmmoList.Length; i++)
		{
			this.m_iconAmmoList[i].spriteName = "ammo_" + _ammoType;
		}
		this.UpdateAmmoCount();
	}

	private void Update()
	{
		KDBUserInfo dbUserInfo = KGameManager.Get().m_dbUserInfo;
		// One badge count sums online chats, unread chats, pending approvals and new world-chat
		// messages. Both hint badges hide only when the sum is exactly 0.
		int contactCnt = dbUserInfo.m_onlinePersonChatInfo + dbUserInfo.m_unReadChatNum + dbUserInfo.m_waitApproveNum + dbUserInfo.m_newWorldChatNum;
		this.m_msgHintLabel1.text = contactCnt.ToString();
		this.m_msgHintLabel2.text = contactCnt.ToString();
		if (contactCnt == 0)
		{
			this.m_contactHint1.SetActive(false);
			this.m_contactHint2.SetActive(false);
		}
		else
		{
			this.m_contactHint1.SetActive(true);
			this.m_contactHint2.SetActive(true);
		}
		// Checks run in priority order: a locked unit always needs unlocking, then a price above
		// the local player's money, then ammo. For example, a price of 1500 with 1200 money gives
		// eNotEnoughMoney even if ammo is short.
		if (this.m_needUpdateGuiUnitStatus && this.m_updateGuiUnitStatus.Update())
		{
			foreach (KeyValuePair<string, KGuiUnitBuyInfo> keyValuePair in this.m_mapGuiUnitStatus)
			{
				KDBUnit unitByName = KGameManager.Get().m_dbUserInfo.GetUnitByName(keyValuePair.Key);
				if (unitByName.m_eLockType == KDBUnit.ELockType.eLock)
				{
					keyValuePair.Value.m_ePurchaseState = KGuiUnitBuyInfo.EPurchaseState.eNeedUnlock;
				}
				else
				{
					if (unitByName.m_price > KGameManager.Get().m_combatState.m_localPI.m_money)
					{
						keyValuePair.Value.m_ePurchaseState = KGuiUnitBuyInfo.EPurchaseState.eNotEnoughMoney;
					}
					else
					{
						// Ammo counts as short only if every slot is short. A slot without a
						// database ammo entry, or one with minLoad <= quantity, clears the flag.
						// With minLoad 10 and quantities 5 and 20, the second slot clears it. An
						// empty ammo list leaves it true, so the result is eNotEnoughAmmo.
						bool notEnoughAmmo = true;
						for (int i = 0; i != unitByName.m_unitAmmoList.Count; i++)
						{
							KDBUnitAmmo unitAmmo = unitByName.m_unitAmmoList[i];
							if (unitAmmo.m_dbAmmo == null)
							{
								notEnoughAmmo = false;
							}
							else if (unitAmmo.m_minLoad <= unitAmmo.m_dbAmmo.m_quantity)
							{
								notEnoughAmmo = false;
							}
						}
						if (notEnoughAmmo)
						{
							keyValuePair.Value.m_ePurchaseState = KGuiUnitBuyInfo.EPurchaseState.eNotEnoughAmmo;
						}
						else
						{
							keyValuePair.Value.m_ePurchaseState = KGuiUnitBuyInfo.EPurchaseState.eCanPurchase;
						}
					}
				}
			}
			// Redraws the selected unit's rows and buttons with the fresh states, using the same
			// logic as OnSelectUnit. Keep the two in step when changing either.
			if (this.m_curSelectUnit != string.Empty)
			{
				KDBUnit selectDBUnit = KGameManager.Get().m_dbUserInfo.GetUnitByName(this.m_curSelectUnit);
				KCombatState combatState = KGameManager.Get().m_combatState;
				// "F1" rounds to one decimal, so 12.345 shows as "12.3" followed by the localized
				// seconds text.
				this.m_timeConsumeLabel.text = combatState.GetUnitProduceTime(selectDBUnit, combatState.m_localPI).ToString("F1") + KLocalizeManager.GetLocalizeText("eDesc_Sec");
				for (int j = 0; j != this.m_guiAmmoItemList.Length; j++)
				{
					// Ammo rows beyond the unit's ammo list are hidden. Each remaining row shows
					// that slot's ammo.
					if (j >= selectDBUnit.m_unitAmmoList.Count)
					{
						this.m_guiAmmoItemList[j].gameObject.SetActive(false);
					}
					else
					{
						this.m_guiAmmoItemList[j].gameObject.SetActive(true);
						if (selectDBUnit.m_unitAmmoList[j].m_dbAmmo == null)
						{
							this.m_guiAmmoItemList[j].ShowNoNeedBuy();
						}
						else
						{
							this.m_guiAmmoItemList[j].ShowBuyBtn();
						}
						this.m_guiAmmoItemList[j].m_ammoName.m_param1 = selectDBUnit.m_unitAmmoList[j].m_ammoName;
						this.m_guiAmmoItemList[j].m_ammoNameLabel.text = KLocalizeManager.GetLocalizeAmmoText(selectDBUnit.m_unitAmmoList[j].m_ammoName);
						// Slots without a database ammo entry show the unit's own damage and
						// minimum load. Other slots show the stock's damage and the quantity
						// owned.
						if (selectDBUnit.m_unitAmmoList[j].m_dbAmmo == null)
						{
							this.m_guiAmmoItemList[j].m_ammoDamageLabel.text = selectDBUnit.m_unitAmmoList[j].m_damage.ToString();
							this.m_guiAmmoItemList[j].m_ammoCountLabel.text = selectDBUnit.m_unitAmmoList[j].m_minLoad.ToString();
						}
						else
						{
							this.m_guiAmmoItemList[j].m_ammoDamageLabel.text = selectDBUnit.m_unitAmmoList[j].m_dbAmmo.m_damage.ToString();
							this.m_guiAmmoItemList[j].m_ammoCountLabel.text = selectDBUnit.m_unitAmmoList[j].m_dbAmmo.m_quantity.ToString();
						}
					}
				}
				// The indexer throws if the selected name is not a key in the map.
				KGuiUnitBuyInfo kguiUnitBuyInfo = this.m_mapGuiUnitStatus[this.m_curSelectUnit];
				switch (kguiUnitBuyInfo.m_ePurchaseState)
				{
				case KGuiUnitBuyInfo.EPurchaseState.eNeedUnlock:
					this.m_btnUnlockUnit.SetActive(true);
					this.m_btnPurchase.SetActive(false);
					this.m_notEnoughAmmo.SetActive(false);
					this.m_notEnoughMoney.SetActive(false);
					break;
				case KGuiUnitBuyInfo.EPurchaseState.eCanPurchase:
					this.m_btnUnlockUnit.SetActive(false);
					this.m_btnPurchase.SetActive(true);
					this.m_notEnoughAmmo.SetActive(false);
					this.m_notEnoughMoney.SetActive(false);
					break;
				case KGuiUnitBuyInfo.EPurchaseState.eNotEnoughAmmo:
					this.m_btnUnlockUnit.SetActive(false);
					this.m_btnPurchase.SetActive(false);
					this.m_notEnoughAmmo.SetActive(true);
					this.m_notEnoughMoney.SetActive(false);
					break;
				case KGuiUnitBuyInfo.EPurchaseState.eNotEnoughMoney:
					this.m_btnUnlockUnit.SetActive(false);
					this.m_btnPurchase.SetActive(false);
					this.m_notEnoughAmmo.SetActive(false);
					this.m_notEnoughMoney.SetActive(true);
					break;
				}
			}
		}
		// Money and rank need player info from SetGuiPlayerInfo. Until it arrives, only the badges
		// and the factory panel update.
		if (this.m_pi == null)
		{
			return;
		}
		if (this.m_timer.Update())
		{
			this.m_moneyLabel.text = "$ " + this.m_pi.m_money;
		}
		if (this.m_rankTimer.Update())
		{
			this.Rank();
		}
	}

	/// <summary>
	/// Ranks non-audience players by score + kills - deaths and shows the local player's place.
	/// Equal totals share a rank, and ranks have no gaps.
	/// </summary>
	private void Rank()
	{
		KPlayerInfo[] playerInfoArray = KGameManager.Get().m_playerListTrans.GetComponentsInChildren<KPlayerInfo>();
		SortedDictionary<int, List<KPlayerInfo>> rankTable = new SortedDictionary<int, List<KPlayerInfo>>();
		for (int i = 0; i != playerInfoArray.Length; i++)
		{
			KPlayerInfo pi = playerInfoArray[i];
			if (pi.m_ePlayerRole != KPlayerInfo.EPlayerRole.eAudience)
			{
				// For example, score 10, kills 3 and deaths 5 give a key of 8.
				int key = pi.m_score + pi.m_killCnt - pi.m_deadCnt;
				List<KPlayerInfo> list;
				if (rankTable.TryGetValue(key, out list))
				{
					list.Add(pi);
				}
				else
				{
					list = new List<KPlayerInfo>();
					list.Add(pi);
					rankTable.Add(key, list);
				}
			}
		}
		// SortedDictionary iterates keys in ascending order, so the lowest key gets rank = number
		// of distinct keys. With keys 5, 12, 12 and 20 there are 3 distinct keys: 5 is rank 3,
		// both 12s are rank 2, and 20 is rank 1.
		int rankIndex = rankTable.Count;
		int rankCnt = 0;
		foreach (KeyValuePair<int, List<KPlayerInfo>> keyValuePair in rankTable)
		{
			foreach (KPlayerInfo pi in keyValuePair.Value)
			{
				int rank = rankIndex - rankCnt;
				if (pi == KGameManager.Get().m_combatState.m_localPI)
				{
					this.m_rank.text = rank.ToString();
					// If the local player is not in the table, for example as audience, the label
					// keeps its old value.
					return;
				}
			}
			rankCnt++;
		}
	}

	/// <summary>
	/// Restores the default readouts and rebuilds the list of HUD pieces the factory panel hides.
	/// The fire control is shown and included in that list only when touch UI is enabled.
	/// </summary>
	public void Reset()
	{
		this.m_disableUIList.Clear();
		KGuiPlayerSetting guiPlayerSetting = KGameManager.GetGuiPlayerSetting();
		if (guiPlayerSetting.m_showTouchUI)
		{
			this.m_fireControl.SetActive(true);
			this.m_disableUIList.Add(this.m_fireControl);
			this.m_disableUIList.Add(this.m_leftPanel);
			this.m_disableUIList.Add(this.m_rightPanel);
			this.m_disableUIList.Add(this.m_unitInfoPanel);
			this.m_disableUIList.Add(KGameManager.Get().m_combatState.m_uiHUD.gameObject);
			this.m_disableUIList.Add(KGameManager.Get().m_combatState.m_guiMiniMap.gameObject);
		}
		else
		{
			this.m_fireControl.SetActive(false);
			this.m_disableUIList.Add(this.m_leftPanel);
			this.m_disableUIList.Add(this.m_rightPanel);
			this.m_disableUIList.Add(this.m_unitInfoPanel);
			this.m_disableUIList.Add(KGameManager.Get().m_combatState.m_uiHUD.gameObject);
			this.m_disableUIList.Add(KGameManager.Get().m_combatState.m_guiMiniMap.gameObject);
		}
		this.m_guiMyUnitParam.Reset(false);
		this.m_guiEnemyUnitParam.gameObject.SetActive(false);
		// Placeholder text until the first money tick after player info arrives.
		this.m_moneyLabel.text = "$ 3000";
		for (int i = 0; i != this.m_iconAmmoList.Length; i++)
		{
			this.m_iconAmmoList[i].spriteName = "ammo_ap12.7";
		}
		this.m_labelAmmo.text = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_None);
		this.m_labelAmmoCnt.text = "0" + KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_Round);
		this.m_rank.text = "1";
		this.m_factoryTabMgr.ActiveTab(this.m_initFactoryTab);
		// Requires "BadBoy" to exist both as a map key and in the user database.
		this.OnSelectUnit("BadBoy");
		this.m_unitBKTabMgr.ActiveTab(this.m_initUnitBKTab);
	}

	/// <summary>
	/// Redraws the current selection, for example after data changed. It does nothing when nothing
	/// is selected.
	/// </summary>
	public void OnUpdateSelectUnit()
	{
		if (this.m_curSelectUnit.Length != 0)
		{
			this.OnSelectUnit(this.m_curSelectUnit);
		}
	}

	/// <summary>
	/// Hides the previous unit's attribute panel, records the new selection and fills the detail
	/// labels. It also sets the button set from the unit's last computed purchase state.
	/// </summary>
	private void OnSelectUnit(string _selectUnitName)
	{
		if (this.m_curSelectUnit.Length != 0)
		{
			this.m_mapGuiUnitStatus[this.m_curSelectUnit].m_unitAttrPanel.gameObject.SetActive(false);
		}
		this.m_curSelectUnit = _selectUnitName;
		KDBUnit unitByName = KGameManager.Get().m_dbUserInfo.GetUnitByName(this.m_curSelectUnit);
		this.m_msgParam.m_param1 = unitByName.m_unitName;
		KCombatState combatState = KGameManager.Get().m_combatState;
		// Without a local player the selection is still stored, but the labels keep their old
		// values.
		if (combatState.m_localPI == null)
		{
			return;
		}
		this.m_timeConsumeLabel.text = combatState.GetUnitProduceTime(unitByName, combatState.m_localPI).ToString("F1") + KLocalizeManager.GetLocalizeText("eDesc_Sec");
		this.m_labelArmorRate.text = "+" + unitByName.m_totalBonusArmor + "%";
		// Displayed value = base * (1 + bonus% / 100). For example, health 1000 with a 20% armor
		// bonus gives 1000 * 1.2 = "1200.0".
		this.m_labelArmorValue.text = (unitByName.m_health * (1f + unitByName.m_totalBonusArmor * 0.01f)).ToString("f1");
		this.m_labelSpeedRate.text = "+" + unitByName.m_totalBonusSpeed + "%";
		this.m_labelSpeedValue.text = (unitByName.m_speed * (1f + unitByName.m_totalBonusSpeed * 0.01f)).ToString("f1");
		this.m_labelReloadRate.text = "+" + unitByName.m_totalBonusReloadSpeed + "%";
		this.m_labelHitRate.text = "+" + unitByName.m_totalBonusHitRate + "%";
		this.m_labelDetectRate.text = "+" + unitByName.m_totalBonusDetectRange + "%";
		this.m_labelDetectValue.text = (unitByName.m_detectRange * (1f + unitByName.m_totalBonusDetectRange * 0.01f)).ToString("f1");
		this.m_labelRepairRate.text = "+" + unitByName.m_totalRepairSpeed + "%";
		this.m_labelRepairValue.text = (unitByName.m_repairSpeed * (1f + unitByName.m_totalRepairSpeed * 0.01f)).ToString("f1");
		// m_mountFlag bits: 1 is the laser sight, 2 the laser interceptor and 4 the plasma
		// stealth. Each shows "installed" or "none".
		if ((unitByName.m_mountFlag & 1) != 0)
		{
			this.m_labelLaserSightCpt.text = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_Install);
		}
		else
		{
			this.m_labelLaserSightCpt.text = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_None);
		}
		if ((unitByName.m_mountFlag & 2) != 0)
		{
			this.m_labelLaserInterceptorCpt.text = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_Install);
		}
		else
		{
			this.m_labelLaserInterceptorCpt.text = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_None);
		}
		if ((unitByName.m_mountFlag & 4) != 0)
		{
			this.m_labelPlasmaStealthCpt.text = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_Install);
		}
		else
		{
			this.m_labelPlasmaStealthCpt.text = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_None);
		}
		for (int i = 0; i != this.m_guiAmmoItemList.Length; i++)
		{
			if (i >= unitByName.m_unitAmmoList.Count)
			{
				this.m_guiAmmoItemList[i].gameObject.SetActive(false);
			}
			else
			{
				this.m_guiAmmoItemList[i].gameObject.SetActive(true);
				if (unitByName.m_unitAmmoList[i].m_dbAmmo == null)
				{
					this.m_guiAmmoItemList[i].ShowNoNeedBuy();
				}
				else
				{
					this.m_guiAmmoItemList[i].ShowBuyBtn();
				}
				this.m_guiAmmoItemList[i].m_ammoName.m_param1 = unitByName.m_unitAmmoList[i].m_ammoName;
				this.m_guiAmmoItemList[i].m_ammoNameLabel.text = KLocalizeManager.GetLocalizeAmmoText(unitByName.m_unitAmmoList[i].m_ammoName);
				if (unitByName.m_unitAmmoList[i].m_dbAmmo == null)
				{
					this.m_guiAmmoItemList[i].m_ammoDamageLabel.text = unitByName.m_unitAmmoList[i].m_damage.ToString();
					this.m_guiAmmoItemList[i].m_ammoCountLabel.text = unitByName.m_unitAmmoList[i].m_minLoad.ToString();
				}
				else
				{
					this.m_guiAmmoItemList[i].m_ammoDamageLabel.text = unitByName.m_unitAmmoList[i].m_dbAmmo.m_damage.ToString();
					this.m_guiAmmoItemList[i].m_ammoCountLabel.text = unitByName.m_unitAmmoList[i].m_dbAmmo.m_quantity.ToString();
				}
			}
		}
		// The purchase state comes from the last recompute in Update, so it can be up to one tick
		// old or unset before the panel was first opened.
		KGuiUnitBuyInfo kguiUnitBuyInfo = this.m_mapGuiUnitStatus[this.m_curSelectUnit];
		kguiUnitBuyInfo.ShowUnitAttr();
		switch (kguiUnitBuyInfo.m_ePurchaseState)
		{
		case KGuiUnitBuyInfo.EPurchaseState.eNeedUnlock:
			this.m_btnUnlockUnit.SetActive(true);
			this.m_btnPurchase.SetActive(false);
			this.m_notEnoughAmmo.SetActive(false);
			this.m_notEnoughMoney.SetActive(false);
			break;
		case KGuiUnitBuyInfo.EPurchaseState.eCanPurchase:
			this.m_btnUnlockUnit.SetActive(false);
			this.m_btnPurchase.SetActive(true);
			this.m_notEnoughAmmo.SetActive(false);
			this.m_notEnoughMoney.SetActive(false);
			break;
		case KGuiUnitBuyInfo.EPurchaseState.eNotEnoughAmmo:
			this.m_btnUnlockUnit.SetActive(false);
			this.m_btnPurchase.SetActive(false);
			this.m_notEnoughAmmo.SetActive(true);
			this.m_notEnoughMoney.SetActive(false);
			break;
		case KGuiUnitBuyInfo.EPurchaseState.eNotEnoughMoney:
			this.m_btnUnlockUnit.SetActive(false);
			this.m_btnPurchase.SetActive(false);
			this.m_notEnoughAmmo.SetActive(false);
			this.m_notEnoughMoney.SetActive(true);
			break;
		}
	}

	/// <summary>
	/// Refreshes the selection, leaves top view, shows the factory panel and hides the HUD pieces
	/// gathered by Reset.
	/// </summary>
	public void OnOpenFactoryPanel()
	{
		this.OnUpdateSelectUnit();
		if (KGameManager.Get().m_combatState.m_guiMiniMap.m_isTopView)
		{
			KGameManager.Get().m_combatState.OnTurnOffTopView();
		}
		this.m_factoryPanel.SetActive(true);
		// The purchase and warning objects are hidden until Update's next status pass, which the
		// flag below enables within 0.1 s. The unlock button keeps the state OnUpdateSelectUnit
		// gave it.
		this.m_btnPurchase.SetActive(false);
		this.m_notEnoughAmmo.SetActive(false);
		this.m_notEnoughMoney.SetActive(false);
		this.m_needUpdateGuiUnitStatus = true;
		this.m_firstUseUnitPanel.gameObject.SetActive(false);
		for (int i = 0; i != this.m_disableUIList.Count; i++)
		{
			this.m_disableUIList[i].SetActive(false);
		}
	}

	/// <summary>
	/// Reverses OnOpenFactoryPanel: stops the status recompute and shows the gathered HUD pieces
	/// again.
	/// </summary>
	public void OnCloseFactoryPanel()
	{
		this.m_factoryPanel.SetActive(false);
		this.m_needUpdateGuiUnitStatus = false;
		for (int i = 0; i != this.m_disableUIList.Count; i++)
		{
			this.m_disableUIList[i].SetActive(true);
		}
	}

	public void UpdateAmmoCount()
	{
		// Reads m_localPI without a null check, so a local player must exist. A missing unit
		// leaves the label unchanged.
		KUnit unit = KGameManager.Get().m_combatState.m_localPI.m_unit;
		if (unit != null)
		{
			this.m_labelAmmoCnt.text = unit.m_fireCtlSysCpt.GetCurrentAmmoCount() + KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_Round);
		}
	}

	/// <summary>
	/// Swaps the factory panel for the purchase panel bound to the selected unit.
	/// OnCloseUnitPurchasePanel swaps back.
	/// </summary>
	private void OpenPurchaseUnitPanel()
	{
		this.m_factoryPanel.SetActive(false);
		KDBUnit unitByName = KGameManager.Get().m_dbUserInfo.GetUnitByName(this.m_curSelectUnit);
		KGameManager.GetGuiUnitPurchasePanel().BindUnit(unitByName);
		KGameManager.GetGuiUnitPurchasePanel().gameObject.SetActive(true);
		KGameManager.GetGuiUnitPurchasePanel().m_uiGO.SetActive(true);
		this.m_playerInfoGO.SetActive(false);
	}

	private void OnCloseUnitPurchasePanel()
	{
		// Restores the factory view only while the active game state is the combat state. Lock
		// info is reloaded because the purchase panel may have changed it.
		if (KGameManager.Get().m_actGameState == KGameManager.Get().m_combatState)
		{
			this.m_factoryPanel.SetActive(true);
			KGameManager.GetGuiUnitPurchasePanel().m_uiGO.SetActive(false);
			this.m_playerInfoGO.SetActive(true);
			this.UpdateGuiUnitLockInfo();
		}
	}

	/// <summary>
	/// Auto fire shows the hint in place of the fire button. Manual fire shows the button again.
	/// </summary>
	public void SetAutoFireState(bool _isAutoFire)
	{
		if (_isAutoFire)
		{
			this.m_autoFireHint.SetActive(true);
			this.m_fireBtn.SetActive(false);
		}
		else
		{
			this.m_autoFireHint.SetActive(false);
			this.m_fireBtn.SetActive(true);
		}
	}

	/// <summary>
	/// Each Begin/End pair passes true and then false to the camera's clockwise or
	/// counter-clockwise rotation call.
	/// </summary>
	private void OnBeginRotateCW()
	{
		KGameManager.Get().m_combatState.m_rtsCam.OnRotCamCW(true);
	}

	private void OnEndRotateCW()
	{
		KGameManager.Get().m_combatState.m_rtsCam.OnRotCamCW(false);
	}

	private void OnBeginRotateCCW()
	{
		KGameManager.Get().m_combatState.m_rtsCam.OnRotCamCCW(true);
	}

	private void OnEndRotateCCW()
	{
		KGameManager.Get().m_combatState.m_rtsCam.OnRotCamCCW(false);
	}
}
