// Stand-in for the Unity engine, which cannot be had here: only the members the game's scripts use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		private string m_name;
		internal bool m_dying;		// Destroy has begun: counts as inactive from now on
		internal bool m_destroyed;	// Destroy is over: compares equal to null

		public virtual string name
		{
			get { return m_name; }
			set { m_name = value; }
		}

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object _a, Object _b)
		{
			bool aNull = _a is null || _a.m_destroyed;
			bool bNull = _b is null || _b.m_destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(_a, _b);
		}

		public static bool operator !=(Object _a, Object _b)
		{
			return !(_a == _b);
		}

		public override bool Equals(object _other)
		{
			// Unity's Equals compares the way == does, so a destroyed object equals null there;
			// here it does not.
			return ReferenceEquals(this, _other);
		}

		public override int GetHashCode()
		{
			return RuntimeHelpers.GetHashCode(this);
		}

		/// <summary>
		/// Destruction happens at once in this stub; Unity delays it until after the current Update
		/// loop.
		/// </summary>
		public static void Destroy(Object _obj)
		{
			if (_obj is GameObject gameObject)
				GameObject.DestroyTree(gameObject);
			else if (_obj is Component component)
				component.gameObject.DestroyComponent(component);
		}

		public static Object Instantiate(Object _original)
		{
			GameObject source = _original as GameObject ?? ((Component)_original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(source, null, map);
			copy.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (!(pair.Key is Component) || pair.Key is Transform)
					continue;
				// Only public fields are copied; Unity also copies private fields marked
				// [SerializeField].
				foreach (FieldInfo field in pair.Key.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
				{
					if (!field.IsDefined(typeof(NonSerializedAttribute), false))
						field.SetValue(pair.Value, CopyValue(field.GetValue(pair.Key), field.FieldType, map));
				}
			}
			copy.RefreshTree();
			return map[_original];
		}

		private static GameObject CopyTree(GameObject _source, Transform _parent, Dictionary<Object, Object> _map)
		{
			GameObject copy = new GameObject(_source.name);
			if (_parent is not null)
				copy.transform.Attach(_parent);
			copy.m_activeSelf = _source.activeSelf;
			copy.transform.localPosition = _source.transform.localPosition;
			copy.transform.localScale = _source.transform.localScale;
			_map[_source] = copy;
			_map[_source.transform] = copy.transform;
			foreach (Component component in _source.m_components)
			{
				if (component is Transform)
					continue;
				Component clone = copy.CreateComponent(component.GetType());
				if (component is Behaviour behaviour)
					((Behaviour)clone).m_enabled = behaviour.enabled;
				_map[component] = clone;
			}
			foreach (Transform child in _source.transform)
				CopyTree(child.gameObject, copy.transform, _map);
			return copy;
		}

		// The copy rules of Unity's serializer, see Instantiate.
		private static object CopyValue(object _value, Type _type, Dictionary<Object, Object> _map)
		{
			if (_type == typeof(string))
				return _value ?? "";
			if (_value is Object obj)
				return _map.TryGetValue(obj, out Object copy) ? copy : obj;
			if (_value is Array array)
			{
				Type element = array.GetType().GetElementType();
				Array result = Array.CreateInstance(element, array.Length);
				for (int i = 0; i < array.Length; ++i)
					result.SetValue(CopyValue(array.GetValue(i), element, _map), i);
				return result;
			}
			Type type = _value?.GetType();
			if (type is null)
				return null;
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				Type element = type.GetGenericArguments()[0];
				IList result = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)_value)
					result.Add(CopyValue(item, element, _map));
				return result;
			}
			// Only the game's own [Serializable] classes; library ones (Dictionary...) are shared.
			if (type.IsClass && type.Assembly != typeof(object).Assembly && type.IsDefined(typeof(SerializableAttribute), false))
			{
				object result = RuntimeHelpers.GetUninitializedObject(type);
				for (Type t = type; t is not null; t = t.BaseType)
				{
					// Private fields are copied too, so a cloned KTimer keeps its elapsed time;
					// Unity copies private fields only when they are marked [SerializeField].
					foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (!field.IsDefined(typeof(NonSerializedAttribute), false))
							field.SetValue(result, CopyValue(field.GetValue(_value), field.FieldType, _map));
					}
				}
				return result;
			}
			// Any other class, such as a Dictionary, ends up shared by original and clone; Unity
			// does not copy it, so the clone keeps what its own field initializer made.
			return _value;
		}
	}

	public class Component : Object
	{
		internal GameObject m_gameObject;
		internal bool m_awoken;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject.transform; } }

		public override string name
		{
			get { return m_gameObject.name; }
			set { m_gameObject.name = value; }
		}

		public T GetComponent<T>() where T : class
		{
			return m_gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>() where T : class
		{
			return m_gameObject.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>(bool _includeInactive = false) where T : class
		{
			return m_gameObject.GetComponentsInChildren<T>(_includeInactive);
		}

		public void SendMessage(string _methodName, object _value = null)
		{
			m_gameObject.SendMessage(_methodName, _value);
		}
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true;
		internal bool m_enableCalled;	// OnEnable, not OnDisable, was the last of the two called
		internal bool m_started;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				m_enabled = value;
				Engine.Refresh(this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}
}
