using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The loaded packs. A pack is a folder under Assets/StreamingAssets, named by its path there. A
/// closed StreamingPack loads on a later frame, as the engine loads packs asynchronously.
/// </summary>
public class StreamingDaemon : MonoBehaviour
{
	private static Dictionary<string, AssetBundle> m_packs = new Dictionary<string, AssetBundle>();
	private static StreamingDaemon m_instance;
	private List<KeyValuePair<int, StreamingPack>> m_requests = new List<KeyValuePair<int, StreamingPack>>();

	public static void request(StreamingPack _pack) {
		if (m_instance == null)
			m_instance = new GameObject("StreamingDaemon").AddComponent<StreamingDaemon>();
		m_instance.m_requests.Add(new KeyValuePair<int, StreamingPack>(Time.frameCount, _pack));
	}

	private void Update() {
		foreach (KeyValuePair<int, StreamingPack> request in m_requests.ToArray())
			if (request.Key < Time.frameCount && m_requests.Remove(request))
				request.Value.load();
	}

	/// <summary>
	/// Null until a StreamingPack has loaded it.
	/// </summary>
	public static AssetBundle getPackFile(string _name) {
		AssetBundle pack;
		m_packs.TryGetValue(_name, out pack);
		return pack;
	}

	public static AssetBundle load(string _name) {
		AssetBundle pack = getPackFile(_name);
		if (pack == null && (pack = AssetBundle.CreateFromFile(Application.dataPath + "/StreamingAssets/" + _name)) != null)
			m_packs[_name] = pack;
		return pack;
	}

	public static void Unload(AssetBundle _pack, bool _all = false) {
		if (_pack == null)
			return;
		foreach (KeyValuePair<string, AssetBundle> pack in m_packs)
			if (pack.Value == _pack) {
				m_packs.Remove(pack.Key);
				break;
			}
		_pack.Unload(_all);
	}
}
