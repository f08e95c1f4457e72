// Stands in for the Unity player: builds what the boot scene holds (the main camera, the console text,
// the UI root), runs frames at 30 a second and takes typed commands from standard input, one a line:
// click <path>, type <path> <text>, drag <path> <path>, hover <path>, key <KeyCode>, wait <seconds>, show, quit.
// `show` prints the UI tree, then the console's text while it shows, then the labels of the GUI overlay.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

static class Program
{
	static GameObject m_ui, m_console;

	static void Main() {
		GameObject cam = new GameObject("Main Camera", typeof(Camera), typeof(CameraManager), typeof(AllocMem));
		cam.tag = "MainCamera";
		m_console = new GameObject("Consola", typeof(TextMesh), typeof(MeshRenderer), typeof(Consola));
		m_ui = new GameObject("UI", typeof(Camera), typeof(newRoot));

		BlockingCollection<string> lines = new BlockingCollection<string>();
		new Thread(() => {
			string l;
			while ((l = Console.ReadLine()) != null) lines.Add(l);
			lines.Add("quit");
		}) { IsBackground = true }.Start();

		Stopwatch clock = Stopwatch.StartNew();
		long frames = 0;
		float waitUntil = 0f;
		while (!Player.quit) {
			if (Time.realtimeSinceStartup >= waitUntil && lines.TryTake(out string cmd)) {
				float w = run(cmd.Trim());
				if (w > 0) waitUntil = Time.realtimeSinceStartup + w;
			}
			Player.frame();
			frames++;
			long ahead = frames * 1000 / 30 - clock.ElapsedMilliseconds;
			if (ahead > 0) Thread.Sleep((int)ahead);
		}
	}

	static float run(string cmd) {
		string[] w = cmd.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return 0;
		GameObject target = w.Length > 1 ? find(w[1]) : null;
		switch (w[0]) {
		case "quit": Player.quit = true; break;
		case "wait": return float.Parse(w[1], System.Globalization.CultureInfo.InvariantCulture);
		case "show":
			show(m_ui.transform, 0);
			if (m_console.renderer.enabled) Console.WriteLine("Consola\n" + m_console.GetComponent<TextMesh>().text.TrimEnd('\n'));
			foreach (string l in GUI.labels) Console.WriteLine(l.Trim('\n'));
			Console.Out.Flush();
			break;
		case "key": Input.pressKey(Enum.Parse<KeyCode>(w[1])); break;
		case "click":
		case "type":
			if (target == null) { Console.WriteLine("not found: " + w[1]); break; }
			click(target);
			if (w[0] == "type" && w.Length > 2) Input.inputString = w[2];
			break;
		case "hover":
			if (target == null) { Console.WriteLine("not found: " + w[1]); break; }
			foreach (string m in new[] { "OnMouseEnter", "OnMouseOver" }) Player.mouse(target, m);
			break;
		case "drag":
			GameObject to = w.Length > 2 ? find(w[2]) : null;
			if (target == null || to == null) { Console.WriteLine("not found: " + cmd); break; }
			drag(target, to);
			break;
		default: Console.WriteLine("unknown command: " + w[0]); break;
		}
		return 0;
	}

	static void click(GameObject go) {
		foreach (string m in new[] { "OnMouseEnter", "OnMouseOver", "OnMouseDown" }) Player.mouse(go, m);
		Input.setMouseButton(0, true);
		Player.frame();
		Input.setMouseButton(0, false);
		foreach (string m in new[] { "OnMouseUp", "OnMouseUpAsButton", "OnMouseExit" }) Player.mouse(go, m);
	}

	// Presses on one object, moves onto the other and lets go there, a frame at each step.
	static void drag(GameObject from, GameObject to) {
		foreach (string m in new[] { "OnMouseEnter", "OnMouseOver", "OnMouseDown" }) Player.mouse(from, m);
		Input.setMouseButton(0, true);
		Player.frame();
		Player.mouse(from, "OnMouseExit");
		foreach (string m in new[] { "OnMouseEnter", "OnMouseOver" }) Player.mouse(to, m);
		Player.frame();
		Input.setMouseButton(0, false);
		Player.mouse(from, "OnMouseUp");
		Player.mouse(to, "OnMouseExit");
	}

	static GameObject find(string path) {
		newCharacter c = newRoot.root.getChildByName(path);
		return c != null ? c.gameObject : null;
	}

	static void show(Transform t, int depth) {
		foreach (Transform c in t) {
			if (!c.gameObject.active || c.GetComponent<newCharacter>() == null) continue;
			TextMesh tm = c.GetComponent<TextMesh>();
			Console.WriteLine(new string(' ', depth * 2) + c.name + (tm != null && !string.IsNullOrEmpty(tm.text) ? " \"" + tm.text.TrimEnd('\n').Replace("\n", " | ") + "\"" : ""));
			show(c, depth + 1);
		}
	}
}
