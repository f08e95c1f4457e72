using System.Collections;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Tests that run frames start from an empty scene: what a test before them left (objects, and web
/// calls still waiting for their answers) is gone, and an exception in the game's code fails them.
/// </summary>
public class Scene
{
	public Scene() {
		Player.rethrow = false;
		foreach (GameObject g in Object.FindObjectsOfType(typeof(GameObject)))
			if (g && g.transform.parent == null)
				Object.DestroyImmediate(g);
		((IList)typeof(newWSDaemon).GetField("m_calls", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
		Player.rethrow = true;
	}

	protected static void click(newCharacter _chr) {
		foreach (string message in new[] { "OnMouseDown", "OnMouseUp", "OnMouseUpAsButton" })
			Player.mouse(_chr.gameObject, message);
	}
}
