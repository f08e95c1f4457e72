extern alias server;

using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Text;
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
}

/// <summary>
/// The player stand-in (stubs/Host) in a process of its own: a second client of the game, driven by
/// the host's typed commands, with its own PlayerPrefs.
/// </summary>
class HostProcess : IDisposable
{
	Process m_process;
	StringBuilder m_out = new StringBuilder();
	Stopwatch m_shown = Stopwatch.StartNew();

	public HostProcess()
	{
		// built beside the tests, in the same configuration
		DirectoryInfo bin = new DirectoryInfo(AppContext.BaseDirectory), root = bin;
		while (!Directory.Exists(Path.Combine(root.FullName, "stubs")))
			root = root.Parent;
		ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(root.FullName, "stubs", "Host", "bin", bin.Parent.Name, bin.Name, "Host.dll")) {
			RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, WorkingDirectory = root.FullName };
		start.Environment["PLAYERPREFS"] = Path.GetTempFileName();
		m_process = Process.Start(start);
		m_process.OutputDataReceived += (s, e) => { lock (m_out) m_out.AppendLine(e.Data); };
		m_process.ErrorDataReceived += (s, e) => { };
		m_process.BeginOutputReadLine();
		m_process.BeginErrorReadLine();
	}

	public void send(params string[] _commands)
	{
		foreach (string c in _commands)
			m_process.StandardInput.WriteLine(c);
	}

	/// <summary>
	/// Whether the UI tree that the last `show` printed holds _shown (the name of an object or a text),
	/// and not _hidden; a second after it, asks for the next one.
	/// </summary>
	public bool shows(string _shown, string _hidden = null)
	{
		string tree;
		lock (m_out)
			tree = m_out.ToString();
		if (tree.Contains("\nConsola")) {
			tree = tree.Substring(0, tree.IndexOf("\nConsola"));
			if (tree.Contains(_shown) && (_hidden == null || !tree.Contains(_hidden))) {
				lock (m_out)
					m_out.Clear();
				return true;
			}
		}
		if (m_shown.ElapsedMilliseconds < 1000)
			return false;
		lock (m_out)
			m_out.Clear();
		send("show");
		m_shown.Restart();
		return false;
	}

	public void Dispose()
	{
		m_process.Kill();
		m_process.WaitForExit();
	}
}
