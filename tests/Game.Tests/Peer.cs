extern alias server;

using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net.Sockets;
using System.Threading;

/// <summary>
/// Another client of the server stand-in on loopback, in the game's framing: what arrives, each
/// message as its id and fields.
/// </summary>
class Peer
{
	internal server::Client client;
	BlockingCollection<Tuple<ushort, BinaryReader>> m_got = new BlockingCollection<Tuple<ushort, BinaryReader>>();

	public Peer(int _port)
	{
		client = new server::Client(new TcpClient("127.0.0.1", _port));
		new Thread(() => client.run((c, id, cpu, r) => m_got.Add(Tuple.Create(id, r)))) { IsBackground = true }.Start();
	}

	public BinaryReader next(ushort _id)
	{
		Tuple<ushort, BinaryReader> m;
		while (m_got.TryTake(out m, 5000))
			if (m.Item1 == _id)
				return m.Item2;
		throw new TimeoutException("message " + _id);
	}

	public bool nothing(ushort _id)
	{
		Tuple<ushort, BinaryReader> m;
		while (m_got.TryTake(out m, 300))
			if (m.Item1 == _id)
				return false;
		return true;
	}
}
