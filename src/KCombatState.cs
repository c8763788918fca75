using UnityEngine;
using GameClient;

/// <summary>
/// The match: the local player, the combat HUD, mini map and camera, the match's countdown, and the
/// tactical cards, which are played on the server.
/// </summary>
public class KCombatState : KGameState
{
	public enum EPlayMode
	{
		eUnknown,
		eOfflineGame,
		eOnlineGame,
	}

	public EPlayMode m_ePlayMode = EPlayMode.eUnknown;
	public KPlayerInfo m_localPI;
	public KGuiHUD m_uiHUD;
	public KGuiMiniMap m_guiMiniMap;
	public KRTSCamera m_rtsCam;
	/// <summary> The faction that lost the match; -1 is a draw. </summary>
	public int m_failureFaction = -1;
	/// <summary> The match's countdown, advanced each frame; the combat panel's clock shows it. </summary>
	public KTimer m_cutdownTimer;

	void Update()
	{
		m_cutdownTimer.Update();
	}

	public void OnTurnOffTopView()
	{
		m_guiMiniMap.m_isTopView = false;
	}

	public float GetUnitProduceTime(KDBUnit _dbUnit, KPlayerInfo _pi)
	{
		return _dbUnit.m_produceTime;
	}

	void ActiveCard(string _funcName)
	{
		m_localPI.GetComponent<NetworkView>().RPC(_funcName, RPCMode.Server);
	}

	public void OnActiveReloadingCard() { ActiveCard("OnActiveReloadingCard"); }
	public void OnActiveSpeedCard() { ActiveCard("OnActiveSpeedCard"); }
	public void OnActiveAccuracyCard() { ActiveCard("OnActiveAccuracyCard"); }
	public void OnActiveDetectCard() { ActiveCard("OnActiveDetectCard"); }
	public void OnActiveRepairCard() { ActiveCard("OnActiveRepairCard"); }
	public void OnActiveStealthCard() { ActiveCard("OnActiveStealthCard"); }
	public void OnActiveInterceptCard() { ActiveCard("OnActiveInterceptCard"); }
	public void OnActiveCriticalStrikeCard() { ActiveCard("OnActiveCriticalStrikeCard"); }
	public void OnActiveTelesportCard() { ActiveCard("OnActiveTelesportCard"); }
	public void OnActiveFireStrikeCard() { ActiveCard("OnActiveFireStrikeCard"); }
}
