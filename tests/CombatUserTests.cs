/*
 * Builds on the offline combat scene that SceneTest creates fresh for each test and checks the
 * scoreboard and the local player's combat panel. The tests press buttons through SendMessage or
 * emitted messages, advance the engine with Run, and assert on label text and active flags. Steps
 * that only land after a refresh frame are followed by at least one Run before their assertions.
 * Errors the game logs offline are read from the captured m_errors.
 */
using System;
using Xunit;

/// <summary> The scoreboard and the local player's combat panel in an offline match. </summary>
public class CombatUserTests : SceneTest
{
	/// <summary>
	/// Flattens a record into one string so one array comparison checks a whole board.
	/// </summary>
	static string Row(KGuiPlayerRecord _record)
	{
		// The friend text is added only while its label is enabled, so "3 Rookie" means no friend
		// text is shown.
		return _record.m_rank.text + " " + _record.m_name.text + (_record.m_friendDesc.enabled ? " " + _record.m_friendDesc.text : "");
	}

	[Fact]
	public void ScoreboardRanksPlayersAsksFriendsAndShowsTheResult()
	{
		KGuiRecordManager recordMgr = m_scene.m_recordMgr;
		KGuiPlayerRecord[] rows = recordMgr.m_records;
		Assert.Equal(new[] { "1 Wingman Friend", "2 Raider AI", "3 Rookie", "4 Commander Me" }, Array.ConvertAll(rows, Row));
		Assert.True(rows[2].m_addFriendBtn.activeSelf);
		Assert.True(rows[3].m_highLightBK.enabled);
		// Clicking Rookie's row sends a friend request: the button hides, the row shows the sent
		// text and the name is recorded locally.
		rows[2].m_guiInt.SendMessage("OnClick");
		Assert.False(rows[2].m_addFriendBtn.activeSelf);
		Assert.Equal("3 Rookie Request sent", Row(rows[2]));
		Assert.Contains("Rookie", m_userInfo.m_combatRequestFriendList);
		// Offline, the request is still recorded, but the send attempt logs "not connected".
		Assert.Contains("not connected", m_errors.ToString());
		// With faction 0 set as the failing faction, the final record shows the failure panel and
		// hides the close button.
		m_scene.m_combatState.m_failureFaction = 0;
		recordMgr.ShowFinalRecord();
		Assert.True(recordMgr.m_failure.activeSelf);
		Assert.False(recordMgr.m_close.activeSelf);
	}

	[Fact]
	public void TiedPlayersShareARankAndTheLowestFallOffAFullBoard()
	{
		KGuiRecordManager recordMgr = m_scene.m_recordMgr;
		KPlayerInfo ace = CombatScene.Add<KPlayerInfo>("Ace", m_scene.m_gameMgr.m_playerListTrans);
		ace.m_score = 20;
		ace.m_facID = 1;
		// Deactivating and reactivating the manager rebuilds the board, which picks up the newly
		// added player.
		recordMgr.gameObject.SetActive(false);
		recordMgr.gameObject.SetActive(true);
		// Ace's score of 20 ties with Raider, so both rank 2 and Rookie follows at 3. The board
		// has four rows, so Commander Me, ranked lowest, falls off.
		Assert.Equal(new[] { "1 Wingman Friend", "2 Ace", "2 Raider AI", "3 Rookie" }, Array.ConvertAll(recordMgr.m_records, Row));

		foreach (KPlayerInfo pi in m_scene.m_gameMgr.m_playerListTrans.GetComponentsInChildren<KPlayerInfo>())
		{
			// Faction 0 players become players and all others audience. After 24 frames (3 s at
			// 0.125 s each), Commander Me takes the second row, the third row hides its name and
			// the fourth hides its friend button.
			pi.m_ePlayerRole = pi.m_facID == 0 ? KPlayerInfo.EPlayerRole.ePlayer : KPlayerInfo.EPlayerRole.eAudience;
		}
		Run(24);
		Assert.Equal("2 Commander Me", Row(recordMgr.m_records[1]));
		Assert.False(recordMgr.m_records[2].m_name.enabled);
		Assert.False(recordMgr.m_records[3].m_addFriendBtn.activeSelf);
	}

