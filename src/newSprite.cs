/*
 * Runs a frame-based timeline over a list of child characters kept in depth order. doFrame
 * advances the timeline while playing, then recurses doFrame and doColor into every child.
 * nextFrame applies the current frame definition's actions, removes children still flagged
 * deletePending, and invokes a public onFrameN method by reflection. Rewinding flags every child
 * for deletion, so only children that lose the flag during the next frame's actions survive.
 * Visibility, colour, ordering and bounds are pushed down to or gathered from the children, while
 * texture and material go to the first newShape child.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using System;

public class newSprite : newCharacter
{
	/// <summary>
	/// While true, doFrame advances the timeline; stop() clears it, but children still receive
	/// doFrame and doColor.
	/// </summary>
	protected bool m_play = true;
	/// <summary>
	/// -1 means before the first frame, so the next nextFrame call lands on frame 0.
	/// </summary>
	protected int m_currentFrame = -1;
	protected List<newCharacter> m_childs = new List<newCharacter>();

	private newFrameDef[] m_frames;
	/// <summary>
	/// Handle of the pending image request, kept so a later loadURL or OnDestroy can cancel it.
	/// </summary>
	private newWSDaemon.wwwCall m_onProgress;

	/// <summary>
	/// Shared by all sprites: needColor lets gotoFrame skip its colour pass, and m_needSort is
	/// raised by top().
	/// </summary>
	protected static bool m_needColor = true;
	protected static bool m_needSort;
	
	static private newWSDaemon.IMErrorEvent m_onImageError;

	public newFrameDef[] frames {
		get { return m_frames; }
		set { m_frames = value; }
	}

	public override void play() {
		m_play = true;
	}
	
	public override void stop() {
		m_play = false;
	}
	
	public override void doVisible(bool _value) {
		base.doVisible(_value);
		
		// A sprite whose own visible is false hides its children even when asked to show them.
		if (_value && !visible) _value = false;
		
		
		foreach (newCharacter chr in m_childs)
			chr.doVisible(_value);
	}
	
	//fammi calcolare quanto sei grande
	public override Rect getRect(bool _reset = true) {
		// Unions the children's rects, optionally measuring with this sprite moved to the origin
		// and restoring its position afterwards. Example: children spanning x 2..12 and 5..20 give
		// xMin 2 and xMax 20. With no children the starting rect is returned unchanged.
		Vector3 pos = transform.position;
		if (_reset) 
			transform.position = Vector3.zero;
		Rect fin = new Rect(9999f, 9999f, -9999f, -9999f);
		foreach (newCharacter chr in m_childs) {
			Rect current = chr.getRect(false);
			if (fin.xMin > current.xMin)
				fin.xMin = current.xMin;
			if (fin.yMin > current.yMin)
				fin.yMin = current.yMin;
			if (fin.xMax < current.xMax)
				fin.xMax = current.xMax;
			if (fin.yMax < current.yMax)
				fin.yMax = current.yMax;
		}
		if (_reset)
			transform.position = pos;
		return fin;
	}
	
	public override Texture texture {
		get {
			foreach (newCharacter chr in m_childs)
				if (chr is newShape)
					return (chr as newShape).texture;
			return null;
		}
		set {
			// Only the first newShape child gets the texture; if its old texture is named
			// "Download", that texture is destroyed first.
			foreach (newCharacter chr in m_childs)
				if (chr is newShape) {
					newShape s = chr as newShape;
					if (s.texture != null && s.texture.name == "Download") 			
						DestroyImmediate(s.texture);
						s.texture = value;
				break;
				}
		}
	}
	
	public override Material material {
		get {
			foreach (newCharacter chr in m_childs)
				if (chr is newShape)
					return (chr as newShape).material;
			return null;
		}
		set {
			foreach (newCharacter chr in m_childs)
				if (chr is newShape) {
					(chr as newShape).material = value;
					break;
				}
		}
	}
	
	public override void loadURL(String _url, loadURLCallback _callback = null, System.Object _param = null) {
		// Hides the sprite and cancels any earlier request before a new one starts.
		visible = false;
		newWSDaemon.removeCall(m_onProgress);
		Texture2D image = null;
		if (image != null) {
					visible = true;
					texture = image;
					if (_callback != null)
						_callback(image, _param);
		} else {
			// The callback, its parameter and the URL travel as a user-parameter array. The first
			// delegate shows the sprite, applies the texture with clamped wrapping and passes it
			// on. The second delegate hands the callback null and leaves the sprite hidden.
			m_onProgress = newWSDaemon.callIMG (_url, delegate(Texture2D _texture, object _userParam) {
				m_onProgress = null;
				visible = true;
				object[] param = _userParam as object[];
				if (_texture != null) {
					texture = _texture;
					_texture.wrapMode = TextureWrapMode.Clamp;
				}
				if (param [0] != null && param [0] is loadURLCallback)
					(param [0] as loadURLCallback).Invoke(_texture, param [1]);
			}, delegate(object _userParam) {
				object[] param = _userParam as object[];
				if (param [0] != null && param [0] is loadURLCallback)
					(param [0] as loadURLCallback).Invoke(null, param [1]);
			}, new object[] { _callback, _param,  _url});
		}
	}
	
	public override int currentFrame {
		get { return m_currentFrame; }
	}
	
	public override void doFrame() {
		// Inactive objects skip everything, children included.
		if (gameObject.active) {
			if (m_play)
				nextFrame();
			foreach (newCharacter chr in m_childs)
				chr.doFrame();
			
			doColor();
		}
	}
	
	public override void doColor() {
		base.doColor();
		foreach (newCharacter chr in m_childs)
			chr.doColor();
		// Cleared only after every child has recoloured from this sprite's colour.
		resetFlag(dirtyFlags.colorForChilds);
	}
	
	public void gotoFrame(int _frame) {
		// Clamps to the last frame. Seeking backwards rewinds to -1 and steps forward without the
		// onFrameN methods. Example: going from frame 7 to 3 rewinds, then calls nextFrame four
		// times.
		if (_frame >= m_frames.Length)
			_frame = m_frames.Length - 1;
		play();
		if (m_currentFrame > _frame)
			rewind();
		
		while (m_currentFrame != _frame)
			nextFrame(false);
		
		if (needColor)
			doColor();
	}
	
	public override void gotoAndPlay(int _frame) {
		gotoFrame(_frame);
		play();
	}
	
	public override void gotoAndStop(int _frame) {
		gotoFrame(_frame);
		stop();
	}
	
	public int numChilds { get { return m_childs.Count; } }
	
	public List<newCharacter> childs { get { return m_childs; } }

	public static bool needSort {
		get { return m_needSort; }
		set { m_needSort = value; }
	}

	public static bool needColor {
		get { return m_needColor; }
		set { m_needColor = value; }
	}

	public void addChild(newCharacter _child) {
		// Inserts after all children of equal depth. Example: depths 1,3,5 plus a new 3 give
		// 1,3,3,5, with the new child third.
		int i = 0;
		for (; i < m_childs.Count; i++)
			if (m_childs[i].depth > _child.depth)
				break;
		m_childs.Insert(i, _child);
	}
	
	public void top(newCharacter _child) {
		// Moving the child to the end makes setOrder visit it last.
		if (m_childs.Contains(_child)) {
			m_childs.Remove(_child);
			m_childs.Add(_child);
			m_needSort = true;
		}
	}
	
	public override newCharacter getChildByName(String _name) {
		// Walks a dotted path through nested sprites. Example: "a.b.c" finds sprite a, then sprite
		// b inside it, then returns child c. The result is null if an intermediate child is
		// missing or not a newSprite.
		newSprite spr = this;
		for (int i = _name.IndexOf('.'); spr != null && i != -1; i = _name.IndexOf('.')) {
			spr = spr._getChildByName(_name.Substring(0, i)) as newSprite;
			_name = _name.Substring(i + 1);
		}
		return spr != null ? spr._getChildByName(_name) : null;
	}
	
	public void unloadMovie() {
		// Hides the sprite, fires onUnload, flags the resources for unloading, then asks the
		// engine to free unused assets and forces a collection.
		visible = false;
		if (onUnload != null)
			onUnload(this);
		resources.unload = true;
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}
	
	protected newCharacter _getChildByName(String _name) {
		foreach (newCharacter chr in m_childs)
			if (chr.name == _name)
				return chr;
		return null;
	}
	
	public void removeChildByDepth(int _depth) {
		removeChildByRef(getChildByDepth(_depth));
	}
	
	public void removeChildByRef(newCharacter chr) {
		if (chr != null)
			chr.remove();
	}
	
	public newCharacter getChildByDepth(int _depth) {
		foreach (newCharacter chr in m_childs)
			if (chr.depth == _depth) {
				return chr;
			}
		return null;
	}
	
	public override float setOrder(float _depth) {
		// Threads a running depth value through this sprite, then through each child in list
		// order, each call returning the value for the next.
		_depth = base.setOrder(_depth);
		
		foreach (newCharacter chr in m_childs)
			_depth = chr.setOrder(_depth);
		
		return _depth;
	}
	
	public void nextFrame(bool _doActions = true) {
		if (m_frames == null)
			return;
		
		// From the last frame, rewinding to -1 lets the increment below wrap to frame 0.
		if (m_currentFrame == m_frames.Length - 1)
			rewind();
		
		// A one-frame timeline stops itself and stays on frame 0.
		if (m_frames.Length != 1)
	   		m_currentFrame++;
		else {
			stop();
			m_currentFrame = 0;
		}
		
		m_frames[m_currentFrame].doActions(this, resources, m_currentFrame);
		
		// The scan restarts after each remove call, because remove may change m_childs while it is
		// being enumerated.
		bool removed = true;
		while (removed) {
			removed = false;
			foreach (newCharacter chr in m_childs) {
				if (chr.isFlag(dirtyFlags.deletePending)) {
					chr.remove();
					removed = true;
					break;
				}
			}
		}
				
		if (_doActions) {
			Type type = GetType();
			if (type != null) {
				// Example: reaching frame 3 calls a public parameterless onFrame3 on the runtime
				// type, if one exists.
				MethodInfo method = type.GetMethod("onFrame" + m_currentFrame);
				if (method != null)
					method.Invoke(this, null);
			}
		}
	}
	
	public void rewind() {
		// Every child becomes a deletion candidate until the next frame's actions run.
		foreach (newCharacter chr in m_childs)
			chr.setFlag(dirtyFlags.deletePending);
		m_currentFrame = -1;
	}
	
	public override void OnDestroy() {
		// Cancels an image request still in flight, so its callbacks do not run on this object.
		base.OnDestroy();
		if (m_onProgress != null)
			newWSDaemon.removeCall(m_onProgress);
	}
}
