/*
 * Runs the combat screen's panels in the offline scene from SceneTest and checks them through
 * text, slider values and active flags. Timed panels are driven by Run with chosen frame lengths,
 * so elapsed time, and the durations behind it, can be read from the assertions. Shared state such
 * as the user info and the local unit is changed directly before the panels refresh.
 */
using UnityEngine;
using Xunit;

/// <summary> The combat screen's panels in an offline match. </summary>
public class PanelTests : SceneTest
{
	[Fact]
	public void TutorialSkipsConstructionOnlyWhenEveryBuildingIsBusy()
	{
		KGuiTutorialPanel panel = m_scene.m_tutorialPanel;
		Assert.Equal("Produce", panel.m_curStep);
		// The tutorial starts on the "Produce" step, showing its second child and hiding the
		// first.
		Assert.False(panel.transform.GetChild(0).gameObject.activeSelf);
		Assert.True(panel.transform.GetChild(1).gameObject.activeSelf);
		m_userInfo.m_buildingList.ForEach(building => building.m_eState = KDBBuilding.EState.eBusy);
		// When every building is busy, the construction step is skipped and the panel is hidden.
		panel.ShowTutorial("Construct");
		Assert.False(panel.gameObject.activeSelf);
	}

	[Fact]
	public void CountdownClockShowsWholeRemainingSeconds()
	{
		KGuiCutdownClock clock = m_scene.m_cutdownClock;
		Engine.Tick(65.5f);
		// A zero-length frame lets the clock refresh without adding time. 234 remaining seconds
		// show as 03:54, with any fraction dropped.
		Run(1, 0f);
		Assert.Equal("03:54", clock.m_clockLabel.text);
		// The hours form formats 3661 s as 1 h 1 min 1 s.
		Assert.Equal("01:01:01", KAuxLib.FormatSeconds(3661, true));
	}

	[Fact]
	public void HudGivesUnitsAndBuildingsTheirMarkers()
	{
		KGuiHUD hud = m_scene.m_hud;
		// Two units get two head markers and two minimap marks. The head marker sits at its unit's
		// position.
		Assert.Equal(2, hud.m_uiUnitTrans.childCount);
		KGuiHeadInfo headInfo = hud.m_uiUnitTrans.GetChild(0).GetComponent<KGuiHeadInfo>();
		Assert.Same(m_scene.m_localUnit, headInfo.m_ownerUnit);
		Assert.Equal(m_scene.m_localUnit.transform.position, headInfo.transform.position);
		Assert.Equal(2, m_scene.m_miniMap.m_markUnitList.Count);
		KGuiResourceBuilding card = m_scene.m_resBuilding.m_uiRB;
		Assert.Equal("OreMine +$50", card.m_resBuildingName.text + " " + card.m_resProduction.text);
		Assert.Same(hud.m_uiResourceBuildingTrans, card.transform.parent);
		Assert.Equal(1, hud.m_uiTeleportTrans.childCount);

		// A mine that requires faction 1 gets a resource card, but the teleport marker count stays
		// at 1.
		KResourceBuilding enemyMine = CombatScene.Add<KResourceBuilding>("EnemyMine", m_scene.m_root.transform);
		enemyMine.m_uiTrans = enemyMine.m_teleportTrans = enemyMine.transform;
		enemyMine.m_requireFacID = 1;
		Run(1);
		Assert.Equal(2, hud.m_uiResourceBuildingTrans.childCount);
		Assert.Equal(1, hud.m_uiTeleportTrans.childCount);
	}

	[Fact]
	public void ReloadBarFillsWithTheWeaponTimerAndHidesWhenReloaded()
	{
		KWeapon weapon = m_scene.m_localUnit.GetComponent<KWeapon>();
		weapon.m_eWpnState = KWeapon.EWeaponState.eReload;
		m_scene.m_reload.OnShowUIReloadProgress();
		// 1 s of reload fills half the bar, so this reload takes 2 s. One more second finishes it
		// and hides the bar.
		Run(2, 0.5f);
		Assert.Equal(0.5f, m_scene.m_reload.m_reloadSlider.sliderValue);
		Run(2, 0.5f);
		Assert.Equal(KWeapon.EWeaponState.eReady, weapon.m_eWpnState);
		Assert.False(m_scene.m_reload.gameObject.activeSelf);
	}

