/// <summary> The faction flag over a unit's head. </summary>
public class KGuiHeadInfo : KGui3DFollowTarget
{
	public KUnit m_ownerUnit;

	public void SetOwnerUnit(KUnit _unit)
	{
		m_ownerUnit = _unit;
		m_followTargetTrans = _unit.transform;
	}
}
