// Stand-in for the Unity engine, which cannot be had here: only the members the game's scripts use.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		private Transform m_parent;
		private readonly List<Transform> m_children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public int childCount { get { return m_children.Count; } }

		public Transform parent
		{
			get { return m_parent; }
			set
			{
				if (ReferenceEquals(value, m_parent))
					return;
				Attach(value);
				gameObject.RefreshTree();
			}
		}

		public Vector3 position
		{
			get { return m_parent is null ? localPosition : m_parent.position + localPosition; }
			set { localPosition = m_parent is null ? value : value - m_parent.position; }
		}

		public Transform GetChild(int _index)
		{
			return m_children[_index];
		}

		// Over a snapshot, so the loop body may reparent or destroy children.
		public IEnumerator GetEnumerator()
		{
			return m_children.ToArray().GetEnumerator();
		}

		// Moves this object in the hierarchy without refreshing activation.
		internal void Attach(Transform _parent)
		{
			if (m_parent is null)
				Engine.RemoveRoot(gameObject);
			else
				m_parent.m_children.Remove(this);
			m_parent = _parent;
			if (_parent is not null)
				_parent.m_children.Add(this);
			else if (!gameObject.m_dying)
				Engine.AddRoot(gameObject);
		}
	}
}
