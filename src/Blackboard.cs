/*
 * Keeps per-possession allowances for the CPU brain in one shared instance: two global counters
 * (dribbles and handball passes) and three five-slot arrays indexed 0–4 (steal attempts, block
 * attempts and delayed defensive reactions). Callers check or consume an allowance during a
 * possession, and OnEndPossesion refills everything. Between resets the values only go down,
 * unless a Set method writes them. AntiFrustration is a separate score check that reads none of
 * these counters.
 */
using UnityEngine;
using System;

class Blackboard
{
	public Blackboard()
	{	}

	static private Blackboard m_instance = new Blackboard();
	static public Blackboard instance
	{
		get {	return m_instance;	}
	}

	//
	// CPU Brain
	// PossessionSimulation
	//
	private const int NumDribbling = 2;
	private int m_AllowedDribblingTimes = NumDribbling;
	public int allowedDribblingTimes { get { return m_AllowedDribblingTimes; } }
	/// <summary>
	/// Checks and consumes in one call. Starting from 2, it returns true twice, then false until
	/// OnEndPossesion refills the counter.
	/// </summary>
	public bool isDribblingAllowed ()
	{
		if(m_AllowedDribblingTimes > 0)
		{
			--m_AllowedDribblingTimes;
			return true;
		}

		return false;
	}

	private const int NumHandballPassess = 2;
	private int m_AllowedHandballPassess = NumHandballPassess;
	public int allowedHandballPassess { get { return m_AllowedHandballPassess; } }
	/// <summary>
	/// Follows the same consume-on-check rule as isDribblingAllowed, with its own budget of two
	/// passes.
	/// </summary>
	public bool isHandballPassAllowed ()
	{
		if(m_AllowedHandballPassess > 0)
		{
			--m_AllowedHandballPassess;
			return true;
		}
			
		return false;
	}

	private const int NumStealsAttempted = 2;
	/// <summary>
	/// There is one slot for each index 0–4, and any other index throws IndexOutOfRangeException in
	/// every accessor below.
	/// </summary>
	private int[] m_AllowedStealsAttempted = new int[5]{NumStealsAttempted, NumStealsAttempted, NumStealsAttempted, NumStealsAttempted, NumStealsAttempted};
	public int GetAllowedStealAttempts (int idx)
	{
		return m_AllowedStealsAttempted[idx];
	}
	public void SetAllowedStealAttempts (int idx, int newValue)
	{
		m_AllowedStealsAttempted[idx] = newValue;  
	}
	/// <summary>
	/// Only reads the slot, so a caller must call ConsumeStealAttempt separately. A Set to zero or
	/// below makes this false.
	/// </summary>
	public bool isStealAllowed (int idx)  
	{  
		return m_AllowedStealsAttempted[idx] > 0;
	}
	public void ConsumeStealAttempt (int idx)
	{
		// Stops at zero, so the count never goes negative through this method.
		if(m_AllowedStealsAttempted[idx] > 0)
			--m_AllowedStealsAttempted[idx];
	}
	
	private const int NumBlocksAttempted = 2;
	private int[] m_AllowedBlocksAttempted = new int[5]{NumBlocksAttempted, NumBlocksAttempted, NumBlocksAttempted, NumBlocksAttempted, NumBlocksAttempted};
	public int GetAllowedBlockAttempts (int idx)
	{
		return m_AllowedBlocksAttempted[idx];
	}
	public void SetAllowedBlockAttempts (int idx, int newValue)
	{
		m_AllowedBlocksAttempted[idx] = newValue;  
	}
	public bool isBlockAllowed (int idx)  
	{  
		return m_AllowedBlocksAttempted[idx] > 0;
	}
	public void ConsumeBlockAttempt (int idx)
	{
		if(m_AllowedBlocksAttempted[idx] > 0)
			--m_AllowedBlocksAttempted[idx];
	}

	private const int NumDefDelayedReactions = 2;
	/// <summary>
	/// Each slot starts at 2, but OnEndPossesion refills the slots with random values instead.
	/// </summary>
	private int[] m_DefDelayedReaction = new int[5]{NumDefDelayedReactions, NumDefDelayedReactions, NumDefDelayedReactions, NumDefDelayedReactions, NumDefDelayedReactions};
	public int GetDefDelayedReaction (int idx)
	{
		return m_DefDelayedReaction[idx];
	}
	public void SetDefDelayedReaction (int idx, int newValue)
	{
		m_DefDelayedReaction[idx] = newValue;  
	}
	public bool isDefDelayedReactioApplied (int idx)  
	{  
		return m_DefDelayedReaction[idx] > 0;
	}
	public void ConsumeDefDelayedReaction (int idx)
	{
		if(m_DefDelayedReaction[idx] > 0)
			--m_DefDelayedReaction[idx];
	}

	//
	// AntiFrustration
	//
	private bool m_FrustrationAllowed = true;
	public bool activeFrustation { get { return m_FrustrationAllowed; } set { m_FrustrationAllowed = value; } }

	private const int AntiFrustrationThreshold = 5;
	/// <summary>
	/// Works only in pve mode, where it is true when the score difference computed for the CPU team
	/// against the player team exceeds 5. For example, 6 gives true and 5 gives false. Every other
	/// mode returns false.
	/// </summary>
	public bool AntiFrustration(BasketTeam _playerTeam, BasketTeam _cpuTeam)
	{
		if(Stats.gameMode == Mode.pve)
        {
	       	int Diff = Utils.ScoreDifference(_cpuTeam, _playerTeam);
            return Diff > AntiFrustrationThreshold;
        }
        
        return false;
	}
	
	//
	// Generico
	//
	public void OnEndPossesion ()
	{
		m_AllowedDribblingTimes = NumDribbling;
		m_AllowedHandballPassess = NumHandballPassess;
		
		for (int idx = 0; idx < 5; ++idx)
			m_AllowedStealsAttempted[idx] = NumStealsAttempted;
		
		for (int idx = 0; idx < 5; ++idx)
			m_AllowedBlocksAttempted[idx] = NumBlocksAttempted;
		
		// The int overload of Random.Range excludes its upper bound, so each slot gets 1 or 2.
		for (int idx = 0; idx < 5; ++idx)
			m_DefDelayedReaction[idx] = UnityEngine.Random.Range(1, 3);
	}
}
