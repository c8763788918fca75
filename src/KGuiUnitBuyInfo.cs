/*
 * Holds one purchasable unit's row. ShowUnitAttr looks the unit up by its name label's text and
 * opens the attribute panel bound to it.
 */
using UnityEngine;

public class KGuiUnitBuyInfo : MonoBehaviour
{
	public UILabel m_labelUnitName;
	public UILabel m_priceLabel;
		
	public KGuiUnitAttrPanel m_unitAttrPanel;
	
	public enum EPurchaseState
	{
		eNeedUnlock,
		eCanPurchase,
		eNotEnoughMoney,
		eNotEnoughAmmo,
	}
	
	public EPurchaseState m_ePurchaseState = EPurchaseState.eCanPurchase;
	
	public void ShowUnitAttr()
	{
		KDBUnit dbUnit = KGameManager.Get().m_dbUserInfo.GetUnitByName(this.m_labelUnitName.text);
		
		m_unitAttrPanel.OnBindUnit(dbUnit);
		m_unitAttrPanel.gameObject.SetActive(true);
	}
}
