/*
 * Creates world-following UI when messages arrive: a head-info widget plus a minimap mark for each
 * announced unit, and an info widget for each resource building. A building also gets a teleport
 * marker when it has a teleport point and the local faction may use it. Awake subscribes both
 * message handlers and OnDestroy releases them. Each new widget is parented under its own
 * container transform, with local position and scale reset.
 */
using System;
using UnityEngine;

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
		this.m_msgOnAddFactionFlag = new KMsgHandler2<int, KUnit>(this.OnAddFactionFlag);
		this.m_msgOnAddFactionFlag.SubscribeMsg("OnAddFactionFlag", -1);
		this.m_msgOnCreateResourceBuildingUI = new KMsgHandler1<KResourceBuilding>(this.OnCreateResourceBuildingUI);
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

	/// <summary>
	/// Instantiates the head-info prefab, binds it to the unit and shows the unit on the minimap.
	/// </summary>
	private void OnAddFactionFlag(int _facID, KUnit _unit)
	{
		GameObject uiGO = (GameObject)UnityEngine.Object.Instantiate(this.m_headInfoPrefab);
		KGuiHeadInfo headInfo = uiGO.GetComponentInChildren<KGuiHeadInfo>();
		Transform uiTrans = uiGO.transform;
		// Setting parent keeps the world transform, so local position and scale are reset
		// afterwards to sit exactly at the container.
		uiTrans.parent = this.m_uiUnitTrans;
		uiTrans.localPosition = Vector3.zero;
		uiTrans.localScale = Vector3.one;
		headInfo.SetOwnerUnit(_unit);
		KGameManager.Get().m_combatState.m_guiMiniMap.ShowUnitMark(_unit);
	}

	/// <summary>
	/// Fills the building widget with the localized name, the "+$" production bonus, the follow
	/// target and a copy of the capture interval. It stores the widget back on the building as
	/// m_uiRB.
	/// </summary>
	private void OnCreateResourceBuildingUI(KResourceBuilding _rb)
	{
		GameObject uiGO = (GameObject)UnityEngine.Object.Instantiate(this.m_resourceBuildingInfoPrefab);
		KGuiResourceBuilding guiRB = uiGO.GetComponent<KGuiResourceBuilding>();
		guiRB.m_resBuildingName.text = KLocalizeManager.GetLocalizeText(_rb.m_name);
		guiRB.m_resProduction.text = "+$" + _rb.m_productionBonus;
		guiRB.m_followTargetTrans = _rb.m_uiTrans;
		guiRB.m_captureTimer.m_fInterval = _rb.m_captureTimer.m_fInterval;
		_rb.m_uiRB = guiRB;
		Transform uiTrans = uiGO.transform;
		uiTrans.parent = this.m_uiResourceBuildingTrans;
		uiTrans.localPosition = Vector3.zero;
		uiTrans.localScale = Vector3.one;
		if (_rb.m_teleportTrans != null)
		{
			bool showTeleport = false;
			// A required faction of -1 lets any faction see the teleport. Otherwise it must equal
			// the local player's faction, so with required faction 1 only a faction-1 local player
			// gets the marker.
			if (_rb.m_requireFacID == -1)
			{
				showTeleport = true;
			}
			else if (_rb.m_requireFacID == KGameManager.Get().m_combatState.m_localPI.m_facID)
			{
				showTeleport = true;
			}
			if (showTeleport)
			{
				uiGO = (GameObject)UnityEngine.Object.Instantiate(this.m_teleportPrefab);
				KGuiTeleport guiTeleport = uiGO.GetComponent<KGuiTeleport>();
				guiTeleport.m_followTargetTrans = _rb.m_teleportTrans;
				uiTrans = uiGO.transform;
				uiTrans.parent = this.m_uiTeleportTrans;
				uiTrans.localPosition = Vector3.zero;
				uiTrans.localScale = Vector3.one;
			}
		}
	}
}
