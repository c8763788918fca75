using UnityEngine;

/// <summary> The shared panel where the selected unit is bought; m_uiGO is its window. </summary>
public class KGuiUnitPurchasePanel : MonoBehaviour
{
	public GameObject m_uiGO;
	public KDBUnit m_dbUnit;

	public void BindUnit(KDBUnit _dbUnit)
	{
		m_dbUnit = _dbUnit;
	}
}
