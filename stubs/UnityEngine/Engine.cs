// Stand-in for the Unity engine, which cannot be had here: only the members the game's scripts use.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	// The host's driver, not Unity API: runs frames and fakes input for the tests.
	public static class Engine
	{
		private const BindingFlags c_declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		private static readonly List<GameObject> s_roots = new List<GameObject>();
		private static readonly ConcurrentDictionary<(Type, string), MethodInfo> s_methods = new ConcurrentDictionary<(Type, string), MethodInfo>();

		public static void Tick(float _deltaTime)
		{
			Time.deltaTime = _deltaTime;
			List<Behaviour> live = new List<Behaviour>();
			// Behaviours run in the order of their roots' serials, since AddRoot keeps the root
			// list sorted by them, unlike Unity, which sets no fixed order among scripts by
			// default.
			foreach (GameObject root in s_roots.ToArray())
			{
				foreach (Behaviour behaviour in root.GetComponentsInChildren<Behaviour>())
				{
					if (behaviour.m_enableCalled)
						live.Add(behaviour);
				}
			}
			// Start goes to the not yet started, Update and LateUpdate to the started; all only while live.
			foreach (string phase in new string[] { "Start", "Update", "LateUpdate" })
			{
				foreach (Behaviour behaviour in live)
				{
					if (behaviour.m_enableCalled && behaviour.m_started == (phase != "Start"))
					{
						behaviour.m_started = true;
						Call(behaviour, phase);
					}
				}
			}
		}

		public static void SetTouches(params Touch[] _touches)
		{
			Input.touches = _touches ?? new Touch[0];
		}

		public static void SetScreenSize(int _width, int _height)
		{
			Screen.width = _width;
			Screen.height = _height;
		}

		// Fills each null public GameObject/Transform/Component field with a new child object named after it.
		public static void Wire(Component _component)
		{
			foreach (FieldInfo field in _component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				Type type = field.FieldType;
				if ((type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type)) || field.GetValue(_component) is not null)
					continue;
				GameObject child = new GameObject(field.Name);
				child.transform.parent = _component.transform;
				if (type == typeof(GameObject))
					field.SetValue(_component, child);
				else if (type == typeof(Transform))
					field.SetValue(_component, child.transform);
				else
					field.SetValue(_component, child.AddComponent(type));
			}
		}

		internal static void AddRoot(GameObject _gameObject)
		{
			int index = s_roots.Count;
			while (index > 0 && s_roots[index - 1].m_serial > _gameObject.m_serial)
				--index;
			s_roots.Insert(index, _gameObject);
		}

		internal static void RemoveRoot(GameObject _gameObject)
		{
			s_roots.Remove(_gameObject);
		}

		// Calls whatever Awake/OnEnable/OnDisable the component's current state is owed. Idempotent: each
		// flag is set before its call, so a nested refresh from inside the call never repeats it.
		internal static void Refresh(Component _component)
		{
			if (_component.m_destroyed || _component.m_gameObject is null)
				return;
			if (!_component.m_awoken && !_component.m_dying && _component.m_gameObject.activeInHierarchy)
			{
				_component.m_awoken = true;
				Call(_component, "Awake");
			}
			if (!(_component is Behaviour behaviour))
				return;
			bool on = behaviour.m_enabled && behaviour.m_awoken && !behaviour.m_dying && behaviour.m_gameObject.activeInHierarchy;
			if (on && !behaviour.m_enableCalled)
			{
				behaviour.m_enableCalled = true;
				Call(behaviour, "OnEnable");
			}
			else if (!on && behaviour.m_enableCalled)
			{
				behaviour.m_enableCalled = false;
				Call(behaviour, "OnDisable");
			}
		}

		internal static void Call(Component _target, string _methodName)
		{
			MethodInfo method = Find(_target.GetType(), _methodName);
			if (method is not null)
				method.Invoke(_target, BindingFlags.DoNotWrapExceptions, null, null, null);
		}

		// The most derived parameterless instance method of that name, of any visibility.
		internal static MethodInfo Find(Type _type, string _methodName)
		{
			return s_methods.GetOrAdd((_type, _methodName), _key =>
			{
				for (Type t = _key.Item1; t is not null; t = t.BaseType)
				{
					MethodInfo method = t.GetMethod(_key.Item2, c_declared, null, Type.EmptyTypes, null);
					if (method is not null)
						return method;
				}
				return null;
			});
		}

		internal static MethodInfo FindWithArgument(Type _type, string _methodName, object _value)
		{
			for (Type t = _type; t is not null; t = t.BaseType)
			{
				foreach (MethodInfo method in t.GetMethods(c_declared))
				{
					if (method.Name != _methodName)
						continue;
					ParameterInfo[] parameters = method.GetParameters();
					if (parameters.Length == 1 && (_value is null || parameters[0].ParameterType.IsInstanceOfType(_value)))
						return method;
				}
			}
			return null;
		}
	}

	public static class Debug
	{
		public static void Log(object _message)
		{
			Console.Out.WriteLine(_message);
		}

		public static void LogError(object _message)
		{
			// Errors go to the process's standard error here, unlike Unity, which writes them to
			// its console and player log.
			Console.Error.WriteLine(_message);
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
	}

	public static class Screen
	{
		/// <summary>
		/// The screen stays 1024 by 768 until SetScreenSize changes it, unlike Unity, which reports
		/// the real display or window size.
		/// </summary>
		public static int width { get; internal set; } = 1024;
		public static int height { get; internal set; } = 768;
	}

	public static class Input
	{
		public static Touch[] touches { get; internal set; } = new Touch[0];
		public static int touchCount { get { return touches.Length; } }
	}

	public struct Touch
	{
		public TouchPhase phase { get; set; }
		public Vector2 position { get; set; }
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}
}
