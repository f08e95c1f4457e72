/*
 * Manages the card deck screen: a paged, filtered list of owned cards inside "mcMisCartas" and
 * twelve slots split into four quarters of three, backed by Stats.currentTeam.cardSlots and
 * cardsUsed. Drag state is shared through m_fromSlot: slot cards set it to their slot index on
 * drag, deck cards reset it to -1, and the drop handlers read it to tell a slot-to-slot move from
 * a deck-to-slot placement. onDropQuart performs the swap or placement and rolls cardSlots back
 * from a copy when putCardSlot refuses. Every change sets m_modificaciones, and when no half-time
 * screen exists the unload handler posts the slot layout to grabar_mazo.jsp. updateMazo re-filters
 * and re-pages the list, and updateQuarters re-reads the slots and rebinds their handlers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class cartasGC : newSprite {

	private newCharacter bot_PaginadorDerecho;
	private newCharacter bot_PaginadorIzquierdo;
	/// <summary>
	/// Set by every slot change; sendSlotsCards posts nothing while it is false.
	/// </summary>
	private bool m_modificaciones;
	private int m_pagTotales;
	private int m_page;
	
	private newCharacter mc_Vender;
	private comboGC mc_comboFiltroCartas;
	
	/// <summary>
	/// Cards per page; onFrame0 lowers it to the number of "mcCartaN" children actually present.
	/// </summary>
	private int m_maxMisCartas = 12;	
	private newCharacter m_mazoDrop;
	private newCharacter m_mazo;
	
	private readonly List<teamDescriptor.itemDescriptor> m_filtroCartas = new List<teamDescriptor.itemDescriptor>();
	/// <summary>
	/// -1 means the current drag began in the deck list; otherwise it holds the slot index 0 to 11
	/// the drag began from.
	/// </summary>
	private int m_fromSlot = -1;
	private readonly string[] m_textosFiltroCartas = new string[6];
	/// <summary>
	/// One flag per slot, set to 1 when a used card is taken out during half-time; reset to all
	/// zeros in onFrame0.
	/// </summary>
	public byte[] changedCards;
	
	private static cartasGC m_instance;
	public static cartasGC instance { get {return m_instance;} }
	private void Awake () {
		m_instance = this;
	}
	public override void OnDestroy () {
		m_instance = null;
		base.OnDestroy();
	}
	public void onFrame0() {
		m_modificaciones = false;
		changedCards = new byte[12];
		mainGC.showedWindow = this;
		
		m_mazo = getChildByName("mcMisCartas");
		m_mazoDrop = m_mazo.getChildByName("mcDropMisCartas");
		m_mazoDrop.onDrop = new newCharacter.dropEvent(onDropMazo);	
		
		// Counts consecutive children: if mcCarta0 to mcCarta7 exist and mcCarta8 does not, a page
		// holds 8 cards.
		for (int i = 0; i < 12; i ++ ) {
			if (m_mazo.getChildByName("mcCarta"+i) == null) {
				m_maxMisCartas = i;
				break;
			}
		}
		//combo de filtro
		mc_comboFiltroCartas = m_mazo.getChildByName("mcFiltro") as comboGC;
		
		//Sistema de botones de vender 
		mc_Vender = getChildByName("mcVender");
		if(mc_Vender != null) {
			mc_Vender.onDrop = onDropVender;
		}
		
		newCharacter _cartaEntrenador = getChildByName("mcCartaEntrenador");
		if (_cartaEntrenador != null) _cartaEntrenador.visible = false;
		
		bot_PaginadorIzquierdo = m_mazo.getChildByName("botPaginadorIzquierdo");
		bot_PaginadorDerecho = m_mazo.getChildByName("botPaginadorDerecho");
		
		bot_PaginadorIzquierdo.onRelease = delegate { doPage(-1);};
		bot_PaginadorDerecho.onRelease = delegate { doPage(1);};
		bot_PaginadorIzquierdo.enable = false;	
		
		if (mc_comboFiltroCartas != null) {
			// Filter entry 0 uses text 10017 and entries 1 to 5 use 10028 to 10032;
			// filtrarMisCartas maps entry n to card power n - 1.
			for (int i = 0; i < 6; i++) {
				if (i == 0) {
					m_textosFiltroCartas[i] = newLocalization.getTextByID(10017);
				}
				else {
					m_textosFiltroCartas[i] = newLocalization.getTextByID(10028 + (i-1));
				}
			}
			mc_comboFiltroCartas.setCombo(m_textosFiltroCartas);
			mc_comboFiltroCartas.onValueChange = delegate { updateMazo(); };
		}
		
		// Saving on unload is registered only when no half-time screen exists.
		if(medioTiempoGC.instance == null) {
			onUnload = delegate { sendSlotsCards(); };
		}
			
		updateMazo();
		
		updateQuarters();
	}
	
	/// <summary>
	/// doPage passes false so the current filtered list is reused and only the visible page
	/// changes.
	/// </summary>
	private void updateMazo(bool _filter = true) {
		
		if (_filter) filtrarMisCartas();
		
		for (int i = 0; i < m_maxMisCartas; i++) {
			newCharacter _carta = m_mazo.getChildByName("mcCarta"+i);
			// With 8 cards per page, position 3 on page 1 shows list entry 1 * 8 + 3 = 11;
			// positions past the list end are hidden.
			int _index = (m_page * m_maxMisCartas) + i;
			cardGC _cartaGC = _carta.getChildByName("mcCarta") as cardGC;
			if (_index < m_filtroCartas.Count) {
				_carta.visible = true;
				// Dragging a deck card resets m_fromSlot so the drop handlers treat it as a new
				// placement.
				_cartaGC.onDrag = delegate(ref newCharacter c) {m_fromSlot = -1;};
				_cartaGC.onDrop = delegate(newCharacter c0, newCharacter c1) {onDropMazo(c0, c1);};
				
				_cartaGC.userValue = m_filtroCartas[_index].id;			
						
				newCharacter mcCounter = _carta.getChildByName("mcCounter");
				// The counter is shown only when the team owns more than one copy.
				if (m_filtroCartas[_index].count > 1) {
					mcCounter .visible =true;
					mcCounter.getChildByName("txtCantidad").text = m_filtroCartas[_index].count.ToString();
				}
				else {
					mcCounter .visible =false;
				}
			}
			else {
				_carta.visible = false;
			}
		}
		
		updateControlsPage();
	}
	
	private void updateQuarters() {
		for (int i = 0; i < 4; i++) {
			newCharacter _cuarto = getChildByName("mcCuarto" + i);
			_cuarto.getChildByName("txtCuarto").text = string.Format(newLocalization.getTextByID(10093), i + 1);
			for (int j = 0; j < 3; j++) {
				cardGC _slot = _cuarto.getChildByName("mcCarta" + j) as cardGC;
				
				newCharacter _dropSlot = _cuarto.getChildByName("mcDrop" + j);
				// Drop targets carry the global slot index j + i * 3, so the third slot of quarter
				// 2 (i = 2, j = 2) is slot 8.
				_dropSlot.userValue = j + (i * 3);
				_dropSlot.onDrop = onDropQuartDroper;
				_slot.onDrop = onDropQuartCard;	
				
				// Slots whose card is already used are tinted gray.
				if (Stats.currentTeam.cardsUsed[(i * 3) + j] == 1)	_slot.color = new newColor(Color.gray);
				else _slot.color = new newColor(Color.white);
				
				_slot.userValue = Stats.currentTeam.cardSlots[(i*3) + j];
				// "mcCarta" is 7 characters, so Substring(7) turns "mcCarta2" into "2" and the
				// sibling "mcDrop2" supplies the slot index.
				_slot.onDrag = delegate(ref newCharacter c) { m_fromSlot = (int) c.parent.getChildByName("mcDrop" + c.name.Substring(7)).userValue; };	
			}
			
			newCharacter _botonClear = _cuarto.getChildByName("botClear");
			// The clear button stores the first slot of its quarter; the handler returns that slot
			// and the next two to the deck.
			_botonClear.userValue = i * 3;
			_botonClear.onRelease = delegate {				
				m_modificaciones = true;
				for (int cardIndex = 0; cardIndex < 3; cardIndex ++ ) {
					//devolvemos cada carta del cuarto, el resultado del remove se añade a las cartas
					Stats.currentTeam.addCard(Stats.currentTeam.removeCardSlot((int) _botonClear.userValue + cardIndex), 1);
				}
				updateQuarters();
				updateMazo();
			};
		}
	}
	
	/// <summary>
	/// There is no range check here; the page range is kept by updateControlsPage disabling the
	/// buttons at the ends.
	/// </summary>
	private void doPage(int _inc) {
		m_page += _inc;
		updateMazo(false);
	}
	/// <summary>
	/// Acts only on drags that began in a slot; deck-to-deck drops do nothing. A used card is
	/// dropped from its slot and flagged but not returned to the deck, while an unused one goes
	/// back through addCard.
	/// </summary>
	public void onDropMazo(newCharacter _this, newCharacter _dragged) {
		//movemos la carta a mi mazo
		if (m_fromSlot != -1) {
			if(Stats.currentTeam.cardsUsed[m_fromSlot] == 1 ) {
				m_modificaciones = true;
				changedCards[m_fromSlot] = 1;
				Stats.currentTeam.cardsUsed[m_fromSlot] = 0;
				Stats.currentTeam.removeCardSlot(m_fromSlot);
				updateQuarters();
			}
			else {
				m_modificaciones = true;
				Stats.currentTeam.addCard(Stats.currentTeam.removeCardSlot(m_fromSlot), 1);
				updateMazo();
				updateQuarters();
			}
			
			
		}
	}
	public void onDropQuartDroper(newCharacter _this, newCharacter _dragged) {
		int _to = (int) _this.userValue;
		if (_dragged is cardGC) {
			// The card id is passed only for drags from the deck; slot drags pass -1 and use the
			// slot index instead.
			onDropQuart (m_fromSlot, _to, m_fromSlot == -1 ? (int) _dragged.userValue : -1);
		}
	}
	public void onDropQuartCard(newCharacter _this, newCharacter _dragged) {
		// Same name-to-slot mapping as the drag handler: the slot index comes from the matching
		// "mcDrop" sibling.
		int _to = (int) _this.parent.getChildByName("mcDrop" + _this.name.Substring(7)).userValue;
		if (_dragged is cardGC) {
			onDropQuart (m_fromSlot, _to, m_fromSlot == -1 ? (int) _dragged.userValue : -1);
		}
	}
	
	public void onDropQuart(int _from, int _to, int _id) {
		// Dropping a slot card back onto its own slot changes nothing.
		if(_from == _to) return;
		
		if(medioTiempoGC.instance != null) {
			// During half-time the target quarter is _to / 3 + 1, so slot 7 is quarter 3, and
			// drops into quarters the match has already passed are refused.
			int _quarter = _to / 3 + 1;
			if(MatchManager.instance.quarter > _quarter) {
				return;
			}
			
			// During half-time a used card dragged out of a slot is simply removed and flagged,
			// not moved.
			if(_from != -1 && Stats.currentTeam.cardsUsed[_from] == 1) {
				changedCards[_from] = 1;
				Stats.currentTeam.cardsUsed[_from] = 0;
				Stats.currentTeam.removeCardSlot(_from);
				updateQuarters();
				return;
			}
			// A used card in the target slot is removed and flagged before the new card goes in.
			if(Stats.currentTeam.cardsUsed[_to] == 1) {
				changedCards[_to] = 1;
				Stats.currentTeam.cardsUsed[_to] = 0;
				Stats.currentTeam.removeCardSlot(_to);
			}
		}
		
		m_modificaciones = true;
		// Snapshot of all 12 slots, restored if either putCardSlot call fails.
		int[] varCopy = new int[12];
		for(int i = 0; i < 12; i++)
		{
			varCopy[i] = Stats.currentTeam.cardSlots[i];
		}

		if (_from != -1) {
			// The swap is symmetric, so ordering the indices only makes the higher slot be emptied
			// and refilled first; for example, a move from 2 to 7 removes slot 7, then slot 2, and
			// puts the old slot-2 card into 7.
			if(_from < _to) {
				int temp = _to;
				_to = _from;
				_from = temp;
			}
			int cardFrom = Stats.currentTeam.removeCardSlot(_from);
			int cardTo = Stats.currentTeam.removeCardSlot(_to);
			// If the first put fails the second is not attempted, and all 12 slots are restored
			// from the snapshot before popup 10205.
			if(!Stats.currentTeam.putCardSlot(cardTo, _from) || !Stats.currentTeam.putCardSlot(cardFrom, _to))
			{
				for(int i = 0; i < 12; i++)
				{
					Stats.currentTeam.cardSlots[i] = varCopy[i];
				}
				popupGC.instance.showPopup(popupGC.Mode.Aceptar, newLocalization.getTextByID(10205));
				return;
			}
			updateQuarters();
		}
		else {
			// Deck-to-slot: the slot's previous card is removed first, then one copy of _id leaves
			// the owned cards and the previous card goes back to the deck.
			int cardFrom = Stats.currentTeam.removeCardSlot(_to);
			if(!Stats.currentTeam.putCardSlot(_id, _to))
			{
				for(int i = 0; i < 12; i++)
				{
					Stats.currentTeam.cardSlots[i] = varCopy[i];
				}
				popupGC.instance.showPopup(popupGC.Mode.Aceptar, newLocalization.getTextByID(10205));
				return;
			}
			Stats.currentTeam.extractCard(_id, 1);
			Stats.currentTeam.addCard(cardFrom, 1);
			updateMazo();
			updateQuarters();
		
			
		}
	}
	public void onDropVender(newCharacter _this, newCharacter _dragged) {
		// Cards dragged from a slot cannot be sold; popup 10182 is shown instead.
		if (m_fromSlot != -1) {
			popupGC.instance.showPopup(popupGC.Mode.Aceptar, newLocalization.getTextByID(10182));
			return;
		}
		
		confirmarCompraVentaGC.sell(confirmarCompraVentaGC.Types.Cards, new teamDescriptor.itemDescriptor() {
			id = (int) _dragged.userValue,
			count = 1
		});
	}
	
	// aqui se filtran mis cartas segun el combobox
	private void filtrarMisCartas() {
		
		// Filter 0 keeps every card, and filter n keeps power n - 1; cards of type 2 and ids
		// unknown to cardDescriptor are always left out.
		int _filter = 0;
		if (mc_comboFiltroCartas != null) 	_filter = (int) mc_comboFiltroCartas.userValue;
		
		m_filtroCartas.Clear();
		if (_filter == 0) {
			
			for (int _j = 0; _j < Stats.currentTeam.cards.Count; _j ++ ) {
				cardDescriptor? _cS = cardDescriptor.getByID(Stats.currentTeam.cards[_j].id);
				if (_cS == null)continue;
				
				int _typeCard = _cS.Value.type;
				if (_typeCard == 2) continue;
				
				m_filtroCartas.Add(Stats.currentTeam.cards[_j]);
			}
		}
		else {
			
			for (int _j = 0; _j < Stats.currentTeam.cards.Count; _j ++ ) {
				cardDescriptor? _cS = cardDescriptor.getByID(Stats.currentTeam.cards[_j].id);
				if (_cS == null)continue;
				
				int _typeCard = _cS.Value.type;
				if(_typeCard == 2) continue;
				if (_cS.Value.power != _filter - 1)continue;
				
				m_filtroCartas.Add(Stats.currentTeam.cards[_j]);
			}
		}
		// This gives the last page index: 25 cards at 12 per page gives 24 / 12 = 2, and an empty
		// list gives -1 / 12 = 0, so m_page is clamped into range. updateControlsPage later
		// overwrites it with a page count.
		m_pagTotales = (m_filtroCartas.Count - 1) / m_maxMisCartas;
		if (m_page > m_pagTotales) {
			m_page = m_pagTotales ;
		}
		
	}

	public void refresh() {
		updateMazo();//filtra los cambios
	}
	
	private void Update() {
		if (mc_Vender != null) {
			// The sell area grows to 1.1 scale only while a deck card is being dragged, since slot
			// cards cannot be sold.
			if (newRoot.isDragging && m_fromSlot == -1)	mc_Vender.transform.localScale = new Vector3(1.1f, 1.1f, 1);
			else mc_Vender.transform.localScale = new Vector3(1, 1, 1);
		}
	}
	
	// a llamar cuando cerremos la ventana
	private void sendSlotsCards() {
		if(!m_modificaciones) {
			return;
		}
  		
		WWWForm _form = new WWWForm();
		_form.AddField("idEquipo", Stats.currentTeam.id.ToString());
		// Field names are 1-based, for example slot_q2_3 for quarter 2, slot 3; values come from
		// the slot widgets' userValue, and negative ones are skipped.
		for (int i = 0; i < 4; i ++ ) {
			newSprite fc_Cuarto = getChildByName("mcCuarto" +i) as newSprite;
			for (int j = 0; j < 3; j ++) {
				cardGC fc_Carta = fc_Cuarto.getChildByName("mcCarta"+j) as cardGC;
				int cardValue = (int) fc_Carta.userValue;
				if (cardValue<0)continue;
				_form.AddField("slot_q" + (i+1) + "_" + (j+1), cardValue);
			}
		}
		mainGC.showLoading = true;
		newWSDaemon.callWS("/publicWS/grabar_mazo.jsp", delegate(string _res) {
			MyDebug.Log(_res);
			mainGC.showLoading = false;
		},delegate(int _ret, string _msg) { 
			mainGC.showLoading = false;
			popupGC.instance.showPopup(popupGC.Mode.Aceptar, string.Format(newLocalization.getTextByID(10188), _ret), delegate {
				mainGC.resetGame(true);
			});
		}, _form);
	}
	
	public void updateControlsPage() {
		
		// This is a ceiling division giving the page count: 24 cards gives 2, 25 gives 3, and 0
		// gives 0.
		if (m_filtroCartas.Count % m_maxMisCartas == 0) m_pagTotales = m_filtroCartas.Count / m_maxMisCartas;
		else m_pagTotales = (m_filtroCartas.Count / m_maxMisCartas) + 1;
		
		bot_PaginadorIzquierdo.enable = true;
		bot_PaginadorDerecho.enable = true;
		
		// With one page or none both buttons are off; on the last page only left is on; on the
		// first only right; on middle pages both stay on.
		if(m_pagTotales <= 1) {
			bot_PaginadorIzquierdo.enable = false;
			bot_PaginadorDerecho.enable = false;
		}else if(m_page + 1 == m_pagTotales){
			bot_PaginadorIzquierdo.enable = true;
			bot_PaginadorDerecho.enable = false;
		}else if(m_page == 0) {
			bot_PaginadorIzquierdo.enable = false;	
			bot_PaginadorDerecho.enable = true;
		}
		
	}
}
