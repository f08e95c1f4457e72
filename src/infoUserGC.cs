/*
 * Shows a popup card for one chat user. Assigning a chatUserInfo to userValue runs
 * onUserValueChange, which fills the texts, shows or hides the position, weekly and tournament
 * badges, rebinds the buttons to that user and makes the panel visible. LateUpdate hides the panel
 * on a mouse release once the pointer has left it, and each button hides it before acting.
 */
using UnityEngine;

public class infoUserGC : newSprite
{
	/// <summary>
	/// True while the pointer is over the panel. It is reset to true for each new user, so the
	/// panel stays open until the pointer has rolled out once.
	/// </summary>
	private bool m_bOver = true;

	public void onFrame0()
	{
		visible = false;
	}

	void LateUpdate()
	{
		if( newRoot.mouseRelease && !m_bOver )
		{
			visible = false;
		}
	}

	protected override void onUserValueChange( object _old, object _new )
	{
		m_bOver = true;
		onRollOver = delegate( newCharacter _this ) { m_bOver = true; };
		onRollOut = delegate( newCharacter _this ) { m_bOver = false; };

		chatUserInfo info = _new as chatUserInfo;
		getChildByName( "txtNombreUsuario" ).text = info.userName;
		getChildByName( "txtNombre" ).text = info.teamNameLarge;
		getChildByName( "txtPartidosJugados" ).text = info.matches.ToString();
		getChildByName( "txtPartidosGanados" ).text = info.matchesWon.ToString();
		getChildByName( "txtReputacion" ).text = string.Format( newLocalization.getTextByID (10146), info.rep);
		getChildByName( "txtReputacion" ).colorMul = reputationGC.getColor( info.rep );
		getChildByName( "txtLevel" ).text = string.Format( newLocalization.getTextByID (10142 ), info.level );
		getChildByName( "txtPWP" ).text = string.Format( newLocalization.getTextByID (10141 ), info.pwp );

		// The position badge appears only for positions 1 to 99.
		if (info.posicion != 0 && info.posicion < 100)
		{
			getChildByName("mcPosicion").visible = true;
			getChildByName("mcPosicion.txtPosicion").text = info.posicion.ToString();
		}
		else
		{
			getChildByName("mcPosicion").visible = false;
		}

		// The weekly badge appears only when both users share the same nonzero weekly tournament
		// and division, and never on the own card.
		if (info.weeklyTourney != 0 && info.weeklyTourney == chatGC.me.weeklyTourney && info.division == chatGC.me.division && chatGC.me != info)
		{
			getChildByName("mcWeekly").visible = true;
			getChildByName("mcWeekly.txtWeekly").text = Utils.getWeeklyByID(chatGC.me.weeklyTourney);
		}
		else
		{
			getChildByName("mcWeekly").visible = false;
		}
		newCharacter torneoTxt = getChildByName ("mcVersus");

		if (info.advised)
		{
			getChildByName("botTorneo").visible = true;
			torneoTxt.visible = true;
			// Names over 24 characters become the first 23 plus "...", so a 30-character name
			// shows as 26 characters, while a name of exactly 24 stays whole.
			if (info.torneoName.Length > 24)
			{
				torneoTxt.getChildByName ("txtTorneo").text = info.torneoName.Substring(0,23) + "...";	// hay que cortar caracteres adicionales.
			}
			else
				torneoTxt.getChildByName ("txtTorneo").text = info.torneoName;
			torneoTxt.getChildByName ("txtJornada").text = string.Format( newLocalization.getTextByID (11051), info.torneoRound );
            // Set whenever an advised user's card opens, before any challenge is sent.
            retoGC.tournamentName = info.torneoName + " - " + string.Format(newLocalization.getTextByID(11050), info.torneoRound);
		}
		else
		{
			getChildByName("botTorneo").visible = false;
			torneoTxt.visible = false;
		}

		// Handlers are replaced on every user change and capture info, so each acts on the user
		// shown when it was bound.
		getChildByName( "botPrivado" ).onRelease = delegate( newCharacter _this )
						{
							visible = false;
							bool created = false;
							if( privatesGC.instance != null )
							{
								privatesGC.instance.openConversation( info.userID, info.userName, out created, true );
							}
							else
							{
								MyDebug.Log("privatesGC.instance NULL");
							}
						};
		getChildByName( "botVerEquipo" ).onRelease = delegate( newCharacter _this )
						{
							visible = false;
							verEquipoGC.currentShow = info;
							newRoot.loadMovie("verEquipo", null, mainGC.mc_contenedorPopup);
						};
		getChildByName( "botRegular" ).onRelease = delegate( newCharacter _this )
						{
							visible = false;
							// The challenge target is passed through inicioGC before the challenge
							// module sends it, so the home screen must be loaded.
							inicioGC.currentChallenger = info;
							(inicioGC.instance.getChildByName("mcDesafio") as moduloDesafioGC).enviarDesafio(1); // Tipo regular
						};
		getChildByName( "botAmistoso" ).onRelease = delegate( newCharacter _this )
						{
							visible = false;
							inicioGC.currentChallenger = info;
							(inicioGC.instance.getChildByName("mcDesafio") as moduloDesafioGC).enviarDesafio(3); // Tipo amistoso
						};
		getChildByName( "botTorneo" ).onRelease = delegate( newCharacter _this )
						{
							visible = false;
							inicioGC.currentChallenger = info;
							(inicioGC.instance.getChildByName("mcDesafio") as moduloDesafioGC).enviarDesafio(2); // Tipo torneo
						};
		getChildByName( "botCerrar" ).onRelease = delegate( newCharacter _this )
						{
							visible = false;
						};
		visible = true;
	}
}
