/*
 * Turns a held touch into an on-screen pad that steers camera rotation and zoom on mobile. A new
 * touch starts m_touchTimer; if the timer finishes before the touch ends, the pad appears at the
 * touch point and its knob follows the finger within a radius. Each frame, the knob's closeness to
 * four control transforms switches the matching camera action on or off. Ending the touch,
 * disabling the object, or hiding the pad switches all four actions off.
 */
using UnityEngine;

public class KGuiTouchPad : MonoBehaviour 
{
	public float m_touchR = 80f;
	/// <summary>
	/// The knob's reach and hit radius in pad units, scaled by the pad's x scale.
	/// </summary>
	public float m_touchBtnR = 88f;
	
	// Use this for initialization
	void Awake () 
	{
		ShowTouchPad (false);
	}
	
	void Start ()
	{
		if (!KGameManager.GetGuiPlayerSetting().m_isMobile)
		{
			gameObject.SetActive (false);
		}
	}
	
	KTimer m_touchTimer = new KTimer (0.2f);
	
	public enum EState
	{
		eIdle,
		eCheckTouchTimer,
		eUpdateTouchPosition
	}
		
	public EState m_eState = EState.eIdle;
	
	public Transform m_touchBtnTrans;
	public Transform m_touchUITrans;
	public Transform m_camCCWTrans;
	public Transform m_camCWTrans;
	public Transform m_zoomOutTrans;
	public Transform m_zoomInTrans;
	
	// Update is called once per frame
	void Update () 
	{
		// Only the first touch is tracked.
		if (Input.touchCount > 0)
		{
			Touch touch = Input.touches[0];
			switch (touch.phase)
			{
			case TouchPhase.Began:
				m_eState = EState.eCheckTouchTimer;
				m_touchTimer.Reset ();		
				break;
			case TouchPhase.Canceled:
			case TouchPhase.Ended:
				ShowTouchPad (false);
				m_eState = EState.eIdle;
				break;			
			}
		}
		
		switch (m_eState)
		{
		case EState.eCheckTouchTimer:
			if (m_touchTimer.Update ())
			{
				m_eState = EState.eUpdateTouchPosition;
				ShowTouchPad (true);
				// Screen positions are shifted by half the screen size; on a 1280x720 screen, a
				// touch at (1000, 200) becomes (360, -160).
				Vector3 pos = Input.touches[0].position;
				pos.x -= Screen.width / 2;
				pos.y -= Screen.height / 2;
				m_touchUITrans.localPosition = pos;
			}			
			break;			
		case EState.eUpdateTouchPosition:
			float touchRScale = m_touchUITrans.localScale.x;
			float curTouchBtnR = m_touchBtnR * touchRScale;
			Vector3 ftouchPos = Input.touches[0].position;
			ftouchPos.x -= Screen.width / 2;
			ftouchPos.y -= Screen.height / 2;
			Vector3 touchDir = ftouchPos - m_touchUITrans.localPosition;
			// The knob is clamped to the scaled radius: with radius 88 and scale 1, a drag 120
			// away puts the knob 88 along the same direction.
			if (touchDir.magnitude > curTouchBtnR)
			{
				m_touchBtnTrans.localPosition = touchDir.normalized * curTouchBtnR;
			}else
			{
				m_touchBtnTrans.localPosition = touchDir;
			}
			
			// Each control is tested every frame, so an action stops as soon as the knob moves
			// away from it.
			UpdateCamCCW ();
			UpdateCamCW ();
			UpdateZoomIn ();
			UpdateZoomOut ();
			break;
		}
	}
	
	void OnDisable ()
	{
		ShowTouchPad (false);
		m_eState = EState.eIdle;
	}
	
	void UpdateCamCCW ()
	{
		KRTSCamera cam = KGameManager.Get().m_combatState.m_rtsCam;
		float touchR = m_touchUITrans.localScale.x * m_touchBtnR;
		float sqrTouchR = touchR * touchR;
		Vector3 deltaPos = m_touchBtnTrans.localPosition - m_camCCWTrans.localPosition;
		// The action stays on while the knob is within one scaled radius of the control; comparing
		// squared lengths avoids a square root.
		if (deltaPos.sqrMagnitude <= sqrTouchR)
		{			
			cam.OnRotCamCCW (true);
		}else
		{
			cam.OnRotCamCCW (false);
		}
	}
	
	void UpdateCamCW ()
	{
		KRTSCamera cam = KGameManager.Get().m_combatState.m_rtsCam;
		float touchR = m_touchUITrans.localScale.x * m_touchBtnR;
		float sqrTouchR = touchR * touchR;
		Vector3 deltaPos = m_touchBtnTrans.localPosition - m_camCWTrans.localPosition;
		if (deltaPos.sqrMagnitude <= sqrTouchR)
		{			
			cam.OnRotCamCW (true);
		}else
		{
			cam.OnRotCamCW (false);
		}		
	}
	
	void UpdateZoomIn ()
	{
		KRTSCamera cam = KGameManager.Get().m_combatState.m_rtsCam;
		float touchR = m_touchUITrans.localScale.x * m_touchBtnR;
		float sqrTouchR = touchR * touchR;
		Vector3 deltaPos = m_touchBtnTrans.localPosition - m_zoomInTrans.localPosition;
		if (deltaPos.sqrMagnitude <= sqrTouchR)
		{			
			cam.OnCamZoomIn (true);
		}else
		{
			cam.OnCamZoomIn (false);
		}
	}
	
	void UpdateZoomOut ()
	{
		KRTSCamera cam = KGameManager.Get().m_combatState.m_rtsCam;
		float touchR = m_touchUITrans.localScale.x * m_touchBtnR;
		float sqrTouchR = touchR * touchR;
		Vector3 deltaPos = m_touchBtnTrans.localPosition - m_zoomOutTrans.localPosition;
		if (deltaPos.sqrMagnitude <= sqrTouchR)
		{			
			cam.OnCamZoomOut(true);
		}else
		{
			cam.OnCamZoomOut (false);
		}
	}
	
	void ShowTouchPad (bool _showFlag)
	{
		m_touchUITrans.gameObject.SetActive (_showFlag);
		KRTSCamera cam = KGameManager.Get().m_combatState.m_rtsCam;
		// The camera may be absent, so only the pad visibility is changed then.
		if (cam != null)
		{
			cam.OnRotCamCCW (false);
			cam.OnRotCamCW (false);
			cam.OnCamZoomIn (false);
			cam.OnCamZoomOut (false);
		}
	}
}	
