/*
 * Runs a single-player screen: six team buttons each start a match against a fixed team from a
 * built-in list, and two panels show the current lineup and card slots, with shortcuts into the
 * header menu. onFrame0 wires everything on the first frame. enterPVE picks the lowest-ping lobby
 * zone from the login data, asks a web service for a match and passes the reply to
 * mainGC.startMatch. Awake sets the static instance and OnDestroy clears it, so refreshPlayers
 * does nothing while the screen is closed.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Security.Cryptography;
using System.Collections.Generic;

public class PVEGC : newSprite
{
	private newCharacter	bot_ModificarAlineacion = null;
	private newCharacter	bot_ModificarCartas = null;

	private newSprite		mc_OpcionesUnJugador = null;

	private static CMSGLobbyChallengeMatch m_challengeInfo = null;
	public static CMSGLobbyChallengeMatch challengeInfo
	{
		set { m_challengeInfo = value; }
		get { return m_challengeInfo; }
	}

	private static chatUserInfo m_currentChallenger = null;
	public static chatUserInfo currentChallenger
	{
		set { m_currentChallenger = value; }
		get { return m_currentChallenger; }
	}
	
	//////////////
	// TEAM CHOOSE
	//////////////
	private static teamDescriptor m_currentTeamChallenger = null;
	public static teamDescriptor currentTeamChallenger
	{
		set { m_currentTeamChallenger = value; }
		get { return m_currentTeamChallenger; }
	}

	private static PVEGC	m_instance = null;
	public static PVEGC instance { get { return m_instance; } }
	private void Awake()
	{
		m_instance = this;
	}

	public override void OnDestroy()
	{
		m_instance = null;
		base.OnDestroy();
	}

	public void onFrame0()
	{
		mainGC.showedWindow = this;
		
		mc_OpcionesUnJugador = getChildByName("mcOpcionesUnJugador") as newSprite;
		// Buttons botEquipo0 to botEquipo5 store their index in userValue, and enterPVE uses that
		// index into teamsIDs, so the button count and the array length must match.
		for( int i=0; i<6; ++i )
		{
			int	ii = i;
			newCharacter bot = mc_OpcionesUnJugador.getChildByName("botEquipo" + i);
			bot.userValue = ii;
			bot.onRelease = delegate(newCharacter _this)
			{
				enterPVE( (int)bot.userValue );
			};
		}
		
		////////////
		// ALINEACIÓN
		////////////
		getChildByName( "mcAlineacion.botModificar" ).onRelease = delegate( newCharacter _this )
		{
			// Calls the header button's own handler, so this shortcut navigates exactly as a click
			// on that header button would.
			newCharacter bot = newRoot.root.getChildByName("main.mcCabecera.cabecera.mcBotoneraPrincipal.botOpcion1");
			bot.onRelease( bot );
		};
		updatePlayers();

		getChildByName("mcCartas.botModificar").onRelease = delegate( newCharacter _this )
		{
			newCharacter bot = newRoot.root.getChildByName("main.mcCabecera.cabecera.mcBotoneraPrincipal.botOpcion3");
			bot.onRelease( bot );
		};
		updateCards();

		stop();
	}

	private void updatePlayers()
	{
		newCharacter mc_titulares = getChildByName( "mcAlineacion.mcTitulares" );
		newCharacter mc_suplentes = getChildByName( "mcAlineacion.mcSuplentes" );
		// Indices 0-4 go to the starters mcJugador0-4 and 5-9 to the substitutes mcJugador0-4; for
		// example i=7 reaches mcSuplentes.mcJugador2 with userValue 7.
		for( int i=0; i<10; ++i )
		{
			playerGC player = null;
			if( i<5 )
			{
				player = mc_titulares.getChildByName( "mcJugador" + i ) as playerGC;
				player.userValue = i;
			}
			else
			{
				player = mc_suplentes.getChildByName( "mcJugador" + (i-5) ) as playerGC;
				player.userValue = i;
			}
		}
	}

	public static void refreshPlayers()
	{
		if( instance != null )
			instance.updatePlayers();
	}

	private void updateCards()
	{
		if( Stats.currentTeam != null )
		{
			newCharacter mc_cartas = getChildByName( "mcCartas" );
			for( int j=0; j<4; ++j )
			{
				newSprite mc_cartas_1 = mc_cartas.getChildByName( "mcCartas" + j ) as newSprite;
				for( int i=0; i<3; ++i )
				{
					cardGC card = mc_cartas_1.getChildByName( "mcCarta" + i ) as cardGC;
					// Four groups of three cards flatten into cardSlots[j*3+i], so group 2, card 1
					// reads slot 7.
					card.userValue = Stats.currentTeam.cardSlots[j*3+i];
				}
			}
		}
	}

	private void enterPVE( int _idx )
	{
		string[] lobbys = Stats.loginInfo["lobbys"] as string[];
		int[] pings = Stats.loginInfo["pings"] as int[];
		int[] users = Stats.loginInfo["users"] as int[];

		SortedList<string,string> list = new SortedList<string, string>();
		// The key is the ping zero-padded to ten digits, then '#', then the lobby, so string order
		// equals numeric ping order and Values[0] is the lowest-ping lobby; ping 45 gives
		// "0000000045#...". At least one lobby is expected.
		for( int i=0; i<lobbys.Length; ++i )
		{
			list.Add( pings[i].ToString( "D10" ) + "#" + lobbys[i], lobbys[i] );
		}

		// Takes the second '|'-separated field and keeps the part before its first ':'; for
		// "a|b:c" the zone is "b".
		string zone = list.Values[0].Split( '|' )[1].Split( ':' )[0];

		int[] teamsIDs = new int[] 
		{ 
			19449, 19452, 19453,
			19462,
			19466,
			19465,
		}; 

		mainGC.showLoading = true;
		// Sends the own team as equipo1, the chosen teamsIDs entry negated as equipo2, tiempo 2
		// and the zone; both callbacks clear the loading overlay.
		newWSDaemon.callWS
		(
			"/publicWS/new_match_pve.jsp",
			delegate(string _res)
			{
				mainGC.showLoading = false;
				unloadMovie();
				string[] vals = _res.Split( '|' );
				// Reply fields 1 to 3, split on '|', go to startMatch. A Stats.portForced other
				// than -1 replaces the port field, and the screen is unloaded first.
				mainGC.startMatch( uint.Parse( vals[1] ), vals[2], Stats.portForced != -1 ? Stats.portForced : int.Parse( vals[3] ) );
			},
			delegate(int _ret, string _msg)
			{
				mainGC.showLoading = false;
				popupGC.instance.showPopup( popupGC.Mode.Aceptar, newLocalization.getTextByID( 10207 ), null, null );
			},
			"equipo1", Stats.teamID.ToString(), "equipo2", (-teamsIDs[_idx]).ToString(), "tiempo", "2", "zona", zone
		);
	}

}
