// The match server (127.0.0.1:8902).
using System;
using System.IO;

static class Match
{
	const ushort GameNTP = 1008, Ping = 929;

	public static void receive(Client c, ushort id, bool cpu, BinaryReader r)
	{
		switch (id)
		{
			case GameNTP:
				int beef = r.ReadInt32();
				float time = r.ReadSingle();
				c.send(GameNTP, beef, time, Environment.TickCount);
				break;
			case Ping:
				c.send(Ping, r.ReadSingle(), 0);
				break;
		}
	}
}
