/*
 * Shows a selected unit's name, icon, equipment and stat bonuses, with a health slider refreshed
 * when m_updateTimer.Update returns true. UpdateUnitParam binds the unit and fills the static
 * labels once. Update keeps reading health from the bound unit, and the OnSwitchUnitParam message
 * toggles the detail panel.
 */
using UnityEngine;

public class KGuiUnitParam : MonoBehaviour
{
	public UILabel m_unitName;
	public UISprite m_unitIcon;
	public UISlider m_unitBloodSlider;
	
	public UISprite m_plasmaSteathIcon;
	public UISprite m_laserInterceptorIcon;
	public UISprite m_laserSightIcon;
	
	public GameObject m_paramPanel;
	
	public UILabel m_detectRangeLabel;
	public UILabel m_hitRateLabel;
	public UILabel m_reloadSpeedLabel;
	public UILabel m_armorLabel;
	public UILabel m_repairSpeedLabel;
	public UILabel m_speedLabel;
	
	private KUnit m_unit;
	private KMsgHandler0 m_msgOnSwitchUnitParam;
	
	void Awake ()
	{
		m_msgOnSwitchUnitParam = new KMsgHandler0(OnSwitchUnitParam);
		m_msgOnSwitchUnitParam.SubscribeMsg ("OnSwitchUnitParam", -1);		
	}
	
	void OnDestroy ()
	{
		KMessageManager.UnSubscribeMsg (m_msgOnSwitchUnitParam);
	}
	
	public void Reset (bool _showParam = true)
	{
		m_unit = null;
		m_unitBloodSlider.sliderValue = 0f;
		// Reset shows a fixed default name, its matching icon and an empty health bar.
		m_unitName.text = "SwordsMG";
		m_unitIcon.spriteName = m_unitName.text;
		m_paramPanel.SetActive (_showParam);
	}
	
	KTimer m_updateTimer = new KTimer (0.1f);
	private void OnSwitchUnitParam ()
	{
		m_paramPanel.SetActive (!m_paramPanel.activeSelf);
	}
	
	public void Update ()
	{
		if (m_updateTimer.Update())
		{
			if (m_unit == null)
			{
				m_unitBloodSlider.sliderValue = 0f;
			}
			else
			{
				// The slider holds a health fraction; 30 of 120 gives 0.25.
				m_unitBloodSlider.sliderValue = m_unit.m_healthCpt.m_curHealth / m_unit.m_healthCpt.m_maxHealth;
			}
		}
	}
	
	public void UpdateUnitParam (KUnit _unit)
	{
		m_unit = _unit;
		KDBUnit dbUnit = _unit.m_dbUnit;
		
		// Units of another faction show their player's name, and own-faction units show the
		// localized unit type name.
		if (_unit.m_pi.m_facID != KGameManager.Get().m_combatState.m_localPI.m_facID)
		{
			m_unitName.text = _unit.m_pi.name;
		}else
		{
			m_unitName.text = KLocalizeManager.GetLocalizeText("eID_" + _unit.m_prefabName);
		}
		
		m_unitIcon.spriteName = _unit.m_prefabName;
		
		// Icons for mounted equipment are white and those for missing equipment are gray.
		if (_unit.m_mountPlasmaSteath)
		{ 
			m_plasmaSteathIcon.color = Color.white;
		}
		else
		{
			m_plasmaSteathIcon.color = Color.gray;
		}
		
		if (_unit.m_mountLaserInterceptor)
		{
			m_laserInterceptorIcon.color = Color.white;
		}
		else
		{
			m_laserInterceptorIcon.color = Color.gray;
		}
		
		if (_unit.m_mountLaserSight)
		{
			m_laserSightIcon.color = Color.white;
		}
		else
		{
			m_laserSightIcon.color = Color.gray;
		}
		
		// Bonuses are percentages, so a detect range of 100 with a bonus of 50 shows 150 [+50%].
		// Armor shows max health, while hit rate and reload speed show only the bonus.
		float fValue = dbUnit.m_detectRange * (1 + _unit.m_totalBonusDetectRange * 0.01f);
		m_detectRangeLabel.text = fValue.ToString () + " [+" + _unit.m_totalBonusDetectRange.ToString() + "%]";
		m_hitRateLabel.text = "[+" + _unit.m_totalBonusHitRate.ToString() + "%]";
		m_reloadSpeedLabel.text = "[+" + _unit.m_totalBonusReloadSpeed.ToString() + "%]";
		fValue = _unit.m_healthCpt.m_maxHealth;
		m_armorLabel.text = fValue.ToString() + " [+" + _unit.m_totalBonusArmor.ToString() + "%]";
		fValue = dbUnit.m_repairSpeed * (1 + _unit.m_totalBonusRepairSpeed * 0.01f);
		m_repairSpeedLabel.text = fValue.ToString () + " [+" + _unit.m_totalBonusRepairSpeed.ToString() + "%]";
		fValue = dbUnit.m_speed * (1 + _unit.m_totalBonusSpeed * 0.01f);
		m_speedLabel.text = fValue.ToString() + " [+" + _unit.m_totalBonusSpeed.ToString() + "%]";
	}
}
