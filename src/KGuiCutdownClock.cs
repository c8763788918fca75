/*
 * Each frame, writes the cutdown timer's remaining time, cut to whole seconds, into the label.
 */
using UnityEngine;

public class KGuiCutdownClock : MonoBehaviour
{
	public UILabel m_clockLabel;
	public KTimer m_cutdownTimer;

	private void Update()
	{
		this.m_clockLabel.text = KAuxLib.FormatSeconds((int)this.m_cutdownTimer.GetRemainingTime(), false);
	}
}