	[Fact]
	public void CaptureCardRunsForTheBuildingsCaptureTime()
	{
		KGuiResourceBuilding card = m_scene.m_resBuilding.m_uiRB;
		card.ShowCaptureProgressBar();
		// 2.5 s fills half the bar, so capture takes 5 s. After the full time, the card hides and
		// the timer's rate is back to 1.
		Run(2, 1.25f);
		Assert.Equal(0.5f, card.m_captureSlider.sliderValue);
		Run(2, 1.25f);
		Assert.False(card.m_captureUI.activeSelf);
		Assert.Equal(1f, card.m_captureTimer.GetRate());
	}

	[Fact]
	public void ResourcePanelMirrorsOreAndGold()
	{
		m_userInfo.m_ore = 1500;
		m_userInfo.m_gold = 7;
		Run(1);
		Assert.Equal("1500 7", m_scene.m_resourcePanel.m_oreLabel.text + " " + m_scene.m_resourcePanel.m_goldLabel.text);
	}

	[Fact]
	public void RespawnPanelCountsDownAndClosesWhenTheWaitEnds()
	{
		KPlayerInfo pi = m_scene.m_localPI;
		pi.m_eState = KPlayerInfo.EState.eWaitForProduce;
		KGuiRespawnUnit panel = m_scene.m_respawnUnit;
		panel.ShowRespawnInfo(m_userInfo.GetUnitByName("BadBoy"));
		Assert.Equal("BadBoy", panel.m_unitIcon.spriteName);
		Assert.True(panel.m_immediateRespawnBtn.activeSelf);
		Assert.False(panel.m_upgradeVIPBtn.activeSelf);
		// At VIP level 0 offline, immediate respawn is offered but the upgrade is not.
		Assert.Equal("Left: 3", panel.m_availableRespawnCntLabel.text);
		Run(1, 2.5f);
		Assert.Equal("7", panel.m_cutdownLabel.text);
		// 0.25 after 2.5 s implies a 10 s wait, and 7.5 s left shows as "7". Three more frames
		// finish the 10 s, putting the player in combat and closing the panel.
		Assert.Equal(0.25f, panel.m_cutdownSlider.sliderValue);
		Run(3, 2.5f);
		Assert.Equal(KPlayerInfo.EState.eInCombat, pi.m_eState);
		Assert.False(panel.gameObject.activeSelf);
	}

	[Fact]
	public void RespawnOffersTheVipUpgradeOnlyOnlineBelowVipTwo()
	{
		KGuiRespawnUnit panel = m_scene.m_respawnUnit;
		m_userInfo.m_vipLevel = 1;
		m_scene.m_localPI.m_eState = KPlayerInfo.EState.eWaitForProduce;
		panel.ShowRespawnInfo(m_userInfo.GetUnitByName("BadBoy"));
		// At VIP level 1 offline, neither button shows. Online, the same level offers the upgrade.
		Assert.False(panel.m_upgradeVIPBtn.activeSelf);
		Assert.False(panel.m_immediateRespawnBtn.activeSelf);
		panel.gameObject.SetActive(false);
		m_scene.m_combatState.m_ePlayMode = KCombatState.EPlayMode.eOnlineGame;
		panel.ShowRespawnInfo(m_userInfo.GetUnitByName("BadBoy"));
		Assert.True(panel.m_upgradeVIPBtn.activeSelf);
	}

	[Fact]
	public void StatementClickChecksOnlyTheChosenItem()
	{
		KGuiStatementItem[] items = m_scene.m_statementPanel.m_guiStatementItemList;
		items[2].SendMessage("OnClick");
		// Clicking another item unchecks the earlier one. Reset clears both the check and the
		// selected text.
		items[0].SendMessage("OnClick");
		Assert.True(items[0].m_chooseIcon.enabled);
		Assert.False(items[2].m_chooseIcon.enabled);
		Assert.Equal("Attack the mine", m_scene.m_statementPanel.GetSelectStatement());
		m_scene.m_statementPanel.Reset();
		Assert.Equal("", m_scene.m_statementPanel.GetSelectStatement());
		Assert.False(items[0].m_chooseIcon.enabled);
	}

