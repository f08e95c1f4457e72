using UnityEngine;

/// <summary>
/// Cambio de estado de un usuario del lobby: 0 se fue, 203 latencia alta, otro valor estado normal
/// </summary>
[NetMessage(928)]
public class CMSGChatAccion : CMSGBase
{
	public uint m_user_id;
	public byte m_state;

	public CMSGChatAccion() : base()
	{
	}

	//RECIBE
	public override void process(CNetwork _net)
	{
		chatUserInfo user = chatGC.getUserByID(m_user_id);
		if (m_state == 0)
			chatGC.removeUser(m_user_id);
		else if (user != null)
		{
			user.state = m_state;
			if (user.slotChat != null)
				user.slotChat.updateLatency(user);
		}
	}

	//ENVIA: avisa al lobby de que nuestra latencia paso (o bajo de) 250 ms
	public static void latencia(bool _high)
	{
		CMSGChatAccion m = CNetwork.getMessage<CMSGChatAccion>();
		m.m_user_id = Stats.userID;
		m.m_state = (byte)(_high ? 203 : 1);
		m.send(false);
	}
}
