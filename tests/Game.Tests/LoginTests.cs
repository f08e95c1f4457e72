using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using UnityEngine;
using Xunit;

public class LoginTests : Scene
{
	static newCharacter frameUntil(string _path)
	{
		for (int i = 0; i < 300; i++)
		{
			Player.frame();
			newCharacter chr = newRoot.root.getChildByName(_path);
			if (chr != null && chr.visible)
				return chr;
			System.Threading.Thread.Sleep(10);
		}
		throw new TimeoutException(_path);
	}

	[Fact]
	public void WrongPasswordShowsTheErrorAndTheRightOneGoesToTheTeamChoice()
	{
		Player.rethrow = true;
		Environment.SetEnvironmentVariable("PLAYERPREFS", System.IO.Path.GetTempFileName());
		// login.jsp answers the reply recorded from the server stand-in; images are missing
		string reply = "-3";
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		int port = ((IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		HttpListener http = new HttpListener();
		http.Prefixes.Add("http://127.0.0.1:" + port + "/GAME/");
		http.Start();
		http.BeginGetContext(serve, null);
		void serve(IAsyncResult _r)
		{
			HttpListenerContext c = http.EndGetContext(_r);
			http.BeginGetContext(serve, null);
			if (c.Request.Url.AbsolutePath.EndsWith("login.jsp"))
				c.Response.OutputStream.Write(Encoding.UTF8.GetBytes(reply));
			else
				c.Response.StatusCode = 404;
			c.Response.Close();
		}

		if (newRoot.instance == null)
			new GameObject("ui").AddComponent<newRoot>();
		newRoot.unloadAllMovies();
		newRoot.loadMovie("preload", null, null);
		newCharacter login = frameUntil("main.mcContenedor.login");
		Stats.baseURL = Stats.mediaURL = "127.0.0.1:" + port + "/GAME";
		login.getChildByName("txtUser").text = "ana";
		login.getChildByName("txtPass").text = "x";
		click(login.getChildByName("botEntrar"));
		Assert.Equal(newLocalization.getTextByID(10071), frameUntil("main.mcPopUp").getChildByName("txtTexto").text);

		reply = "f=20120210095558;idsesion=s1;idUsuario=1;eula=20991231;nickUsuario=Ana;reputacionUsuario=100;bitoones=50;"
			+ "lobbys=127.0.0.1:1|886:Local\x01;equipos=78,Tigres de Ana\x01";
		login.getChildByName("txtPass").text = "ana";
		click(login.getChildByName("botEntrar"));
		newCharacter header = frameUntil("main.mcContenedor.miniCabecera");
		Assert.Equal("ANA", header.getChildByName("txtNombreUsuario").text);
		Assert.Equal("Tigres de Ana", header.getChildByName("seleccionEQ.txtEquipo0").text);
		http.Stop();
	}
}
