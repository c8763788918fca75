using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// A message named by its type. It goes either to one object, where the method of that name with as
/// many parameters as the message has arguments is called, or to the handlers subscribed to the type
/// under an id.
/// </summary>
public class KMsg
{
	public string m_msgType;

	public KMsg() { }

	public KMsg(string _msgType)
	{
		m_msgType = _msgType;
	}

	/// <summary> Sets the type only; the arguments keep their values. </summary>
	public void SetMsgType(string _msgType)
	{
		m_msgType = _msgType;
	}

	/// <summary> The arguments m_arg1, m_arg2, ... that this kind of message holds. </summary>
	public object[] GetArgs()
	{
		List<object> args = new List<object>();
		for (FieldInfo field = GetType().GetField("m_arg1"); field != null; field = GetType().GetField("m_arg" + (args.Count + 1)))
		{
			args.Add(field.GetValue(this));
		}
		return args.ToArray();
	}

	public void Emit(GameObject _go, bool _requireReceiver)
	{
		object[] args = GetArgs();
		bool received = false;
		foreach (MonoBehaviour mb in _go.GetComponents<MonoBehaviour>())
		{
			MethodInfo method = FindMethod(mb.GetType(), args.Length);
			if (method != null)
			{
				method.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null);
				received = true;
			}
		}
		if (_requireReceiver && !received)
		{
			Debug.LogError("KMsg " + m_msgType + " has no receiver on " + _go.name);
		}
	}

	/// <summary> The most derived method named as the type, of any visibility, with that many parameters. </summary>
	MethodInfo FindMethod(System.Type _type, int _paramCount)
	{
		for (; _type != null; _type = _type.BaseType)
		{
			foreach (MethodInfo method in _type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (method.Name == m_msgType && method.GetParameters().Length == _paramCount)
				{
					return method;
				}
			}
		}
		return null;
	}

	public void Emit(int _id, bool _requireReceiver)
	{
		if (!KMessageManager.Dispatch(this, _id) && _requireReceiver)
		{
			Debug.LogError("KMsg " + m_msgType + " has no handler for id " + _id);
		}
	}
}

public class KMsg1 : KMsg { public object m_arg1; }
public class KMsg2 : KMsg1 { public object m_arg2; }
public class KMsg3 : KMsg2 { public object m_arg3; }
public class KMsg4 : KMsg3 { public object m_arg4; }
public class KMsg5 : KMsg4 { public object m_arg5; }
public class KMsg6 : KMsg5 { public object m_arg6; }
public class KMsg7 : KMsg6 { public object m_arg7; }
public class KMsg8 : KMsg7 { public object m_arg8; }
public class KMsg9 : KMsg8 { public object m_arg9; }
public class KMsg10 : KMsg9 { public object m_arg10; }
public class KMsg11 : KMsg10 { public object m_arg11; }
public class KMsg12 : KMsg11 { public object m_arg12; }
public class KMsg13 : KMsg12 { public object m_arg13; }

/// <summary> One shared message of each argument count, reused by whoever sends often. </summary>
public static class Utility
{
	public static KMsg m_msg = new KMsg();
	public static KMsg1 m_msg1 = new KMsg1();
	public static KMsg2 m_msg2 = new KMsg2();
	public static KMsg3 m_msg3 = new KMsg3();
	public static KMsg4 m_msg4 = new KMsg4();
	public static KMsg5 m_msg5 = new KMsg5();
	public static KMsg6 m_msg6 = new KMsg6();
	public static KMsg7 m_msg7 = new KMsg7();
	public static KMsg8 m_msg8 = new KMsg8();
	public static KMsg9 m_msg9 = new KMsg9();
	public static KMsg10 m_msg10 = new KMsg10();
	public static KMsg11 m_msg11 = new KMsg11();
	public static KMsg12 m_msg12 = new KMsg12();
	public static KMsg13 m_msg13 = new KMsg13();
}
