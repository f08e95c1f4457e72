/*
 * Drives the lobby chat window: the sortable, scrolling user list, the public chat area with its
 * history, private conversations and system notices. The user list, chat history and own user live
 * in static fields, so network handlers can call addUser, removeUser and the other static methods
 * while no window exists. onFrame0 rebuilds the view from that state when the window loads, and
 * flush empties it. Public lines and enabled system lines go into a capped history and are drawn
 * only while no private tab is selected; private lines go to privatesGC.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class chatGC : newSprite
{
	/// <summary>
	/// Number of user rows visible at once, also used as the user scrollbar page size.
	/// </summary>
	private const int maxSlots = 9;

	public int currentOrder = 0;

	private selectionGroupGC mc_RadioButtonsOrden = null;

	private newCharacter bot_PaginadorDerecho = null;
	private newCharacter bot_PaginadorIzquierdo = null;

	private static chatGC m_instance = null;
	public static chatGC instance { get { return m_instance; } }

	/// <summary>
	/// Static, so the list outlives the window; onUnload frees each user's slot but keeps the
	/// users.
	/// </summary>
	private static List<chatUserInfo> m_users = new List<chatUserInfo>();
	public static List<chatUserInfo> users { get { return m_users; } }

	static List<string> m_histoChat = new List<string>();

	private newText m_text = null;

	private static chatUserInfo m_me = null;

	private scrollbarGC m_chatScrollbar = null;
	private scrollbarGC m_userScrollbar = null;

	private privatesGC m_privados = null;

	private void Awake()
	{
		m_instance = this;
	}

	public override void OnDestroy()
	{
		m_instance = null;
		base.OnDestroy();
	}

	public void addLineToChat( string _line )
	{
		m_text.addString( _line );
	}

	/// <summary>
	/// Resets all chat session state, including pending challenges, private conversations and the
	/// match-search flag.
	/// </summary>
	public static void flush()
	{
		m_me = null;
		moduloDesafioGC.rechazarDesafio( null );
		privatesGC.flush();
		inicioGC.waitingMatch = false;
		m_users.Clear();
		m_histoChat.Clear();
	}

	public static chatUserInfo me
	{
		get { return m_me; }
	}

	public void onFrame0()
	{
		// The users outlive this window, so their display slots are released when it unloads.
		onUnload = delegate(newCharacter _this)
						{
							foreach( chatUserInfo user in m_users )
							{
								user.removeUserSlot();
							}
						};

		getChildByName( "inputTexto" ).text = string.Empty;
		getChildByName( "mcIndicaPrivado" ).visible = false;

		// The toggle starts from the stored setting; on release its userValue is copied back and
		// persisted as 1 or 0 under MSGSystem.
		getChildByName( "mcSysMsg" ).userValue = Stats.systemMessages;
		getChildByName( "mcSysMsg" ).onRelease = delegate(newCharacter _this)
							{
								Stats.systemMessages = (bool)_this.userValue;
								PlayerPrefs.SetInt( "MSGSystem", Stats.systemMessages ? 1 : 0 );
							};

		
		m_userScrollbar = getChildByName("mcScrollbarUsers") as scrollbarGC;
		m_userScrollbar.onChange = delegate( int _index ) {
			updateUsers();
		};
		m_userScrollbar.pageSize = maxSlots;

		mc_RadioButtonsOrden = ( getChildByName("mcRadioButtonsOrden") as selectionGroupGC );

		// Each button records its sort code 0-3. A click clears all four, selects itself, stores
		// currentOrder and re-sorts. Button 0 is clicked once here, so the list starts
		// alphabetical.
		for (int i = 0; i < 4; i++)
		{
			// orden de user inicializado en 0, y todos los botones a false
			// iniciatilzar selected con el valor de orden que queramos
			selectButtonGC temp_selectButton  =  ( getChildByName ("mcRadioButtonsOrden.botOpcion" + i) as selectButtonGC);
			temp_selectButton.userValue		= i;
			temp_selectButton.onRelease = delegate(newCharacter _this)
			{
				for(int j = 0; j < 4; j++) // Pone todos los botones a false.
				{
					selectButtonGC temp_selectButtonFalse  =  ( getChildByName ("mcRadioButtonsOrden.botOpcion" + j) as selectButtonGC);
					temp_selectButtonFalse.selected = false;
				}

				temp_selectButton.selected = true;
				currentOrder = (int)temp_selectButton.userValue;
				updateUsers(false);
			};
			if(i == 0)
				temp_selectButton.onRelease(temp_selectButton);
		}
		m_privados = getChildByName( "mcPrivados" ) as privatesGC;

		m_text = getChildByName("areaTexto") as newText;
		m_chatScrollbar = getChildByName("mcScrollbarChat") as scrollbarGC;

		// countMax leaves a 20-line page at the end, so 35 lines give 15 scroll steps. The
		// scrollbar and the text start are then set to 99999, an index past the last line.
		m_text.onAddLine = delegate(int _lines) {
			m_chatScrollbar.countMax = _lines - 20;
			m_chatScrollbar.current = 99999;
			m_text.lineStart = 99999;
		};

		m_chatScrollbar.onChange = delegate(int _index) {
            m_text.lineStart = _index;
        };

		m_chatScrollbar.pageSize = 20;

		getChildByName( "botEnviar" ).onPress = delegate(newCharacter _this) 
												{
													newRoot.setFocus(null);

													// Whitespace-only input sends nothing. Otherwise the
													// untrimmed text is filtered and sent with a
													// three-character suffix ending in '#', to the
													// channel, or to that tab's user when a private tab
													// is selected.
													string mensaje = getChildByName("inputTexto").text.Trim();
													if (mensaje.Length == 0)
													{
														return;
													}
													
													string txt = Stats.filterText( getChildByName("inputTexto").text );
													if( m_privados.userValue == null )
													{
														CNetwork.getMessage<CMSGChatCanal>().sendValues( txt + "00#" );
													}
													else
													{
														CNetwork.getMessage<CMSGChatPrivado>().sendValues( (m_privados.userValue as tabPrivadoGC).userID, txt + "00#" );
													}
													
													getChildByName("inputTexto").text = string.Empty;
												};

		getChildByName("inputTexto").onKeyPress = checkChars;

		// Returns to the public channel and redraws the stored history.
		getChildByName( "botChat" ).onRelease = delegate( newCharacter _this ) { 
													( getChildByName( "mcPrivados" ) as privatesGC ).resetFocus();
													updateText(m_histoChat); 
												};

		bot_PaginadorDerecho = getChildByName("botPaginadorDerecho");
		bot_PaginadorIzquierdo = getChildByName("botPaginadorIzquierdo");
		enable_bot_PaginadorDerecho(false);
		enable_bot_PaginadorIzquierdo(false);
		// Replays the static history and user list, then marks tournament rivals who joined while
		// no window was open.
		updateText(m_histoChat);
		updateUsers();

		// Si habia jugadores de los que falta por mostrar advertencia
		foreach( chatUserInfo user in m_users ) {
			if ( ( !user.advised) && ( user != m_me ) ) {
				markTournamentRivals( user );
			}
		}
	}

	public void enable_bot_PaginadorDerecho(bool b)
	{
		bot_PaginadorDerecho.enable = b;
	}

	public void enable_bot_PaginadorIzquierdo(bool b)
	{
		bot_PaginadorIzquierdo.enable = b;
	}

	/// <summary>
	/// The own entry, matched by Stats.userID, updates the stored reputation and the header
	/// display, ignoring parse or lookup errors, and becomes me without a join line. Other users
	/// get a join notice and a list refresh only when _update is true and the window exists.
	/// </summary>
	public static void addUser( chatUserInfo _user, bool _update = true )
	{
		Debug.Log( "addUser " + _user.userName + " ID " + _user.userID + " teamID " + _user.teamID + " teamName " + _user.teamName 
					   + " pos " + _user.posicion + " lvl " + _user.level + " rep " + _user.rep + " pwp " + _user.pwp + " won " + _user.matchesWon 
					   + " mtchs " + _user.matches + " teamNameLarge " + _user.teamNameLarge  );
		m_users.Add( _user );
		if( _user.userID == Stats.userID )
		{
			Stats.loginInfo["reputacionUsuario"] = _user.rep.ToString();
			try
			{
				if( cabeceraGC.instance != null)
					cabeceraGC.instance.getChildByName( "mcReputacion" ).userValue = (ushort)(int.Parse( Stats.loginInfo["reputacionUsuario"] as string ));
			}
			catch
			{
			}
			m_me = _user;
		}
		else if( _update && m_instance != null)
		{
			m_instance.addSystemLine( "\x16AC" + string.Format( newLocalization.getTextByID (10118 ), _user.userName) );
			m_instance.updateUsers( _user.userID == Stats.userID );
		}
	}

	public static chatUserInfo getUserByID( uint _id )
	{
		foreach( chatUserInfo user in m_users )
		{
			if( user.userID == _id )
				return user;
		}
		return null;
	}

	public static chatUserInfo getUserByTeamID( uint _id )
	{
		foreach( chatUserInfo user in m_users )
		{
			if( user.teamID == _id )
				return user;
		}
		return null;
	}

	/// <summary>
	/// Removes two users together with a single combined notice, shown only when the window exists
	/// and both were found. Each removal then runs without its own notice, and an unknown ID gives
	/// null, which removeUser skips.
	/// </summary>
	public static void removePlayers( uint _id1, uint _id2 )
	{
		chatUserInfo _user1 = getUserByID( _id1 );
		chatUserInfo _user2 = getUserByID( _id2 );
		if( instance != null && _user1 != null && _user2 != null )
		{
			instance.addSystemLine( "\x16A6" + string.Format( newLocalization.getTextByID (10120 ), _user1.userName, _user2.userName) );
		}
		chatGC.removeUser( _user1, false );
		chatGC.removeUser( _user2, false );
	}

	/// <summary>
	/// Hides the info panel if it shows this user, cancels challenges tied to him, frees his slot,
	/// drops him from the list and refreshes. An exception is logged and swallowed, leaving any
	/// later steps undone.
	/// </summary>
	public static void removeUser( chatUserInfo _userInfo, bool _chatLine = true )
	{
		if( _userInfo == null )
			return;
		try
		{
			if( instance != null )
			{
				infoUserGC infoUser = instance.getChildByName( "mcInfo" ) as infoUserGC;
				if( _userInfo == infoUser.userValue && infoUser.visible == true )
				{
					infoUser.visible = false;
				}
				if( _chatLine )
				{
					instance.addSystemLine( "\x16AA" + string.Format( newLocalization.getTextByID (10119 ), _userInfo.userName) );
				}
			}	
			moduloDesafioGC.rechazarDesafio(_userInfo);
			if( retoGC.instance != null )
			{
				retoGC.instance.rechazarDesafio(_userInfo);
			}
			_userInfo.removeUserSlot();
			m_users.Remove( _userInfo );
			if( m_instance != null )
				m_instance.updateUsers();
		} 
		catch( Exception e )
		{
			MyDebug.LogError( e );
		}
	}

	public static void removeUser( uint _id )
	{
		removeUser( getUserByID( _id ) );
	}

	/// <summary>
	/// The line is always filed under _userID's conversation. _me only chooses whose name prefixes
	/// it, and an unknown sender leaves it without a prefix.
	/// </summary>
	public void addPrivateLine( uint _userID, string _line, bool _me )
	{
		chatUserInfo _user;
		if( _me )
			_user = getUserByID( CNetwork.instance.userID );
		else
			_user = getUserByID( _userID );

		if( _user != null )
			_line = "\x16AA" + _user.userName + ": " + "\x16AF" + _line;
			
		privatesGC.addMessage( _userID, _line );
	}

	/// <summary>
	/// Once Stats.maxChatLines is reached, the oldest line is dropped before adding, so with a cap
	/// of 100 the 101st line evicts the first.
	/// </summary>
	public void addChatLine( uint _userID, string _line )	// _line == mensaje + NNN
	{
		if( m_histoChat.Count >= Stats.maxChatLines )
			m_histoChat.RemoveAt( 0 );
			
		// quitamos el NNN del final
		_line = _line.Substring( 0, _line.Length - 3 );
		chatUserInfo _user = getUserByID( _userID );
		if( _user != null )
			_line = "\x16AA" + _user.userName + ": " + "\x16AF" + _line;
		m_histoChat.Add( _line );
		// While a private tab is selected the line is only stored, and botChat replays it later.
		if( m_privados.userValue == null )
			addLineToChat( _line );
	}

	public void addSystemLine( string _line )
	{
		// With system messages off the line is discarded rather than stored, so switching them on
		// later does not bring it back.
		if( !Stats.systemMessages )
			return;
		if( m_histoChat.Count >= Stats.maxChatLines )
			m_histoChat.RemoveAt( 0 );

		m_histoChat.Add( _line );
		if( m_privados.userValue == null )
			addLineToChat( _line );
	}
	
	public void updateText( List<string> _strings )
	{
		if( instance == null )
			return;
		
		m_text.text = string.Empty;
	
		if( _strings != null )
		{
			foreach( string str in _strings )
				addLineToChat( str );
		}
	}

	public void updateUsers( bool _forced = false )
	{
		if( instance == null )
			return;
		// The scroll range is the overflow beyond one page, so 12 users give 3 steps.
		m_userScrollbar.countMax = m_users.Count - maxSlots;

		order(currentOrder);

		for( int i=0; i<m_users.Count; ++i )
		{
			if( _forced )
				m_users[i].dirty = true;

			// Slot indices are relative to the scroll position: with current 2, the third user
			// gets slot 0 and earlier users get negative indices.
			m_users[i].setUserAt( i - m_userScrollbar.current );
		}
	}

	public void updateHistoChat()
	{
		updateText(m_histoChat);
	}

	public void order(int n)
	{
		if (m_users.Count > 0)
		{
			switch(n) 
			{ 
				case 0: // Alfabeto.
					m_users.Sort(delegate(chatUserInfo p1, chatUserInfo p2) 
					{ 
						return p1.userName.CompareTo(p2.userName); 
					});
					break;
				case 1: // Reputacion.
					// Reputation and level compare p2 to p1, so the highest comes first.
					m_users.Sort(delegate(chatUserInfo p1, chatUserInfo p2) 
					{ 
						return p2.rep.CompareTo(p1.rep); 
					});
					break;
				case 2: // Nivel.
					m_users.Sort(delegate(chatUserInfo p1, chatUserInfo p2) 
					{ 
						return p2.level.CompareTo(p1.level); // Ordernados de mayor a menor.
					});
					break;
				// Sorts by ranking position ascending, treating 0 as 1000 so unranked users go
				// last; positions 5, 0, 2 sort as 2, 5, 0.
				case 3:
					m_users.Sort(delegate(chatUserInfo p1, chatUserInfo p2) 
					{
						uint pos1 = (p1.posicion == 0) ? 1000 : p1.posicion;
						uint pos2 = (p2.posicion == 0) ? 1000 : p2.posicion;
						return pos1.CompareTo(pos2);
					});
					break;
				default: // Por defecto se ordenara alfabeticamente.
					m_users.Sort(delegate(chatUserInfo p1, chatUserInfo p2) 
					{ 
						return p1.userName.CompareTo(p2.userName); 
					});
					break;
			}
		}
	}

	// Esta en caso de que estemos en la sala y entre uno nuevo, compruebe los torneos 
	// cuyo lobby nos ha enviado.
	public void markTournamentRivals( chatUserInfo _user ) 
	{
		MyDebug.Log("Stats.currentTeam.ligueOpps.Count=" + Stats.currentTeam.ligueOpps.Count);
		for(int i=0; i<Stats.currentTeam.ligueOpps.Count; i++) {
			LigueRival rival = Stats.currentTeam.ligueOpps[i];
			MyDebug.Log("Comparo Ids - el del chat["+_user.teamID+"] con el que manda el lobby ["+rival.opponent_id+"] Nick del que entra: " + _user.userName);
			// Matches the user's team ID against the league opponents. The first match adds a
			// notice, shows the versus mark if the user has a slot, and records tournament name
			// and round; advised stops this repeating.
			if ( rival.opponent_id == (_user.teamID) && !_user.advised ) {
                instance.addSystemLine( "\x16AE" + string.Format( newLocalization.getTextByID (10208 ), _user.userName) );
                _user.advised = true;
				// A user beyond the visible page has no slot yet; his slot shows the mark once made.
				if (_user.slotChat != null)
					_user.slotChat.getChildByName("mcVersus").visible = true;
				_user.torneoName = rival.tourney_name;
				_user.torneoRound = (uint)rival.tourney_round;
				break;
			}
		}
	}

	bool checkChars( newCharacter _this, ref char _key )
	{
		// Enter sends through botEnviar's handler and refocuses the input. Enter and '#' return
		// false; every other key returns true.
		if( _key == '\n' )
		{
			getChildByName( "botEnviar" ).onPress(_this);			// "ENTRAR"
			newRoot.setFocus( _this as newText );
			return false;
		}
		else if( _key == '#' )
		{
			return false;
		}
		return true;
	}
}
