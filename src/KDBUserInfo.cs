using System;
using System.Collections.Generic;

/// <summary>
/// The user's account data: resources, VIP level, counters, contacts, buildings, units and state
/// flags. It is filled by whoever loads the user.
/// </summary>
[Serializable]
public class KDBUserInfo
{
	/// <summary> Flags the user collects; a first-use flag is set once that unit has been used. </summary>
	public enum EUserState
	{
		eFirstUseSwordsMG,
		eFirstUseBadBoy,
	}

	public int m_ore;
	public int m_gold;
	public int m_vipLevel;
	public int m_curAvailableRespawnCnt;
	public int m_curAvailableTeleportCnt;
	public bool m_hasName;
	public int m_onlinePersonChatInfo;
	public int m_unReadChatNum;
	public int m_waitApproveNum;
	public int m_newWorldChatNum;
	public List<string> m_combatRequestFriendList = new List<string>();
	public List<KDBBuilding> m_buildingList = new List<KDBBuilding>();
	public List<KDBUnit> m_unitList = new List<KDBUnit>();
	public List<KDBPerson> m_personList = new List<KDBPerson>();
	public List<EUserState> m_userStateList = new List<EUserState>();

	public KDBBuilding GetBuilding(string _name)
	{
		return m_buildingList.Find(building => building.m_name == _name);
	}

	public KDBUnit GetUnitByName(string _name)
	{
		return m_unitList.Find(unit => unit.m_unitName == _name);
	}

	/// <summary> Null when no friend has that name. </summary>
	public KDBPerson GetDBPersonByName(string _name)
	{
		return m_personList.Find(person => person.m_name == _name);
	}

	public string GetRankSpriteID(int _rank)
	{
		return "rank" + _rank;
	}
}

[Serializable]
public class KDBBuilding
{
	public enum EState
	{
		eIdle,
		eBusy,
	}

	public string m_name;
	public EState m_eState = EState.eIdle;
}

[Serializable]
public class KDBPerson
{
	public string m_name;
}
