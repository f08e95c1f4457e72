using UnityEngine;
using System;

/// <summary>
/// atributo de red. cualquier atributo que pongamos de este tipo se messagea
/// </summary>
public class NetState : System.Attribute
{
    private PlayerStates m_ID;                       // id de registro del atributo
    public NetState(PlayerStates _ID) { m_ID = _ID; }     // constructor
    public PlayerStates id { get { return m_ID; } }         // getter del id
};




public class State<entity_type> {

	public State(){ 
	}
	public virtual void Enter(entity_type _ett){}
	public virtual void Execute(entity_type _ett){}
	public virtual void Exit(entity_type _ett){}

	public virtual void OnCollisionEnter(entity_type _player,BasketPlayer _other){}
	public virtual void OnTimeout(entity_type _ett){}
	public virtual void OnEvent(entity_type _ett,string _event){}

	public virtual changeableMode changeable { get {return changeableMode.normal;} }
	// Devuelve el parametro que recibe el estado
	public virtual int getParam(entity_type _ett){return 0;}
	// Sete el parametro
	public virtual State<entity_type> setParam(entity_type _ett,int _param){return this;}

	// Los siguientes invariables determnan el comportamiento con red
	// El mensaje de cambio de estado tiene que llegar pase lo que pase
	// true si el mensaje debe llevar un número para cotejar posiciones
	public virtual bool criticalPosition { get { return false; } }
	// true si el mensaje marca un estado que no se puede cancelar por motivos de red
	public virtual bool netOverride { get { return false; } }
	// true si este mensaje tiene conflicto con el estado actual y debe ganar el mensaje
	public virtual bool positionOverride { get { return false; } }

}

/// <summary>
/// Runs the current state and queues a change that the current state refuses, replaying it when
/// that state ends.
/// </summary>
public class StateMachine<entity_type> {

	private bool m_enabled = true;
	[SerializeField]
	private State<entity_type> m_current = null;
	private State<entity_type> m_previous = null;
	private State<entity_type> m_next = null;
	private float m_timeout=0;
	private entity_type m_owner;
	private bool m_useNextTarget = false;
	private Vector3 m_nextTarget = Vector3.zero;
	private Vector3 m_nextPosition = Vector3.zero;

	//--------------------------------------------------------//
	public StateMachine(entity_type _owner ){
		m_owner = _owner;
		m_current = null;
		m_previous = null;
	}
	//--------------------------------------------------------//
	public bool enabled
	{
		get { return m_enabled; }
		set { m_enabled = value; }
	}
	//--------------------------------------------------------//
	public float timeout
	{
		get { return m_timeout; }
		set { m_timeout = value; }
	}
	//--------------------------------------------------------//
	public Vector3 nextTarget
	{
		get { return m_nextTarget; }
		// Targets are flattened to the floor plane, and setting one marks it for use with the
		// queued state.
		set	{ m_nextTarget = value; m_nextTarget.y = 0f; m_useNextTarget = true; }
	}
	//--------------------------------------------------------//
	public Vector3 nextPosition
	{
		get { return m_nextPosition; }
		set { m_nextPosition = value; m_nextPosition.y = 0f; }
	}

	//--------------------------------------------------------//
	public void Update(){

		if (!enabled || m_current == null) return;

		m_current.Execute(m_owner);
		if (timeout > 0) CheckTimeOut();
	}

	//--------------------------------------------------------//
	private void setState(State<entity_type> _state){
		// The parameter is read before Exit and Enter so the value sent reflects the state as
		// requested, not after Enter changes it.
		timeout = 0.0f;
		int param = _state.getParam(m_owner);
		m_previous = m_current;
		m_current = _state;
		if(m_previous != null)
			m_previous.Exit(m_owner);
		m_current.Enter(m_owner);
		// Only locally controlled players broadcast the change, so remote copies do not echo it
		// back.
		if (m_owner is BasketPlayer && ! (m_owner as BasketPlayer).net)
		{
			CNetwork.getMessage<CMSGARBChangeState>().sendData((m_owner as BasketPlayer),m_current as State<BasketPlayer>,param);
		}
	}

