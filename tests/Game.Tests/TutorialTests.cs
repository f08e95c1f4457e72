using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using UnityEngine;
using Xunit;

// The tutorial as modalidadJuego starts it (precargaIngame in Mode.tutorial, no match server), driven
// by keys and clicks a frame at a time. The teams come from reply strings; the teams have no cards.
public class TutorialTests : Scene
{
	static HttpListener m_http;
	static string m_url;

	static string team(uint _id, string _nick)
	{
		string players = "";
		for (int i = 0; i < 8; i++)
			players += (_id * 10 + i) + "," + (101 + i) + ",1,0," + (i + 4) + ",50,50,50,50,50,50,50,50,50,50,50,50,50,50,50,"
				+ "0:0:0:0,0:0:0:0,0:0:0:0,0:0:0:0,0:0:0:0,0:0:0:0,0:0:0:0" + Stats.LFChar;
		return "id=" + _id + ";nombre=" + _nick + ";nick=" + _nick + ";abreviatura=" + _nick.Substring(0, 3) + ";nivel=1;exp=0;bitoones=0;puntos=0;"
			+ "camiseta=1;pantalon=1;colores=E03020,202020,FFFFFF,FFFFFF,E03020,202020;jugadores=" + players;
	}

	static void serve(IAsyncResult _r)
	{
		HttpListenerContext c = m_http.EndGetContext(_r);
		m_http.BeginGetContext(serve, null);
		string path = c.Request.Url.AbsolutePath, reply = null;
		if (path.EndsWith("datos_equipo_alineacion.jsp"))
			reply = c.Request.Url.Query.Contains("19449") || new System.IO.StreamReader(c.Request.InputStream).ReadToEnd().Contains("19449") ? team(19449, "Rookies") : team(78, "Tigres");
		else if (path.EndsWith("consultar_carta_equipo.jsp"))
			reply = "cartas=" + Stats.LFChar;
		if (reply == null)
			c.Response.StatusCode = 404;
		else
			c.Response.OutputStream.Write(Encoding.UTF8.GetBytes(reply));
		c.Response.Close();
	}

	static MatchManagerTutorial start()
	{
		Player.rethrow = true;
		if (m_http == null)
		{
			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			m_url = "127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/GAME";
			free.Stop();
			m_http = new HttpListener();
			m_http.Prefixes.Add("http://" + m_url + "/");
			m_http.Start();
			m_http.BeginGetContext(serve, null);
		}
		if (Camera.main == null)
			new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
		if (newRoot.instance == null)
			new GameObject("ui").AddComponent<newRoot>();
		StreamingDaemon.load("BBDD");
		newRoot.unloadAllMovies();
		Stats.baseURL = Stats.mediaURL = m_url;
		Stats.teamID = 78;
		Stats.gameMode = Mode.tutorial;
		newRoot.loadMovie("precargaIngame", null, null);
		until(() => tutorialGC.instance != null, 20, true);
		Assert.Equal(newLocalization.getTextByID(40, 0), text("txtTitulo"));
		return MatchManager.instance as MatchManagerTutorial;
	}

	static void until(Func<bool> _done, float _seconds, bool _sleep = false)
	{
		for (int i = 0; i < _seconds * 30; i++)
		{
			if (_done()) return;
			Player.frame();
			if (_sleep) System.Threading.Thread.Sleep(5);
		}
		Assert.True(_done());
	}

	static void frames(float _seconds) { for (int i = 0; i < _seconds * 30; i++) Player.frame(); }

	static void key(KeyCode _key) { Input.pressKey(_key); Player.frame(); Player.frame(); }

	static void click(string _path)
	{
		newCharacter chr = newRoot.root.getChildByName("precargaIngame.mcContenedor.inGame.mcCartasTalentos." + _path);
		Assert.True(chr.visible && chr.enable);
		click(chr);
	}

	static string text(string _name) { return tutorialGC.instance.getChildByName("mcContenedorInferior." + _name).text; }
	static bool shown(string _name) { return tutorialGC.instance.getChildByName("mcContenedorInferior." + _name).visible; }
	static BasketPlayer active { get { return BasketTeam.me.players[MatchManagerTutorial.ACTIVE_PLAYER]; } }

	// Return goes on to the step, whose title and text show, and its drill waits to be done
	static void next(int _step)
	{
		key(KeyCode.Return);
		until(() => !shown("mcContinuar") && text("txtTitulo") == newLocalization.getTextByID(40, _step), 3);
		Assert.Equal(newLocalization.getTextByID(41, _step), text("txtTexto"));
	}

	static void drillDone(float _seconds = 5) { until(() => shown("mcContinuar"), _seconds); }

