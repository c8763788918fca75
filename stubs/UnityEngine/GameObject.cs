// Stand-in for the Unity engine, which cannot be had here: only the members the game's scripts use.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		private static int s_created;

		internal readonly int m_serial = s_created++;
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true;
		private readonly Transform m_transform;

		public GameObject(string _name = "New Game Object")
		{
			name = _name;
			m_transform = (Transform)CreateComponent(typeof(Transform));
			Engine.AddRoot(this);
		}

		public Transform transform { get { return m_transform; } }
		public bool activeSelf { get { return m_activeSelf; } }

		public bool activeInHierarchy
		{
			get { return !m_dying && m_activeSelf && (m_transform.parent is null || m_transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool _value)
		{
			m_activeSelf = _value;
			RefreshTree();
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type _type)
		{
			Component component = CreateComponent(_type);
			foreach (FieldInfo field in _type.GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				if (field.FieldType == typeof(string) && field.GetValue(component) is null)
					field.SetValue(component, "");
			}
			Engine.Refresh(component);
			return component;
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component component in m_components)
			{
				if (component is T found)
					return found;
			}
			return null;
		}

		public T[] GetComponents<T>() where T : class
		{
			List<T> found = new List<T>();
			foreach (Component component in m_components)
			{
				if (component is T match)
					found.Add(match);
			}
			return found.ToArray();
		}

		public T GetComponentInChildren<T>() where T : class
		{
			T[] found = GetComponentsInChildren<T>();
			return found.Length > 0 ? found[0] : null;
		}

		public T[] GetComponentsInChildren<T>(bool _includeInactive = false) where T : class
		{
			List<T> found = new List<T>();
			if (_includeInactive || activeInHierarchy)
				Collect(found, _includeInactive);
			return found.ToArray();
		}

		public void SendMessage(string _methodName, object _value = null)
		{
			bool received = false;
			// This stub calls the method even when the object is inactive; Unity does not send
			// messages to inactive objects.
			foreach (Component component in m_components.ToArray())
			{
				if (!(component is MonoBehaviour) || component.m_destroyed)
					continue;
				object[] args = null;
				MethodInfo method = _value is null ? Engine.Find(component.GetType(), _methodName) : null;
				if (method is null)
				{
					method = Engine.FindWithArgument(component.GetType(), _methodName, _value);
					args = new object[] { _value };
				}
				if (method is null)
					continue;
				received = true;
				method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, args, null);
			}
			if (!received)
				Debug.LogError("SendMessage " + _methodName + " has no receiver!");
		}

		internal Component CreateComponent(Type _type)
		{
			Component component = (Component)Activator.CreateInstance(_type, true);
			component.m_gameObject = this;
			m_components.Add(component);
			return component;
		}

		// Brings every component of this subtree in line with its current state; safe to re-enter.
		internal void RefreshTree()
		{
			foreach (Component component in m_components.ToArray())
				Engine.Refresh(component);
			foreach (Transform child in m_transform)
				child.gameObject.RefreshTree();
		}

		internal void DestroyComponent(Component _component)
		{
			// Destroying a Transform is silently ignored in this stub; Unity also keeps it, but
			// logs an error that says to destroy the GameObject instead.
			if (_component.m_dying || _component is Transform)
				return;
			_component.m_dying = true;
			Engine.Refresh(_component);
			if (_component.m_awoken)
				Engine.Call(_component, "OnDestroy");
			_component.m_destroyed = true;
			m_components.Remove(_component);
		}

		internal static void DestroyTree(GameObject _root)
		{
			if (_root.m_dying)
				return;
			Transform[] tree = _root.GetComponentsInChildren<Transform>(true);
			foreach (Transform node in tree)
				node.gameObject.m_dying = true;
			_root.RefreshTree();
			foreach (Transform node in tree)
			{
				foreach (Component component in node.gameObject.m_components.ToArray())
				{
					if (component.m_dying)
						continue;
					component.m_dying = true;
					if (component.m_awoken)
						Engine.Call(component, "OnDestroy");
				}
			}
			foreach (Transform node in tree)
			{
				node.gameObject.m_destroyed = true;
				foreach (Component component in node.gameObject.m_components)
					component.m_destroyed = true;
			}
			_root.m_transform.Attach(null);
		}

		private void Collect<T>(List<T> _found, bool _includeInactive) where T : class
		{
			foreach (Component component in m_components)
			{
				if (component is T found)
					_found.Add(found);
			}
			foreach (Transform child in m_transform)
			{
				if (_includeInactive || child.gameObject.m_activeSelf)
					child.gameObject.Collect(_found, _includeInactive);
			}
		}
	}
}
