using UnityEngine;

/**
 * State, el equipo descansa.
 */
public class TeamTimeOut : State<BasketTeam> {
	#region Singleton.
    private static TeamTimeOut m_instance = new TeamTimeOut();
    public static TeamTimeOut instance{get{return m_instance;}}
    #endregion    
	
    /**
    * Al entrar cada jugador vuelve a su posición original.
    */
    override public void Enter(BasketTeam _team){
		// Only the first five players are repositioned, so the team must hold at least five; the x
		// coordinate is mirrored by the team's direction so both sides use the same layout.
		Vector3[] home = TacticLibrary.instance.get(2,1);
		for(int i=0; i<5; i++){
			Vector3 pos = home[i];
			pos.x *= _team.direction;
			_team.players[i].target = pos;
			_team.players[i].stateMachine.changeState(PlayerGoOut.instance,1);
		}
    }    
}
