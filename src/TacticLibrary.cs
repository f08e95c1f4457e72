/*
 * Holds three lists of five-point formations, loaded once from the "Tacticas" resource and chosen
 * by a type number: 0 offensive, 1 defensive, 2 other. Callers read positions by type and index.
 * newTactic grows a list by copying it into a longer array.
 */
using System;
using UnityEngine;

[Serializable]
public class TacticLibrary : ScriptableObject {

	static TacticLibrary m_instance = null;

	public static TacticLibrary instance
	{
		get {
			if (m_instance == null)
			{
				m_instance = (TacticLibrary) Resources.Load("Tacticas",typeof(TacticLibrary));
			}
			return m_instance;
		}
	}

	public Tactica[] m_ofensivas;
	public Tactica[] m_defensivas;
	public Tactica[] m_otras;

	[Serializable]
	public class Tactica
	{
		public Vector3[] m_posiciones = new Vector3[5];

		public void Init()
		{
			// The default formation puts the five points 2 units apart along x, from 4 to -4.
			m_posiciones[0]=new Vector3(4f,0f,0f);
			m_posiciones[1]=new Vector3(2f,0f,0f);
			m_posiciones[2]=new Vector3(0f,0f,0f);
			m_posiciones[3]=new Vector3(-2f,0f,0f);
			m_posiciones[4]=new Vector3(-4f,0f,0f);
		}
	}

	public void Init()
	{
		if (m_ofensivas == null || m_ofensivas.Length == 0)
		{
			m_ofensivas = new Tactica[1];
		}
		if (m_defensivas == null || m_defensivas.Length == 0)
		{
			m_defensivas = new Tactica[1];
		}
		if (m_otras == null || m_otras.Length == 0)
		{
			m_otras = new Tactica[1];
		}
		// Slot 0 of each list is always overwritten, even when the list already had entries.
		m_ofensivas[0] = new Tactica();
		m_ofensivas[0].Init();
		m_defensivas[0] = new Tactica();
		m_defensivas[0].Init();
		m_otras[0] = new Tactica();
		m_otras[0].Init();
	}

	public int numTactics(int _type)
	{
		return (getArray(_type).Length);
	}
	
	public Vector3[] get(int _type,int _id)
	{
		return getArray(_type)[_id].m_posiciones;
	}

	public Tactica[] getArray(int _t)
	{
		switch (_t)
		{
		case 0:	return m_ofensivas;
		case 1: return m_defensivas;
		case 2: return m_otras;
		}
		return null;
	}

	public int setArray(int _t,Tactica[] _tac)
	{
		switch (_t)
		{
		case 0:	m_ofensivas = _tac;	break;
		case 1: m_defensivas = _tac;	break;
		case 2: m_otras = _tac;	break;
		}
		return _tac.Length;
	}

	public int newTactic(int _t)
	{
		Tactica[] tacs = getArray(_t);
		Tactica[] tacsCp = new Tactica[tacs.Length+1];
		int i;
		for (i=0;i<tacs.Length;i++)
		{
			tacsCp[i] = tacs[i];
		}
		tacsCp[i] = new Tactica();
		tacsCp[i].Init();
		// setArray returns the new length, so subtracting one gives the new tactic's index; e.g. 3
		// tactics become 4 and 3 is returned.
		return setArray(_t,tacsCp)-1;
	}
}
