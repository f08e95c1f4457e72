/*
 * Lets the player drag the current team's players between fifteen slots. Slots 0–4 are starters
 * and also appear in the quinteto area, slots 5–9 are substitutes and slots 10–14 are not called
 * up. Each slot widget keeps its slot index in userValue. A drop swaps the two entries in
 * Stats.currentTeam.players, redraws both slots and recomputes teamwork and power. initPlantilla
 * snapshots the player ids as a baseline, and on unload sendPlantilla posts the whole order if any
 * id differs from it. Dropping a non-starter on the sell area posts the order and then starts a
 * sale.
 */
using System;
using UnityEngine;

public class plantillaGC : newSprite
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so refreshPlayers does nothing when no squad screen
	/// exists.
	/// </summary>
	private static plantillaGC m_instance;
	private newObject3DGC objectDragged;
	private playerGC playerDragged;
	/// <summary>
	/// Player ids as they stood at the last initPlantilla, with -1 for unused slots. sendPlantilla
	/// compares against this array to decide whether to post.
	/// </summary>
	private int[] arrayIdsIniciales = new int[15];
	newCharacter mc_quinteto;
	newCharacter mc_titulares;
	newCharacter mc_suplentes;
	newCharacter mc_noconvocados;
	newCharacter mc_Vender;
	/// <summary>
	/// Set by any drop from a player slot, even onto its own slot. sendPlantilla returns at once
	/// while it is false.
	/// </summary>
	private bool m_modify;

	public static plantillaGC instance
	{
		get { return m_instance; }
	}
	void Awake()
	{
		m_instance = this;
	}
	public override void  OnDestroy()
	{
		m_instance = null;
		base.OnDestroy();
	}
	void onFrame0()
	{
		mainGC.showedWindow = this;

		newCharacter mc_logo = getChildByName("mcIsologoEquipo");
		if (mc_logo != null){
			mc_logo.texture = Stats.logoType;
		}

		mc_quinteto = getChildByName("mcQuinteto");
		mc_titulares = getChildByName("mcTitulares");
		mc_suplentes = getChildByName("mcSuplentes");
		mc_noconvocados = getChildByName("mcNoConvocados");
		mc_Vender = getChildByName("mcVender");
		if (mc_Vender != null)
		{
			mc_Vender.onDrop = onDropVender;
		}

		newCharacter mc_faltasEquipo = getChildByName("txtFaltasEquipo");
		if (mc_faltasEquipo != null)
		{
			mc_faltasEquipo.text = Stats.currentTeam.teamFouls.ToString();
		}

		// Slots are drawn only after the area references are fetched, because updatePlayer returns
		// early for any area that is null.
		initPlantilla();

		// Saving happens on unload, so several swaps lead to at most one request.
		onUnload = (_this) => {
			sendPlantilla();

		};

		drawTeamworkAndPowerPlay();
		stop();
	}

	public void initPlantilla()
	{
		// All fifteen slots are visited on every call, so widgets left over from a larger roster
		// are hidden and their 3D models cleared.
		for (int i = 0; i < 15; i++)
		{
			if (i < Stats.currentTeam.players.Length)
			{
				arrayIdsIniciales[i] = Stats.currentTeam.players[i].id;
			}
			else
			{
				arrayIdsIniciales[i] = -1;
			}

			updatePlayer(i);
		}
	}

	private void updateQuinteto(int _idx)
	{
		newSprite mc_imagenJugador;

		// Quinteto widgets use the same slot index. Their double-click opens the equipment screen
		// only while the shown window is named "plantilla".
		playerGC jugadorQuinteto = mc_quinteto.getChildByName("mcJugador" + _idx) as playerGC;
		jugadorQuinteto.userValue = _idx;

		mc_imagenJugador = jugadorQuinteto.getChildByName("mcImagenJugador") as newSprite;
		// The pressed image is destroyed and the ref parameter is replaced by a parentless
		// "dragger" that shows the player's front texture. playerDragged is set and objectDragged
		// cleared, so Update and onReleaseDrag know which kind of drag is active.
		mc_imagenJugador.onDrag = (ref newCharacter _this) => {
			objectDragged = null;
			playerDragged = jugadorQuinteto;
			GameObject.Destroy(_this.gameObject);

			newCharacterDef dragDef = resources.getByName("dragger");
			_this = dragDef.Create(null);

			newCharacter imagenDragger = _this.getChildByName("mcImagenJugador");
			teamDescriptor.playerDescriptor tplayer = Stats.currentTeam.players[(int)jugadorQuinteto.userValue];
			imagenDragger.texture = tplayer.front;

		};
		mc_imagenJugador.onDrop = (_this,_dragged) => {

			onDropPlayer(_this, _dragged);

		};
		mc_imagenJugador.onRelease = (_this) => {
			if (newRoot.mouseDoubleClick && mainGC.showedWindow.name == "plantilla")
			{
				cabeceraGC.instance.goEquipar((int)jugadorQuinteto.userValue);
			}
		};
	}

	private void updatePlayer(int _idx)
	{
		// Actualizar quinteto

		if (mc_quinteto != null && _idx < 5)
		{
			updateQuinteto(_idx);
		}

		// Fin actualizar quinteto

		float sc = 50;
		// Starters and substitutes show their 3D model at scale 50, and players not called up at
		// 30.
		newCharacter mc_area = null;
		if (_idx < 5)
		{
			mc_area = mc_titulares;
		}
		else if (_idx < 10)
		{
			mc_area = mc_suplentes;
		}
		else
		{
			mc_area = mc_noconvocados;
			sc = 30;
		}

		if (mc_area == null)
		{
			return;
		}

		playerGC jugador = mc_area.getChildByName("mcJugador" + _idx) as playerGC;
		newObject3DGC jugador3D = mc_area.getChildByName("mcJugador3D" + _idx) as newObject3DGC;

		if (_idx < Stats.currentTeam.players.Length)
		{
			jugador.userValue = _idx;

			// The BasketPlayer component is disabled around Instantiate, so the clone is created
			// with it disabled, and the original is re-enabled afterwards. Unity copies a
			// component's enabled state when cloning.
			BasketPlayer bp = Stats.currentTeam.players[_idx].gameObject.GetComponent<BasketPlayer>();
			if (bp != null)
			{
				bp.enabled = false;
			}
			jugador3D.gameObject3d = GameObject.Instantiate(Stats.currentTeam.players[_idx].gameObject) as GameObject;
			if (bp != null)
			{
				bp.enabled = true;
			}
			jugador3D.transform.localScale = Vector3.one * sc;
			// Picks one of the two idle animations with equal chance.
			jugador3D.play = UnityEngine.Random.value > 0.5f ? "IdleRelax02" : "IdleRelax";

			newCharacter mc_imagenJugador = jugador.getChildByName("mcImagenJugador");

			// Works like the quinteto drag, except that the slot's 3D model is hidden and stored
			// in objectDragged. Update makes it visible again once dragging stops.
			mc_imagenJugador.onDrag = (ref newCharacter _this) => {
				objectDragged = jugador3D;
				playerDragged = null;
				GameObject.Destroy(_this.gameObject);

				newCharacterDef dragDef = resources.getByName("dragger");
				_this = dragDef.Create(null);

				newCharacter imagenDragger = _this.getChildByName("mcImagenJugador");
				teamDescriptor.playerDescriptor tplayer = Stats.currentTeam.players[(int)jugador.userValue];
				imagenDragger.texture = tplayer.front;
				jugador3D.visible = false;
			};
			mc_imagenJugador.onDrop = (_this,_dragged) => {
				onDropPlayer(_this, _dragged);
			};
			mc_imagenJugador.onRelease = (_this) => {
				if (newRoot.mouseDoubleClick)
				{
					cabeceraGC.instance.goEquipar((int)jugador.userValue);
				}
			};

			jugador.visible = true;
			jugador3D.visible = true;
		}
		else
		{
			// An empty slot is hidden, marked -1, and loses its 3D object.
			jugador.userValue = -1;
			jugador.visible = false;
			jugador3D.visible = false;
			jugador3D.gameObject3d = null;
		}
	}

	public void onDropPlayer(newCharacter _this,newCharacter _dragged)
	{
		// Only drags that start from a playerGC slot are handled, and the two slot indices come
		// from each image parent's userValue. Example: dropping slot 7 onto slot 2 swaps
		// players[7] and players[2], which turns the substitute into a starter.
		if (_dragged.parent is playerGC)
		{
			m_modify = true;

			int igive = (int)_dragged.parent.userValue;
			int itake = (int)_this.parent.userValue;
			if (igive == itake)
			{
				return;
			}

			teamDescriptor.playerDescriptor player = Stats.currentTeam.players[igive];

			Stats.currentTeam.players[igive] = Stats.currentTeam.players[itake];
			Stats.currentTeam.players[itake] = player;

			// Both slots are redrawn because each now holds a different player, and each gets a
			// new 3D clone.
			updatePlayer(igive);
			updatePlayer(itake);

			drawTeamworkAndPowerPlay();
		}
	}

	/// <summary>
	/// Called from Update after dragging ends. It makes the hidden dragged widget visible again and
	/// clears its reference.
	/// </summary>
	void onReleaseDrag()
	{
		if (objectDragged != null)
		{
			objectDragged.visible = true;
			objectDragged = null;
		}

		if (playerDragged != null)
		{
			playerDragged.visible = true;
			playerDragged = null;
		}
	}

	void Update()
	{
		// The restore is done by checking every frame rather than in a drop callback, so it also
		// runs when a drag ends outside any drop target.
		if (!newRoot.isDragging)
		{
			if (objectDragged != null || playerDragged != null)
			{
				onReleaseDrag();
			}
		}

		if (mc_Vender != null)
		{
			if (newRoot.isDragging)
			{
				if (objectDragged != null)
				{
					// The sell area grows to 1.1 while a dragged item does not come from the
					// starters area (3D models) or the quinteto (quinteto widgets). In every other
					// case it stays at normal size.
					if (objectDragged.parent != mc_titulares)
					{
						mc_Vender.transform.localScale = new Vector3(1.1f,1.1f,1);
					}
					else
					{
						mc_Vender.transform.localScale = new Vector3(1,1,1);
					}
				}

				if (playerDragged != null)
				{
					if (playerDragged.parent != mc_quinteto)
					{
						mc_Vender.transform.localScale = new Vector3(1.1f,1.1f,1);
					}
					else
					{
						mc_Vender.transform.localScale = new Vector3(1,1,1);
					}
				}
			}
			else
			{
				mc_Vender.transform.localScale = new Vector3(1, 1, 1);
			}
		}
	}

	public void sendPlantilla()
	{
		if (!m_modify)
		{
			return;
		}

		// The loop stops at the first slot whose id differs from the baseline and posts the whole
		// order once, as fields pos1 to posN holding player ids in slot order. break then ends the
		// loop. The flag is cleared only on iterations whose slot still matches.
		for (int i = 0; i < Stats.currentTeam.players.Length; i++)
		{
			if (arrayIdsIniciales[i] != Stats.currentTeam.players[i].id)
			{
				WWWForm form = new WWWForm();

				form.AddField("idEquipo", Stats.currentTeam.id.ToString());

				for (int ip = 0; ip < Stats.currentTeam.players.Length; ip++)
				{
					form.AddField("pos" + (ip + 1), Stats.currentTeam.players[ip].id);
				}

				mainGC.showLoading = true;
				MyDebug.Log("Con cambios");
				newWSDaemon.callWS("/publicWS/grabar_plantilla.jsp",(string _res) => {
					MyDebug.Log(_res);
					mainGC.showLoading = false;
				},(int _ret, string _msg) => {
					mainGC.showLoading = false;
					Debug.Log("SIN CAMBIOS");

					// On failure the popup shows a localized message formatted with the return
					// code, and accepting it calls mainGC.resetGame(true).
					popupGC.instance.showPopup(popupGC.Mode.Aceptar, string.Format(newLocalization.getTextByID(10188), _ret)
							, (newCharacter _chr) => {
								mainGC.resetGame(true);
							} ,null);

				},
				form);
				break;
			}
			m_modify = false;
		}
	}

	/// <summary>
	/// Takes a new id snapshot and redraws every slot, so swaps made before the call no longer
	/// count as changes for sendPlantilla.
	/// </summary>
	static public void refreshPlayers()
	{
		if (instance != null)
		{
			instance.initPlantilla();
		}
	}

	public void onDropVender(newCharacter _this,newCharacter _dragged)
	{
		int igive = (int)_dragged.parent.userValue;
		// Starters (slots 0–4) cannot be sold. A localized message is shown and nothing else
		// happens.
		if (igive < 5)
		{
			popupGC.instance.showPopup(popupGC.Mode.Aceptar, newLocalization.getTextByID(10067),null , (_t2) =>
			{
				MyDebug.Log("Se pulso aceptar");
			});
			return;
		}

		// Any pending order is posted before the sale starts.
		sendPlantilla();

		// The sale is for the player's model id with count 1. The 3D object is the "mcJugador3D"
		// widget with the same index, looked up in the dragged slot's area.
		confirmarCompraVentaGC.sell(confirmarCompraVentaGC.Types.Players, new teamDescriptor.itemDescriptor(){id = Stats.currentTeam.players[igive].modelID,count=1},1
			,(_dragged.parent.parent.getChildByName("mcJugador3D" + igive) as newObject3DGC).gameObject3d);
	}

	/// <summary>
	/// Maps a summed teamwork value to a percentage in steps, using strict comparisons. So 430
	/// gives 12 and exactly 500 gives 18, values from 251 to 350 give 0, and anything at or below
	/// 100 gives -30.
	/// </summary>
	public int calcularTeamWork(int twk)
	{
		if (twk > 500) {
			return 21;
		} else if (twk > 475) {
			return 18;
		} else if (twk > 450) {
			return 15;
		} else if (twk > 425) {
			return 12;
		} else if (twk > 400) {
			return 9;
		} else if (twk > 375) {
			return 6;
		} else if (twk > 350) {
			return 3;
		} else if (twk > 250) {
			return 0;
		} else if (twk > 225) {
			return -5;
		} else if (twk > 200) {
			return -10;
		} else if (twk > 175) {
			return -15;
		} else if (twk > 150) {
			return -20;
		} else if (twk > 100) {
			return -25;
		} else {
			return -30;
		}
	}

	/// <summary>
	/// Power is the plain sum of the five starters' levels. Both this and calcularTeamwork need at
	/// least five players in the array.
	/// </summary>
	public int calcularPwp()
	{
		int pwp = 0;
		for (int i = 0; i < 5; i++)
		{
			pwp += Stats.currentTeam.players[i].level;
		}
		return pwp;
	}

	public int calcularTeamwork()
	{
		int teamwork = 0;
		for (int i = 0; i < 5; i++)
		{
			// Adds up values[14] of each starter, then maps the total through calcularTeamWork.
			teamwork += Stats.currentTeam.players[i].values[14];
		}
		return calcularTeamWork(teamwork);
	}

	void drawTeamworkAndPowerPlay()
	{
		if (mc_titulares != null)
		{
			int teamwork = calcularTeamwork();

			newCharacter mc_label = mc_titulares.getChildByName("txtTwk");
			// The label color follows the sign: red below 0, green above 0, white at 0. "%" is
			// appended after the localized text is formatted.
			if (teamwork < 0)
			{
				mc_label.color = newColor.red;
			}
			else if (teamwork > 0)
			{
				mc_label.color = newColor.green;
			}
			else
			{
				mc_label.color = newColor.white;
			}
			mc_label.text = string.Format(newLocalization.getTextByID(10143), teamwork) + "%";

			mc_titulares.getChildByName("txtPwp").text = string.Format(newLocalization.getTextByID(10141),calcularPwp());
		}
		// Also redraws medioTiempoGC's figures when that instance exists.
		if (medioTiempoGC.instance != null)
		{
			medioTiempoGC.instance.drawTeamworkAndPowerPlay();
		}
	}
}
