/*
 * Keeps one TCP connection to a "host:port" address, and separately probes every lobby once. Each
 * frame is a 4-byte length, a 2-byte id, a cpu byte and the message body, and the length counts
 * everything after itself. A background thread opens the socket, reads frames and posts them as
 * callbacks to a locked queue. Update drains that queue on the game thread, so message processing
 * and the connected, failed and dropped callbacks all run there. connect must come before send,
 * and a new connect discards the previous instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

/// <summary>
/// Conexion con el lobby o con el servidor de partido (URL = "host:puerto").
/// Cada mensaje viaja como: int longitud, ushort id, byte cpu y los campos del mensaje.
/// Un hilo lee el socket y encola; Update procesa lo encolado en el hilo del juego.
/// </summary>
public class CNetwork : MonoBehaviour
{
	public static string URL;
	public static float latencia;
	public static int latTime;
	public static int netTime;

	public bool syncDone;
	public uint userID;

	private static CNetwork m_instance;
	public static CNetwork instance { get { return m_instance; } }
	public static bool connected { get { return m_instance != null && m_instance.m_connected; } }

	// un mensaje de cada tipo: el que llega se lee sobre el mismo que se envia
	private static Dictionary<ushort, CMSGBase> m_messages = new Dictionary<ushort, CMSGBase>();

	private TcpClient m_client;
	private bool m_connected;
	private Queue<NetCallbackType> m_queue = new Queue<NetCallbackType>();

	/// <summary>
	/// Registers one instance of each CMSGBase subclass with a nonzero id, so receive can find a
	/// reader for every such id.
	/// </summary>
	static CNetwork()
	{
		foreach (Type t in typeof(CMSGBase).Assembly.GetTypes())
			if (t.IsSubclassOf(typeof(CMSGBase)) && CMSGBase.idOf(t) != 0)
				m_messages[CMSGBase.idOf(t)] = (CMSGBase)Activator.CreateInstance(t);
	}

	/// <summary>
	/// Falls back to creating and registering the instance if the static scan did not, so callers
	/// always get the shared object.
	/// </summary>
	public static T getMessage<T>() where T : CMSGBase, new()
	{
		ushort id = CMSGBase.idOf(typeof(T));
		CMSGBase m;
		if (!m_messages.TryGetValue(id, out m))
			m_messages[id] = m = new T();
		return (T)m;
	}

	public static void connect(NetCallbackType _onConnected, NetCallbackType _onFailed, NetCallbackType _onDropped)
	{
		disconnect();
		CNetwork net = m_instance = new GameObject("CNetwork").AddComponent<CNetwork>();
		net.userID = Stats.userID;
		string url = URL;
		new Thread(delegate()
		{
			try
			{
				net.m_client = open(url);
				if (!ReferenceEquals(m_instance, net))
					net.m_client.Close();
				net.m_connected = true;
				net.post(_onConnected);
				BinaryReader r = new BinaryReader(net.m_client.GetStream());
				while (true)
				{
					byte[] f = readFrame(r);
					net.post(delegate { net.receive(f); });
				}
			}
			catch (Exception)
			{
			}
			// m_connected is only true if open succeeded, so this tells a drop after connecting
			// apart from a failure to connect.
			bool dropped = net.m_connected;
			net.m_connected = false;
			net.post(dropped ? _onDropped : _onFailed);
		}) { IsBackground = true }.Start();
	}

	public static void disconnect()
	{
		if (m_instance == null)
			return;
		m_instance.m_connected = false;
		if (m_instance.m_client != null)
			m_instance.m_client.Close();
		Destroy(m_instance.gameObject);
		m_instance = null;
	}

	/// <summary>
	/// Mide el ping (ms) y los usuarios de cada lobby en Stats.loginInfo["pings"] y ["users"].
	/// Un lobby que no contesta se queda en 9999.
	/// </summary>
	public static void doPings()
	{
		string[] lobbys = Stats.loginInfo["lobbys"] as string[];
		int[] pings = Stats.loginInfo["pings"] as int[];
		int[] users = Stats.loginInfo["users"] as int[];
		for (int i = 0; i < lobbys.Length; i++)
		{
			// Copies i so each thread keeps its own lobby index instead of sharing the loop
			// variable.
			int n = i;
			new Thread(delegate()
			{
				try
				{
					// The part of the lobby entry before '|' is the "host:port" address.
					using (TcpClient c = open(lobbys[n].Split('|')[0]))
					{
						// Timing starts after the connect, so the figure covers the ping round
						// trip but not the TCP handshake.
						System.Diagnostics.Stopwatch sw = System.Diagnostics.Stopwatch.StartNew();
						c.GetStream().Write(frame(new CMSGPing(), false));
						CMSGPing p = new CMSGPing();
						p.read(payload(readFrame(new BinaryReader(c.GetStream()))));
						// Entries are written from background threads, and only on success, so a
						// failed lobby keeps its old value.
						users[n] = p.m_users;
						pings[n] = (int)sw.ElapsedMilliseconds;
					}
				}
				catch (Exception)
				{
				}
			}) { IsBackground = true }.Start();
		}
	}

	private static TcpClient open(string _url)
	{
		string[] hp = _url.Split(':');
		TcpClient c = new TcpClient();
		c.NoDelay = true;
		c.Connect(hp[0], int.Parse(hp[1]));
		return c;
	}

	private static byte[] readFrame(BinaryReader _r)
	{
		int len = _r.ReadInt32();
		byte[] f = _r.ReadBytes(len);
		// A frame under 3 bytes has no room for the id and the cpu byte. ReadBytes returns fewer
		// bytes at end of stream, and both cases become the end-of-stream error that ends the
		// reader loop.
		if (len < 3 || f.Length < len)
			throw new EndOfStreamException();
		return f;
	}

	private static BinaryReader payload(byte[] _frame)
	{
		// Skips the 2-byte id and the 1-byte cpu flag.
		return new BinaryReader(new MemoryStream(_frame, 3, _frame.Length - 3, false));
	}

	private static byte[] frame(CMSGBase _msg, bool _cpu)
	{
		MemoryStream m = new MemoryStream();
		BinaryWriter w = new BinaryWriter(m);
		// Placeholder length, overwritten once the body is written: a 10-byte body gives a 17-byte
		// stream and a length of 13.
		w.Write(0);
		w.Write(CMSGBase.idOf(_msg.GetType()));
		w.Write(_cpu);
		_msg.write(w);
		m.Position = 0;
		w.Write((int)m.Length - 4);
		return m.ToArray();
	}

	public void send(CMSGBase _msg, bool _cpu)
	{
		try
		{
			m_client.GetStream().Write(frame(_msg, _cpu));
		}
		catch (Exception)
		{
			// el hilo lector avisa de la caida
		}
	}

	private void post(NetCallbackType _cb)
	{
		lock (m_queue)
			m_queue.Enqueue(_cb);
	}

	private void receive(byte[] _frame)
	{
		CMSGBase m;
		// The message id is the first two bytes of the frame.
		if (!m_messages.TryGetValue(BitConverter.ToUInt16(_frame, 0), out m))
		{
			Debug.LogWarning("CNetwork: mensaje desconocido " + BitConverter.ToUInt16(_frame, 0));
			return;
		}
		m.read(payload(_frame));
		m.process(this);
	}

	void Update()
	{
		if (m_connected)
			CMSGPing.doPing();
		// Stops if a callback replaced or cleared the instance. The lock is held only for the
		// dequeue, so callbacks can post or send freely.
		while (m_instance == this)
		{
			NetCallbackType cb;
			lock (m_queue)
			{
				if (m_queue.Count == 0)
					return;
				cb = m_queue.Dequeue();
			}
			if (cb != null)
				cb();
		}
	}
}
