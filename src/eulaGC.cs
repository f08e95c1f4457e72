/*
 * Shows the licence text that loginGC stored in m_tocho and asks the user to accept it. onFrame0
 * ties a scrollbar to the text's first visible line. The accept button records acceptance through
 * eula.jsp and hands control back to the login screen's team selection. Refusing, or a failed
 * call, quits the application.
 */
using UnityEngine;

public class eulaGC : newSprite
{

	private scrollbarGC m_chatScrollbar;
	private newText m_text;
	/// <summary>
	/// Filled by loginGC.onPressLogin with the trimmed UTF-8 licence text; loginGC compares its
	/// first eight characters with the server's value.
	/// </summary>
	public static string m_tocho = string.Empty;


	
	public void onFrame0()
	{
		this.m_text = (this.getChildByName("txtEula") as newText);
		this.m_text.maxLines = 99999;
		
		m_chatScrollbar = (this.getChildByName("mcScrollbarChat") as scrollbarGC);
		m_text.onAddLine = new newText.callback(delegate(int _lines)
		{
			// Each new line count resizes the scroll range and jumps back to the top; for example,
			// 100 lines give countMax 80.
			m_chatScrollbar.countMax = _lines - 20;
			m_chatScrollbar.current = 0;
			m_text.lineStart = 0;
		});
		m_chatScrollbar.onChange = new scrollbarGC.callback(delegate(int _index)
		{
			m_text.lineStart = _index;
		});
		m_text.maxShowLines = 27;
		// Skips the first ten characters, which include the eight-character prefix loginGC
		// compares, so only the rest is shown.
		m_text.text = m_tocho.Substring(10);
		getChildByName("botAceptar").onRelease = new newCharacter.mouseEvent(delegate(newCharacter _chr)
		{
			mainGC.showLoading = true;
			newWSDaemon.callWS("/publicWS/eula.jsp", new newWSDaemon.WSValueEvent(delegate
			{
				// loginGC clears its instance in OnDestroy, so the team selector is opened only
				// while the login screen is still loaded.
				if (loginGC.instance != null)
				{
					loginGC.instance.goTeamSelector();
				}
				this.unloadMovie();
				mainGC.showLoading = false;
			}), new newWSDaemon.WSErrorEvent(delegate(int _ret, string _res)
			{
				this.unloadMovie();
				Application.Quit();
			}), new string[0]);
		});
		this.getChildByName("botCancelar").onRelease = new newCharacter.mouseEvent(delegate(newCharacter _chr)
		{
			Application.Quit();
		});
		mainGC.showLoading = false;
	}
}
