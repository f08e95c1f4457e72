// The lobby (127.0.0.1:8901).
using System.Collections.Generic;
using System.IO;

static class Lobby
{
	const ushort NewUser = 902, Ping = 929;
	static List<Client> users = new List<Client>();

	public static void receive(Client c, ushort id, bool cpu, BinaryReader r)
	{
		switch (id)
		{
			case NewUser:
				lock (users)
					users.Add(c);
				break;
			case Ping:
				float time = r.ReadSingle();
				int n;
				lock (users)
				{
					users.RemoveAll(u => u.closed);
					n = users.Count;
				}
				c.send(Ping, time, n);
				break;
		}
	}
}
