/*
 * Shows the respawn countdown for the local player's unit. ShowRespawnInfo sets the icon and name
 * and activates the panel, which runs OnEnable to pick buttons by VIP level. Update then drives
 * the countdown and hides the panel once the local player stops waiting for production.
 */
using UnityEngine;

public class KGuiRespawnUnit : MonoBehaviour
{
	/// <summary> 倒计时滑动条 </summary>
	public UISlider m_cutdownSlider;
	/// <summary> 倒计时文本 </summary>
	public UILabel m_cutdownLabel;
	/// <summary> 复活战斗单位Icon </summary>
	public UISprite m_unitIcon;
	/// <summary> 复活战斗单位名称 </summary>
	public UILabel m_unitName;
	
	/// <summary> 升级VIP按钮 </summary>
	public GameObject m_upgradeVIPBtn;
	/// <summary> VIP立即复活按钮 </summary>
	public GameObject m_immediateRespawnBtn;
	/// <summary> 剩余复活次数文本 </summary>
	public UILabel m_availableRespawnCntLabel;
	
	/// <summary>
	/// 显示战斗单位复活信息
	/// </summary>
	/// <param name='_dbUnit'>
	/// _db unit.
	/// </param>
	public void ShowRespawnInfo (KDBUnit _dbUnit)
	{
		m_unitIcon.spriteName = _dbUnit.m_unitName;
		m_unitName.text = _dbUnit.m_unitName;
		gameObject.SetActive (true);
	}
	
	void OnEnable ()
	{
		KDBUserInfo userInfo = KGameManager.Get ().m_dbUserInfo;	
		KCombatState cs = KGameManager.Get().m_combatState;
		// Below VIP level 2 there is no immediate respawn, and the upgrade button appears only
		// outside offline and unknown play modes. From level 2 up, the immediate button and the
		// remaining respawn count are shown.
		if (userInfo.m_vipLevel < 2)
		{
			if (cs.m_ePlayMode == KCombatState.EPlayMode.eOfflineGame || 
				cs.m_ePlayMode == KCombatState.EPlayMode.eUnknown )	
			{				
				m_upgradeVIPBtn.SetActive (false);
			}
			else
			{
				m_upgradeVIPBtn.SetActive (true);
			}
			m_immediateRespawnBtn.SetActive (false);
		}
		else
		{
			m_upgradeVIPBtn.SetActive (false);
			m_immediateRespawnBtn.SetActive (true);
			m_availableRespawnCntLabel.text = KLocalizeManager.GetLocalizeText ("eTxt_RemainingAmountShort") + ": " + userInfo.m_curAvailableRespawnCnt.ToString();
		}
	}
	
	void Update ()
	{
		KPlayerInfo curPI = KGameManager.Get().m_combatState.m_localPI;
		
		if (curPI.m_eState != KPlayerInfo.EState.eWaitForProduce)
		{
			// 因为HideWaitForRespFromUnitDead的延迟隐藏，为了改善玩家的显示效果，需要在此关闭Object显示，因为这块玩家是不能操作的
			gameObject.SetActive (false);  
		}else
		{
			// The remaining time is truncated to whole seconds, so 4.7 shows as 4.
			m_cutdownLabel.text = ((int)curPI.m_waitForProduceTimer.GetRemainingTime ()).ToString();
			m_cutdownSlider.sliderValue = (1f - curPI.m_waitForProduceTimer.GetRate ());
		}
	}
}
