/*
 * Trophy button: becoming selected stops at frame 18, and deselecting plays from frame 9.
 */
using UnityEngine;

public class selectTrophyGC : selectButtonGC
{
	override public bool selected
	{
		get
		{
			return m_selected;
		}
		set
		{
			if (m_selected != value)
			{
				m_selected = value;
				if (m_selected)
				{
					gotoAndStop(18);
				}
				else
				{
					gotoAndPlay(9);
				}
			}
		}
	}
}
