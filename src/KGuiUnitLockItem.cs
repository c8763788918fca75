using UnityEngine;

/// <summary> The lock over a unit of the factory panel: locked with its price, or a rental timer. </summary>
public class KGuiUnitLockItem : MonoBehaviour
{
	public string m_unitName;
	public KDBUnit m_dbUnit;
	public UILabel m_costGold;
	public GameObject m_lockUI;
	public GameObject m_unlockTimerUI;

	public void ShowLockUI()
	{
		gameObject.SetActive(true);
		m_lockUI.SetActive(true);
		m_unlockTimerUI.SetActive(false);
	}

	public void HideGuiLockItem()
	{
		gameObject.SetActive(false);
	}

	public void ShowUnlockTimer()
	{
		gameObject.SetActive(true);
		m_lockUI.SetActive(false);
		m_unlockTimerUI.SetActive(true);
	}
}
