using System;
using UnityEngine;

/// <summary>
/// Creates world-following markers: head info per unit, an info card per resource building, and
/// teleporter markers.
/// </summary>
public class KGuiHUD : MonoBehaviour
{
	public GameObject m_flagFac0Prefab;
	public GameObject m_flagFac1Prefab;
	public GameObject m_headInfoPrefab;
	public GameObject m_reloadPrefab;
	public GameObject m_resourceBuildingInfoPrefab;
	public GameObject m_teleportPrefab;
	public Transform m_uiUnitTrans;
	public Transform m_uiResourceBuildingTrans;
	public Transform m_uiTeleportTrans;
	private Transform m_selfTrans;
	private KMsgHandler2<int, KUnit> m_msgOnAddFactionFlag;
	private KMsgHandler1<KResourceBuilding> m_msgOnCreateResourceBuildingUI;

	private void Awake()
	{
		this.m_selfTrans = base.transform;
		this.m_msgOnAddFactionFlag = new KMsgHandler2<int, KUnit>(new KMsgHandler2<int, KUnit>.Func(this.OnAddFactionFlag));
		this.m_msgOnAddFactionFlag.SubscribeMsg("OnAddFactionFlag", -1);
		this.m_msgOnCreateResourceBuildingUI = new KMsgHandler1<KResourceBuilding>(new KMsgHandler1<KResourceBuilding>.Func(this.OnCreateResourceBuildingUI));
		this.m_msgOnCreateResourceBuildingUI.SubscribeMsg("OnCreateResourceBuildingUI", -1);
	}

	private void OnDestroy()
	{
		KMessageManager.UnSubscribeMsg(this.m_msgOnAddFactionFlag);
		KMessageManager.UnSubscribeMsg(this.m_msgOnCreateResourceBuildingUI);
	}

	private void Update()
	{
	}

	private void OnAddFactionFlag(int _facID, KUnit _unit)
	{
		GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.m_headInfoPrefab);
		KGuiHeadInfo componentInChildren = gameObject.GetComponentInChildren<KGuiHeadInfo>();
		Transform transform = gameObject.transform;
		transform.parent = this.m_uiUnitTrans;
		transform.localPosition = Vector3.zero;
		transform.localScale = Vector3.one;
		componentInChildren.SetOwnerUnit(_unit);
		KGameManager.Get().m_combatState.m_guiMiniMap.ShowUnitMark(_unit);
	}

	private void OnCreateResourceBuildingUI(KResourceBuilding _rb)
	{
		GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.m_resourceBuildingInfoPrefab);
		KGuiResourceBuilding component = gameObject.GetComponent<KGuiResourceBuilding>();
		component.m_resBuildingName.text = KLocalizeManager.GetLocalizeText(_rb.m_name);
		component.m_resProduction.text = "+$" + _rb.m_productionBonus;
		component.m_followTargetTrans = _rb.m_uiTrans;
		// The card's capture timer copies the building's interval so its progress fill matches the
		// real capture time.
		component.m_captureTimer.m_fInterval = _rb.m_captureTimer.m_fInterval;
		// The building keeps a reference to its card for later updates.
		_rb.m_uiRB = component;
		Transform transform = gameObject.transform;
		transform.parent = this.m_uiResourceBuildingTrans;
		transform.localPosition = Vector3.zero;
		transform.localScale = Vector3.one;
		if (_rb.m_teleportTrans != null)
		{
			bool flag = false;
			// A required faction of -1 means every faction may use the teleporter; otherwise only
			// the local player's faction sees its marker.
			if (_rb.m_requireFacID == -1)
			{
				flag = true;
			}
			else if (_rb.m_requireFacID == KGameManager.Get().m_combatState.m_localPI.m_facID)
			{
				flag = true;
			}
			if (flag)
			{
				gameObject = (GameObject)UnityEngine.Object.Instantiate(this.m_teleportPrefab);
				KGuiTeleport component2 = gameObject.GetComponent<KGuiTeleport>();
				component2.m_followTargetTrans = _rb.m_teleportTrans;
				transform = gameObject.transform;
				transform.parent = this.m_uiTeleportTrans;
				transform.localPosition = Vector3.zero;
				transform.localScale = Vector3.one;
			}
		}
	}
}
