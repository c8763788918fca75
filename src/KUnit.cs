using UnityEngine;

/// <summary>
/// A unit on the field. When it starts it asks the HUD for its faction flag and, for the local
/// player's unit, the combat panel for its player info.
/// </summary>
public class KUnit : MonoBehaviour
{
	public enum EUnitState
	{
		eNormal,
		eCountdownDestory,
	}

	public KDBUnit m_dbUnit;
	public KPlayerInfo m_pi;
	public string m_prefabName;
	public EUnitState m_eUnitState = EUnitState.eNormal;
	public KHealthComponent m_healthCpt;
	public KNavigationComponent m_navCpt;
	public KFireCtlSysComponent m_fireCtlSysCpt;
	public bool m_mountPlasmaSteath;
	public bool m_mountLaserInterceptor;
	public bool m_mountLaserSight;
	public int m_totalBonusDetectRange;
	public int m_totalBonusHitRate;
	public int m_totalBonusReloadSpeed;
	public int m_totalBonusArmor;
	public int m_totalBonusRepairSpeed;
	public int m_totalBonusSpeed;

	void Start()
	{
		KMsg2 msg = new KMsg2();
		msg.SetMsgType("OnAddFactionFlag");
		msg.m_arg1 = m_pi.m_facID;
		msg.m_arg2 = this;
		msg.Emit(-1, true);

		if (m_pi == KGameManager.Get().m_combatState.m_localPI)
		{
			KMsg1 msg1 = new KMsg1();
			msg1.SetMsgType("SetGuiPlayerInfo");
			msg1.m_arg1 = m_pi;
			msg1.Emit(-1, true);
		}
	}
}
