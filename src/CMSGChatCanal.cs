using UnityEngine;

/// <summary>
/// Linea del canal publico: el lobby la reparte a todos, tambien al que la envia, con su userID
/// </summary>
[NetMessage(927)]
public class CMSGChatCanal : CMSGBase
{
	public uint m_user_id;
	public string m_msg_chat;

	public CMSGChatCanal() : base()
	{
	}

	//RECIBE
	public override void process(CNetwork _net)
	{
		if (chatGC.instance != null && Stats.chatOn == true)
			chatGC.instance.addChatLine(m_user_id, m_msg_chat);
	}

	//ENVIA
	public void sendValues(string _msg_chat)
	{
		m_msg_chat = _msg_chat;
		send(false);
	}
}
