using UnityEngine;

/// <summary> The player's settings: AI proxy play, a mobile device, the touch controls. </summary>
public class KGuiPlayerSetting : MonoBehaviour
{
	public bool m_useAIProxy;
	public bool m_isMobile;
	public bool m_showTouchUI;
}
