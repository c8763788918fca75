/*
 * Forwards each tactical card button click to the matching activation method on the combat state.
 */
using UnityEngine;

public class KGuiTacticalCardPanel : MonoBehaviour
{
	KCombatState m_cs;
	
	// Use this for initialization
	void Awake ()
	{
		// The combat state is cached once here, so every later click goes to the combat state that
		// existed when this panel woke.
		m_cs = KGameManager.Get().m_combatState;
	}
	
	public void OnClickReloadingCard ()
	{
		m_cs.OnActiveReloadingCard ();
	}
	
	public void OnClickSpeedCard ()
	{
		m_cs.OnActiveSpeedCard();
	}
	
	public void OnClickAccuracyCard ()
	{
		m_cs.OnActiveAccuracyCard ();
	}
	
	public void OnClickDetectCard ()
	{
		m_cs.OnActiveDetectCard ();
	}
	
	public void OnClickRepairCard ()
	{
		m_cs.OnActiveRepairCard();
	}
	
	public void OnClickStealthCard ()
	{
		m_cs.OnActiveStealthCard ();
	}
	
	public void OnClickInterceptCard ()
	{
		m_cs.OnActiveInterceptCard ();
	}
	
	public void OnClickCriticalStrikeCard ()
	{
		m_cs.OnActiveCriticalStrikeCard ();
	}
	
	public void OnClickTelesportCard ()
	{
		m_cs.OnActiveTelesportCard ();
	}
	
	public void OnClickFireStrikeCard ()
	{
		m_cs.OnActiveFireStrikeCard ();
	}
}
