using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

// A message with every field type that CMSGBase carries.
[NetMessage(60000)]
public class CMSGTestAllTypes : CMSGBase
{
	public byte m_byte;
	public sbyte m_sbyte;
	public short m_short;
	public ushort m_ushort;
	public int m_int;
	public uint m_uint;
	public float m_float;
	public string m_string;
	public string m_empty;
	public Vector3 m_vector;
	public byte[] m_bytes;
	public int[] m_ints;
	public static int m_static = 5;
	public CBinaryReader m_rest;
	public static bool processed;

	public override void process(CNetwork _net) { processed = true; }
}

public class NetworkTests : Scene
{
	// Runs frames (the engine's loop, where CNetwork processes what arrived) until done() holds.
	static void frames(Func<bool> done, Action each = null)
	{
		for (int i = 0; i < 2000 && !done(); i++)
		{
			if (each != null) each();
			Player.frame();
			Thread.Sleep(5);
		}
		Assert.True(done());
	}

	[Fact]
	public void MessagesGoOutAndComeBackThroughProcessThenDropReachesTheCallback()
	{
		Player.rethrow = true;
		// the server end: echoes every frame back as it came
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		bool ok = false, failed = false, dropped = false;
		CNetwork.URL = "127.0.0.1:" + port;
		CNetwork.connect(delegate { ok = true; }, delegate { failed = true; }, delegate { dropped = true; });
		TcpClient server = listener.AcceptTcpClient();
		NetworkStream s = server.GetStream();
		Task.Run(delegate { try { s.CopyTo(s); } catch (Exception) { } });
		frames(() => ok);
		Assert.True(CNetwork.connected);

		MemoryStream rest = new MemoryStream();
		BinaryWriter w = new BinaryWriter(rest);
		w.Write(4000000000u); w.Write("Pepe"); w.Write((short)-7); w.Write(Encoding.UTF8.GetBytes("BCN")); w.Write((byte)203); w.Write((ushort)65000);
		rest.Position = 0;

		CMSGTestAllTypes m = CNetwork.getMessage<CMSGTestAllTypes>();
		Assert.Same(m, CNetwork.getMessage<CMSGTestAllTypes>());
		m.m_byte = 250; m.m_sbyte = -100; m.m_short = -30000; m.m_ushort = 60000; m.m_int = -2000000000; m.m_uint = 3000000000;
		m.m_float = 1.5f; m.m_string = "canasta ñ"; m.m_empty = ""; m.m_vector = new Vector3(1f, -2.5f, 3.25f);
		m.m_bytes = new byte[] { 1, 2, 255 }; m.m_ints = new int[] { -1, 7 }; m.m_rest = new CBinaryReader(rest);
		m.send();
		// what process sees must come from the wire
		m.m_byte = 0; m.m_sbyte = 0; m.m_short = 0; m.m_ushort = 0; m.m_int = 0; m.m_uint = 0; m.m_float = 0; m.m_string = null;
		m.m_empty = null; m.m_vector = Vector3.zero; m.m_bytes = null; m.m_ints = null; m.m_rest = null;
		frames(() => CMSGTestAllTypes.processed);
		Assert.Equal(250, m.m_byte); Assert.Equal(-100, m.m_sbyte); Assert.Equal(-30000, m.m_short); Assert.Equal(60000, m.m_ushort);
		Assert.Equal(-2000000000, m.m_int); Assert.Equal(3000000000, m.m_uint); Assert.Equal(1.5f, m.m_float);
		Assert.Equal("canasta ñ", m.m_string); Assert.Equal("", m.m_empty); Assert.Equal(new Vector3(1f, -2.5f, 3.25f), m.m_vector);
		Assert.Equal(new byte[] { 1, 2, 255 }, m.m_bytes); Assert.Equal(new int[] { -1, 7 }, m.m_ints);
		Assert.Equal(4000000000u, m.m_rest.ReadUInt32()); Assert.Equal("Pepe", m.m_rest.ReadString()); Assert.Equal(-7, m.m_rest.ReadInt16());
		Assert.Equal("BCN", m.m_rest.ReadString(3)); Assert.Equal(203, m.m_rest.ReadByte()); Assert.Equal(65000, m.m_rest.ReadUInt16());

		// ten NTP pings synchronise the clock
		frames(() => CNetwork.instance.syncDone, CMSGGameNTP.doPing);
		Assert.True(CNetwork.netTime >= 0);

		server.Close();
		frames(() => dropped);
		Assert.False(CNetwork.connected);
		Assert.False(failed);

		// doPings measures each lobby (the echo answers CMSGPing too)
		Stats.loginInfo = new Hashtable { { "lobbys", new string[] { "127.0.0.1:" + port + "|es:Sala" } }, { "pings", new int[] { 9999 } }, { "users", new int[1] } };
		CNetwork.doPings();
		NetworkStream p = listener.AcceptTcpClient().GetStream();
		Task.Run(delegate { try { p.CopyTo(p); } catch (Exception) { } });
		frames(() => ((int[])Stats.loginInfo["pings"])[0] < 500);

		// nothing listens there any more
		listener.Stop();
		CNetwork.connect(null, delegate { failed = true; }, null);
		frames(() => failed);
		CNetwork.disconnect();
		CNetwork.disconnect();
		Assert.Null(CNetwork.instance);
		CNetwork.getMessage<CMSGGameNTP>().sendValues();	// not connected: does nothing
	}
}