	//--------------------------------------------------------//
	public void endState(State<entity_type> _state,int _modo=0){
		// Mode 2 skips the queue entirely and always applies the ending state.
		if (m_next != null && _modo!=2 && m_owner is BasketPlayer)
		{
			State<BasketPlayer> pl = _state as State<BasketPlayer>;
			State<BasketPlayer> next = m_next as State<BasketPlayer>;
			// Estamos intentado sobreescribir m_next con un estado que no es posible
			if (m_next != _state && (pl == PlayerWait.instance || (next != PlayerMoveToOffensivePosition.instance && 
			                                                         next != PlayerMoveToDefensivePosition.instance)))
			{
				// Preferimos el final de estado al que teniamos pendiente
				MyDebug.LogError(m_owner+" pone el encolado "+m_next+" y se desprecia "+_state);
				setState(m_next);
				if (m_useNextTarget)
				{
					if (m_owner is BasketPlayer)
					{
						BasketPlayer p = m_owner as BasketPlayer;
						p.target = nextTarget;
						if (next.criticalPosition)
						{
							// When the gap is over 4.5 units, the player is pulled 60 percent
							// toward the sent position, e.g. from 0 to 10 lands at 6.
							if ((p.position - nextPosition).sqrMagnitude > 4.5f*4.5f)
							{
								p.position = p.position*0.4f + nextPosition * 0.6f;
							}
						}
					}
					m_useNextTarget = false;
				}
				m_next = null;
				return;
			}
		}
		
		
		// Any other queued state is dropped in favour of the ending state.
		if (m_next != null && m_next != _state) 
		{
			// Borramos lo que tenemos pendiente
			MyDebug.LogError(m_owner+" tenia encolado "+m_next+" pero se pone "+_state);
		} 
		m_next = null;
		m_useNextTarget = false;
		setState(_state);
	}

	//--------------------------------------------------------//

	public bool changeState(State<entity_type> _state,int _modo=0){
		// Si estamos desabilitados o ya estamos ahi no hacemos nada
		if (!enabled || m_current==_state) return true;
		// A state whose changeable mode is not normal blocks the change; mode 2 overrides that
		// block.
		if ( _modo!=2 && (m_current != null) && (m_current.changeable != changeableMode.normal ))
		{
			// Mode 0 just refuses; other modes queue the request, except PlayerWait, which is
			// never queued.
			if (_modo!=0 && m_owner is BasketPlayer)
			{
				State<BasketPlayer> pl = _state as State<BasketPlayer>;
				//     Si el que lo manda quiere anular a todos menos este    solo el play lo puede hacer
				if (pl != PlayerWait.instance)
				{
					if (m_next != null && m_owner is BasketPlayer)
					{
						MyDebug.LogWarning("Para "+(m_owner as BasketPlayer)+" se ha despreciado el estado "+m_next+" se encola "+_state);
					}
					m_next = _state;
				}
			}
			// False means the change did not happen now, even if it was queued.
			return (false);
		}
		// Lo borramos porque lo queremos sobreescribir.
		m_next = null;
		setState(_state);
		return true;
	}

	//--------------------------------------------------------//
	private void CheckTimeOut(){
		// Uses TimeManager time rather than Unity time, so timeouts follow whatever scaling that
		// applies.
		timeout -= TimeManager.deltaTime;
		if (timeout <= 0.0f )
		{
			timeout = 0.0f;
			m_current.OnTimeout(m_owner);
		}
	}

	public void Event(string _event)
	{
		if (m_current != null) m_current.OnEvent(m_owner, _event);
	}

	//--------------------------------------------------------//
	public void OnCollisionEnter(BasketPlayer _other)
	{
		if (m_current != null) 
			m_current.OnCollisionEnter(m_owner,_other);
	}

	public void flushNext()
	{
		State<BasketPlayer> next = m_next as State<BasketPlayer>;
		// Only the three control states are dropped from the queue; any other queued state
		// survives.
		if (next == PlayerControlNeutro.instance || next == PlayerControlAttackCB.instance
		    || next == PlayerControlDefend.instance)
			m_next = null;
	}

	public void RevertToPreviousState(byte _mode = 1)
	{
		// Defaults to mode 1, so a blocked revert gets queued instead of lost.
		changeState(m_previous, _mode);
	}

	public State<entity_type> current
	{
		get{return m_current;}
		set{m_current = value;}
	}
	public State<entity_type> previous
	{
		get{return m_previous;}
		set{m_previous = value;}
	}
	
	public State<entity_type> next
	{
		get{return m_next;}
		set{m_next = value;}
	}
}
