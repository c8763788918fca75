/*
 * Builds a whole combat scene in code: a game manager with sample user data, a combat state and
 * camera, four players in two factions, a unit for each side, a resource building and the combat
 * UI. Every scene object goes under m_root while that root is inactive, so components are added
 * and their fields filled before any of them wakes. Activating the root at the end of the
 * constructor wakes them, and the panels are then initialised in a fixed order. The steps depend
 * on each other: the user data must be filled before units look up their stats, and the combat
 * panel builds its buy list from that same unit list. Destroy removes both roots.
 */
using System.Collections.Generic;
using UnityEngine;
using GameClient;

/// <summary>
/// The combat scene, built in code as Unity would load it from the scene file: the objects are made
/// and wired under an inactive root, then the root is activated, and the game's panels are
/// initialised as its GUI manager does. The prefabs live under a second root that stays inactive.
/// </summary>
public class CombatScene
{
	/// <summary>
	/// Every scene object except the prefabs hangs under this root, so one activation wakes them
	/// all and one Destroy removes them.
	/// </summary>
	public GameObject m_root = new GameObject("CombatScene");
	/// <summary>
	/// Not a child of m_root, so Destroy has to remove it on its own.
	/// </summary>
	public GameObject m_prefabRoot = new GameObject("Prefabs");
	public KGameManager m_gameMgr;
	public KCombatState m_combatState;
	public KRTSCamera m_rtsCam;
	public KPlayerInfo m_localPI;
	public KPlayerInfo m_enemyPI;
	public KUnit m_localUnit;
	public KUnit m_enemyUnit;
	public KResourceBuilding m_resBuilding;
	public KGuiHUD m_hud;
	public KGuiMiniMap m_miniMap;
	public KGuiRecordManager m_recordMgr;
	public KGuiCombatUser m_combatUser;
	public KGuiUnitPurchasePanel m_purchasePanel;
	public KGuiResourcePanel m_resourcePanel;
	public KGuiRespawnUnit m_respawnUnit;
	public KGuiCutdownClock m_cutdownClock;
	public KGuiStatementPanel m_statementPanel;
	public KGuiTacticalCardPanel m_cardPanel;
	public KGuiTouchPad m_touchPad;
	public KGuiReload m_reload;
	public KGuiTutorialPanel m_tutorialPanel;

	/// <summary> A new object under _parent holding a component of type T. </summary>
	public static T Add<T>(string _name, Transform _parent) where T : Component
	{
		GameObject go = new GameObject(_name);
		// When _parent is inactive the new object is inactive in the hierarchy too, so the
		// component added next does not run Awake until an ancestor is activated.
		go.transform.parent = _parent;
		return go.AddComponent<T>();
	}

	/// <summary> As Add, with every widget the component lacks made and wired to it. </summary>
	public static T Make<T>(string _name, Transform _parent) where T : Component
	{
		T component = Add<T>(_name, _parent);
		// Callers read widget fields such as m_uiGO, m_captureUI or m_statementLabel right after
		// Make returns, so they depend on Wire having filled them here.
		Engine.Wire(component);
		return component;
	}

