/*
 * Fills a scoreboard of player rows from the KPlayerInfo components under the game manager's
 * player list, and shows the end-of-match result. Rank runs on enable and again each time
 * m_updateTimer.Update returns true. InitPanel must run first: it tags every row with its own
 * index and subscribes CombatRequestFriend, and OnDestroy unsubscribes it. Friend requests sent
 * from a row are added to the user's combat request list, so later re-ranks keep showing that row
 * as requested. ShowFinalRecord and Reset switch the result panels and close button in opposite
 * directions.
 */
using UnityEngine;
using System.Collections.Generic;
using GameClient;

public class KGuiRecordManager : MonoBehaviour
{ 	
	public Color m_friendClr = new Color(0f, 1f, 0f, 1f);
	public Color m_enemyClr = new Color(1f, 0f, 0f, 1f);

	public KGuiPlayerRecord[] m_records;

	public GameObject m_close;
	
	public GameObject m_victory;
	public GameObject m_failure;
	public GameObject m_draw;

	private KTimer m_updateTimer = new KTimer (3f);

	private KMsgHandler1<int> m_msgCombatRequestFriend;
	
	public void InitPanel ()
	{
		// Stores each row's index in m_param1; CombatRequestFriend later uses its int argument to
		// index m_records.
		for (int i = 0; i != m_records.Length; ++i)
		{ 
			m_records[i].m_guiInt.m_param1 = i;
		}

		m_msgCombatRequestFriend = new KMsgHandler1<int>(CombatRequestFriend);
		m_msgCombatRequestFriend.SubscribeMsg("CombatRequestFriend", -1);
	}

	void OnDestroy()
	{
		KMessageManager.UnSubscribeMsg(m_msgCombatRequestFriend);
	}

	void OnEnable ()
	{
		Rank ();
	}

	void Update ()
	{
		if (m_updateTimer.Update())
		{
			Rank ();
		}
	}

	void CombatRequestFriend (int _idx) 
	{
		// _idx indexes m_records directly, so it must be a valid row index.
		KGuiPlayerRecord playerRecord = m_records[_idx];
		
		// The network request needs a user name, but the row is marked as requested and the name
		// is listed either way.
		if (KGameManager.Get().m_dbUserInfo.m_hasName)
		{
			NetworkHelper.RequestFriend (playerRecord.m_name.text, string.Empty);
		}
		
		playerRecord.m_addFriendBtn.SetActive (false);
		playerRecord.m_friendDesc.text = KLocalizeManager.GetLocalizeText (KLocalizeManager.EMsgID.eDesc_RequestFriend);
		playerRecord.m_friendDesc.enabled = true;
		
		// Rank checks this list, so the requested state survives later re-ranks.
		KGameManager.Get().m_dbUserInfo.m_combatRequestFriendList.Add (playerRecord.m_name.text);
	}

