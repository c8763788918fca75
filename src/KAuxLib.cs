/// <summary> Small formatting helpers shared by the panels. </summary>
public static class KAuxLib
{
	/// <summary> "mm:ss", or "hh:mm:ss" when _showHour is set. </summary>
	public static string FormatSeconds(int _seconds, bool _showHour)
	{
		if (_showHour)
		{
			return string.Format("{0:00}:{1:00}:{2:00}", _seconds / 3600, _seconds / 60 % 60, _seconds % 60);
		}
		return string.Format("{0:00}:{1:00}", _seconds / 60, _seconds % 60);
	}
}
