using UnityEngine;
using GameClient;

/// <summary>
/// The one game manager of the scene: user data, the combat state and the active state, the player
/// list and the shared panels. Its object wakes first, so every other script can call Get.
/// </summary>
public class KGameManager : MonoBehaviour
{
	static KGameManager ms_instance;

	public KDBUserInfo m_dbUserInfo = new KDBUserInfo();
	public KCombatState m_combatState;
	public KGameState m_actGameState;
	public Transform m_playerListTrans;
	public KGuiPlayerSetting m_guiPlayerSetting;
	public KGuiUnitPurchasePanel m_guiUnitPurchasePanel;
	/// <summary> The game server; left empty, the game plays offline. </summary>
	public string m_serverHost;
	public int m_serverPort;

	public static KGameManager Get()
	{
		return ms_instance;
	}

	public static KGuiPlayerSetting GetGuiPlayerSetting()
	{
		return ms_instance.m_guiPlayerSetting;
	}

	public static KGuiUnitPurchasePanel GetGuiUnitPurchasePanel()
	{
		return ms_instance.m_guiUnitPurchasePanel;
	}

	void Awake()
	{
		ms_instance = this;
	}

	void Start()
	{
		if (!string.IsNullOrEmpty(m_serverHost))
		{
			NetworkHelper.Connect(m_serverHost, m_serverPort);
		}
	}

	void Update()
	{
		NetworkHelper.Poll();
	}
}
