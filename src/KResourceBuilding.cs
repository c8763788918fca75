using UnityEngine;

/// <summary>
/// A building that yields money to the faction holding it; some carry a teleporter. When it starts
/// it asks the HUD for its info card.
/// </summary>
public class KResourceBuilding : MonoBehaviour
{
	public string m_name;
	public int m_productionBonus;
	public Transform m_uiTrans;
	public KTimer m_captureTimer = new KTimer(5f);
	public KGuiResourceBuilding m_uiRB;
	public Transform m_teleportTrans;
	/// <summary> The faction that may use the teleporter; -1 is every faction. </summary>
	public int m_requireFacID = -1;

	void Start()
	{
		KMsg1 msg = new KMsg1();
		msg.SetMsgType("OnCreateResourceBuildingUI");
		msg.m_arg1 = this;
		msg.Emit(-1, true);
	}
}
