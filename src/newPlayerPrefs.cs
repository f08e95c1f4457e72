/*
 * Thin wrappers over Unity's PlayerPrefs for int and string values; each getter returns the given
 * default when the key is absent.
 */
using UnityEngine;

/// <summary>
/// Preferences kept on this machine.
/// </summary>
public class newPlayerPrefs
{
	public static int getLocal(string _key, int _default) {
		return PlayerPrefs.GetInt(_key, _default);
	}

	public static string getLocal(string _key, string _default) {
		return PlayerPrefs.GetString(_key, _default);
	}

	public static void setLocal(string _key, int _value) {
		PlayerPrefs.SetInt(_key, _value);
	}

	public static void setLocal(string _key, string _value) {
		PlayerPrefs.SetString(_key, _value);
	}
}
