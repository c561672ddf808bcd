using UnityEngine;

/// <summary>
/// Game settings over PlayerPrefs; a bool is kept as 1 or 0.
/// </summary>
public class Preferences
{
	public static bool GetBool(string sKey)
	{
		return PlayerPrefs.GetInt(sKey, 0) == 1;
	}

	public static string GetString(string sKey)
	{
		return PlayerPrefs.GetString(sKey, "");
	}

	public static void SetString(string sKey, string sValue)
	{
		PlayerPrefs.SetString(sKey, sValue);
		PlayerPrefs.Save();
	}
}
