/*
 * References to one scoreboard row's widgets, with no logic; clicking m_guiInt sends a message
 * carrying its int, such as the row index.
 */
using UnityEngine;

/// <summary> One row of the scoreboard. </summary>
public class KGuiPlayerRecord : MonoBehaviour
{
	public KGuiInt m_guiInt;
	public UILabel m_rank;
	public UILabel m_name;
	public UILabel m_score;
	public UILabel m_killCnt;
	public UILabel m_deadCnt;
	public UILabel m_friendDesc;
	public UISprite m_rankIcon;
	public UISprite m_vipIcon;
	public UISprite m_headIcon;
	public UISprite m_highLightBK;
	public GameObject m_addFriendBtn;
}
