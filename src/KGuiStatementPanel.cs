/*
 * Keeps a single selection among statement rows. OnClickStatement unmarks the previous row, marks
 * the clicked index and emits OnSelectStatement. GetSelectStatement returns the chosen row's text,
 * or an empty string while m_curIdx is -1, as it is after Reset.
 */
using UnityEngine;

public class KGuiStatementPanel : MonoBehaviour
{
	public KGuiStatementItem[] m_guiStatementItemList;
	KMsgHandler1<int> m_msgOnClickStatement;
	/// <summary>
	/// -1 means no row is chosen.
	/// </summary>
	int m_curIdx = -1;
	
	public void InitPanel ()
	{
		m_msgOnClickStatement = new KMsgHandler1<int>(OnClickStatement);
		m_msgOnClickStatement.SubscribeMsg ("OnClickStatement", -1);		
	}	
	
	public void OnDestroy ()
	{
		KMessageManager.UnSubscribeMsg (m_msgOnClickStatement);
	}
	
	public void Reset ()
	{
		for (int i = 0; i!= m_guiStatementItemList.Length; ++i)
		{
			KGuiStatementItem guiStatementItem = m_guiStatementItemList[i];
			guiStatementItem.Reset ();			
		}		
		m_curIdx = -1;
	}
	
	private void OnClickStatement (int _idx)
	{
		if (m_curIdx != -1)
		{
			m_guiStatementItemList[m_curIdx].m_chooseIcon.enabled = false;
		}
		
		m_guiStatementItemList[_idx].m_chooseIcon.enabled = true;
		m_curIdx = _idx;
		
		KMsg msg = new KMsg ("OnSelectStatement");
		msg.Emit (-1, true);
	}
	
	public string GetSelectStatement ()
	{
		if (m_curIdx == -1) return string.Empty;
		
		return m_guiStatementItemList[m_curIdx].m_statementLabel.text;
	}
}
