using UnityEngine;

/// <summary> A widget that stays on a target in the world. </summary>
public class KGui3DFollowTarget : MonoBehaviour
{
	public Transform m_followTargetTrans;

	void LateUpdate()
	{
		if (m_followTargetTrans != null)
		{
			transform.position = m_followTargetTrans.position;
		}
	}
}
