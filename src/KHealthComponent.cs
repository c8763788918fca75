using UnityEngine;

/// <summary> A unit's health. </summary>
public class KHealthComponent : MonoBehaviour
{
	public float m_curHealth;
	public float m_maxHealth;
}
