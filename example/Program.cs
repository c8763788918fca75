/*
 * Drives the combat scene from a console: it builds the scene, advances the engine in 0.1 s steps,
 * sends the UI messages and touches a player would, and prints one labelled line per check. Two or
 * more arguments are read as host and port for online play; otherwise it plays offline. Each group
 * of prints follows a Run, so the panels have had frames to update first.
 */
using System;
using System.Threading;
using UnityEngine;
using GameClient;

/// <summary>
/// Plays a short match as the engine would host it: loads the combat scene, runs frames, feeds a
/// few clicks and touches and prints what the panels show. With a host and port it plays online
/// through the game server; with none, offline.
/// </summary>
public static class Program
{
	static CombatScene ms_scene;

	static void Main(string[] _args)
	{
		// Only the first two arguments are used; int.Parse throws on a port that is not a number.
		bool online = _args.Length >= 2;
		Engine.SetScreenSize(1024, 768);
		// Passes true for mobile, so the touch controls are on in both modes.
		ms_scene = new CombatScene(online ? _args[0] : "", online ? int.Parse(_args[1]) : 0, true);
		// Runs a little over three seconds of frames before reading the panels.
		Run(3.1f, online);
		KGuiCombatUser combatUser = ms_scene.m_combatUser;
		KGuiHUD hud = ms_scene.m_hud;
		Print("Ore / gold", ms_scene.m_resourcePanel.m_oreLabel.text + " / " + ms_scene.m_resourcePanel.m_goldLabel.text);
		Print("Clock", ms_scene.m_cutdownClock.m_clockLabel.text);
		Print("Money / rank", combatUser.m_moneyLabel.text + " / " + combatUser.m_rank.text);
		Print("Unit", combatUser.m_guiMyUnitParam.m_unitName.text + ", health " + combatUser.m_guiMyUnitParam.m_unitBloodSlider.sliderValue
			+ ", armor " + combatUser.m_guiMyUnitParam.m_armorLabel.text);
		Print("Head infos / marks", hud.m_uiUnitTrans.childCount + " / " + ms_scene.m_miniMap.m_markUnitList.Count);
		KGuiResourceBuilding card = ms_scene.m_resBuilding.m_uiRB;
		Print("Building card", card.m_resBuildingName.text + " " + card.m_resProduction.text);
		// The HUD's first teleport child, which is expected to belong to the single resource
		// building.
		KGuiTeleport teleport = hud.m_uiTeleportTrans.GetChild(0).GetComponent<KGuiTeleport>();
		Print("Teleport", teleport.m_availableTeleportCntLabel.text + ", button shown " + teleport.m_teleportBtn.gameObject.activeSelf);
		foreach (KGuiPlayerRecord record in ms_scene.m_recordMgr.m_records)
		{
			Print("Scoreboard row", record.m_rank.text + ". " + record.m_name.text + " score " + record.m_score.text + " ["
				+ (record.m_friendDesc.enabled ? record.m_friendDesc.text : "") + (record.m_addFriendBtn.activeSelf ? "+friend" : "") + "]");
		}

		combatUser.OnOpenFactoryPanel();
		// Index 1 is SwordsMG because the buy list follows the unit list's order. Being locked, it
		// should show the unlock button and its 50 gold cost.
		combatUser.m_unitStatus[1].SendMessage("OnClick");
		Run(0.2f, online);
		Print("Factory", combatUser.m_curSelectUnit + ", " + combatUser.m_timeConsumeLabel.text + ", unlock shown " + combatUser.m_btnUnlockUnit.activeSelf
			+ ", lock cost " + combatUser.m_guiUnitLockList[1].m_costGold.text);
		// Index 0 is the unlocked BadBoy, which should show the purchase button instead.
		combatUser.m_unitStatus[0].SendMessage("OnClick");
		Run(0.2f, online);
		Print("Factory", combatUser.m_curSelectUnit + ", purchase shown " + combatUser.m_btnPurchase.activeSelf + ", ammo " + combatUser.m_guiAmmoItemList[1].m_ammoCountLabel.text);
		// m_msgParam was given the OpenPurchaseUnitPanel message type when the panel was built.
		combatUser.m_msgParam.SendMessage("OnClick");
		Print("Purchase panel", "open " + ms_scene.m_purchasePanel.m_uiGO.activeSelf + " for " + ms_scene.m_purchasePanel.m_dbUnit.m_unitName);
		combatUser.OnCloseFactoryPanel();

		ms_scene.m_statementPanel.m_guiStatementItemList[1].SendMessage("OnClick");
		Print("Statement", ms_scene.m_statementPanel.GetSelectStatement());
		ms_scene.m_cardPanel.SendMessage("OnClickSpeedCard");
		ms_scene.m_recordMgr.m_records[2].m_guiInt.SendMessage("OnClick");
		teleport.SendMessage("OnTeleport");
		Print("Unit position", ms_scene.m_localUnit.transform.position.ToString());
		// Sent through the combat panel's view, id 10, with RPCMode.All.
		combatUser.GetComponent<NetworkView>().RPC("SyncCurrentAmmoName", RPCMode.All, "he20", "he20");
		Run(0.5f, online);
		Print("Ammo", combatUser.m_labelAmmo.text + " " + combatUser.m_labelAmmoCnt.text);

		// (512,384) is the centre of the 1024×768 screen. The touch begins, is held, then moves
		// 200 px right.
		Engine.SetTouches(new Touch { phase = TouchPhase.Began, position = new Vector2(512f, 384f) });
		Run(0.1f, online);
		Engine.SetTouches(new Touch { phase = TouchPhase.Stationary, position = new Vector2(512f, 384f) });
		Run(0.3f, online);
		Engine.SetTouches(new Touch { phase = TouchPhase.Moved, position = new Vector2(712f, 384f) });
		Run(1f, online);
		Print("Camera heading", ms_scene.m_rtsCam.m_yaw.ToString("F0"));
		// Called with no touches, ending the gesture.
		Engine.SetTouches();

		// Faction 1 is the enemy's, so the local faction 0 is expected to show victory.
		ms_scene.m_combatState.m_failureFaction = 1;
		ms_scene.m_recordMgr.ShowFinalRecord();
		Print("Result", ms_scene.m_recordMgr.m_victory.activeSelf ? "victory" : "no victory");
		ms_scene.Destroy();
	}

	/// <summary> Runs frames of 0.1 s for that long; online, the network has time to answer. </summary>
	static void Run(float _seconds, bool _online)
	{
		// t builds up in steps of 0.1f, so the frame count is the number of steps that stay below
		// _seconds.
		for (float t = 0f; t < _seconds; t += 0.1f)
		{
			if (_online)
			{
				// Online only, each frame waits 20 ms so that server replies can arrive before the
				// tick.
				Thread.Sleep(20);
			}
			Engine.Tick(0.1f);
		}
	}

	static void Print(string _what, string _shown)
	{
		// Pads the label to 20 characters so the values line up in a column.
		Console.WriteLine(_what.PadRight(20) + _shown);
	}
}