	void Rank ()
	{
		KPlayerInfo[] playerInfoArray = KGameManager.Get().m_playerListTrans.GetComponentsInChildren<KPlayerInfo>(); 

		// SortedDictionary iterates keys in ascending order; players with equal keys share one
		// list and therefore one rank.
		SortedDictionary<int, List<KPlayerInfo> > rankTable = new SortedDictionary<int, List<KPlayerInfo> > ();
		int pi_count = 0;

		for (int i = 0; i != playerInfoArray.Length; ++i)
		{
			KPlayerInfo pi = playerInfoArray[i];
			// Players counting down to destruction and non-player roles are left out; pi_count
			// ends as the number of ranked players.
			if (pi.m_eState == KPlayerInfo.EState.eCountdownDestory) continue;
			if (pi.m_ePlayerRole != KPlayerInfo.EPlayerRole.ePlayer) continue;
			// Example: score 10 with 3 kills and 2 deaths gives key 11.
			int key = pi.m_score + pi.m_killCnt - pi.m_deadCnt;
			List<KPlayerInfo> list;
			if (rankTable.TryGetValue(key, out list))
			{
				list.Add(pi);
				++pi_count;
			}
			else
			{
				list = new List<KPlayerInfo>();
				list.Add(pi);
				++pi_count;
				rankTable.Add(key, list);
			}
			
		}

		// Rows fill from the bottom: the k-th visited player goes to row pi_count - k, so the
		// highest key lands in row 0. The rank is the group count minus the group's position.
		// Example: keys 5, 5, 8 give pi_count 3 and two groups; both 5s get rank 2 in rows 2 and
		// 1, and the 8 gets rank 1 in row 0.
		int visitCnt = 0;
		int rankIndex = rankTable.Count;
		int rankCnt = 0;
		foreach (KeyValuePair<int, List<KPlayerInfo>> kvp in rankTable)
		{
			List<KPlayerInfo> piList = kvp.Value;
			foreach (KPlayerInfo pi in piList)
			{
				// Players in the local player's faction use m_friendClr; all others use
				// m_enemyClr.
				Color clr = m_friendClr;
				if (KGameManager.Get().m_combatState.m_localPI.m_facID != pi.m_facID)
					clr = m_enemyClr;

				visitCnt++;
				int recordIndex = pi_count - visitCnt;
				// With more players than rows, the lowest-ranked players get indices past the end
				// and are not shown.
				if (recordIndex >= m_records.Length) continue;
				int rank = rankIndex-rankCnt;
				
				//////排名/////
				m_records[recordIndex].m_rank.text = rank.ToString();
				
				m_records[recordIndex].m_rank.color = clr;
				
				m_records[recordIndex].m_rankIcon.spriteName = KGameManager.Get().m_dbUserInfo.GetRankSpriteID(pi.m_rank);
				
				// VIP levels 1 and below show no icon; higher levels use the sprite named vip plus
				// the level, such as vip3.
				if (pi.m_vipLevel > 1)
				{ 
					m_records[recordIndex].m_vipIcon.enabled = true;
					m_records[recordIndex].m_vipIcon.spriteName = "vip" + pi.m_vipLevel.ToString();
				}else
				{
					m_records[recordIndex].m_vipIcon.enabled = false;
				}
				
				m_records[recordIndex].m_headIcon.spriteName = "headIcon" + pi.m_headIconIdx.ToString();
				
				if (pi == KGameManager.Get().m_combatState.m_localPI) 
				{
					m_records[recordIndex].m_highLightBK.enabled = true;
				}
				else
				{
					m_records[recordIndex].m_highLightBK.enabled = false;
				}
				m_records[recordIndex].m_name.text = pi.name;
				m_records[recordIndex].m_name.color = clr;
				m_records[recordIndex].m_score.text = pi.m_score.ToString();
				m_records[recordIndex].m_score.color = clr;
				m_records[recordIndex].m_killCnt.text = pi.m_killCnt.ToString();
				m_records[recordIndex].m_killCnt.color = clr;
				m_records[recordIndex].m_deadCnt.text = pi.m_deadCnt.ToString();
				m_records[recordIndex].m_deadCnt.color = clr;
				
				////////////////////////
				/////favorite event/////
				////////////////////////
				
				// AI or myself
				if (pi.m_isAI == true)
				{
					m_records[recordIndex].m_friendDesc.enabled = true;
					m_records[recordIndex].m_friendDesc.text = KLocalizeManager.GetLocalizeText (KLocalizeManager.EMsgID.eDesc_AI);
					m_records[recordIndex].m_friendDesc.color = clr;
					m_records[recordIndex].m_addFriendBtn.SetActive (false);
				}else if (KGameManager.Get().m_combatState.m_localPI == pi)
				{
					m_records[recordIndex].m_friendDesc.enabled = true;
					m_records[recordIndex].m_friendDesc.text = KLocalizeManager.GetLocalizeText (KLocalizeManager.EMsgID.eDesc_Myself);
					m_records[recordIndex].m_friendDesc.color = clr;
					m_records[recordIndex].m_addFriendBtn.SetActive (false);
				}else 
				{ 
					// A player found in the user's person records is shown as a friend; failing
					// that, a listed request shows as requested; otherwise the add-friend button
					// appears.
					KDBUserInfo userInfo = KGameManager.Get().m_dbUserInfo;
					
					KDBPerson person = userInfo.GetDBPersonByName (pi.name);
					
					if (person != null)
					{
						m_records[recordIndex].m_friendDesc.enabled = true;
						m_records[recordIndex].m_friendDesc.text = KLocalizeManager.GetLocalizeText (KLocalizeManager.EMsgID.eDesc_Friend);
						m_records[recordIndex].m_friendDesc.color = clr;
						m_records[recordIndex].m_addFriendBtn.SetActive (false);
					}else if (KGameManager.Get().m_dbUserInfo.m_combatRequestFriendList.Contains (pi.name))
					{
						m_records[recordIndex].m_addFriendBtn.SetActive (false);
						m_records[recordIndex].m_friendDesc.text = KLocalizeManager.GetLocalizeText (KLocalizeManager.EMsgID.eDesc_RequestFriend);
						m_records[recordIndex].m_friendDesc.enabled = true;
					}
					else
					{
						m_records[recordIndex].m_friendDesc.enabled = false;
						m_records[recordIndex].m_addFriendBtn.SetActive (true);
					}
					
				}
				// These are turned back on because the blanking loop below may have hidden this
				// row on an earlier pass, when fewer players were ranked.
				m_records[recordIndex].m_rank.enabled = true;
				m_records[recordIndex].m_rankIcon.enabled = true;
				m_records[recordIndex].m_headIcon.enabled = true;
				m_records[recordIndex].m_name.enabled = true;
				m_records[recordIndex].m_score.enabled = true;
				m_records[recordIndex].m_killCnt.enabled = true;
				m_records[recordIndex].m_deadCnt.enabled = true;				
			}
			
			rankCnt++;
		}
		
		// Rows from pi_count onward hold no player and are blanked completely, including the
		// friend button and its description.
		if (pi_count < m_records.Length)
		{
			for (int i = pi_count; i != m_records.Length; ++i)
			{
				m_records[i].m_rank.enabled = false;
				m_records[i].m_vipIcon.enabled = false;
				m_records[i].m_rankIcon.enabled = false;
				m_records[i].m_headIcon.enabled = false;
				m_records[i].m_highLightBK.enabled = false;
				m_records[i].m_name.enabled = false;
				m_records[i].m_score.enabled = false;
				m_records[i].m_killCnt.enabled = false;
				m_records[i].m_deadCnt.enabled = false;
				
				m_records[i].m_addFriendBtn.SetActive (false);
				m_records[i].m_friendDesc.enabled = false;
			}
		}
	}
	
	public void ShowFinalRecord ()
	{
		m_close.SetActive (false);
		// A failure faction of -1 means a draw; the local player's faction losing shows failure,
		// and any other faction losing shows victory.
		if (KGameManager.Get().m_combatState.m_failureFaction == -1)
		{
			m_draw.SetActive (true);
		}else if (KGameManager.Get().m_combatState.m_failureFaction == KGameManager.Get().m_combatState.m_localPI.m_facID)
		{
			m_failure.SetActive (true);
		}else
		{
			m_victory.SetActive (true);
		}
	}
	
	public void Reset ()
	{
		m_close.SetActive (true);
		
		m_failure.SetActive (false);
		m_victory.SetActive (false);
		m_draw.SetActive (false);
	}
}
