/// <summary>
/// Cards, talents and timeout of this client's team in the HUD: mcIndicador0..2 are the three
/// cards of the deck for the current quarter (cardGC), mcIndicador3..5 the talents of players on
/// court (talentGC), mcIndicador6 calls a timeout. Each can be used once; cards and talents come
/// back every quarter.
/// </summary>
public class cartasTalentosGC : newSprite
{
	private static cartasTalentosGC m_instance;
	public static cartasTalentosGC instance { get { return m_instance; } }

	// the player of each talent
	private BasketPlayer[] m_talented = new BasketPlayer[3];

	private void Awake() {
		m_instance = this;
	}

	public override void OnDestroy() {
		m_instance = null;
		base.OnDestroy();
	}

	public void onFrame0() {
		for (int i = 0; i < 3; i++) {
			getChildByName("mcIndicador" + i).onRelease = onCard;
			getChildByName("mcIndicador" + (i + 3)).onRelease = onTalent;
			setTalent(i, 0, null);
		}
		getChildByName("mcIndicador6").onRelease = delegate(newCharacter _this) {
			_this.enable = false;
			CMSGMNGCallTimeOut msg = CNetwork.getMessage<CMSGMNGCallTimeOut>();
			msg.m_team = (byte)BasketTeam.me.id;
			msg.send(BasketTeam.me.cpuSend);
		};
		setQCards();
	}

	/// <summary>
	/// The cards of the current quarter's deck slots; those used are off.
	/// </summary>
	public void setQCards() {
		int first = (MatchManager.instance.quarter - 1) * 3;
		for (int i = 0; i < 3; i++) {
			newCharacter card = getChildByName("mcIndicador" + i);
			int id = first + i < 12 ? Stats.currentTeam.cardSlots[first + i] : -1;
			card.userValue = id;
			card.visible = id > 0;
			card.enable = id > 0 && Stats.currentTeam.cardsUsed[first + i] != 1;
		}
	}

	/// <summary>
	/// A new quarter: its cards, and the talents on again.
	/// </summary>
	public void activateTalentsAndCards() {
		for (int i = 0; i < 3; i++)
			getChildByName("mcIndicador" + (i + 3)).enable = m_talented[i] != null;
		setQCards();
	}

	/// <summary>
	/// Talent slot _slot (0..2) offers talent _talent of _player; a null player empties it.
	/// </summary>
	public void setTalent(int _slot, int _talent, BasketPlayer _player) {
		newCharacter talent = getChildByName("mcIndicador" + (_slot + 3));
		m_talented[_slot] = _player;
		talent.userValue = _player != null ? (object)_talent : null;
		talent.visible = talent.enable = _player != null;
	}

	private void onCard(newCharacter _this) {
		int pos = int.Parse(_this.name.Substring(11));
		int slot = (MatchManager.instance.quarter - 1) * 3 + pos;
		BasketPlayer caster = BasketTeam.me.onControl ?? BasketTeam.me.players[0];
		_this.enable = false;
		Stats.currentTeam.cardsUsed[slot] = 1;
		MatchManager.instance.onCard(caster.descriptor.id, (byte)BasketTeam.me.id, pos, (int)_this.userValue);
	}

	private void onTalent(newCharacter _this) {
		int pos = int.Parse(_this.name.Substring(11)) - 3;
		BasketPlayer player = m_talented[pos];
		_this.enable = false;
		MatchManager.instance.onTalent(player.descriptor.id, (byte)BasketTeam.me.id, pos, player.id, (int)_this.userValue);
	}
}
