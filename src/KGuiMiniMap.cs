using System.Collections.Generic;
using UnityEngine;

/// <summary> The mini map: a mark per unit, and a top view the player can switch to. </summary>
public class KGuiMiniMap : MonoBehaviour
{
	public bool m_isTopView;
	public List<KUnit> m_markUnitList = new List<KUnit>();

	public void ShowUnitMark(KUnit _unit)
	{
		if (!m_markUnitList.Contains(_unit))
		{
			m_markUnitList.Add(_unit);
		}
	}
}
