using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class Consola : MonoBehaviour
{	
	private TextMesh		m_tm;
	private float			m_nextRefresh;
	private List<string>	m_lines = new List <string> ();

	private void Start()
	{
		m_tm = this.gameObject.GetComponent<TextMesh>();
		m_tm.text = string.Empty;
		
		Application.RegisterLogCallback(LogCallback);
		
		m_nextRefresh = Time.realtimeSinceStartup + 0.5f;
	}

	private void OnDisable ()
	{
		Application.RegisterLogCallback(null);
	}
	
	private void Update ()
	{
		if(Time.realtimeSinceStartup > m_nextRefresh)
			refresh();
		
		if(Stats.useConsole || Application.isWebPlayer)
		{
			if(Input.GetKeyDown(KeyCode.F1))
				renderer.enabled = !renderer.enabled;
		}
	}

	public void LogCallback(string condition, string stackTrace, LogType type)
	{
		// Do no over pint on the game
		m_nextRefresh = Time.realtimeSinceStartup + 0.5f;
		
		string [] lines = condition.Split ('\n');
		foreach(string item in lines)
		{
			if (m_lines.Count > Stats.maxChatLines)
				m_lines.RemoveAt(0);
			
			m_lines.Add (item);
		}

		refresh();
		
		#if UNITY_WEBPLAYER
		if(type != LogType.Log)
		{
			#if !UNITY_EDITOR
			Stats.reportBug(condition, stackTrace);
			#endif
		}

		#endif
	}

	private void refresh ()
	{
		StringBuilder str = new StringBuilder();
		foreach (string item in m_lines)
		    str.AppendLine(item);

		if(MatchManager.instance != null && BasketCourt.ball != null)
		{
			float fps = 1f / Time.smoothDeltaTime;
			m_tm.text = MatchManager.instance.stateMachine.current + " " + fps.ToString("#,##0.0") + " Ball: " + BasketCourt.ball.stateMachine.current + "\n";
			if(MatchManager.instance.attackingTeam != null)
				m_tm.text += "Atacking team -> " + MatchManager.instance.attackingTeam.id + " side " + MatchManager.instance.attackingTeam.side + "\n";
			if(BasketTeam.me != null && BasketTeam.me.onControl != null)
				m_tm.text += "Equipo Me -> " + BasketTeam.me.id + "/" + BasketTeam.me.teamID + "(" + BasketTeam.me.stateMachine.current + ")" + " onControl " + BasketTeam.me.onControl + "(" + BasketTeam.me.onControl.stateMachine.current + ")" + "\n";
			if(BasketTeam.you != null && BasketTeam.you.onControl != null)
				m_tm.text += "Equipo You -> " + BasketTeam.you.id + "/" + BasketTeam.you.teamID + "(" + BasketTeam.you.stateMachine.current + ")" + " onControl " + BasketTeam.you.onControl + "(" + BasketTeam.you.onControl.stateMachine.current + ")" + "\n";
			m_tm.text += str.ToString();
		}
		else
		{
			m_tm.text = str.ToString();
		}
	}
}
