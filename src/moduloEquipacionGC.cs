/*
 * Builds the clothes shop tab. Each of the four type buttons keeps its index in userValue.
 * Pressing one rebuilds m_clothes with that type's clothes on sale and returns to page 0. onFrame0
 * ends by running button 0's handler, so tattoos show first. Paging, selection and the buy buttons
 * then work over copies of clothDescriptor structs held in the list.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shop tab of the clothes on sale, by type (tattoos, shoes, wristbands, armbands), eight a page. The
/// selected one is bought in either coin through confirmarCompraVentaGC: up to ten, one if it lasts a
/// number of days.
/// </summary>
public class moduloEquipacionGC : newSprite
{
	private const int MAX_CLOTHES = 10;

	/// <summary>
	/// Starts at -1, so the first press of any type, including the one in onFrame0, is never
	/// treated as a repeat.
	/// </summary>
	private int m_type = -1;
	private int m_page;
	private List<clothDescriptor> m_clothes = new List<clothDescriptor>();

	public void onFrame0()
	{
		for (int i = 0; i < 4; ++i)
		{
			newCharacter bot = getChildByName("mcTipos.botTipo" + i);
			bot.userValue = i;
			bot.onRelease = delegate(newCharacter _this)
			{
				// Pressing the type already shown keeps the current list and page.
				if (m_type == (int)_this.userValue)
					return;
				m_type = (int)_this.userValue;
				m_clothes.Clear();
				foreach (clothDescriptor cloth in clothDescriptor.descriptors.Values)
					if (cloth.type == m_type && (cloth.state & 1) == 1)
						m_clothes.Add(cloth);
				m_page = 0;
				updatePage();
			};
		}

		getChildByName("botPaginadorIzquierdo").onRelease = delegate(newCharacter _this)
		{
			m_page--;
			updatePage();
		};
		getChildByName("botPaginadorDerecho").onRelease = delegate(newCharacter _this)
		{
			m_page++;
			updatePage();
		};
		// Calls the delegate directly rather than by a click, so it runs without the visible and
		// enabled checks of OnMouseUpAsButton.
		getChildByName("mcTipos.botTipo0").onRelease(getChildByName("mcTipos.botTipo0"));
	}

	private void updatePage()
	{
		// Same paging as the card tab: 9 clothes give a last page of 1, and none give 0.
		int last = Mathf.Max(0, Mathf.CeilToInt(m_clothes.Count / 8f) - 1);
		m_page = Mathf.Clamp(m_page, 0, last);
		getChildByName("botPaginadorIzquierdo").enable = m_page > 0;
		getChildByName("botPaginadorDerecho").enable = m_page < last;

		getChildByName("mcObjetos").userValue = null;
		for (int i = 0; i < 8; ++i)
		{
			newCharacter chr = getChildByName("mcObjetos.botObjeto" + i);
			if (m_page * 8 + i >= m_clothes.Count)
			{
				chr.visible = false;
				continue;
			}
			clothDescriptor cloth = m_clothes[m_page * 8 + i];
			chr.visible = true;
			// uses carries usosDias, which is -1 for a cloth with no duration.
			chr.getChildByName("mcObjeto").userValue = new teamDescriptor.itemDescriptor { id = cloth.id, count = 1, uses = cloth.usosDias };
			chr.getChildByName("txtNombre").text = newLocalization.getTextByID(11, cloth.id).ToUpper();
			chr.getChildByName("txtBitoons").text = Utils.currency(cloth.bitoons, Coins.Bitoons);
			chr.getChildByName("txtDuddies").text = Utils.currency(cloth.duddies, Coins.Duddies);
			chr.onRelease = delegate(newCharacter _this)
			{
				// cloth is declared inside the loop, so each slot's closure selects its own cloth.
				updateSelected(cloth);
			};
			if (i == 0)
			{
				getChildByName("mcObjetos").userValue = chr;
				updateSelected(cloth);
			}
		}
	}

	/// <summary>
	/// Details and the two buy buttons, enabled as moduloJugadoresGC enables its own: a price, the coins
	/// for it and the level.
	/// </summary>
	private void updateSelected(clothDescriptor _cloth)
	{
		// Type 0 gives id 11103, type 3 gives 11106.
		getChildByName("txtTipo").text = newLocalization.getTextByID(11103 + _cloth.type);
		getChildByName("txtNombre").text = newLocalization.getTextByID(11, _cloth.id).ToUpper();
		getChildByName("txtDescripcion").text = newLocalization.getTextByID(12, _cloth.id);
		getChildByName("mcNivel").userValue = _cloth.level;
		newCharacter nivelBloq = getChildByName("mcNivelBloq");
		nivelBloq.visible = _cloth.level > Stats.currentTeam.level;
		nivelBloq.getChildByName("txtNivel").text = string.Format(newLocalization.getTextByID(10142), _cloth.level);

		// Example: usosDias 7 allows a quantity of 1, while -1 allows up to 10.
		int max = _cloth.usosDias == -1 ? MAX_CLOTHES : 1;
		for (int c = 0; c < 2; ++c)
		{
			Coins coin = c == 0 ? Coins.Bitoons : Coins.Duddies;
			int price = c == 0 ? _cloth.bitoons : _cloth.duddies;
			newCharacter chr = getChildByName(c == 0 ? "mcBitoons" : "mcDuddies");
			chr.getChildByName("txtCantidad").text = Utils.currency(price, coin);
			// A zero price means the cloth is not sold in that coin; the team's coins and level
			// gate the rest.
			chr.getChildByName("botComprar").enable = price != 0 && price <= (c == 0 ? Stats.currentTeam.bitoons : Stats.currentTeam.duddies) && _cloth.level <= Stats.currentTeam.level;
			chr.getChildByName("botComprar").onRelease = delegate(newCharacter _this)
			{
				// Maps cloth types 0 to 3 onto Types values 3 to 6.
				confirmarCompraVentaGC.buy((confirmarCompraVentaGC.Types)(_cloth.type + 3), _cloth.id, coin, max);
			};
		}
	}
}
