using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Web service calls to Stats.baseURL and image downloads from Stats.mediaURL, answered from Update.
/// Every call posts the session as "idsesion" once there is one. A reply whose first ';' field is a
/// negative number is a failure: "-50;7200" reaches the error handler as (-50, "7200"); a failed
/// request reaches it as (-1, the request's error).
/// </summary>
public class newWSDaemon : MonoBehaviour
{
	public delegate void WSValueEvent(string _value);
	public delegate void WSErrorEvent(int _code, string _msg);
	public delegate void IMValueEvent(Texture2D _texture, object _param);
	public delegate void IMErrorEvent(object _param);

	public class wwwCall
	{
		public WWW www;
		public WSValueEvent onValue;
		public WSErrorEvent onError;
		public IMValueEvent onImage;
		public IMErrorEvent onImageError;
		public object param;
	}

	private const string none = "<session_none>";
	private static string m_session = none;
	private static List<wwwCall> m_calls = new List<wwwCall>();
	private static newWSDaemon m_instance;

	public static string session { get { return m_session; } set { m_session = value; } }

	public static void clearSession() {
		m_session = none;
	}

	/// <summary>
	/// _values alternates field names and values.
	/// </summary>
	public static void callWS(string _path, WSValueEvent _onValue, WSErrorEvent _onError, params string[] _values) {
		WWWForm form = new WWWForm();
		for (int i = 0; i + 1 < _values.Length; i += 2)
			form.AddField(_values[i], _values[i + 1]);
		callWS(_path, _onValue, _onError, form);
	}

	public static void callWS(string _path, WSValueEvent _onValue, WSErrorEvent _onError, WWWForm _form) {
		if (m_session != none)
			_form.AddField("idsesion", m_session);
		add(new wwwCall { www = new WWW("http://" + Stats.baseURL + _path, _form), onValue = _onValue, onError = _onError });
	}

	public static wwwCall callIMG(string _url, IMValueEvent _onImage, IMErrorEvent _onError, object _param) {
		return add(new wwwCall { www = new WWW("http://" + Stats.mediaURL + _url), onImage = _onImage, onImageError = _onError, param = _param });
	}

	public static void removeCall(wwwCall _call) {
		m_calls.Remove(_call);
	}

	/// <summary>
	/// Reads "key=value" pairs; a value holding Stats.LFChar is a list of the parts between them, so
	/// "\x01" is an empty list and "a\x01" a list of one.
	/// </summary>
	public static Hashtable split(string _text, char _separator) {
		Hashtable table = new Hashtable();
		foreach (string pair in _text.Trim().Split(_separator)) {
			int i = pair.IndexOf('=');
			if (i < 0)
				continue;
			string value = pair.Substring(i + 1);
			table[pair.Substring(0, i)] = value.IndexOf(Stats.LFChar) < 0 ? value : (object)value.Split(new char[] { Stats.LFChar }, StringSplitOptions.RemoveEmptyEntries);
		}
		return table;
	}

	private static wwwCall add(wwwCall _call) {
		if (m_instance == null)
			m_instance = new GameObject("newWSDaemon").AddComponent<newWSDaemon>();
		m_calls.Add(_call);
		return _call;
	}

	private void Update() {
		foreach (wwwCall call in m_calls.ToArray()) {
			if (!call.www.isDone || !m_calls.Remove(call))
				continue;
			string text = call.www.error ?? call.www.text;
			if (call.onImage != null) {
				if (call.www.error == null) {
					call.www.texture.name = "Download";
					call.onImage(call.www.texture, call.param);
				} else if (call.onImageError != null)
					call.onImageError(call.param);
				continue;
			}
			int code = -1;
			int sep = text.IndexOf(';');
			if (call.www.error == null) {
				if (!int.TryParse(sep < 0 ? text : text.Substring(0, sep), out code) || code >= 0) {
					if (call.onValue != null)
						call.onValue(text);
					continue;
				}
				text = sep < 0 ? string.Empty : text.Substring(sep + 1);
			}
			if (call.onError != null)
				call.onError(code, text);
			else
				MyDebug.LogError(call.www.url + ": " + code + " " + text);
		}
	}
}
