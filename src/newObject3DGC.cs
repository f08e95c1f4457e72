using UnityEngine;

/// <summary>
/// A 3D model shown in a movie: the model hangs from this character, shows and hides with it and
/// plays the clip it is given, looping.
/// </summary>
public class newObject3DGC : newSprite
{
	private GameObject m_gameObject3d;

	/// <summary>
	/// Setting a model destroys the one shown before.
	/// </summary>
	public GameObject gameObject3d {
		get { return m_gameObject3d; }
		set {
			if (m_gameObject3d != null && m_gameObject3d != value)
				Destroy(m_gameObject3d);
			m_gameObject3d = value;
			if (value == null)
				return;
			value.transform.parent = transform;
			value.transform.localPosition = Vector3.zero;
			Utils.activeRecursive(value, gameObject.active);
			value.layer = 30;
		}
	}

	public string play {
		set {
			if (m_gameObject3d == null || m_gameObject3d.animation == null)
				return;
			if (value == null) {
				m_gameObject3d.animation.Stop();
				return;
			}
			m_gameObject3d.animation[value].wrapMode = WrapMode.Loop;
			m_gameObject3d.animation.Play(value);
		}
	}

	public override void doVisible(bool _value) {
		base.doVisible(_value);
		if (m_gameObject3d != null)
			Utils.activeRecursive(m_gameObject3d, gameObject.active);
	}

	public override void OnDestroy() {
		base.OnDestroy();
		if (m_gameObject3d != null)
			Destroy(m_gameObject3d);
	}
}
