using UnityEngine;

/// <summary> Moves a unit to its destination; a teleport puts it there at once. </summary>
public class KNavigationComponent : MonoBehaviour
{
	public enum ENavStyle
	{
		eNS_Move,
		eNS_Teleport,
	}

	public Vector3 m_destination;

	public void SetDestination(Vector3 _destination, ENavStyle _eNavStyle)
	{
		m_destination = _destination;
		if (_eNavStyle == ENavStyle.eNS_Teleport)
		{
			transform.position = _destination;
		}
	}
}
