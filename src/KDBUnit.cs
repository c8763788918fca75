using System;
using System.Collections.Generic;

/// <summary> A unit type the user can buy: price, lock, base stats, bonuses and ammo slots. </summary>
[Serializable]
public class KDBUnit
{
	public enum ELockType
	{
		eLock,
		eUnlockForever,
		eUnlockByTime,
	}

	public string m_unitName;
	public int m_price;
	public int m_costGold;
	public ELockType m_eLockType = ELockType.eLock;
	public float m_health;
	public float m_speed;
	public float m_detectRange;
	public float m_repairSpeed;
	public float m_produceTime;
	/// <summary> Bit 1 laser sight, bit 2 laser interceptor, bit 4 plasma stealth. </summary>
	public int m_mountFlag;
	public int m_totalBonusArmor;
	public int m_totalBonusSpeed;
	public int m_totalBonusReloadSpeed;
	public int m_totalBonusHitRate;
	public int m_totalBonusDetectRange;
	public int m_totalRepairSpeed;
	public List<KDBUnitAmmo> m_unitAmmoList = new List<KDBUnitAmmo>();
}

/// <summary> An ammo slot of a unit type. </summary>
[Serializable]
public class KDBUnitAmmo
{
	public string m_ammoName;
	public int m_damage;
	public int m_minLoad;
	/// <summary> The user's stock of this ammo; null when it needs no purchase. </summary>
	public KDBAmmo m_dbAmmo;
}

/// <summary> Ammo the user has bought. </summary>
[Serializable]
public class KDBAmmo
{
	public int m_quantity;
	public int m_damage;
}
