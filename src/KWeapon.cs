using UnityEngine;

/// <summary> A unit's weapon; it is ready again when its reload timer fires. </summary>
public class KWeapon : MonoBehaviour
{
	public enum EWeaponState
	{
		eReady,
		eReload,
	}

	public EWeaponState m_eWpnState = EWeaponState.eReady;
	public KTimer m_reloadTimer = new KTimer(2f);

	void Update()
	{
		if (m_eWpnState == EWeaponState.eReload && m_reloadTimer.Update())
		{
			m_eWpnState = EWeaponState.eReady;
		}
	}
}
