using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A request for packs: on a frame after close() it loads the packs added to it that are not loaded
/// yet, running each pack's callback with the loaded pack (a callback may add more packs, which load
/// in turn), then the request's with its user data; a missing pack runs the error callback instead.
/// </summary>
public class StreamingPack
{
	public delegate void petitionCallback(object _userData);

	private string m_name;
	private petitionCallback m_onLoad;
	private petitionCallback m_onError;
	private object m_userData;
	private List<KeyValuePair<string, petitionCallback>> m_files = new List<KeyValuePair<string, petitionCallback>>();

	public StreamingPack(string _name, petitionCallback _onLoad, petitionCallback _onError = null, object _userData = null) {
		m_name = _name;
		m_onLoad = _onLoad;
		m_onError = _onError;
		m_userData = _userData;
	}

	public void addPackFile(string _file, petitionCallback _onLoad = null) {
		m_files.Add(new KeyValuePair<string, petitionCallback>(_file, _onLoad));
	}

	public void close() {
		StreamingDaemon.request(this);
	}

	public void load() {
		for (int i = 0; i < m_files.Count; i++) {
			AssetBundle pack = StreamingDaemon.load(m_files[i].Key);
			if (pack == null) {
				MyDebug.LogError(m_name + ": no pack " + m_files[i].Key);
				if (m_onError != null)
					m_onError(m_userData);
				return;
			}
			if (m_files[i].Value != null)
				m_files[i].Value(pack);
		}
		if (m_onLoad != null)
			m_onLoad(m_userData);
	}
}
