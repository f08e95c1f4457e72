// Part of the stand-in for the game's servers.
// Matches against the CPU (publicWS).
using System.Collections.Generic;

static partial class Web
{
	/// <summary>
	/// equipo1 (the player's team), equipo2 (minus the CPU team's id), tiempo, zona: a match on the
	/// match server, "0|match id|ip|port".
	/// </summary>
	internal static string new_match_pve(Dictionary<string, string> f)
	{
		uint home, cpu;
		if (!uint.TryParse(f.GetValueOrDefault("equipo1"), out home) || !uint.TryParse(f.GetValueOrDefault("equipo2", "").TrimStart('-'), out cpu) || Data.teamById(cpu.ToString()) == null)
			return "-1";
		return "0|" + Match.open(home, cpu) + "|127.0.0.1|8902";
	}
}
