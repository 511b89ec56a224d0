// Stand-in for the PlayerPrefsX helper: string arrays kept in PlayerPrefs, the count under the key
// and each entry under the key and its index, so entries may hold any character.
using UnityEngine;

public static class PlayerPrefsX
{
	public static void SetStringArray(string key, string[] stringArray)
	{
		PlayerPrefs.SetString(key, stringArray.Length.ToString());
		for (int i = 0; i < stringArray.Length; i++)
			PlayerPrefs.SetString(key + "[" + i + "]", stringArray[i]);
	}

	/// <summary>An empty array when nothing is stored.</summary>
	public static string[] GetStringArray(string key)
	{
		int count;
		int.TryParse(PlayerPrefs.GetString(key), out count);
		string[] result = new string[count];
		for (int i = 0; i < count; i++)
			result[i] = PlayerPrefs.GetString(key + "[" + i + "]");
		return result;
	}
}