	/// <summary> An empty server host plays offline. </summary>
	public CombatScene(string _serverHost, int _serverPort, bool _isMobile)
	{
		// Both roots are deactivated before anything is created under them, so no component wakes
		// while its fields are still unset.
		m_root.SetActive(false);
		m_prefabRoot.SetActive(false);
		Transform root = m_root.transform;

		m_gameMgr = Add<KGameManager>("GameManager", root);
		m_gameMgr.m_guiPlayerSetting = Add<KGuiPlayerSetting>("PlayerSetting", root);
		// Must exist before MakePlayer, which parents every KPlayerInfo under it.
		m_gameMgr.m_playerListTrans = new GameObject("Players").transform;
		m_gameMgr.m_playerListTrans.parent = root;
		m_gameMgr.m_serverHost = _serverHost;
		m_gameMgr.m_serverPort = _serverPort;
		// A single flag drives both settings, so a mobile run also shows the touch controls.
		m_gameMgr.m_guiPlayerSetting.m_isMobile = _isMobile;
		m_gameMgr.m_guiPlayerSetting.m_showTouchUI = _isMobile;
		// Must come before MakeUnit, which looks up each unit's stats by name in this data and
		// reads m_health from the result. A name missing from the list would leave m_dbUnit null
		// and throw there.
		FillUserInfo(m_gameMgr.m_dbUserInfo);

		m_gameMgr.m_combatState = m_combatState = Add<KCombatState>("CombatState", root);
		// Only the empty string selects offline mode; Program passes "" when it has no host.
		m_combatState.m_ePlayMode = _serverHost == "" ? KCombatState.EPlayMode.eOfflineGame : KCombatState.EPlayMode.eOnlineGame;
		m_combatState.m_rtsCam = m_rtsCam = Add<KRTSCamera>("RTSCamera", root);
		// A 300 s countdown that KCombatState.Update advances each frame; after activation the
		// same object is also handed to the clock panel.
		m_combatState.m_cutdownTimer = new KTimer(300f);

		// Four players: faction 0 holds Commander and Wingman, faction 1 holds Raider and Rookie.
		// View ids run 1 to 4, and the scoreboard gets one row for each.
		m_localPI = MakePlayer("Commander", 0, 1);
		MakePlayer("Wingman", 0, 2).m_score = 40;
		m_enemyPI = MakePlayer("Raider", 1, 3);
		m_enemyPI.m_isAI = true;
		m_enemyPI.m_score = 20;
		MakePlayer("Rookie", 1, 4).m_killCnt = 1;
		// The combat state's local player is Commander, so its faction 0 is the local side.
		m_combatState.m_localPI = m_localPI;
		// Units go under the root rather than under their players, at (10,0,10) and (90,0,90),
		// which puts them on opposite corners of the building at (50,0,50).
		m_localUnit = MakeUnit(m_localPI, "BadBoy", new Vector3(10f, 0f, 10f));
		m_enemyUnit = MakeUnit(m_enemyPI, "SwordsMG", new Vector3(90f, 0f, 90f));

		m_resBuilding = Add<KResourceBuilding>("OreMine", root);
		m_resBuilding.m_name = "OreMine";
		m_resBuilding.m_productionBonus = 50;
		m_resBuilding.transform.localPosition = new Vector3(50f, 0f, 50f);
		// The building's UI card is anchored on the building's own transform.
		m_resBuilding.m_uiTrans = m_resBuilding.transform;
		m_resBuilding.m_teleportTrans = new GameObject("TeleportPoint").transform;
		m_resBuilding.m_teleportTrans.parent = m_resBuilding.transform;
		// The teleport point sits 5 units along local z, at (50,0,55) in the world, since the root
		// stays at the origin.
		m_resBuilding.m_teleportTrans.localPosition = new Vector3(0f, 0f, 5f);

		Transform ui = new GameObject("UI").transform;
		ui.parent = root;
		m_hud = MakeHUD(ui);
		m_combatState.m_uiHUD = m_hud;
		m_combatState.m_guiMiniMap = m_miniMap = Add<KGuiMiniMap>("MiniMap", ui);
		m_recordMgr = MakeRecordManager(ui);
		m_purchasePanel = Make<KGuiUnitPurchasePanel>("UnitPurchasePanel", ui);
		// The purchase panel starts closed; it is later expected to open when the combat panel
		// sends its OpenPurchaseUnitPanel message.
		m_purchasePanel.m_uiGO.SetActive(false);
		m_gameMgr.m_guiUnitPurchasePanel = m_purchasePanel;
		m_combatUser = MakeCombatUser(ui);
		m_resourcePanel = Make<KGuiResourcePanel>("ResourcePanel", ui);
		m_statementPanel = MakeStatementPanel(ui);
		m_cardPanel = Make<KGuiTacticalCardPanel>("TacticalCardPanel", ui);
		m_touchPad = MakeTouchPad(ui);
		// Uses Add, with Wire called separately afterwards, so that the weapon and transform are
		// bound before wiring. This relies on MakeUnit having added a KWeapon to the local unit.
		m_reload = Add<KGuiReload>("Reload", ui);
		m_reload.OnBindCurrentWeapon(m_localUnit.GetComponent<KWeapon>());
		m_reload.OnBindReloadTransform(m_localUnit.transform);
		Engine.Wire(m_reload);
		m_tutorialPanel = MakeTutorialPanel(ui);

		// Everything wakes here; KGameManager.Awake registers the instance that Get returns. Its
		// Start, which connects when a host is set, runs before the first frame's updates.
		m_root.SetActive(true);
		// InitPanel needs an awake scene. The clock gets the match timer after InitPanel and
		// before Reset.
		m_combatUser.InitPanel();
		m_combatUser.m_guiCutdownClock.m_cutdownTimer = m_combatState.m_cutdownTimer;
		m_combatUser.Reset();
		m_recordMgr.InitPanel();
		m_statementPanel.InitPanel();
	}

