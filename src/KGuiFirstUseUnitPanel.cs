using UnityEngine;

/// <summary> Introduces each unit the user has not used yet. </summary>
public class KGuiFirstUseUnitPanel : MonoBehaviour
{
	public void InitFirstUseUnitPanel()
	{
		KDBUserInfo userInfo = KGameManager.Get().m_dbUserInfo;
		foreach (KGuiFirstUseUnitItem item in GetComponentsInChildren<KGuiFirstUseUnitItem>(true))
		{
			item.gameObject.SetActive(!userInfo.m_userStateList.Contains(item.m_eFirstUseUnit));
		}
	}
}
