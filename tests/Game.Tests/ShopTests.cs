using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The shop against the server stand-in's own services (stubs/Server, run in this process).
/// </summary>
public class ShopTests : Scene
{
	static readonly Type s_web = Type.GetType("Web, Server");

	static string call(string _service, params string[] _fields)
	{
		Dictionary<string, string> f = new Dictionary<string, string>();
		for (int i = 0; i < _fields.Length; i += 2)
			f[_fields[i]] = _fields[i + 1];
		lock (Type.GetType("Data, Server").GetField("all").GetValue(null))
			return (string)s_web.GetMethod(_service, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Invoke(null, new object[] { f });
	}

	static string deal(string _service, int _type, int _id, int _coin = 0, int _units = 1, string _team = null)
	{
		return call(_service, "idsesion", "shop" + _team, "equipo_id", _team, "unidades", _units.ToString(), "moneda", _coin.ToString(), "objeto_tipo", _type.ToString(), "objeto_id", _id.ToString());
	}

	/// <summary>
	/// A new team of the stand-in's (players 101..108, level 1) for an account of its own (50 bitoons, session
	/// "shop" + the team's id).
	/// </summary>
	static string newTeam()
	{
		Type data = Type.GetType("Data, Server");
		lock (data.GetField("all").GetValue(null))
		{
			int id = (int)data.GetField("lastId").GetValue(null) + 1;
			data.GetField("lastId").SetValue(null, id);
			object account = Activator.CreateInstance(Type.GetType("Account, Server"));
			account.GetType().GetField("session").SetValue(account, "shop" + id);
			data.GetField("accounts").FieldType.GetMethod("Add").Invoke(data.GetField("accounts").GetValue(null), new object[] { account });
			data.GetMethod("team").Invoke(null, new object[] { account, (uint)id, "Shop " + id, "Shop", "SHP", "FFFFFF,202020,C0C0C0,202020,FFFFFF,C0C0C0" });
			return id.ToString();
		}
	}

	static void frameUntil(Func<bool> _done)
	{
		for (int i = 0; i < 300 && !_done(); i++)
		{
			Player.frame();
			System.Threading.Thread.Sleep(10);
		}
		Assert.True(_done());
	}

	/// <summary>
	/// The game's main movie, its web services on a port of their own answered by the stand-in, and
	/// team 79 as the current team.
	/// </summary>
	static HttpListener boot(string _team)
	{
		Player.rethrow = true;
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		int port = ((IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		HttpListener http = new HttpListener();
		http.Prefixes.Add("http://127.0.0.1:" + port + "/GAME/");
		http.Start();
		MethodInfo serve = s_web.GetMethod("serve");
		void next(IAsyncResult _r)
		{
			if (!http.IsListening)
				return;
			HttpListenerContext c = http.EndGetContext(_r);
			http.BeginGetContext(next, null);
			serve.Invoke(null, new object[] { c });
		}
		http.BeginGetContext(next, null);

		if (newRoot.instance == null)
			new GameObject("ui").AddComponent<newRoot>();
		newRoot.unloadAllMovies();
		newRoot.loadMovie("preload", null, null);
		frameUntil(() => newRoot.root.getChildByName("main.mcContenedor.login") != null);
		Stats.baseURL = Stats.mediaURL = "127.0.0.1:" + port + "/GAME";
		Stats.loginInfo = new System.Collections.Hashtable();
		Stats.teamID = uint.Parse(_team);
		newWSDaemon.session = "shop" + _team;
		Stats.currentTeam = teamDescriptor.parseDescriptor(call("datos_equipo_alineacion", "idEquipo", _team));
		return http;
	}

	[Fact]
	public void BuyingAPlayerInTheDialogChargesHisPriceAndPutsHimInTheSquad()
	{
		HttpListener http = boot(newTeam());
		newCharacter dialog = newRoot.root.getChildByName("main.mcConfirmacion");
		int bitoons = Stats.currentTeam.bitoons;

		confirmarCompraVentaGC.buy(confirmarCompraVentaGC.Types.Players, 111, Coins.Bitoons);
		Assert.True(dialog.visible);
		Assert.Equal("20", dialog.getChildByName("mcPrecio.txtPrecio").text);
		click(dialog.getChildByName("botAceptar"));
		frameUntil(() => !dialog.visible);

		Assert.Equal(bitoons - 20, Stats.currentTeam.bitoons);
		Assert.NotNull(Stats.currentTeam.getPlayerByModelID(111));
		http.Stop();
	}

	[Fact]
	public void ADialogWhoseTotalTheCoinsDoNotCoverCannotBeAccepted()
	{
		HttpListener http = boot(newTeam());
		newCharacter dialog = newRoot.root.getChildByName("main.mcConfirmacion");
		Stats.currentTeam.duddies = 1000;

		// 400 duddies a card: two are covered, three are not
		confirmarCompraVentaGC.buy(confirmarCompraVentaGC.Types.Cards, 10002, Coins.Duddies, 10);
		click(dialog.getChildByName("mcCantidadCompra.botMas"));
		Assert.True(dialog.getChildByName("botAceptar").enable);
		click(dialog.getChildByName("mcCantidadCompra.botMas"));
		Assert.Equal("1,200", dialog.getChildByName("mcCantidadCompra.mcPrecio.txtPrecio").text);
		Assert.False(dialog.getChildByName("botAceptar").enable);
		click(dialog.getChildByName("botCancelar"));
		http.Stop();
	}

	[Fact]
	public void TheServerChargesOnlyWhatTheTeamCanPayAndMayHave()
	{
		string t = newTeam(), before = call("datos_equipo_alineacion", "idEquipo", t);
		Assert.Equal("-2", deal("comprar", 5, 10002, 1, 3, t));	// 3 × 400 duddies of 1000
		Assert.Equal("-3", deal("comprar", 1, 109, 0, 1, t));	// a level 5 player for a level 1 team
		Assert.Equal("-3", deal("comprar", 1, 101, 1, 1, t));	// already in the squad
		Assert.Equal("-1", deal("comprar", 1, 110, 0, 1, t));	// not on sale
		Assert.Equal("-1", deal("comprar", 9, 1, 0, 2, t));	// packs one at a time
		Assert.Equal("-1", call("comprar", "idsesion", "shop1", "equipo_id", t, "unidades", "1", "moneda", "0", "objeto_tipo", "5", "objeto_id", "10002"));	// not the session's team
		Assert.Equal(before, call("datos_equipo_alineacion", "idEquipo", t));

		Assert.Equal("credito=42;puntos=1000", deal("comprar", 5, 10002, 0, 2, t));
		// a cloth that lasts days (a renewal too) is one of its own: its id as a list, and its end
		Hashtable cloth = newWSDaemon.split(deal("comprar", 2, 55, 0, 1, t), ';');
		Assert.Equal("38", cloth["credito"]);
		Assert.Contains(":" + ((string[])cloth["id"])[0] + ":1:" + cloth["caduca"], call("consultar_armario_equipo", "equipo_id", t));
	}

	[Fact]
	public void APlayerSoldFromTheBenchPaysATenthOfHisDuddiesPrice()
	{
		string t = newTeam();
		Hashtable team = newWSDaemon.split(call("datos_equipo_alineacion", "idEquipo", t), ';');
		string[] players = team["jugadores"] as string[];
		Assert.Equal("-3", deal("vender", 1, int.Parse(players[0].Split(',')[0]), 1, 1, t));	// a starter
		// model 106 (2500 duddies) on the bench
		Assert.Equal("credito=50;puntos=1250", deal("vender", 1, int.Parse(players[5].Split(',')[0]), 1, 1, t));
		Assert.DoesNotContain("," + 106 + ",", call("datos_equipo_alineacion", "idEquipo", t));
	}

	[Fact]
	public void APackAnswersSixCardsAndAGashaballOneOfItsPrizesAndTheyAreTheTeams()
	{
		StreamingDaemon.load("BBDD");
		string t = newTeam();
		Hashtable pack = newWSDaemon.split(deal("comprar", 9, 1, 0, 1, t), ';');
		Assert.Equal("45", pack["credito"]);
		teamDescriptor team = teamDescriptor.parseDescriptor(call("datos_equipo_alineacion", "idEquipo", t));
		teamDescriptor.parseCardsDescriptor(call("consultar_carta_equipo", "equipo_id", t), team);
		for (int i = 1; i <= 6; i++)
			Assert.Contains(team.cards, c => c.id == int.Parse(pack["carta" + i] as string));

		Hashtable gasha = newWSDaemon.split(deal("comprar", 10, 1, 0, 1, t), ';');
		Assert.Equal("42", gasha["credito"]);
		Assert.Contains(int.Parse(gasha["ropa0"] as string), gashaDescriptor.getByID(1).Value.idObjects);
		teamDescriptor.parseInvetoryDescriptor(call("consultar_armario_equipo", "equipo_id", t), team);
		Assert.Contains(team.clothes, c => c.id == int.Parse(gasha["ropa0"] as string));
	}

	[Fact]
	public void AGashaballIsShotThenItsPrizeIsShownAndInTheWardrobe()
	{
		HttpListener http = boot(newTeam());
		TeamRenderer.createTeam(Stats.currentTeam, false, delegate { }, 100);
		newRoot.loadMovie("gashaball", null, mainGC.mc_contenedorPopup);
		Player.frame();
		newCharacter machine = newRoot.root.getChildByName("main.mcContenedorPopup.gashaball");
		click(machine.getChildByName("mcCompra.mcGrupo.bot3"));
		click(machine.getChildByName("mcCompra.mcBitoons.botComprar"));
		click(newRoot.root.getChildByName("main.mcConfirmacion.botAceptar"));
		// hidden while the player shoots, shown again about two seconds after the ball lands
		frameUntil(() => !machine.visible);
		frameUntil(() => machine.visible);

		teamDescriptor.itemDescriptor prize = Assert.Single(Stats.currentTeam.clothes);
		Assert.Contains(prize.id, gashaDescriptor.getByID(1).Value.idObjects);
		Assert.Equal(47, Stats.currentTeam.bitoons);
		Assert.Equal(newLocalization.getTextByID(11, prize.id).ToUpper(), machine.getChildByName("mcResultado.txtNombre").text);
		click(machine.getChildByName("mcResultado.botAceptar"));
		http.Stop();
	}
}
