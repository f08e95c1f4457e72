/*
 * Runs a paged tutorial window: onFrame0 wires the close, previous, next and finish buttons and
 * opens page 0, and setFrame moves the "wndTuto" child to a page and updates which buttons show.
 */
using UnityEngine;

public class ayudaGC : newSprite {
	private int m_current;
	
	public void onFrame0 () {
		getChildByName("mcVelo").onRollOver = delegate(newCharacter _this) {};
		
		getChildByName("wndTuto.botCerrar").onRelease = delegate(newCharacter _this) {
			unloadMovie();
		};
		getChildByName("wndTuto.botPrev").onRelease = delegate(newCharacter _this) {
			setFrame(m_current - 1);
		};
		getChildByName("wndTuto.botNext").onRelease = delegate(newCharacter _this) {
			setFrame(m_current + 1);
		};
		getChildByName("wndTuto.botFinish").onRelease = delegate(newCharacter _this) {
			unloadMovie();
		};
		setFrame(0);
	}
	/// <summary>
	/// Page 8 is the last page, where Next is hidden and Finish shown; Prev is hidden on page 0, so
	/// the buttons never step outside 0 to 8.
	/// </summary>
	private void setFrame(int _frame) {
		m_current = _frame;
		getChildByName("wndTuto").gotoAndStop(m_current);
		getChildByName("wndTuto.botPrev").visible = m_current == 0 ? false : true;
		getChildByName("wndTuto.botNext").visible = m_current == 8 ? false : true;
		getChildByName("wndTuto.botFinish").visible = m_current == 8 ? true : false;
	}
}
