/*
 * Shows a teleport button for the local player's unit and the remaining teleport count, which is
 * read when the panel is enabled. OnTeleport spends one charge and moves the unit to the followed
 * position.
 */
using UnityEngine;
using GameClient;

public class KGuiTeleport : KGui3DFollowTarget
{
	/// <summary>
	/// 瞬间移动按钮UI
	/// </summary>
	public UIImageButton m_teleportBtn;
	/// <summary>
	/// 剩余可瞬移次数文本
	/// </summary>
	public UILabel m_availableTeleportCntLabel;
	
	void Update ()
	{
		KUnit unit = KGameManager.Get().m_combatState.m_localPI.m_unit;
		
		// The button needs a VIP level above 1, no AI proxy, and a unit that exists and is not
		// counting down to destruction.
		if (KGameManager.Get ().m_dbUserInfo.m_vipLevel > 1 
			&& !KGameManager.GetGuiPlayerSetting().m_useAIProxy
			&& unit != null
			&& unit.m_eUnitState != KUnit.EUnitState.eCountdownDestory)
		{
			m_teleportBtn.gameObject.SetActive (true);
		}
		else
		{
			m_teleportBtn.gameObject.SetActive (false);
		}
	}
	
	void OnTeleport ()
	{
		KUnit unit = KGameManager.Get().m_combatState.m_localPI.m_unit;
		
		if (unit == null) return;
		
		KDBUserInfo userInfo = KGameManager.Get ().m_dbUserInfo;
		
		// With no charges left, the count drops to -1 and is clamped back to 0 without a teleport.
		userInfo.m_curAvailableTeleportCnt--;
		if (userInfo.m_curAvailableTeleportCnt < 0)
		{
			userInfo.m_curAvailableTeleportCnt = 0;
		}
		else
		{
			// 使用瞬移
			unit.m_navCpt.SetDestination (m_followTargetTrans.position, KNavigationComponent.ENavStyle.eNS_Teleport);
			KGameManager.Get().m_combatState.OnTurnOffTopView();
			NetworkHelper.ReceiveVipStatus ("S");
		}
	}
	
	void OnEnable ()
	{
		m_availableTeleportCntLabel.text = KLocalizeManager.GetLocalizeText ("eTxt_RemainingAmountShort") + ": " + KGameManager.Get().m_dbUserInfo.m_curAvailableTeleportCnt.ToString();
	}
}
