// Part of the stand-in for the game's servers.
// One connection to the lobby or the match server. A message travels as: int length (of what
// follows), ushort id, byte cpu (1 when the client acts for the CPU team), then its fields in
// declaration order: numbers little-endian, strings with a 7-bit length then UTF-8, arrays with
// a ushort count, Vector3 as three floats.
using System;
using System.IO;
using System.Net.Sockets;

class Client
{
	TcpClient m_tcp;
	public bool closed;

	public Client(TcpClient tcp) { m_tcp = tcp; m_tcp.NoDelay = true; }

	// the clients of a match between two, as one (MatchOnline)
	protected Client() { }

	public void run(Action<Client, ushort, bool, BinaryReader> receive)
	{
		try
		{
			BinaryReader r = new BinaryReader(m_tcp.GetStream());
			while (true)
			{
				int len = r.ReadInt32();
				BinaryReader m = new BinaryReader(new MemoryStream(r.ReadBytes(len)));
				ushort id = m.ReadUInt16();
				bool cpu = m.ReadBoolean();
				Console.WriteLine("<- " + id + (cpu ? " cpu" : ""));
				receive(this, id, cpu, m);
			}
		}
		catch (Exception e)
		{
			if (!(e is IOException))
				Console.WriteLine(e);
		}
		close();
	}

	public void close()
	{
		closed = true;
		m_tcp.Close();
	}

	// fields: byte, sbyte, short, ushort, int, uint, float, string or byte[], in the message's order
	public virtual void send(ushort id, params object[] fields)
	{
		MemoryStream m = new MemoryStream();
		BinaryWriter w = new BinaryWriter(m);
		w.Write(0);
		w.Write(id);
		w.Write((byte)0);
		foreach (object f in fields)
		{
			switch (f)
			{
				case byte v: w.Write(v); break;
				case sbyte v: w.Write(v); break;
				case short v: w.Write(v); break;
				case ushort v: w.Write(v); break;
				case int v: w.Write(v); break;
				case uint v: w.Write(v); break;
				case float v: w.Write(v); break;
				case string v: w.Write(v); break;
				case byte[] v: w.Write((ushort)v.Length); w.Write(v); break;
				default: throw new NotSupportedException(f.GetType().Name);
			}
		}
		m.Position = 0;
		w.Write((int)m.Length - 4);
		Console.WriteLine("-> " + id);
		try
		{
			lock (this)
				m_tcp.GetStream().Write(m.ToArray());
		}
		catch (Exception)
		{
		}
	}
}
