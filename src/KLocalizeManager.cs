/*
 * Maps keys to English text through one static table; the enum and ammo overloads both hand their
 * key to the string lookup.
 */
using System.Collections.Generic;

/// <summary>
/// The text shown for each key the game names, in English. An unknown key is shown as itself.
/// </summary>
public static class KLocalizeManager
{
	public enum EMsgID
	{
		eDesc_None,
		eDesc_Round,
		eDesc_Install,
		eDesc_AI,
		eDesc_Myself,
		eDesc_Friend,
		eDesc_RequestFriend,
	}

	static Dictionary<string, string> ms_textTable = new Dictionary<string, string>
	{
		{ "eTxt_RemainingAmountShort", "Left" },
		{ "eDesc_Sec", "s" },
		{ "eDesc_None", "None" },
		{ "eDesc_Round", " rounds" },
		{ "eDesc_Install", "Installed" },
		{ "eDesc_AI", "AI" },
		{ "eDesc_Myself", "Me" },
		{ "eDesc_Friend", "Friend" },
		{ "eDesc_RequestFriend", "Request sent" },
		{ "eID_SwordsMG", "Swords MG" },
		{ "eID_BadBoy", "Bad Boy" },
		{ "ap12.7", "AP 12.7 mm" },
	};

	public static string GetLocalizeText(string _key)
	{
		string text;
		// An unlisted key such as "eID_Tank" comes back unchanged and is shown as is; a null key
		// makes TryGetValue throw.
		return ms_textTable.TryGetValue(_key, out text) ? text : _key;
	}

	public static string GetLocalizeText(EMsgID _msgID)
	{
		// Enum names double as keys: eDesc_Round gives " rounds".
		return GetLocalizeText(_msgID.ToString());
	}

	public static string GetLocalizeAmmoText(string _ammoName)
	{
		// Ammo names are keys themselves: "ap12.7" gives "AP 12.7 mm".
		return GetLocalizeText(_ammoName);
	}
}