	[Fact]
	public void FactoryShowsTheSelectedUnitLocksAndPurchasePanel()
	{
		KGuiCombatUser user = m_combatUser;
		user.OnOpenFactoryPanel();
		Assert.True(user.m_factoryPanel.activeSelf);
		// Opening the factory hides the HUD.
		Assert.False(m_scene.m_hud.gameObject.activeSelf);
		user.m_unitStatus[1].SendMessage("OnClick");
		// One frame lets the panel refresh for the newly selected unit.
		Run(1);
		Assert.Equal("15.0s", user.m_timeConsumeLabel.text);
		Assert.True(user.m_btnUnlockUnit.activeSelf);
		Assert.True(user.m_guiUnitLockList[1].m_lockUI.activeSelf);
		Assert.Equal("50", user.m_guiUnitLockList[1].m_costGold.text);
		// Entry 0 is already unlocked, so its lock item stays hidden while entry 1 shows a gold
		// cost.
		Assert.False(user.m_guiUnitLockList[0].gameObject.activeSelf);

		user.m_unitStatus[0].SendMessage("OnClick");
		Run(1);
		Assert.True(user.m_btnPurchase.activeSelf);
		KGuiCombatAmmoItem[] ammo = user.m_guiAmmoItemList;
		Assert.Equal("100 40", ammo[0].m_ammoCountLabel.text + " " + ammo[1].m_ammoCountLabel.text);
		Assert.True(ammo[0].m_noNeedBuy.activeSelf);
		Assert.True(ammo[1].m_buyBtn.activeSelf);

		// The purchase panel opens for the selected unit and takes the factory's place.
		user.m_msgParam.SendMessage("OnClick");
		KGuiUnitPurchasePanel purchasePanel = m_scene.m_purchasePanel;
		Assert.True(purchasePanel.m_uiGO.activeSelf);
		Assert.Equal("BadBoy", purchasePanel.m_dbUnit.m_unitName);
		Assert.False(user.m_factoryPanel.activeSelf);
		new KMsg("OnCloseUnitPurchasePanel").Emit(-1, true);
		Assert.True(user.m_factoryPanel.activeSelf);
		Assert.False(purchasePanel.m_uiGO.activeSelf);

		user.m_msgParam.SendMessage("OnClick");
		// Once a KGameState named "Lobby" exists, the same close message leaves the purchase panel
		// open.
		CombatScene.Add<KGameState>("Lobby", m_scene.m_root.transform);
		new KMsg("OnCloseUnitPurchasePanel").Emit(-1, true);
		Assert.True(purchasePanel.m_uiGO.activeSelf);
		user.OnCloseFactoryPanel();
		Assert.True(m_scene.m_hud.gameObject.activeSelf);
	}

	[Fact]
	public void PurchaseStateTakesLockThenMoneyThenAmmo()
	{
		KDBUnit swordsMG = m_userInfo.GetUnitByName("SwordsMG");
		// 100 money is too little for BadBoy, while SwordsMG's lock is reported first even though
		// money would also be short.
		m_scene.m_localPI.m_money = 100;
		m_combatUser.OnOpenFactoryPanel();
		Run(1);
		Assert.Equal(KGuiUnitBuyInfo.EPurchaseState.eNeedUnlock, m_combatUser.m_unitStatus[1].m_ePurchaseState);
		Assert.Equal(KGuiUnitBuyInfo.EPurchaseState.eNotEnoughMoney, m_combatUser.m_unitStatus[0].m_ePurchaseState);
		// With the lock changed to unlock-by-time and money raised to 3000, ammo is now the only
		// blocker. A quantity of 60 then clears it.
		swordsMG.m_eLockType = KDBUnit.ELockType.eUnlockByTime;
		m_scene.m_localPI.m_money = 3000;
		Run(1);
		Assert.Equal(KGuiUnitBuyInfo.EPurchaseState.eNotEnoughAmmo, m_combatUser.m_unitStatus[1].m_ePurchaseState);
		swordsMG.m_unitAmmoList[0].m_dbAmmo.m_quantity = 60;
		Run(1);
		Assert.Equal(KGuiUnitBuyInfo.EPurchaseState.eCanPurchase, m_combatUser.m_unitStatus[1].m_ePurchaseState);
		// Under the time lock, the lock item shows the unlock timer instead of the lock.
		m_combatUser.UpdateGuiUnitLockInfo();
		Assert.True(m_combatUser.m_guiUnitLockList[1].m_unlockTimerUI.activeSelf);
		Assert.False(m_combatUser.m_guiUnitLockList[1].m_lockUI.activeSelf);
	}

