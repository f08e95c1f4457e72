using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Team logos: a team's logo is its public image /equipos/publico/&lt;id&gt;.png, kept once loaded.
/// The callback runs when the logo is in, or has failed (then the team has none).
/// </summary>
public class LogoRenderer
{
	public delegate void callback();

	private static Dictionary<uint, Texture2D> m_logos = new Dictionary<uint, Texture2D>();

	public static Texture2D getLogo(uint _teamID) {
		Texture2D logo;
		m_logos.TryGetValue(_teamID, out logo);
		return logo;
	}

	public static void createLogo(uint _teamID, callback _callback) {
		if (getLogo(_teamID) != null) {
			_callback();
			return;
		}
		newWSDaemon.callIMG("/equipos/publico/" + Utils.idToURL(_teamID) + ".png", delegate(Texture2D _texture, object _param) {
			// Renamed so that a sprite showing another picture does not destroy the shared logo.
			_texture.name = "logo";
			m_logos[_teamID] = _texture;
			_callback();
		}, delegate(object _param) {
			_callback();
		}, null);
	}
}
