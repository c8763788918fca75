using UnityEngine;

/// <summary> A state of the game; the one enabled last is the manager's active state. </summary>
public class KGameState : MonoBehaviour
{
	void OnEnable()
	{
		KGameManager.Get().m_actGameState = this;
	}
}
