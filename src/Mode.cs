/// <summary>
/// Game modes; the in-match chat shows only when Stats.gameMode is online.
/// </summary>
public enum Mode
{
	none,
	online,
	pve,
	tutorial
}
