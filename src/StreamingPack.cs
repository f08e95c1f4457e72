using System.Collections.Generic;

/// <summary>
/// A request for packs: close() loads the packs added to it that are not loaded yet, running each
/// pack's callback, then the request's; a missing pack runs the error callback instead.
/// </summary>
public class StreamingPack
{
	public delegate void petitionCallback(object _userData);

	private string m_name;
	private petitionCallback m_onLoad;
	private petitionCallback m_onError;
	private object m_userData;
	private Dictionary<string, petitionCallback> m_files = new Dictionary<string, petitionCallback>();

	public StreamingPack(string _name, petitionCallback _onLoad, petitionCallback _onError = null, object _userData = null) {
		m_name = _name;
		m_onLoad = _onLoad;
		m_onError = _onError;
		m_userData = _userData;
	}

	public void addPackFile(string _file, petitionCallback _onLoad = null) {
		m_files[_file] = _onLoad;
	}

	public void close() {
		foreach (KeyValuePair<string, petitionCallback> file in m_files) {
			if (StreamingDaemon.load(file.Key) == null) {
				MyDebug.LogError(m_name + ": no pack " + file.Key);
				if (m_onError != null)
					m_onError(m_userData);
				return;
			}
			if (file.Value != null)
				file.Value(m_userData);
		}
		if (m_onLoad != null)
			m_onLoad(m_userData);
	}
}
