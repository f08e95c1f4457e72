/*
 * Keeps a per-player shooting record for BasketTeam.you, keyed by descriptor id, and ranks players
 * by it. The constructor fills the table once, and Update records a miss, a made 2 or a made 3.
 * SortBasketPlayers orders the entries by percentage or 2-point streak and writes up to five
 * players into the caller's array.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

internal class CPUTeamManager
{
    /// <summary>
    /// Runs when the static m_instance field is initialized, so BasketTeam.you must be set up
    /// before instance is first used.
    /// </summary>
    private CPUTeamManager()
    {
        CreateData(BasketTeam.you);
    }

    #region Singleton Wizardry
    private static CPUTeamManager m_instance = new CPUTeamManager();
    public static CPUTeamManager instance { get { return m_instance; } }
    #endregion
    //-----------------------------------------------------------------------


    private Dictionary<int, AI_ITEM> m_dictionary = new Dictionary<int, AI_ITEM>(10);
    /// <summary>
    /// Static guard so the table is filled only once; duplicate ids would make Dictionary.Add
    /// throw.
    /// </summary>
    private static bool m_bOnce = false;
    public enum ORDER
    {
        percentage,
        _2PRow
    }

    /// <summary>
    /// Per-player counts. m_percentage is not set by the constructors and starts at 0.
    /// </summary>
    public class AI_ITEM
    {
        public int m_FG_Attempted;
        public int m_FG_Scored;
        public int m_percentage;
        public int m_2PRow;
        public int m_3PRow;
        public AI_ITEM() : this(0,0,0,0) { }
        public AI_ITEM(int _2P, int _3P, int _FGAttempted, int _FGScored)
        {
            m_2PRow = _2P;
            m_3PRow = _3P;
            m_FG_Attempted = _FGAttempted;
            m_FG_Scored = _FGScored;

        }
    }

    private void CreateData(BasketTeam _team)
    {
        if (!m_bOnce)
        {
            for (int j = 0; j < _team.descriptor.players.Length; ++j)
            {
                m_dictionary.Add(_team.descriptor.players[j].id, new AI_ITEM());
            }
            m_bOnce = true;
        }
    }

    // Note: If the player falls then 0 is the value else 1
    // Points:  2 fails   0
    //          3 fails   0
    //          2         2
    //          3         3
    private void Update2P(BasketPlayer _player, int _value)
    {
        // Ids not in the table are ignored. Attempts rise first, so the division below never
        // divides by zero. Integer math truncates: 3 made of 7 gives 300 / 7 = 42.
        if (m_dictionary.ContainsKey(_player.descriptor.id))
        {
            m_dictionary[_player.descriptor.id].m_FG_Attempted++;
            if (_value == 0)
                m_dictionary[_player.descriptor.id].m_2PRow = 0;
            else
            {
                m_dictionary[_player.descriptor.id].m_2PRow++;
                m_dictionary[_player.descriptor.id].m_FG_Scored++;
            }
            m_dictionary[_player.descriptor.id].m_percentage = (m_dictionary[_player.descriptor.id].m_FG_Scored * 100) / m_dictionary[_player.descriptor.id].m_FG_Attempted;

        }
    }

    // Note: If the player falls then 0 is the value else 1
    // Points:  2 fails   0
    //          3 fails   0
    //          2         2
    //          3         3
    private void Update3P(BasketPlayer _player, int _value)
    {
        // Same as Update2P but for the 3-point streak; a made 3 leaves m_2PRow unchanged.
        if (m_dictionary.ContainsKey(_player.descriptor.id))
        {
            m_dictionary[_player.descriptor.id].m_FG_Attempted++;
            if (_value == 0)
                m_dictionary[_player.descriptor.id].m_3PRow = 0;
            else
            {
                m_dictionary[_player.descriptor.id].m_3PRow++;
                m_dictionary[_player.descriptor.id].m_FG_Scored++;
            }
            m_dictionary[_player.descriptor.id].m_percentage = (m_dictionary[_player.descriptor.id].m_FG_Scored * 100) / m_dictionary[_player.descriptor.id].m_FG_Attempted;

        }
    }

    public void Update(BasketPlayer _player, int _pointType)
    {
        // _pointType 0 is a miss and 2 and 3 are made shots; any other value changes nothing.
        switch (_pointType)
        {
            //0, 0 update 2 and 3
            case 0:
                // A miss counts as one attempt and breaks both streaks.
                Update2P(_player, 0);
                if (m_dictionary.ContainsKey(_player.descriptor.id))
                    m_dictionary[_player.descriptor.id].m_3PRow = 0;
                break;
            case 2:
                Update2P(_player, 1);
                break;
            case 3:
                Update3P(_player, 1);
                break;
            default: break;
        }
    }


    /// <summary>
    /// Only the first five ranked players with demarcacion below 5 are written. Demarcacion d maps
    /// to BasketTeam.you.players[d - 1], so 3 gives index 2. Slots not reached keep their old
    /// contents.
    /// </summary>
    public void SortBasketPlayers(ref BasketPlayer[] players, ORDER _order)
    {
        List<KeyValuePair<int, int>> ranking = new List<KeyValuePair<int, int>>();

        foreach (var item in m_dictionary)
        {
            if (_order == ORDER.percentage)
                ranking.Add(new KeyValuePair<int, int>(item.Value.m_percentage, item.Key));
            else
                ranking.Add(new KeyValuePair<int, int>(item.Value.m_2PRow, item.Key));
        }

        // List.Sort is not stable, so players with equal scores may come in any order.
        ranking.Sort(new MyComparerTMP());
        
        int i = 0;
        foreach (var item in ranking)
        {
            var player = BasketTeam.you.getPlayerByIdUNICO(item.Value);

            if (player != null)
            {
                int demarcacion = player.demarcacion;

                if (demarcacion < 5) 
                {
                    players[i] = BasketTeam.you.players[demarcacion-1]; 
                    if (i >= 4)
                        break;
                    ++i; 
                }
            }
        }
    }

    private class MyComparerTMP : IComparer<KeyValuePair<int, int>>
    {
        public MyComparerTMP() { }

        int IComparer<KeyValuePair<int, int>>.Compare(KeyValuePair<int, int> x, KeyValuePair<int, int> y)
        {
            // Sorts in descending order: x 40 and y 70 give 30, so x sorts after y. The scores are
            // small, so the subtraction cannot overflow.
            return y.Key - x.Key;
        }
    }
}
