using UnityEngine;

/// <summary> One player of the match, with the score the boards show and the respawn wait. </summary>
public class KPlayerInfo : MonoBehaviour
{
	public enum EState
	{
		eInCombat,
		eWaitForProduce,
		eCountdownDestory,
	}

	public enum EPlayerRole
	{
		ePlayer,
		eAudience,
	}

	public int m_facID;
	public KUnit m_unit;
	public EState m_eState = EState.eInCombat;
	public KTimer m_waitForProduceTimer = new KTimer(10f);
	public EPlayerRole m_ePlayerRole = EPlayerRole.ePlayer;
	public int m_score;
	public int m_killCnt;
	public int m_deadCnt;
	public int m_rank;
	public int m_vipLevel;
	public int m_headIconIdx;
	public bool m_isAI;
	public int m_money;

	void Update()
	{
		if (m_eState == EState.eWaitForProduce && m_waitForProduceTimer.Update())
		{
			m_eState = EState.eInCombat;
		}
	}
}
