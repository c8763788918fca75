/*
 * Copies the user's ore and gold counts into two labels every frame.
 */
using UnityEngine;

public class KGuiResourcePanel : MonoBehaviour
{
	public UILabel m_oreLabel;
	public UILabel m_goldLabel;
	
	
	void Update ()
	{
		KDBUserInfo userInfo = KGameManager.Get ().m_dbUserInfo; 
		
		m_oreLabel.text = userInfo.m_ore.ToString();
		m_goldLabel.text = userInfo.m_gold.ToString();
	}
	
	
}
