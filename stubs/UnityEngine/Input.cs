// Stand-in for the Unity engine's Input: keys, typed text and mouse buttons, set by the host for one frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static HashSet<KeyCode> s_down = new HashSet<KeyCode>(), s_held = new HashSet<KeyCode>(), s_up = new HashSet<KeyCode>();
		static bool[] s_mouse = new bool[3];
		public static string inputString = "";
		public static Vector3 mousePosition;

		public static bool GetKey(KeyCode k) { return s_held.Contains(k); }
		public static bool GetKeyDown(KeyCode k) { return s_down.Contains(k); }
		public static bool GetKeyUp(KeyCode k) { return s_up.Contains(k); }
		public static bool GetMouseButton(int b) { return s_mouse[b]; }

		// Host side: a key goes down for the coming frame and comes up on the one after it.
		public static void pressKey(KeyCode k) { s_down.Add(k); s_held.Add(k); }
		public static void setMouseButton(int b, bool down) { s_mouse[b] = down; }

		internal static void endFrame() {
			s_up.Clear();
			foreach (KeyCode k in s_held) if (s_down.Contains(k)) s_up.Add(k);
			s_held.ExceptWith(s_up);
			s_down.Clear();
			inputString = "";
		}
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, KeypadEnter = 271,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		Mouse0 = 323, Mouse1, Mouse2
	}
}
