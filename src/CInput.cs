using UnityEngine;

/// <summary>
/// The keys the player has chosen for each action, kept in PlayerPrefs as "key" + action name.
/// </summary>
public class CInput
{
	public enum Action { up, down, left, right, actionA, actionB }

	public static KeyCode[] defaultKeys = { KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.A, KeyCode.S };
	public static KeyCode[] keys = (KeyCode[])defaultKeys.Clone();

	public static bool GetKey(Action _action) { return Input.GetKey(keys[(int)_action]); }

	public static void loadKeys()
	{
		for (int i = 0; i < keys.Length; i++)
			keys[i] = (KeyCode)PlayerPrefs.GetInt("key" + (Action)i, (int)defaultKeys[i]);
	}

	public static void saveKeys()
	{
		for (int i = 0; i < keys.Length; i++)
			PlayerPrefs.SetInt("key" + (Action)i, (int)keys[i]);
	}
}
