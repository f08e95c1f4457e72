using UnityEngine;
using System.Collections.Generic;
using System.Reflection;


/// <summary>
/// Maps each PlayerStates id to the singleton state whose class carries a NetState attribute, so
/// states sent over the network can be rebuilt by id.
/// </summary>
public class StateFactory{

	private static StateFactory m_instance;
	private Dictionary<PlayerStates,State<BasketPlayer>> m_states = new Dictionary<PlayerStates, State<BasketPlayer>>();


	public StateFactory()
	{

		// Obtenemos los tipos que hay en el ensamblado actual
		foreach (var item in Assembly.GetExecutingAssembly().GetTypes())
		{
			// De cada item vemos si tiene el atributo asociado a un estado del net
			var attributes = item.GetCustomAttributes(typeof(NetState), true);
			if (attributes.Length>0)
			{
				var net_state = (attributes[0] as NetState).id;
				// 0 es el estado inválido
				if (net_state != PlayerStates.None)
				{
					// si no existe metemos esa combinación id-estado
					if (!m_states.ContainsKey(net_state))
					{
						// Each tagged class must expose a static property named "instance", or
						// this call throws.
						m_states.Add(net_state, item.GetProperty("instance").GetValue(null,null) as State<BasketPlayer>);
					}
					else
					{
						// On a duplicate id the first class found keeps the slot and the later one
						// is only logged.
						MyDebug.Log("EL id "+net_state+" ya existe en "+m_states[net_state]+" y se repite en "+item);
					}
				}
			}
		}
	}

	public static StateFactory instance
	{
		get 
		{
			if (m_instance == null) m_instance = new StateFactory();
			return m_instance;
		}
	}


	public State<BasketPlayer> getById(PlayerStates _state)
	{
		if (m_states.ContainsKey(_state)) return (m_states[_state]);
		MyDebug.LogError("Error al poner el estado "+_state);
		return null;
	}

	/// <summary>
	/// Linear reverse lookup; an unregistered state gives PlayerStates.None.
	/// </summary>
	public PlayerStates getByState(State<BasketPlayer> _state)
	{
		foreach (KeyValuePair<PlayerStates, State<BasketPlayer>> item in m_states)
		{
			if (item.Value == _state) return item.Key;
		}
		return PlayerStates.None;
	}

}
