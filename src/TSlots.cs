/// <summary>
/// One prize of a chestball: its kind (1 player, 2 cloth, 5 card, 101 duddies...) and the id of the model won.
/// </summary>
public struct TSlots
{
	public int slotType;
	public int slotModel;
}
