/*
 * Shows one tooltip for whatever widget is assigned to source, with the static instance kept from
 * Awake to OnDestroy. Assigning null hides it; otherwise showToolTip picks the child panel that
 * matches the source type (card, object, player or talent), copies the source's userValue into it
 * and places it beside the mouse pointer, clamped to the viewport.
 */
using UnityEngine;

public class tooltipsGC : newSprite {
	private static tooltipsGC m_instance;
	private newCharacter m_toolTip;
	private newSprite m_source;

	private tooltipCartaGC m_cartas;
	private tooltipObjetoGC m_objeto;
	private tooltipJugadorGC m_jugador;
	private tooltipTextoGC m_texto;
	private tooltipTalentoGC m_talentos;

	public static tooltipsGC instance { get { return m_instance; } }

	private void Awake () {
		m_instance = this;
	}

	public override void OnDestroy () {
		m_instance = null;
		base.OnDestroy();
	}

	public newSprite source {
		set {
			m_source = value;
			showToolTip();
		}
	}

	public void onFrame0 () {
		m_texto 	= getChildByName("mcTooltipTexto") as tooltipTextoGC;
		m_cartas 	= getChildByName("mcToolTipCarta") as tooltipCartaGC;
		m_objeto 	= getChildByName("mcToolTipObjeto") as tooltipObjetoGC;
		m_jugador 	= getChildByName("mcToolTipJugador") as tooltipJugadorGC;
		m_talentos 	= getChildByName("mcTooltipTalento") as tooltipTalentoGC;
		visible = false;
	}

	private void showToolTip() {
		visible = false;
		// A null source clears the data of the last panel used.
		if(m_source == null) {
			if(m_toolTip != null) {
				m_toolTip.userValue = null;
			}
			return;
		}

		visible = true;
		m_texto.visible 	= false;
		m_cartas.visible 	= false;
		m_objeto.visible 	= false;
		m_jugador.visible 	= false;
		m_talentos.visible 	= false;

		// A card whose userValue is 0, or an object whose item id is 0, has its panel data cleared
		// and is not positioned.
		if (m_source is cardGC) {
			 m_toolTip 				= m_cartas;
			//if user data is zero, we dont show the tooltip!
			if ((int)m_source.userValue == 0) {
				m_toolTip.userValue = null;
				return;
			}
		}
		if (m_source is objectGC) {
			m_toolTip 				= m_objeto;
			
			if (((teamDescriptor.itemDescriptor)m_source.userValue).id == 0) {
				m_toolTip.userValue 	= null;
				return;
			}
			
		}
		if (m_source is playerGC) m_toolTip 		= m_jugador;
		if(m_source is talentGC) m_toolTip 		= m_talentos;
		
		m_toolTip.userValue			= m_source.userValue;
		
		Rect r = m_toolTip.getRect(true);
		float width  = r.width;
		float height = r.height;
		
		Vector3 mousePos 	= newRoot.instance.getWorldMouse;
		Vector3 normalPos 	= m_toolTip.transform.position;
		// First try: the tooltip sits left of the pointer, with its right edge at the pointer x
		// and raised by its height.
		normalPos.x = mousePos.x - width;
		normalPos.y = mousePos.y + height;
		Vector3 clampedNormalPos = normalPos = clampPosition(normalPos);
		// If clamping pushed the tooltip back over the pointer, the code retries 10 units right of
		// it; that result is kept only if, once clamped, it still starts right of the pointer,
		// otherwise the first clamped spot is used.
		if (normalPos.x + width > mousePos.x) {
			normalPos.x = mousePos.x + 10 ;
			normalPos.y = mousePos.y + height;
			normalPos = clampPosition(normalPos);
			if (normalPos.x > mousePos.x) //if still not fits in, stick with the opposite tooltip
			clampedNormalPos = normalPos;
		}
		m_toolTip.transform.position = clampedNormalPos;
		
	}
	private Vector3 clampPosition(Vector3 _pos) {
		// Clamping works in viewport units from 0 to 1, so only the tooltip's reference point is
		// kept on screen, not its whole rectangle.
		_pos = newRoot.instance.worldToViewport(_pos);
		if (_pos.x < 0) _pos.x = 0;
		if (_pos.x > 1) _pos.x = 1;
		if (_pos.y < 0) _pos.y = 0;
		if (_pos.y > 1) _pos.y = 1;
		return newRoot.instance.viewportToWorld(_pos);
	}
}
