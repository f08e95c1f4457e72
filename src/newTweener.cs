/*
 * Animates a character by adding a newTweener component to its GameObject. Each Create variant
 * builds an apply closure that maps a progress fraction to a scale, a position or a color. add
 * applies 0 at once and registers the tween in the shared m_tweens list. Update then advances the
 * fraction by frame time until it reaches 1, and OnDestroy takes the tween out of the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves a character over a time: its scale (from a Vector2), its position (from a Vector3) or its
/// brightness. onUpdate gets the elapsed share of the time, which can pass 1 on the last frame;
/// onEnd runs once at the end.
/// </summary>
public class newTweener : MonoBehaviour
{
	public delegate void endEvent(newCharacter _this, object _param);
	public delegate void updateEvent(newCharacter _this, object _param, float _value);

	/// <summary>
	/// Shared by all tweens; removeAll walks a copy of it because OnDestroy edits the list.
	/// </summary>
	protected static List<newTweener> m_tweens = new List<newTweener>();

	private newCharacter m_target;
	private float m_time;
	private float m_duration;
	private Action<float> m_apply;
	private endEvent m_onEnd;
	private object m_param;
	private updateEvent m_onUpdate;

	public static newTweener Create(newCharacter _chr, Vector2 _from, Vector2 _to, float _time, endEvent _onEnd = null, object _param = null, updateEvent _onUpdate = null) {
		return add<newTweener>(_chr, _time, delegate(float _t) {
			Vector2 scale = Vector2.Lerp(_from, _to, _t);
			// The z scale is always forced to 1.
			_chr.transform.localScale = new Vector3(scale.x, scale.y, 1);
		}, _onEnd, _param, _onUpdate);
	}

	public static newTweener Create(newCharacter _chr, Vector3 _from, Vector3 _to, float _time, endEvent _onEnd = null, object _param = null, updateEvent _onUpdate = null) {
		return add<newTweener>(_chr, _time, delegate(float _t) { _chr.transform.localPosition = Vector3.Lerp(_from, _to, _t); }, _onEnd, _param, _onUpdate);
	}

	public static newTweener CreateBright(newCharacter _chr, float _time) {
		// Fades from double brightness down to white; this variant takes no end or update
		// callback.
		return add<newTweener>(_chr, _time, delegate(float _t) { _chr.colorMul = Color.Lerp(new Color(2, 2, 2, 1), Color.white, _t); }, null, null, null);
	}

	public static void removeAll() {
		foreach (newTweener tween in m_tweens.ToArray())
			Destroy(tween);
	}

	protected static T add<T>(newCharacter _chr, float _time, Action<float> _apply, endEvent _onEnd, object _param, updateEvent _onUpdate) where T : newTweener {
		T tween = _chr.gameObject.AddComponent<T>();
		tween.m_target = _chr;
		tween.m_duration = _time;
		tween.m_apply = _apply;
		tween.m_onEnd = _onEnd;
		tween.m_param = _param;
		tween.m_onUpdate = _onUpdate;
		m_tweens.Add(tween);
		// Applying 0 right away shows the start value before the first Update.
		_apply(0);
		return tween;
	}

	private void Update() {
		m_time += Time.deltaTime;
		// Example: a duration of 0.5 with 0.6 elapsed gives 1.2. The Lerps clamp it to the end
		// value, but onUpdate sees 1.2. A duration of zero or less gives 1 at the first Update.
		float value = m_duration > 0 ? m_time / m_duration : 1;
		m_apply(value);
		if (m_onUpdate != null)
			m_onUpdate(m_target, m_param, value);
		if (value >= 1) {
			// Unity defers Destroy until the end of the frame, so onEnd still runs right after in
			// this frame.
			Destroy(this);
			if (m_onEnd != null)
				m_onEnd(m_target, m_param);
		}
	}

	private void OnDestroy() {
		m_tweens.Remove(this);
	}
}