	// the user walks the player to the loose ball, an arrow at a time, until the drill is done
	static void walkToBall()
	{
		until(() => { Vector3 d = BasketCourt.ball.position - active.position; if (PlayerPickBallDo.loose && active.atTarget) key(Mathf.Abs(d.x) > Mathf.Abs(d.z) ? (d.x > 0 ? KeyCode.RightArrow : KeyCode.LeftArrow) : (d.z > 0 ? KeyCode.UpArrow : KeyCode.DownArrow)); return shown("mcContinuar"); }, 8);
	}

	// the ball went through the rim of _basket this frame (BasketBall.checkBasket)
	static bool inBasket(Basket _basket)
	{
		Vector3 b = BasketCourt.ball.position, rim = _basket.position;
		return Mathf.Abs(b.x - rim.x) < 0.001f && Mathf.Abs(b.z - rim.z) < 0.001f && b.y < rim.y && b.y > rim.y - 0.5f;
	}

	static void scoreWith(string _indicator)
	{
		bool scored = false;
		click(_indicator);
		key(KeyCode.S);
		until(() => !active.haveBall, 2);
		until(() => (scored |= inBasket(BasketTeam.me.attackBasket)) && shown("mcContinuar") || active.haveBall, 5);
		Assert.Equal(scored, shown("mcContinuar"));
	}

	[Fact]
	public void EveryStepShowsItsTextAndGoesOnWhenItsDrillIsDoneThenBackToTheMenus()
	{
		start();
		key(KeyCode.Return);
		Assert.Equal(newLocalization.getTextByID(40, 1), text("txtTitulo"));
		drillDone(1);
		next(2);
		for (int i = 0; i < 4; i++) { key(KeyCode.UpArrow); frames(0.4f); }
		drillDone();
		next(3);
		key(KeyCode.A);
		drillDone();
		next(4);
		key(KeyCode.S);
		drillDone();
		next(5);
		for (int i = 0; i < 4; i++) { key(KeyCode.RightArrow); frames(0.3f); }
		key(KeyCode.S);
		drillDone();
		next(6);
		Input.pressKey(KeyCode.RightArrow);
		Player.frame();
		key(KeyCode.A);
		drillDone();
		next(7);
		key(KeyCode.A);
		drillDone();
		next(8);
		key(KeyCode.A);
		walkToBall();
		next(9);
		frames(1.5f);
		key(KeyCode.S);
		drillDone();
		next(10);
		walkToBall();
		next(11);
		key(KeyCode.S);
		drillDone();
		next(12);
		scoreWith("mcIndicador3");
		next(13);
		// the team has no card: it is lent the catalogue's first one; it may take a few tries
		Assert.Equal(new System.Collections.Generic.List<int>(cardDescriptor.descriptors.Keys)[0], newRoot.root.getChildByName("precargaIngame.mcContenedor.inGame.mcCartasTalentos.mcIndicador0").userValue);
		for (int i = 0; i < 20 && !shown("mcContinuar"); i++)
			scoreWith("mcIndicador0");
		Assert.True(shown("mcContinuar"));

		key(KeyCode.Return);
		frames(0.5f);
		Assert.Null(newRoot.root.getChildByName("precargaIngame"));
		Assert.Null(tutorialGC.instance);
		Assert.NotNull(newRoot.root.getChildByName("main"));
	}

	[Fact]
	public void ReturnWaitsForTheDrillAShotWithoutTheTalentIsTriedAgainAndAnOutBallComesBack()
	{
		MatchManagerTutorial match = start();
		key(KeyCode.Return);
		drillDone(1);
		next(2);
		key(KeyCode.Return);
		frames(0.5f);
		Assert.Same(MatchTutoStepTwo.instance, match.stateMachine.current);
		for (int i = 0; i < 4; i++) { key(KeyCode.UpArrow); frames(0.4f); }
		drillDone();

		// step 8: stolen walking to the sideline, the ball goes out and is handed back
		match.m_usCurrentStep = 6;
		key(KeyCode.Return);
		until(() => match.stateMachine.current == MatchTutoStepEight.instance, 3);
		for (int i = 0; i < 3; i++) { key(KeyCode.DownArrow); frames(0.3f); }
		key(KeyCode.RightArrow);
		frames(0.5f);
		Input.pressKey(KeyCode.UpArrow);
		Player.frame();
		key(KeyCode.A);
		until(() => BasketCourt.ball.isOut, 3);
		until(() => active.haveBall, 1);
		Assert.True(Mathf.Abs(active.position.z) < BasketCourt.m_halfWidth);
		Assert.Same(PlayerControlAttackCBTutorial.instance, active.stateMachine.current);
		drillDone(1);

		match.m_usCurrentStep = 10;
		next(12);
		key(KeyCode.S);
		until(() => shown("mcRepetir"), 5);
		Assert.False(shown("mcContinuar"));
		Assert.True(active.haveBall);
		scoreWith("mcIndicador3");
		newRoot.unloadAllMovies();
		Player.frame();
	}
}
