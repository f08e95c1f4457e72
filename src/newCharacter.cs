/*
 * Base component for every displayed element. It holds the element's definition, parent sprite,
 * depth, user value, color, and visible and enable flags. It also exposes no-op virtual members
 * (text, texture, frames, children) for subclasses to override. Visibility and color combine with
 * the parent's: the GameObject is active only when its own flag and the parent's active state both
 * allow, and the global color is recomputed when this element or its parent is flagged
 * colorForChilds. Unity's mouse callbacks update newRoot's over, focus and press state, then fire
 * the on* delegates.
 */
using System;
using UnityEngine;

/// <summary>
/// Base of every element of a movie. The engine's mouse messages become the on* events, which fire
/// only while the character is visible and enabled.
/// </summary>
public class newCharacter : MonoBehaviour
{
	public delegate void mouseEvent(newCharacter _this);
	public delegate bool keyEvent(newCharacter _this, ref char _key);
	public delegate void textChangeEvent(newCharacter _this);
	public delegate void dragEvent(ref newCharacter _this);
	public delegate void dropEvent(newCharacter _this, newCharacter _dragged);

	[Flags]
	public enum dirtyFlags { colorForChilds = 1, deletePending = 2 }

	public mouseEvent onPress, onRelease, onRollOver, onRollOut, onUnload, onHide;
	public dragEvent onDrag;
	public dropEvent onDrop;

	internal newCharacterDef m_def;
	protected newColor m_color;
	/// <summary>
	/// Holds white until doColor first computes it.
	/// </summary>
	private newColor m_globalColor = newColor.white;
	private newSprite m_parent;
	private newMovie m_resources;
	private object m_userValue;
	private bool m_visible = true;
	private bool m_enable = true;
	private int m_depth;
	private dirtyFlags m_flags;

	public newSprite parent { get { return m_parent; } }
	public newMovie resources { get { return m_resources; } }
	public int depth { get { return m_depth; } }
	public bool enable { get { return m_enable; } set { m_enable = value; } }
	public newColor globalColor { get { return m_globalColor; } }

	public object userValue {
		get { return m_userValue; }
		set {
			object old = m_userValue;
			m_userValue = value;
			// The hook runs on every set, even when the value does not change.
			onUserValueChange(old, value);
		}
	}

	protected virtual void onUserValueChange(object _old, object _new) {
	}

	/// <summary>
	/// The character's own flag; it shows only while its parent shows too. Hiding runs onHide.
	/// </summary>
	public bool visible {
		get { return m_visible; }
		set {
			m_visible = value;
			// A root element depends only on its own flag. Setting true under an inactive parent
			// keeps this element inactive.
			doVisible(m_parent == null || m_parent.gameObject.active);
			// onHide fires on every set to false, even if the element was already hidden.
			if (!value && onHide != null)
				onHide(this);
		}
	}

	public virtual void doVisible(bool _value) {
		gameObject.active = _value && m_visible;
	}

	public virtual newColor color {
		get { return m_color; }
		set {
			m_color = value;
			// Only flags the change; the renderer picks up the new color in the next doColor.
			setFlag(dirtyFlags.colorForChilds);
		}
	}

	public Color colorMul {
		get { return m_globalColor.mul; }
		// Setting replaces the own color, while reading returns the global mul, so the two differ
		// until doColor runs and whenever the parent is tinted.
		set { color = new newColor(value); }
	}

	public virtual void doColor() {
		// The parent's flag is copied down, so a parent's doColor has to run before its children's
		// in the same pass for them to see it.
		if (m_parent != null && m_parent.isFlag(dirtyFlags.colorForChilds))
			setFlag(dirtyFlags.colorForChilds);
		if (isFlag(dirtyFlags.colorForChilds)) {
			// A root passes null as the parent color.
			m_globalColor = newColor.concat(m_parent != null ? m_parent.globalColor : null, m_color);
			if (renderer != null)
				renderer.material.color = m_globalColor.mul;
		}
	}

	public void setFlag(dirtyFlags _flag) { m_flags |= _flag; }
	public void resetFlag(dirtyFlags _flag) { m_flags &= ~_flag; }
	public bool isFlag(dirtyFlags _flag) { return (m_flags & _flag) != 0; }

	public virtual string text { get { return string.Empty; } set { } }
	public virtual keyEvent onKeyPress { get { return null; } set { } }
	public virtual textChangeEvent onTextChange { get { return null; } set { } }
	public virtual Vector3 offset { get { return Vector3.zero; } set { } }
	public virtual Texture texture { get { return null; } set { } }
	public virtual Material material { get { return null; } set { } }
	public virtual int currentFrame { get { return 0; } }

	public virtual void gotoAndStop(int _frame) { }
	public virtual void gotoAndPlay(int _frame) { }
	public virtual void play() { }
	public virtual void stop() { }
	public virtual void doFrame() { }
	public virtual void loadURL(String _url, loadURLCallback _callback = null, System.Object _param = null) { }
	public virtual newCharacter getChildByName(String _name) { return null; }

	public virtual Rect getRect(bool _reset = true) {
		// Without a renderer, the result is a zero-size rect at the element's position.
		Bounds b = renderer != null ? renderer.bounds : new Bounds(transform.position, Vector3.zero);
		return new Rect(b.min.x, b.min.y, b.size.x, b.size.y);
	}

	/// <summary>
	/// Later characters get a nearer z, so they are drawn over the earlier ones.
	/// </summary>
	public virtual float setOrder(float _depth) {
		Vector3 pos = transform.position;
		pos.z = _depth;
		transform.position = pos;
		// Example: a depth of 0.5 places this element at z 0.5 and returns 0.49 for the next one.
		return _depth - 0.01f;
	}

	/// <summary>
	/// Places a character made from _def under _parent, hidden when the parent is.
	/// </summary>
	public void init(newCharacterDef _def, newSprite _parent) {
		m_def = _def;
		m_resources = _def.resources;
		m_depth = _def.depth;
		m_parent = _parent;
		// Joins the parent's children first, then takes its active state from the parent's.
		if (_parent != null)
			_parent.addChild(this);
		doVisible(_parent == null || _parent.gameObject.active);
		// Asks for the draw order to be rebuilt.
		newSprite.needSort = true;
	}

	public void remove() {
		if (m_parent != null)
			m_parent.childs.Remove(this);
		DestroyImmediate(gameObject);
	}

	public virtual void OnDestroy() {
		if (m_parent != null)
			m_parent.childs.Remove(this);
	}

	/// <summary>
	/// True only when the element is enabled and its GameObject is active.
	/// </summary>
	private bool live { get { return m_enable && gameObject.active; } }

	protected virtual void OnMouseOver() {
		newRoot.mouseFocus = this;
	}

	private void OnMouseEnter() {
		// over is set even when the element is not live; only the event is gated.
		newRoot.over = this;
		if (live && onRollOver != null)
			onRollOver(this);
	}

	private void OnMouseExit() {
		if (newRoot.over == this)
			newRoot.over = null;
		// onRollOut fires whatever the enabled or visible state.
		if (onRollOut != null)
			onRollOut(this);
	}

	private void OnMouseDown() {
		if (!live)
			return;
		// The press is registered with newRoot before onPress runs.
		newRoot.press(this);
		if (onPress != null)
			onPress(this);
	}

	private void OnMouseUp() {
		// The release reaches newRoot even for an element that is not live.
		newRoot.release();
	}

	protected virtual void OnMouseUpAsButton() {
		// Unity calls this only when the mouse is released over the same collider it was pressed
		// on.
		if (live && onRelease != null)
			onRelease(this);
	}
}
