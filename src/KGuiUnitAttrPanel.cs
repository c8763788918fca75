using UnityEngine;

/// <summary> The attributes of a unit in the buy list. </summary>
public class KGuiUnitAttrPanel : MonoBehaviour
{
	public KDBUnit m_dbUnit;

	public void OnBindUnit(KDBUnit _dbUnit)
	{
		m_dbUnit = _dbUnit;
	}
}
