// Part of the stand-in for the game's servers.
// The lobby's web services (publicWS): the matches in play on the match server, their count and scores.
using System.Collections.Generic;
using System.Linq;
using System.Security;

static partial class Web
{
	static string consultar_numero_partidos_en_juego(Dictionary<string, string> f)
	{
		return "<cuantos total='" + Match.playing().Count + "'/>";
	}

	static string name(uint team)
	{
		return SecurityElement.Escape(Data.teamById(team.ToString()).name);
	}

	static string consultar_partidos_en_juego(Dictionary<string, string> f)
	{
		return "<partidas>" + string.Concat(Match.playing().Select(g => "<partida puntos1='" + g.points1 + "' puntos2='" + g.points2 + "' estado='"
			+ g.quarter + "' nombre1='" + name(g.home) + "' nombre2='" + name(g.away) + "'/>")) + "</partidas>";
	}
}