	[Fact]
	public void FactoryStartsOnItsFirstTabAndIntroducesUnusedUnits()
	{
		KGuiTab[] tabs = m_combatUser.GetComponentsInChildren<KGuiTab>(true);
		// At the start, only these two tabs are active in the hierarchy.
		Assert.Equal(new[] { "UnitTab", "UnitBK" }, Array.ConvertAll(Array.FindAll(tabs, tab => tab.gameObject.activeInHierarchy), tab => tab.name));
		m_userInfo.m_userStateList.Add(KDBUserInfo.EUserState.eFirstUseBadBoy);
		// After the first-use state for BadBoy is added, the panel shows item 1 and hides item 0.
		m_combatUser.m_firstUseUnitPanel.InitFirstUseUnitPanel();
		KGuiFirstUseUnitItem[] items = m_combatUser.m_firstUseUnitPanel.GetComponentsInChildren<KGuiFirstUseUnitItem>(true);
		Assert.False(items[0].gameObject.activeSelf);
		Assert.True(items[1].gameObject.activeSelf);
	}

	[Fact]
	public void CombatReadoutsFollowTheLocalPlayer()
	{
		KGuiCombatUser user = m_combatUser;
		m_scene.m_localPI.m_money = 2500;
		Run(24);
		Assert.Equal("$ 2500", user.m_moneyLabel.text);
		// The local player's rank follows the scoreboard, where Commander Me is fourth.
		Assert.Equal("4", user.m_rank.text);

		KMsg2 msg = Utility.m_msg2;
		msg.SetMsgType("SyncCurrentAmmoName");
		msg.m_arg1 = "he20";
		msg.m_arg2 = "ap12.7";
		// The label and round count follow the second argument, "ap12.7". The first icon follows
		// the first argument, "he20".
		msg.Emit(-1, true);
		Assert.Equal("AP 12.7 mm 100 rounds", user.m_labelAmmo.text + " " + user.m_labelAmmoCnt.text);
		Assert.Equal("ammo_he20", user.m_iconAmmoList[0].spriteName);

		m_userInfo.m_unReadChatNum = 2;
		m_userInfo.m_waitApproveNum = 1;
		Run(1);
		// The hint adds unread chats and pending approvals: 2 + 1 = 3.
		Assert.Equal("3", user.m_msgHintLabel1.text);
		Assert.True(user.m_contactHint2.activeSelf);
		m_userInfo.m_unReadChatNum = m_userInfo.m_waitApproveNum = 0;
		Run(1);
		Assert.False(user.m_contactHint1.activeSelf);

		user.SetAutoFireState(true);
		Assert.True(user.m_autoFireHint.activeSelf);
		Assert.False(user.m_fireBtn.activeSelf);
		user.SendMessage("OnBeginRotateCCW");
		// While rotation is held, each frame turns the camera. After the end message, the yaw
		// stays put.
		Run(2);
		Assert.True(m_scene.m_rtsCam.m_yaw < 0f);
		user.SendMessage("OnEndRotateCCW");
		float yaw = m_scene.m_rtsCam.m_yaw;
		Run(2);
		Assert.Equal(yaw, m_scene.m_rtsCam.m_yaw);
	}
}
