using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The game's log: the engine's, and Assets/log.txt too when Stats.useLogFile is on.
/// </summary>
public class MyDebug
{
	public static void Log(object _msg) {
		Debug.Log(_msg);
		write("", _msg);
	}

	public static void LogWarning(object _msg) {
		Debug.LogWarning(_msg);
		write("WARNING ", _msg);
	}

	public static void LogError(object _msg) {
		Debug.LogError(_msg);
		write("ERROR ", _msg);
	}

	private static void write(string _kind, object _msg) {
		if (Stats.useLogFile)
			File.AppendAllText(Application.dataPath + "/log.txt", DateTime.Now.ToString("HH:mm:ss ") + _kind + _msg + "\n");
	}
}

// The log namespace that NetMessages.cs names; nothing in it is used.
namespace CustomLog { }
