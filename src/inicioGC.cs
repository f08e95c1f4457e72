/*
 * Runs the home screen: it polls a web service every two minutes for the number of matches in
 * play, starts and cancels the quick-match search, and shows the lineup and card slots with
 * shortcuts into the header menu. The static waitingMatch flag survives reloads, so onFrame0 keeps
 * the searching panel visible while a search is pending. Awake and OnDestroy keep instance
 * pointing at the live screen, or at null.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Security.Cryptography;

public class inicioGC : newSprite
{
	private newCharacter	bot_ModificarAlineacion = null;
	private newCharacter	bot_ModificarCartas = null;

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

	private static inicioGC	m_instance = null;
	public static inicioGC instance { get { return m_instance; } }
	private void Awake()
	{
		m_instance = this;
	}

	public override void OnDestroy()
	{
		m_instance = null;
		base.OnDestroy();
	}
	
	/// <summary>
	/// Cleared by chatGC.flush as well as by the cancel button.
	/// </summary>
	public static bool waitingMatch = false;

	private float m_nextGamesInPlay = 0;
	private void Start()
	{
		// Starts 120 seconds in the past, so the first Update polls at once.
		m_nextGamesInPlay = Time.realtimeSinceStartup - 120;
	}

	void Update()
	{
		if( ( Time.realtimeSinceStartup > m_nextGamesInPlay ) )
		{
			newWSDaemon.callWS( "/publicWS/consultar_numero_partidos_en_juego.jsp", delegate(string _res)
			{
				if( m_instance != null )
				{
					// The reply can arrive after the screen has closed, hence the instance check;
					// the next poll is timed from the reply.
					m_nextGamesInPlay = Time.realtimeSinceStartup + 120;

					XmlDocument xml = new XmlDocument();
					// A null resolver stops the parser from fetching external entities or DTDs.
					xml.XmlResolver = null;
					xml.LoadXml( _res.Trim() );
					XmlElement el = xml.GetElementsByTagName( "cuantos" )[0] as XmlElement;
					// Reads the total attribute of the first cuantos element and pads it to four
					// digits, so 37 shows as 0037.
					getChildByName( "mcPartidos.txtPartidosEnCurso" ).text = int.Parse( el.GetAttribute("total") ).ToString( "0000" );
				}
			},
			delegate(int _ret, string _res)
			{
			} );
			// Set right after issuing the call so Update does not fire again while it is pending;
			// a failed call simply waits for the next poll.
			m_nextGamesInPlay = Time.realtimeSinceStartup + 120;
		}
	}
	
	public void onFrame0()
	{
		mainGC.showedWindow = this;
		
		getChildByName("mcNovedades").visible = false;
		
		getChildByName( "mcPartidos.botWBCLive" ).onRelease = delegate( newCharacter _this )
		{
			newRoot.loadMovie("partidos", null, mainGC.mc_contenedorPopup);
		};
		
		Debug.Log(" WAITINGMATCH="+waitingMatch);
		if( !waitingMatch ) getChildByName( "mcPartidos.mcBuscandoOponente" ).visible = false;
		getChildByName( "mcPartidos.mcBuscandoOponente.mcCancelar" ).onRelease = delegate( newCharacter _this )
		{
			CNetwork.getMessage<CMSGLobbyCancelPreferences>().send(false);

			getChildByName( "mcPartidos.mcBuscandoOponente" ).visible = false;
			waitingMatch = false;
		};
		
		////////////
		// MODOS DE PARTIDO
		////////////
		getChildByName( "mcPartidos.botJugarAhora" ).onRelease = delegate( newCharacter _this )
		{
			// The ranking box gives 3 when checked and 1 otherwise; the express box gives 1 when
			// checked and 2 otherwise. Both are sent with the zero values as search preferences.
			ushort ranking = (ushort)((bool)getChildByName( "mcPartidos.botCheckRanking" ).userValue ? 3 : 1);
			ushort quick = (ushort)((bool)getChildByName( "mcPartidos.botCheckExpress" ).userValue ? 1 : 2);
			
			CNetwork.getMessage<CMSGLobbySetPreferences>().setValues( 0, 0, ranking, quick, string.Empty );
			getChildByName( "mcPartidos.mcBuscandoOponente" ).visible = true;
			waitingMatch = true;
		};
		
		////////////
		// ALINEACIÓN
		////////////
		getChildByName( "mcAlineacion.botModificar" ).onRelease = delegate( newCharacter _this )
		{
			// Calls the header button's own handler, so navigation matches a real click.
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
		// Indices 0-4 fill the starters mcJugador0-4 and 5-9 the substitutes mcJugador0-4, each
		// with userValue i; i=7 is mcSuplentes.mcJugador2.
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
					// Card j*3+i, so group 2, card 1 is slot 7; nothing is set when there is no
					// current team.
					card.userValue = Stats.currentTeam.cardSlots[j*3+i];
				}
			}
		}
	}
	
	/// <summary>
	/// Does nothing while the home screen is closed.
	/// </summary>
	public static void refreshPlayers()
	{
		if( instance != null )
			instance.updatePlayers();
	}
}
