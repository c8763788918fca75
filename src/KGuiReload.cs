/*
 * Shows a slider over a followed 3D transform that tracks the current weapon's reload.
 * OnBindCurrentWeapon shares the weapon's own reload timer, and Update hides the panel as soon as
 * the weapon leaves the reload state.
 */
using UnityEngine;

public class KGuiReload : KGui3DFollowTarget
{
	public UISlider m_reloadSlider;
	public GameObject m_uiReloadGO;
	
	public KTimer m_reloadTimer;
	
	public KWeapon m_curWpn;
	
	// Update is called once per frame
	void Update () 
	{
		if (m_curWpn == null || m_curWpn.m_eWpnState != KWeapon.EWeaponState.eReload)
		{
			gameObject.SetActive (false);
			return;
		}
		// The slider starts full and empties as the timer rate rises.
		m_reloadSlider.sliderValue = 1f - m_reloadTimer.GetRate ();
	}
	
	public void OnBindReloadTransform (Transform _reloadTrans)
	{
		m_followTargetTrans = _reloadTrans;
	}
	
	public void OnBindCurrentWeapon (KWeapon _wpn)
	{
		m_curWpn = _wpn;
		m_reloadTimer = _wpn.m_reloadTimer;
	}
	
	public void OnShowUIReloadProgress ()
	{
		gameObject.SetActive (true);
	}
}
