/*
 * Builds the card shop tab. onFrame0 lists the packs and cards on sale as (type, id) pairs, with
 * all packs before all cards, and wires the pager. updatePage clamps m_page, fills the eight slots
 * of the page and selects its first item. updateSelected fills the detail panel and sets up each
 * buy button separately. Prices and names are looked up again from the descriptors on every
 * refresh, so every listed id must resolve.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shop tab of the card packs and cards on sale, eight a page. The selected one is bought in either coin
/// through confirmarCompraVentaGC: a pack one at a time, a card up to ten.
/// </summary>
public class moduloCartasGC : newSprite
{
	/// <summary>
	/// Cap on how many cards one purchase may ask for; packs are capped at 1.
	/// </summary>
	private const int MAX_CARDS = 10;

	private List<KeyValuePair<confirmarCompraVentaGC.Types, int>> m_items = new List<KeyValuePair<confirmarCompraVentaGC.Types, int>>();
	private int m_page;

	public void onFrame0()
	{
		foreach (packDescriptor pack in packDescriptor.descriptors.Values)
			if ((pack.state & 1) == 1)
				m_items.Add(new KeyValuePair<confirmarCompraVentaGC.Types, int>(confirmarCompraVentaGC.Types.Packs, pack.id));
		foreach (cardDescriptor card in cardDescriptor.descriptors.Values)
			if ((card.state & 1) == 1)
				m_items.Add(new KeyValuePair<confirmarCompraVentaGC.Types, int>(confirmarCompraVentaGC.Types.Cards, card.id));

		getChildByName("botPaginadorIzquierdo").onRelease = delegate(newCharacter _this)
		{
			// The page may go below 0 here; updatePage clamps it back.
			m_page--;
			updatePage();
		};
		getChildByName("botPaginadorDerecho").onRelease = delegate(newCharacter _this)
		{
			m_page++;
			updatePage();
		};
		updatePage();
	}

	/// <summary>
	/// bitoons, duddies and level of a pack or a card.
	/// </summary>
	private static int[] prices(KeyValuePair<confirmarCompraVentaGC.Types, int> _item)
	{
		if (_item.Key == confirmarCompraVentaGC.Types.Packs)
		{
			// Value throws if the id had no descriptor; the ids come from the same dictionaries,
			// so they resolve.
			packDescriptor pack = packDescriptor.getByID(_item.Value).Value;
			return new int[] { pack.bitoons, pack.duddies, pack.level };
		}
		cardDescriptor card = cardDescriptor.getByID(_item.Value).Value;
		return new int[] { card.bitoons, card.duddies, card.level };
	}

	private static string nameOf(KeyValuePair<confirmarCompraVentaGC.Types, int> _item)
	{
		if (_item.Key == confirmarCompraVentaGC.Types.Packs)
			return newLocalization.getTextByID(25, _item.Value).ToUpper();
		return newLocalization.getTextByID(22, cardDescriptor.getByID(_item.Value).Value.image).ToUpper();
	}

	private void updatePage()
	{
		// Example: 17 items give CeilToInt(2.125) = 3, so the last page is 2. With 0 items, Max
		// keeps the last page at 0 and disables both pager buttons.
		int last = Mathf.Max(0, Mathf.CeilToInt(m_items.Count / 8f) - 1);
		m_page = Mathf.Clamp(m_page, 0, last);
		getChildByName("botPaginadorIzquierdo").enable = m_page > 0;
		getChildByName("botPaginadorDerecho").enable = m_page < last;

		// Reset first, so it stays null when the page has no visible slot.
		getChildByName("mcCartas").userValue = null;
		for (int i = 0; i < 8; ++i)
		{
			newCharacter chr = getChildByName("mcCartas.botCarta" + i);
			// Slot i shows item page*8+i; for example, page 2, slot 3 shows item 19.
			if (m_page * 8 + i >= m_items.Count)
			{
				chr.visible = false;
				continue;
			}
			KeyValuePair<confirmarCompraVentaGC.Types, int> item = m_items[m_page * 8 + i];
			int[] price = prices(item);
			bool pack = item.Key == confirmarCompraVentaGC.Types.Packs;
			chr.visible = true;
			chr.getChildByName("mcPack").visible = pack;
			if (pack)
				chr.getChildByName("mcPack").texture = StreamingDaemon.getPackFile("Cartas").Load("FPack" + packDescriptor.getByID(item.Value).Value.category, typeof(Texture2D)) as Texture2D;
			chr.getChildByName("mcCarta").visible = !pack;
			// -1 marks a pack slot, which has no card to show.
			chr.getChildByName("mcCarta").userValue = pack ? -1 : item.Value;
			chr.getChildByName("txtNombre").text = nameOf(item);
			chr.getChildByName("txtBitoons").text = Utils.currency(price[0], Coins.Bitoons);
			chr.getChildByName("txtDuddies").text = Utils.currency(price[1], Coins.Duddies);
			// item is declared inside the loop, so each slot's closure keeps its own pair.
			chr.onRelease = delegate(newCharacter _this)
			{
				updateSelected(item);
			};
			// The first slot of a page becomes the selection whenever the page is redrawn.
			if (i == 0)
			{
				getChildByName("mcCartas").userValue = chr;
				updateSelected(item);
			}
		}
	}

	/// <summary>
	/// Details and the two buy buttons, enabled as moduloJugadoresGC enables its own: a price, the coins
	/// for it and the level.
	/// </summary>
	private void updateSelected(KeyValuePair<confirmarCompraVentaGC.Types, int> _item)
	{
		int[] price = prices(_item);
		// The type label id is 11100 plus the Types value of the item.
		getChildByName("txtTipo").text = newLocalization.getTextByID(11100 + (int)_item.Key);
		getChildByName("txtNombre").text = nameOf(_item);
		getChildByName("mcNivel").userValue = price[2];
		newCharacter nivelBloq = getChildByName("mcNivelBloq");
		// The lock overlay shows only when the item's level is above the team's level.
		nivelBloq.visible = price[2] > Stats.currentTeam.level;
		nivelBloq.getChildByName("txtNivel").text = string.Format(newLocalization.getTextByID(10142), price[2]);

		int max = _item.Key == confirmarCompraVentaGC.Types.Packs ? 1 : MAX_CARDS;
		for (int c = 0; c < 2; ++c)
		{
			Coins coin = c == 0 ? Coins.Bitoons : Coins.Duddies;
			newCharacter chr = getChildByName(c == 0 ? "mcBitoons" : "mcDuddies");
			chr.getChildByName("txtCantidad").text = Utils.currency(price[c], coin);
			// A zero price means the item is not sold in that coin. Example: a price of 500 with
			// 400 bitoons, or a level above the team's, disables the button.
			chr.getChildByName("botComprar").enable = price[c] != 0 && price[c] <= (c == 0 ? Stats.currentTeam.bitoons : Stats.currentTeam.duddies) && price[2] <= Stats.currentTeam.level;
			chr.getChildByName("botComprar").onRelease = delegate(newCharacter _this)
			{
				// coin is declared inside the loop, so each button buys in its own coin.
				confirmarCompraVentaGC.buy(_item.Key, _item.Value, coin, max);
			};
		}
	}
}
