// Part of the stand-in for the game's servers.
// Log in, session, licence, bug reports and the account's teams (publicWS).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

static partial class Web
{
	const string lobbys = "127.0.0.1:8901|886:Local";

	static string sha1(string text)
	{
		return Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(text))).ToLower();
	}

	static string equipos(Account a)
	{
		return "equipos=" + string.Concat(a.teams.Select(t => t.id + "," + t.name + "\x01")) + (a.teams.Count == 0 ? "\x01" : "");
	}

	/// <summary>
	/// user, pass (SHA-1): -3 for an unknown user or a wrong password.
	/// </summary>
	static string login(Dictionary<string, string> f)
	{
		Account a = Data.accounts.Find(x => x.user == f.GetValueOrDefault("user"));
		if (a == null || sha1(a.password) != f.GetValueOrDefault("pass"))
			return "-3";
		a.session = Guid.NewGuid().ToString("N");
		return "f=" + DateTime.Now.ToString("yyyyMMddHHmmss") + ";idsesion=" + a.session + ";idUsuario=" + a.id + ";eula=" + a.eula
			+ ";nickUsuario=" + a.nick + ";reputacionUsuario=" + a.reputation + ";bitoones=" + a.bitoones + ";lobbys=" + lobbys + "\x01;" + equipos(a);
	}

	static string check_session(Dictionary<string, string> f)
	{
		return Data.accountBySession(f) == null ? "-1" : "0";
	}

	static string eula(Dictionary<string, string> f)
	{
		Account a = Data.accountBySession(f);
		if (a == null)
			return "-1";
		a.eula = DateTime.Now.ToString("yyyyMMdd");
		return "0";
	}

	static string bug(Dictionary<string, string> f)
	{
		Console.WriteLine("bug: " + f.GetValueOrDefault("par1") + " " + f.GetValueOrDefault("par2"));
		return "0";
	}

	static string datos_equipo_alineacion(Dictionary<string, string> f)
	{
		Team t = Data.teamById(f.GetValueOrDefault("idEquipo"));
		return t == null ? "-1" : t.reply();
	}

	/// <summary>
	/// A new team (creaEQ1) of the account: nombre, nick; answers the account's teams as login does.
	/// </summary>
	static string crear_equipo(Dictionary<string, string> f)
	{
		Account a = Data.accountBySession(f);
		string name = f.GetValueOrDefault("nombre", "").Trim(), nick = f.GetValueOrDefault("nick", "").Trim();
		if (a == null)
			return "-1";
		if (name == "" || nick == "" || Data.teams.Exists(t => t.name == name))
			return "-2";
		Data.team(a, (uint)++Data.lastId, name, nick, nick.Substring(0, Math.Min(3, nick.Length)).ToUpper(), "FFFFFF,202020,C0C0C0,202020,FFFFFF,C0C0C0");
		return equipos(a);
	}
}
