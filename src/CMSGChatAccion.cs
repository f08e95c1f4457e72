using UnityEngine;

/// <summary>
/// Cambio de estado de un usuario del lobby: 0 se fue, 203 latencia alta, otro valor estado normal.
/// Si el usuario aun no esta en la lista, el resto del mensaje trae su ficha (como en la lista de
/// conectados) y entra con su linea de aviso.
/// </summary>
[NetMessage(928)]
public class CMSGChatAccion : CMSGBase
{
	public uint m_user_id;
	public byte m_state;
	public CBinaryReader m_buffer;

	public CMSGChatAccion() : base()
	{
	}

	//RECIBE
	public override void process(CNetwork _net)
	{
		chatUserInfo user = chatGC.getUserByID(m_user_id);
		if (m_state == 0)
			chatGC.removeUser(m_user_id);
		else if (user == null && m_buffer.BaseStream.Length > 0)
			chatGC.addUser(readUser(m_buffer), true);
		else if (user != null)
		{
			user.state = m_state;
			if (user.slotChat != null)
				user.slotChat.updateLatency(user);
		}
	}

	static chatUserInfo readUser(CBinaryReader _r)
	{
		chatUserInfo u = new chatUserInfo();
		u.userID = _r.ReadUInt32();
		u.teamID = _r.ReadUInt32();
		u.userName = _r.ReadString().ToUpper();
		u.level = _r.ReadInt16();
		u.teamName = _r.ReadString(3);
		u.state = _r.ReadByte();
		u.userType = _r.ReadUInt16();
		u.rep = _r.ReadUInt16();
		u.weeklyTourney = _r.ReadUInt16();
		u.division = _r.ReadUInt16();
		u.posicion = _r.ReadUInt32();
		u.pwp = _r.ReadUInt16();
		u.matchesWon = _r.ReadUInt32();
		u.matches = _r.ReadUInt32() + u.matchesWon;
		u.teamNameLarge = (_r.ReadString() + " " + _r.ReadString()).ToUpper();
		return u;
	}

	//ENVIA: avisa al lobby de que nuestra latencia paso (o bajo de) 250 ms
	public static void latencia(bool _high)
	{
		CMSGChatAccion m = CNetwork.getMessage<CMSGChatAccion>();
		m.m_user_id = Stats.userID;
		m.m_state = (byte)(_high ? 203 : 1);
		m.m_buffer = null;
		m.send(false);
	}
}
