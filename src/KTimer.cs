using System;
using UnityEngine;

/// <summary>
/// Counts frame time up to an interval. Update returns true once the interval is reached and then
/// starts over.
/// </summary>
[Serializable]
public class KTimer
{
	public float m_fInterval;
	float m_fElapsed;

	public KTimer(float _interval)
	{
		m_fInterval = _interval;
	}

	public bool Update()
	{
		m_fElapsed += Time.deltaTime;
		if (m_fElapsed >= m_fInterval)
		{
			m_fElapsed = 0f;
			return true;
		}
		return false;
	}

	public void Reset()
	{
		m_fElapsed = 0f;
	}

	public float GetRemainingTime()
	{
		return Math.Max(m_fInterval - m_fElapsed, 0f);
	}

	/// <summary> The share of the interval still to run: 1 after Reset, falling towards 0. </summary>
	public float GetRate()
	{
		return m_fInterval > 0f ? GetRemainingTime() / m_fInterval : 0f;
	}
}
