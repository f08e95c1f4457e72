using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Random = UnityEngine.Random;

public static class Utils
{
	public static newColor ColorBitoons = new newColor(new Color(1f, 0.8f, 0.2f));
	public static newColor ColorDuddies = new newColor(new Color(0.4f, 0.8f, 1f));

	#region Interface
	/// <summary>
	/// An amount grouped by thousands in the player's culture ("12,500"); with _unit the coin's
	/// unit follows ("12,500 B", "300 D", "80xp").
	/// </summary>
	public static string currency(int _value, Coins _coin, bool _unit = false)
	{
		string text = _value.ToString("N0", new CultureInfo(Stats.culture));
		if (!_unit)
			return text;
		switch (_coin)
		{
			case Coins.Bitoons: return text + " B";
			case Coins.Duddies: return text + " D";
			default: return text + "xp";
		}
	}

	/// <summary>
	/// The path of an id's image under Stats.mediaURL: thousands, then the id ("12/12345").
	/// </summary>
	public static string idToURL(uint _id)
	{
		return (_id / 1000) + "/" + _id;
	}

	public static void openURL(string _url)
	{
		Application.OpenURL(_url);
	}

	/// <summary>
	/// The name of a weekly tournament, text table 26.
	/// </summary>
	public static string getWeeklyByID(long _id)
	{
		return newLocalization.getTextByID(26, (int)_id);
	}

	public static string date(DateTime _date)
	{
		return _date.ToString("dd/MM/yyyy");
	}

	public static void activeRecursive(GameObject _go, bool _active)
	{
		_go.SetActiveRecursively(_active);
	}
	#endregion

	#region Experience
	/// <summary>
	/// Experience at which a level starts: 0, 100, 300, 600... (50·level·(level-1)).
	/// </summary>
	public static int minimaExperiencia(int _level)
	{
		return 50 * _level * (_level - 1);
	}

	/// <summary>
	/// Experience at which the next level starts.
	/// </summary>
	public static int maximaExperiencia(int _level)
	{
		return minimaExperiencia(_level + 1);
	}

	public static int levelByExp(int _exp)
	{
		int level = 1;
		while (level < Stats.maxLevel && _exp >= maximaExperiencia(level))
			level++;
		return level;
	}
	#endregion

	#region Match
	/// <summary>
	/// True with a chance of _percent in 100.
	/// </summary>
	public static bool DicePonderation(int _percent)
	{
		return Random.Range(0, 100) < _percent;
	}

	public static float RandomRangeFloat(float _min, float _max)
	{
		return Random.Range(_min, _max);
	}

	/// <summary>
	/// Distance on the floor, ignoring height.
	/// </summary>
	public static float Distance2D(Vector3 _a, Vector3 _b)
	{
		return new Vector2(_a.x - _b.x, _a.z - _b.z).magnitude;
	}

	public static void Shuffle<T>(IList<T> _list)
	{
		for (int i = _list.Count - 1; i > 0; i--)
		{
			int j = Random.Range(0, i + 1);
			T item = _list[i];
			_list[i] = _list[j];
			_list[j] = item;
		}
	}
	#endregion

	/// <summary>
	/// The opponent who covers _player, or null.
	/// </summary>
	public static BasketPlayer GetMyDefensor(BasketPlayer _player)
	{
		foreach (BasketPlayer opponent in _player.team.opponent.players)
			if (opponent.cover == _player)
				return opponent;
		return null;
	}

	public static int ScoreDifference(BasketTeam _a, BasketTeam _b)
	{
		return _a.score - _b.score;
	}

	private static BasketTeam m_lastPossession = null;

	/// <summary>
	/// True the first time it is asked after the ball has gone to the other team.
	/// </summary>
	public static bool OnPossessionChange()
	{
		BasketPlayer owner = BasketCourt.ball.owner;
		if (owner == null || owner.team == m_lastPossession)
			return false;
		m_lastPossession = owner.team;
		return true;
	}
}
