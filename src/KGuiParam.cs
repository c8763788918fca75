using UnityEngine;

/// <summary>
/// A button that carries one parameter: a click (NGUI sends OnClick) emits a message of type
/// m_msgType with m_param1 as its argument to the handlers under id -1.
/// </summary>
public class KGuiParam<T> : MonoBehaviour
{
	public string m_msgType;
	public T m_param1;

	void OnClick()
	{
		KMsg1 msg = new KMsg1();
		msg.SetMsgType(m_msgType);
		msg.m_arg1 = m_param1;
		msg.Emit(-1, true);
	}
}
