using UnityEngine;

/// <summary>
/// The tutorial: each step is a child object named after it, and one step shows at a time. The step
/// "-1" closes the tutorial.
/// </summary>
public class KGuiTutorialPanel : MonoBehaviour
{
	public string m_curStep;

	public void ShowTutorial(string _step)
	{
		m_curStep = _step;
		if (_step == "-1")
		{
			gameObject.SetActive(false);
			return;
		}
		foreach (Transform child in transform)
		{
			child.gameObject.SetActive(child.name == _step);
		}
		gameObject.SetActive(true);
	}
}
