/*
 * When enabled, shows tutorial step m_allSkipStep if none of the Refinery, HEFactory and PowerLab
 * buildings is idle, and m_nextStep if any of them is idle.
 */
using UnityEngine;

public class KCanSkipConstructTutorial : MonoBehaviour
{
	public KGuiTutorialPanel m_gtp;
	public string m_nextStep;
	public string m_allSkipStep = "-1";
	
	void OnEnable ()
	{
		KDBUserInfo userInfo = KGameManager.Get().m_dbUserInfo;
		if (userInfo.GetBuilding("Refinery").m_eState != KDBBuilding.EState.eIdle && 
			userInfo.GetBuilding("HEFactory").m_eState != KDBBuilding.EState.eIdle &&
			userInfo.GetBuilding("PowerLab").m_eState != KDBBuilding.EState.eIdle)
		{
			m_gtp.ShowTutorial (m_allSkipStep);
		}
		else
		{
        	m_gtp.ShowTutorial (m_nextStep);
		}
	}
}