	public void Destroy()
	{
		Object.Destroy(m_root);
		Object.Destroy(m_prefabRoot);
	}

	static void FillUserInfo(KDBUserInfo _userInfo)
	{
		// Sample account: 1200 ore, 35 gold, VIP 2, three respawns and two teleports.
		_userInfo.m_ore = 1200;
		_userInfo.m_gold = 35;
		_userInfo.m_vipLevel = 2;
		_userInfo.m_curAvailableRespawnCnt = 3;
		_userInfo.m_curAvailableTeleportCnt = 2;
		_userInfo.m_hasName = true;
		foreach (string name in new string[] { "Refinery", "HEFactory", "PowerLab" })
		{
			_userInfo.m_buildingList.Add(new KDBBuilding { m_name = name });
		}
		// BadBoy is unlocked for good. m_mountFlag 1 is bit 1, the laser sight.
		KDBUnit badBoy = new KDBUnit { m_unitName = "BadBoy", m_price = 800, m_eLockType = KDBUnit.ELockType.eUnlockForever, m_health = 500f,
			m_speed = 12f, m_detectRange = 100f, m_repairSpeed = 5f, m_produceTime = 8f, m_mountFlag = 1, m_totalBonusArmor = 20, m_totalBonusDetectRange = 10 };
		// ap12.7 has no m_dbAmmo, which marks ammo that needs no purchase. he20 is backed by a
		// stock of 40.
		badBoy.m_unitAmmoList.Add(new KDBUnitAmmo { m_ammoName = "ap12.7", m_damage = 30, m_minLoad = 100 });
		badBoy.m_unitAmmoList.Add(new KDBUnitAmmo { m_ammoName = "he20", m_damage = 80, m_minLoad = 20, m_dbAmmo = new KDBAmmo { m_quantity = 40, m_damage = 90 } });
		// SwordsMG is locked and costs 50 gold to unlock. m_mountFlag 6 is bits 2 and 4, the laser
		// interceptor and plasma stealth.
		KDBUnit swordsMG = new KDBUnit { m_unitName = "SwordsMG", m_price = 2500, m_costGold = 50, m_eLockType = KDBUnit.ELockType.eLock, m_health = 900f,
			m_speed = 8f, m_detectRange = 120f, m_repairSpeed = 4f, m_produceTime = 15f, m_mountFlag = 6 };
		swordsMG.m_unitAmmoList.Add(new KDBUnitAmmo { m_ammoName = "he20", m_damage = 80, m_minLoad = 60, m_dbAmmo = new KDBAmmo { m_quantity = 40, m_damage = 90 } });
		_userInfo.m_unitList.Add(badBoy);
		_userInfo.m_unitList.Add(swordsMG);
		// Only Wingman is a known person, so a lookup with GetDBPersonByName finds him and returns
		// null for the other players.
		_userInfo.m_personList.Add(new KDBPerson { m_name = "Wingman" });
	}

	KPlayerInfo MakePlayer(string _name, int _facID, int _viewID)
	{
		KPlayerInfo pi = Add<KPlayerInfo>(_name, m_gameMgr.m_playerListTrans);
		pi.m_facID = _facID;
		pi.m_money = 3000;
		pi.m_vipLevel = 2;
		// Each player's view id is the number passed in; the combat panel uses 10, outside this
		// range.
		pi.gameObject.AddComponent<NetworkView>().tid = _viewID;
		return pi;
	}

	KUnit MakeUnit(KPlayerInfo _pi, string _unitName, Vector3 _pos)
	{
		// Object names such as "Commander_BadBoy" come from the player's object name plus the unit
		// name.
		KUnit unit = Add<KUnit>(_pi.name + "_" + _unitName, m_root.transform);
		unit.transform.localPosition = _pos;
		unit.m_pi = _pi;
		unit.m_prefabName = _unitName;
		unit.m_dbUnit = m_gameMgr.m_dbUserInfo.GetUnitByName(_unitName);
		unit.m_healthCpt = unit.gameObject.AddComponent<KHealthComponent>();
		// Current and maximum health both start at the stat value, so BadBoy begins at 500 of 500.
		unit.m_healthCpt.m_maxHealth = unit.m_healthCpt.m_curHealth = unit.m_dbUnit.m_health;
		unit.m_navCpt = unit.gameObject.AddComponent<KNavigationComponent>();
		unit.m_fireCtlSysCpt = unit.gameObject.AddComponent<KFireCtlSysComponent>();
		unit.m_fireCtlSysCpt.m_curAmmoCount = 100;
		unit.gameObject.AddComponent<KWeapon>();
		// Links the player back to its unit.
		_pi.m_unit = unit;
		return unit;
	}

