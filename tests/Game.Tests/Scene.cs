extern alias server;

using System;
using System.Collections;
using System.Diagnostics;
using System.Linq;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// What the tests share: the server stand-in (stubs/Server) run in this process on the ports that
/// Assets/Data/config2.ini names, the game booted as the host boots it, frames run in real time as
/// the host runs them, and the host's clicks, drags and typing. Each test starts from an empty scene
/// (an exception in the game's code fails it) and plays an account of its own.
/// </summary>
public class Scene
{
	// where the match's screens are
	protected const string game = "precargaIngame.mcContenedor.";

	static Stopwatch s_clock = Stopwatch.StartNew();
	static long s_frames;

	static Scene()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS", Path.GetTempFileName());
		Environment.SetEnvironmentVariable("QUARTER", "3");
		listen(8901, server::Lobby.receive);
		listen(8902, server::Match.receive);
		HttpListener http = new HttpListener();
		http.Prefixes.Add("http://127.0.0.1:8080/GAME/");
		http.Start();
		new Thread(() => { while (true) { HttpListenerContext c = http.GetContext(); ThreadPool.QueueUserWorkItem(_ => server::Web.serve(c)); } }) { IsBackground = true }.Start();
	}

	static void listen(int _port, Action<server::Client, ushort, bool, BinaryReader> _receive)
	{
		TcpListener l = new TcpListener(IPAddress.Loopback, _port);
		l.Start();
		new Thread(() => {
			while (true) {
				server::Client c = new server::Client(l.AcceptTcpClient());
				new Thread(() => c.run(_receive)) { IsBackground = true }.Start();
			}
		}) { IsBackground = true }.Start();
	}

	public Scene()
	{
		Player.rethrow = false;
		CNetwork.disconnect();
		Application.RegisterLogCallback(null);
		foreach (GameObject g in UnityEngine.Object.FindObjectsOfType(typeof(GameObject)))
			if (g && g.transform.parent == null)
				UnityEngine.Object.DestroyImmediate(g);
		((IList)typeof(newWSDaemon).GetField("m_calls", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
		chatGC.flush();
		newWSDaemon.clearSession();
		Player.rethrow = true;
	}

	/// <summary>
	/// One frame, at the host's 30 a second.
	/// </summary>
	protected static void frame()
	{
		Player.frame();
		long ahead = ++s_frames * 1000 / 30 - s_clock.ElapsedMilliseconds;
		if (ahead > 0)
			Thread.Sleep((int)ahead);
		else if (ahead < -500)
			s_frames = s_clock.ElapsedMilliseconds * 30 / 1000;
	}

	protected static void frames(float _seconds)
	{
		for (int i = 0; i < _seconds * 30; i++)
			frame();
	}

	protected static void until(Func<bool> _done, float _seconds = 20)
	{
		bool done = false;
		for (int i = 0; i < _seconds * 30 && !(done = _done()); i++)
			frame();
		Assert.True(done);
	}

	protected static newCharacter find(string _path)
	{
		return newRoot.root.getChildByName(_path);
	}

	/// <summary>
	/// Runs frames until the UI object at _path shows, and all that holds it.
	/// </summary>
	protected static newCharacter shows(string _path, float _seconds = 20)
	{
		until(() => {
			for (newCharacter c = find(_path); c != null; c = c.parent)
				if (c == newRoot.root)
					return true;
				else if (!c.visible || !c.gameObject.active)
					return false;
			return false;
		}, _seconds);
		return find(_path);
	}

	protected static string text(string _path)
	{
		return shows(_path).text;
	}

	/// <summary>
	/// Presses and releases the mouse on _path once it shows enabled, as the host does.
	/// </summary>
	protected static void click(string _path, float _seconds = 20)
	{
		until(() => shows(_path, _seconds).enable);
		press(find(_path).gameObject);
	}

	protected static void press(GameObject go)
	{
		foreach (string m in new[] { "OnMouseEnter", "OnMouseOver", "OnMouseDown" })
			Player.mouse(go, m);
		Input.setMouseButton(0, true);
		frame();
		Input.setMouseButton(0, false);
		foreach (string m in new[] { "OnMouseUp", "OnMouseUpAsButton", "OnMouseExit" })
			Player.mouse(go, m);
		frame();
	}

	/// <summary>
	/// Clicks the text at _path and types _text over what it holds.
	/// </summary>
	protected static void type(string _path, string _text)
	{
		click(_path);
		Input.inputString = new string('\b', find(_path).text.Length) + _text;
		frame();
	}

	/// <summary>
	/// Where movie _name shows: in main's popup container, or over everything (the root).
	/// </summary>
	protected static string popup(string _name)
	{
		until(() => find(_name) != null || find("main.mcContenedorPopup." + _name) != null);
		return (find(_name) != null ? _name : "main.mcContenedorPopup." + _name) + ".";
	}

	protected static void drag(string _from, string _to)
	{
		GameObject from = shows(_from).gameObject, to = shows(_to).gameObject;
		foreach (string m in new[] { "OnMouseEnter", "OnMouseOver", "OnMouseDown" })
			Player.mouse(from, m);
		Input.setMouseButton(0, true);
		frame();
		Player.mouse(from, "OnMouseExit");
		foreach (string m in new[] { "OnMouseEnter", "OnMouseOver" })
			Player.mouse(to, m);
		frame();
		Input.setMouseButton(0, false);
		Player.mouse(from, "OnMouseUp");
		Player.mouse(to, "OnMouseExit");
		frame();
	}

	/// <summary>
	/// A new account of the server stand-in (user name and password alike) with a team as the seeded
	/// ones have it.
	/// </summary>
	protected static string account()
	{
		lock (server::Data.all) {
			uint id = (uint)++server::Data.lastId;
			server::Account a = new server::Account { id = id, user = "u" + id, password = "u" + id, nick = "Manager " + id };
			server::Data.accounts.Add(a);
			server::Data.team(a, (uint)++server::Data.lastId, "Equipo " + id, "Equipo", "EQU", "E03020,202020,FFFFFF,FFFFFF,E03020,202020").starterKit("");
			return a.user;
		}
	}

	internal static server::Account user(string _user)
	{
		lock (server::Data.all)
			return server::Data.accounts.Find(a => a.user == _user);
	}

	internal static server::Team team(string _user)
	{
		return user(_user).teams[0];
	}

	// the match server's arbiter lets every shot in
	class Sure : System.Random
	{
		public override double NextDouble() { return 0; }
	}

	protected static void everyShotIn()
	{
		typeof(server::Match).GetField("random", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new Sure());
	}

	/// <summary>
	/// The user's player, when he has the ball, shoots (S, pressed anew every third frame).
	/// </summary>
	protected static void shoot()
	{
		if (s_frames % 3 == 0 && BasketCourt.ball.owner != null && BasketCourt.ball.owner == BasketTeam.me.onControl)
			Input.pressKey(KeyCode.S);
	}

	/// <summary>
	/// A frame of a match played on to its end: the user shoots whenever he has the ball; a break screen that lets him
	/// go on is passed and its score kept (_last), and once play goes on the match shows that score. True once the
	/// best player of the match shows.
	/// </summary>
	protected static bool playOn(ref string[] _last)
	{
		shoot();
		newCharacter wait = find(game + "finPartido.mcEsperar");
		if (wait != null && !wait.visible && find(game + "finPartido.botContinuar").visible) {
			_last = score("finPartido");
			click(game + "finPartido.botContinuar");
		}
		else if (_last != null && MatchManager.instance.stateMachine.current == MatchPlay.instance) {
			Assert.Equal(_last, score("inGame"));
			_last = null;
		}
		return find(game + "mejorJugador") != null;
	}

	// the score that _screen of the match (inGame, finPartido) shows: home, away
	protected static string[] score(string _screen)
	{
		string at = game + _screen + ".txtMarcador";
		return new[] { find(at + "Home").text, find(at + "Away").text };
	}

	// the score that the match server recorded for the last match of the team of user _home against team _away
	protected static string[] recorded(string _home, uint _away)
	{
		lock (server::Data.all)
			return new[] { team(_home).results.Last().points.ToString("00"), server::Data.teamById(_away.ToString()).results.Last().points.ToString("00") };
	}

	/// <summary>
	/// What the host's boot scene holds: the main camera, the console and the UI root, which loads the
	/// first movie; then frames until the login shows.
	/// </summary>
	protected static void boot()
	{
		new GameObject("Main Camera", typeof(Camera), typeof(CameraManager), typeof(AllocMem)).tag = "MainCamera";
		new GameObject("Consola", typeof(TextMesh), typeof(MeshRenderer), typeof(Consola));
		new GameObject("UI", typeof(Camera), typeof(newRoot));
		shows("main.mcContenedor.login");
	}

	/// <summary>
	/// Boots and logs in as _user, accepting the licence: the team choice shows.
	/// </summary>
	protected static void login(string _user)
	{
		boot();
		type("main.mcContenedor.login.txtUser", _user);
		type("main.mcContenedor.login.txtPass", _user);
		click("main.mcContenedor.login.botEntrar");
		click("main.mcContenedorPopup.eula.botAceptar");
		shows("main.mcContenedor.miniCabecera.seleccionEQ");
	}

	/// <summary>
	/// Logs in, enters the first room of the lobby: its home shows, and the lobby has let the user in.
	/// </summary>
	protected static void lobby(string _user)
	{
		play(_user, "botMultijugador");
		click("main.mcContenedor.lobby.mcModuloSala0.botEntrar");
		shows("main.mcContenedor.inicio.mcChat");
		until(() => chatGC.me != null);
	}

	/// <summary>
	/// Logs in, chooses the first team and the mode (botUnJugador, botMultijugador...): its first screen shows.
	/// </summary>
	protected static void play(string _user, string _mode)
	{
		login(_user);
		click("main.mcContenedor.miniCabecera.seleccionEQ.botEquipo0");
		click("main.mcContenedor.miniCabecera.modalidadJuego." + _mode);
	}
}
