using UnityEngine;

/// <summary> A unit's fire control: the ammo loaded in the current weapon. </summary>
public class KFireCtlSysComponent : MonoBehaviour
{
	public int m_curAmmoCount;

	public int GetCurrentAmmoCount()
	{
		return m_curAmmoCount;
	}
}
