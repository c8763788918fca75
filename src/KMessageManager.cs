using System.Collections.Generic;

/// <summary>
/// Keeps the handlers subscribed under each message type and id, and hands emitted messages to them.
/// </summary>
public static class KMessageManager
{
	static Dictionary<string, List<KMsgHandlerBase>> ms_handlerTable = new Dictionary<string, List<KMsgHandlerBase>>();

	public static void SubscribeMsg(KMsgHandlerBase _handler)
	{
		List<KMsgHandlerBase> handlerList;
		if (!ms_handlerTable.TryGetValue(_handler.m_msgType, out handlerList))
		{
			handlerList = new List<KMsgHandlerBase>();
			ms_handlerTable.Add(_handler.m_msgType, handlerList);
		}
		handlerList.Add(_handler);
	}

	/// <summary> Null is ignored: panels that were never initialised still unsubscribe on destroy. </summary>
	public static void UnSubscribeMsg(KMsgHandlerBase _handler)
	{
		List<KMsgHandlerBase> handlerList;
		if (_handler != null && _handler.m_msgType != null && ms_handlerTable.TryGetValue(_handler.m_msgType, out handlerList))
		{
			handlerList.Remove(_handler);
		}
	}

	/// <summary>
	/// Returns whether any handler took the message. Handlers are called from a copy of the list, so
	/// one may unsubscribe while it runs.
	/// </summary>
	public static bool Dispatch(KMsg _msg, int _id)
	{
		List<KMsgHandlerBase> handlerList;
		if (_msg.m_msgType == null || !ms_handlerTable.TryGetValue(_msg.m_msgType, out handlerList))
		{
			return false;
		}
		bool received = false;
		foreach (KMsgHandlerBase handler in handlerList.ToArray())
		{
			if (handler.m_id == _id)
			{
				handler.OnMsg(_msg);
				received = true;
			}
		}
		return received;
	}
}