	[Fact]
	public void TeleportMovesTheLocalUnitToTheMarkerWhileTeleportsLast()
	{
		KGuiTeleport teleport = m_scene.m_hud.m_uiTeleportTrans.GetChild(0).GetComponent<KGuiTeleport>();
		Assert.True(teleport.m_teleportBtn.gameObject.activeSelf);
		Assert.Equal("Left: 2", teleport.m_availableTeleportCntLabel.text);
		m_scene.m_miniMap.m_isTopView = true;
		teleport.SendMessage("OnTeleport");
		// A teleport moves the unit to the marker, leaves the top view and uses one of the two
		// charges.
		Assert.Equal(new Vector3(50f, 0f, 55f), m_scene.m_localUnit.transform.position);
		Assert.False(m_scene.m_miniMap.m_isTopView);
		Assert.Equal(1, m_userInfo.m_curAvailableTeleportCnt);

		m_userInfo.m_curAvailableTeleportCnt = 0;
		m_scene.m_localUnit.transform.position = Vector3.zero;
		// With no charges left, the teleport neither moves the unit nor goes below zero.
		teleport.SendMessage("OnTeleport");
		Assert.Equal(Vector3.zero, m_scene.m_localUnit.transform.position);
		Assert.Equal(0, m_userInfo.m_curAvailableTeleportCnt);
		m_userInfo.m_vipLevel = 1;
		Run(1);
		Assert.False(teleport.m_teleportBtn.gameObject.activeSelf);
	}

	/// <summary>
	/// Sets one touch at height 384 and runs two frames so the touch pad processes it.
	/// </summary>
	static void Touch(TouchPhase _phase, float _x)
	{
		Engine.SetTouches(new Touch { phase = _phase, position = new Vector2(_x, 384f) });
		Run(2);
	}

	[Fact]
	public void TouchPadHeldOnTheTurnTargetTurnsTheCamera()
	{
		KRTSCamera cam = m_scene.m_rtsCam;
		Touch(TouchPhase.Began, 512f);
		Touch(TouchPhase.Stationary, 512f);
		Assert.True(m_scene.m_touchPad.m_touchUITrans.gameObject.activeSelf);
		Assert.Equal(0f, cam.m_yaw);
		// Dragging 200 px right turns the camera. Holding still turns nothing, and after release
		// the yaw stays.
		Touch(TouchPhase.Moved, 712f);
		Assert.True(cam.m_yaw > 0f);
		Touch(TouchPhase.Ended, 712f);
		float yaw = cam.m_yaw;
		Run(2);
		Assert.Equal(yaw, cam.m_yaw);
		Assert.False(m_scene.m_touchPad.m_touchUITrans.gameObject.activeSelf);
	}

	[Fact]
	public void UnitPanelShowsTheUnitWithItsBonusesAndHealth()
	{
		KGuiUnitParam param = m_combatUser.m_guiMyUnitParam;
		Assert.Equal("Bad Boy", param.m_unitName.text);
		KUnit unit = m_scene.m_localUnit;
		unit.m_totalBonusDetectRange = 10;
		unit.m_mountLaserSight = true;
		param.UpdateUnitParam(unit);
		// A 10 % bonus on a 100 base shows as 110, with the bonus in brackets.
		Assert.Equal("110 [+10%]", param.m_detectRangeLabel.text);
		Assert.Equal(Color.white, param.m_laserSightIcon.color);
		Assert.Equal(Color.gray, param.m_plasmaSteathIcon.color);
		unit.m_healthCpt.m_curHealth = 250f;
		Run(1);
		// 250 health filling half the bar implies a maximum of 500.
		Assert.Equal(0.5f, param.m_unitBloodSlider.sliderValue);
		m_combatUser.m_guiEnemyUnitParam.UpdateUnitParam(m_scene.m_enemyUnit);
		Assert.Equal("Raider", m_combatUser.m_guiEnemyUnitParam.m_unitName.text);
		bool shown = param.m_paramPanel.activeSelf;
		new KMsg("OnSwitchUnitParam").Emit(-1, true);
		// The switch message toggles the parameter panel from whatever state it was in.
		Assert.NotEqual(shown, param.m_paramPanel.activeSelf);
	}

	[Fact]
	public void BuyListEntryShowsItsUnitsAttributes()
	{
		KGuiUnitBuyInfo buyInfo = m_combatUser.m_unitStatus[1];
		buyInfo.ShowUnitAttr();
		Assert.True(buyInfo.m_unitAttrPanel.gameObject.activeSelf);
		// Buy-list entry 1 is SwordsMG, and its attribute panel is given that unit's data.
		Assert.Same(m_userInfo.GetUnitByName("SwordsMG"), buyInfo.m_unitAttrPanel.m_dbUnit);
	}
}
