/// <summary>
/// A subscription to one message type under one id; the subclasses pass the message's arguments on
/// to their function.
/// </summary>
public abstract class KMsgHandlerBase
{
	public string m_msgType;
	public int m_id;

	public void SubscribeMsg(string _msgType, int _id)
	{
		m_msgType = _msgType;
		m_id = _id;
		KMessageManager.SubscribeMsg(this);
	}

	public abstract void OnMsg(KMsg _msg);
}

public class KMsgHandler0 : KMsgHandlerBase
{
	public delegate void Func();
	Func m_func;

	public KMsgHandler0(Func _func)
	{
		m_func = _func;
	}

	public override void OnMsg(KMsg _msg)
	{
		m_func();
	}
}

public class KMsgHandler1<T> : KMsgHandlerBase
{
	public delegate void Func(T _arg1);
	Func m_func;

	public KMsgHandler1(Func _func)
	{
		m_func = _func;
	}

	public override void OnMsg(KMsg _msg)
	{
		m_func((T)((KMsg1)_msg).m_arg1);
	}
}

public class KMsgHandler2<T1, T2> : KMsgHandlerBase
{
	public delegate void Func(T1 _arg1, T2 _arg2);
	Func m_func;

	public KMsgHandler2(Func _func)
	{
		m_func = _func;
	}

	public override void OnMsg(KMsg _msg)
	{
		KMsg2 msg2 = (KMsg2)_msg;
		m_func((T1)msg2.m_arg1, (T2)msg2.m_arg2);
	}
}
