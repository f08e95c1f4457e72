/// <summary>
/// Currencies passed to Utils.currency and to the shop's buy buttons.
/// </summary>
public enum Coins
{
	Bitoons,
	Duddies,
	Exp
}
