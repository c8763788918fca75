/*
 * One selectable statement row; Reset clears its chosen marker.
 */
using UnityEngine;

public class KGuiStatementItem : MonoBehaviour
{
	public UILabel	m_statementLabel;
	public UISprite	m_chooseIcon;
	
	public void Reset ()
	{
		m_chooseIcon.enabled = false;
	}
}