	KGuiHUD MakeHUD(Transform _ui)
	{
		KGuiHUD hud = Add<KGuiHUD>("HUD", _ui);
		// The head info template uses Add rather than Make, so it gets no widgets wired.
		hud.m_headInfoPrefab = Add<KGuiHeadInfo>("HeadInfo", m_prefabRoot.transform).gameObject;
		KGuiResourceBuilding rbInfo = Make<KGuiResourceBuilding>("ResourceBuildingInfo", m_prefabRoot.transform);
		rbInfo.m_captureUI.SetActive(false);
		hud.m_resourceBuildingInfoPrefab = rbInfo.gameObject;
		hud.m_teleportPrefab = Make<KGuiTeleport>("Teleport", m_prefabRoot.transform).gameObject;
		// The HUD is wired only after its three prefab fields are set.
		Engine.Wire(hud);
		return hud;
	}

	KGuiRecordManager MakeRecordManager(Transform _ui)
	{
		KGuiRecordManager recordMgr = Make<KGuiRecordManager>("Scoreboard", _ui);
		// Four rows, one for each player MakePlayer created.
		recordMgr.m_records = new KGuiPlayerRecord[4];
		for (int i = 0; i != recordMgr.m_records.Length; ++i)
		{
			recordMgr.m_records[i] = Make<KGuiPlayerRecord>("Record" + i, recordMgr.transform);
			recordMgr.m_records[i].m_guiInt.m_msgType = "CombatRequestFriend";
		}
		// The victory, failure and draw banners stay hidden until ShowFinalRecord picks one.
		recordMgr.m_victory.SetActive(false);
		recordMgr.m_failure.SetActive(false);
		recordMgr.m_draw.SetActive(false);
		return recordMgr;
	}

	KGuiCombatUser MakeCombatUser(Transform _ui)
	{
		KGuiCombatUser combatUser = Add<KGuiCombatUser>("CombatUser", _ui);
		Transform trans = combatUser.transform;
		combatUser.m_guiMyUnitParam = Make<KGuiUnitParam>("MyUnitParam", trans);
		combatUser.m_guiEnemyUnitParam = Make<KGuiUnitParam>("EnemyUnitParam", trans);
		combatUser.m_guiRespawnUnit = m_respawnUnit = Make<KGuiRespawnUnit>("RespawnUnit", trans);
		m_respawnUnit.gameObject.SetActive(false);
		combatUser.m_guiCutdownClock = m_cutdownClock = Make<KGuiCutdownClock>("CutdownClock", trans);
		// UnitTab and AmmoTab sit side by side, and UnitBK and AmmoBK sit under UnitTab. Only
		// UnitTab and UnitBK are stored on the panel.
		combatUser.m_initFactoryTab = Make<KGuiTab>("UnitTab", trans);
		Make<KGuiTab>("AmmoTab", trans);
		combatUser.m_initUnitBKTab = Make<KGuiTab>("UnitBK", combatUser.m_initFactoryTab.transform);
		Make<KGuiTab>("AmmoBK", combatUser.m_initFactoryTab.transform);
		combatUser.m_firstUseUnitPanel = Make<KGuiFirstUseUnitPanel>("FirstUseUnitPanel", trans);
		Make<KGuiFirstUseUnitItem>("FirstUseBadBoy", combatUser.m_firstUseUnitPanel.transform).m_eFirstUseUnit = KDBUserInfo.EUserState.eFirstUseBadBoy;
		Make<KGuiFirstUseUnitItem>("FirstUseSwordsMG", combatUser.m_firstUseUnitPanel.transform).m_eFirstUseUnit = KDBUserInfo.EUserState.eFirstUseSwordsMG;
		List<KGuiUnitLockItem> lockList = new List<KGuiUnitLockItem>();
		// Builds one buy entry and one lock item per unit, in list order, so index 0 is BadBoy and
		// index 1 is SwordsMG in both m_unitStatus and m_guiUnitLockList.
		foreach (KDBUnit dbUnit in m_gameMgr.m_dbUserInfo.m_unitList)
		{
			KGuiUnitBuyInfo buyInfo = Make<KGuiUnitBuyInfo>("Buy" + dbUnit.m_unitName, trans);
			buyInfo.m_labelUnitName.text = dbUnit.m_unitName;
			// Clicking the entry sends OnSelectUnit with the unit's name as the parameter.
			KGuiString selectBtn = buyInfo.gameObject.AddComponent<KGuiString>();
			selectBtn.m_msgType = "OnSelectUnit";
			selectBtn.m_param1 = dbUnit.m_unitName;
			buyInfo.m_unitAttrPanel.gameObject.SetActive(false);
			combatUser.m_unitStatus.Add(buyInfo);
			KGuiUnitLockItem lockItem = Make<KGuiUnitLockItem>("Lock" + dbUnit.m_unitName, trans);
			lockItem.m_unitName = dbUnit.m_unitName;
			lockList.Add(lockItem);
		}
		combatUser.m_guiUnitLockList = lockList.ToArray();
		combatUser.m_guiAmmoItemList = new KGuiCombatAmmoItem[] { Make<KGuiCombatAmmoItem>("Ammo0", trans), Make<KGuiCombatAmmoItem>("Ammo1", trans) };
		combatUser.m_iconAmmoList = new UISprite[] { Make<UISprite>("AmmoIcon", trans) };
		// View id 10, kept apart from the players' ids 1 to 4.
		combatUser.gameObject.AddComponent<NetworkView>().tid = 10;
		// Wired last. The next two lines use m_factoryPanel and m_msgParam, which the code never
		// sets itself before this call, so they must follow it.
		Engine.Wire(combatUser);
		combatUser.m_factoryPanel.SetActive(false);
		combatUser.m_msgParam.m_msgType = "OpenPurchaseUnitPanel";
		return combatUser;
	}

