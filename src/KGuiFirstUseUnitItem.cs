using UnityEngine;

/// <summary>
/// Data item pairing a unit name with the user state flag that marks its first use.
/// </summary>
public class KGuiFirstUseUnitItem : MonoBehaviour
{
	/// <summary> 兵种名称 </summary>
	public string m_unitName;
	/// <summary> 第一次使用对应兵种的判断标识 </summary>
	public KDBUserInfo.EUserState m_eFirstUseUnit;
}
