/*
 * Labels a resource building in 3D, colours its name and production text for a friend or an enemy,
 * and runs a capture bar. ShowCaptureProgressBar only activates the bar. Update then fills it from
 * m_captureTimer, and once Update returns true, HideCaptureProgressBar hides the bar and resets
 * the timer for the next capture.
 */
using UnityEngine;

public class KGuiResourceBuilding : KGui3DFollowTarget
{		
	public UISprite m_captureForeground;
	public GameObject m_captureUI;
	public UILabel m_resBuildingName;
	public UISlider m_captureSlider;
	
	public Color m_friendClr;
	public Color m_enemyClr;
	
	public KTimer m_captureTimer = new KTimer(1f);
	
	public UILabel m_resProduction;
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (m_captureUI.activeInHierarchy)
		{
			if (m_captureTimer.Update ())
			{
				HideCaptureProgressBar ();
			}
			else
			{
				m_captureSlider.sliderValue = m_captureTimer.GetRate ();
			}
			
		}
	}
	
	public void HideCaptureProgressBar ()
	{
		m_captureUI.SetActive (false);				
		m_captureTimer.Reset();
	}
	
	public void ShowCaptureProgressBar ()
	{		
		m_captureUI.SetActive (true);		
	}
	
	public void ChangeColor (bool _isFriend)
	{
		if (_isFriend)
		{
			m_resBuildingName.color = m_friendClr;
			m_resProduction.color = m_friendClr;
		}else
		{
			m_resBuildingName.color = m_enemyClr;
			m_resProduction.color = m_enemyClr;
		}
	}
}
