using UnityEngine;

/// <summary> One ammo row of the factory panel: its button, name, damage and count. </summary>
public class KGuiCombatAmmoItem : MonoBehaviour
{
	public KGuiString m_ammoName;
	public UILabel m_ammoNameLabel;
	public UILabel m_ammoDamageLabel;
	public UILabel m_ammoCountLabel;
	public GameObject m_buyBtn;
	public GameObject m_noNeedBuy;

	public void ShowBuyBtn()
	{
		m_buyBtn.SetActive(true);
		m_noNeedBuy.SetActive(false);
	}

	public void ShowNoNeedBuy()
	{
		m_buyBtn.SetActive(false);
		m_noNeedBuy.SetActive(true);
	}
}