	KGuiStatementPanel MakeStatementPanel(Transform _ui)
	{
		KGuiStatementPanel panel = Make<KGuiStatementPanel>("StatementPanel", _ui);
		string[] statements = { "Attack the mine", "Hold the base", "Need backup" };
		panel.m_guiStatementItemList = new KGuiStatementItem[statements.Length];
		for (int i = 0; i != statements.Length; ++i)
		{
			KGuiStatementItem item = Make<KGuiStatementItem>("Statement" + i, panel.transform);
			item.m_statementLabel.text = statements[i];
			KGuiInt button = item.gameObject.AddComponent<KGuiInt>();
			button.m_msgType = "OnClickStatement";
			// The parameter is the item's index, so clicking item 1 selects "Hold the base".
			button.m_param1 = i;
			panel.m_guiStatementItemList[i] = item;
		}
		return panel;
	}

	KGuiTouchPad MakeTouchPad(Transform _ui)
	{
		KGuiTouchPad touchPad = Make<KGuiTouchPad>("TouchPad", _ui);
		// All five control parts are moved under m_touchUITrans.
		foreach (Transform part in new Transform[] { touchPad.m_touchBtnTrans, touchPad.m_camCCWTrans, touchPad.m_camCWTrans, touchPad.m_zoomInTrans, touchPad.m_zoomOutTrans })
		{
			part.parent = touchPad.m_touchUITrans;
		}
		// The rotate buttons sit 100 units left and right of that parent, and the zoom buttons 100
		// units above and below it.
		touchPad.m_camCCWTrans.localPosition = new Vector3(-100f, 0f, 0f);
		touchPad.m_camCWTrans.localPosition = new Vector3(100f, 0f, 0f);
		touchPad.m_zoomInTrans.localPosition = new Vector3(0f, 100f, 0f);
		touchPad.m_zoomOutTrans.localPosition = new Vector3(0f, -100f, 0f);
		return touchPad;
	}

	KGuiTutorialPanel MakeTutorialPanel(Transform _ui)
	{
		KGuiTutorialPanel panel = Make<KGuiTutorialPanel>("TutorialPanel", _ui);
		KCanSkipConstructTutorial construct = Add<KCanSkipConstructTutorial>("Construct", panel.transform);
		construct.m_gtp = panel;
		// The next step is named "Produce", matching the inactive sibling object created just
		// below.
		construct.m_nextStep = "Produce";
		GameObject produce = new GameObject("Produce");
		produce.transform.parent = panel.transform;
		produce.SetActive(false);
		return panel;
	}
}
