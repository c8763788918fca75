using UnityEngine;

/// <summary> The battle camera: turns or zooms for as long as an input holds. </summary>
public class KRTSCamera : MonoBehaviour
{
	public float m_rotSpeed = 90f;
	public float m_zoomSpeed = 20f;
	/// <summary> Heading in degrees and distance to the ground. </summary>
	public float m_yaw;
	public float m_distance = 100f;

	bool m_rotCW;
	bool m_rotCCW;
	bool m_zoomIn;
	bool m_zoomOut;

	public void OnRotCamCW(bool _hold) { m_rotCW = _hold; }
	public void OnRotCamCCW(bool _hold) { m_rotCCW = _hold; }
	public void OnCamZoomIn(bool _hold) { m_zoomIn = _hold; }
	public void OnCamZoomOut(bool _hold) { m_zoomOut = _hold; }

	void Update()
	{
		if (m_rotCW) m_yaw += m_rotSpeed * Time.deltaTime;
		if (m_rotCCW) m_yaw -= m_rotSpeed * Time.deltaTime;
		if (m_zoomIn) m_distance -= m_zoomSpeed * Time.deltaTime;
		if (m_zoomOut) m_distance += m_zoomSpeed * Time.deltaTime;
	}
}
