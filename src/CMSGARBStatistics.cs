/*
 * Applies the end-of-quarter team statistics that the host reports to the two shared quarterStats
 * objects held in finPartidoGC. process creates m_home and m_away on first use and then chooses
 * which one takes the message's HomeTeam block. When the local BasketTeam.me has id 0, m_home
 * takes it; otherwise m_away does, and the AwayTeam block goes to the other object. Totals are
 * copied as sent. Points for each quarter are worked out as the running total minus the quarters
 * already stored. The value of MatchManager.instance.quarter at the moment the message arrives
 * decides which quarter slot is written.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// Host informa los STATS al terminar el quarter.
/// </summary>
[NetMessage(1216)]
public class CMSGARBStatistics : CMSGBase
{
    /// <summary>
    /// Estadisticas del Home Team
    /// </summary>
    public byte m_HomeTeam_points = 0;
    /// <summary>
    /// The counters are bytes, so each value the host sends must fit in 0–255.
    /// </summary>
    public byte m_HomeTeam_free_throw_attempted = 0;
    public byte m_HomeTeam_free_throw_made = 0;
    public byte m_HomeTeam_two_points_attempted = 0;
    public byte m_HomeTeam_two_points_made = 0;
    public byte m_HomeTeam_three_points_attempted = 0;
    public byte m_HomeTeam_three_points_made = 0;
    public byte m_HomeTeam_total_rebounds = 0;
    public byte m_HomeTeam_total_assists = 0;
    public byte m_HomeTeam_total_recovers = 0;
    public byte m_HomeTeam_total_turnovers = 0;
    public byte m_HomeTeam_total_fouls = 0;
    public byte m_HomeTeam_total_blocks = 0;
    /// <summary>
    /// The ratings and the best player ID travel as full ints, unlike the byte counters around
    /// them.
    /// </summary>
    public int m_HomeTeam_rating = 0;
    public int m_HomeTeam_BestPlayerID = 0;
    public byte m_HomeTeam_BestPlayerPoints = 0;
    public byte m_HomeTeam_BestPlayerRebounds = 0;
    public byte m_HomeTeam_BestPlayerAssists = 0;
    public int m_HomeTeam_BestPlayerRating = 0;
    /// <summary>
    /// Estadisticas del Away Team
    /// </summary>
    public byte m_AwayTeam_points = 0;
    public byte m_AwayTeam_free_throw_attempted = 0;
    public byte m_AwayTeam_free_throw_made = 0;
    public byte m_AwayTeam_two_points_attempted = 0;
    public byte m_AwayTeam_two_points_made = 0;
    public byte m_AwayTeam_three_points_attempted = 0;
    public byte m_AwayTeam_three_points_made = 0;
    public byte m_AwayTeam_total_rebounds = 0;
    public byte m_AwayTeam_total_assists = 0;
    public byte m_AwayTeam_total_recovers = 0;
    public byte m_AwayTeam_total_turnovers = 0;
    public byte m_AwayTeam_total_fouls = 0;
    public byte m_AwayTeam_total_blocks = 0;
    public int m_AwayTeam_rating = 0;
    public int m_AwayTeam_BestPlayerID = 0;
    public byte m_AwayTeam_BestPlayerPoints = 0;
    public byte m_AwayTeam_BestPlayerRebounds = 0;
    public byte m_AwayTeam_BestPlayerAssists = 0;
    public int m_AwayTeam_BestPlayerRating = 0;
    
    public CMSGARBStatistics()
        : base()
    {
    }

    //RECIBE!
    public override void process(CNetwork _net)
    {
        // Both objects are created lazily and then reused by every later message. That reuse is
        // what lets the quarter deltas below read the points stored by earlier quarters.
        if (finPartidoGC.m_home == null)
        {
            finPartidoGC.m_home = new quarterStats();
        }
        if (finPartidoGC.m_away == null)
        {
            finPartidoGC.m_away = new quarterStats();
        }

        quarterStats qs_team0 = null;
        quarterStats qs_team1 = null;
        // Local team id 0 sends the HomeTeam fields to m_home and the AwayTeam fields to m_away.
        // Any other id swaps the targets.
        if (BasketTeam.me.id == 0)
        {
            qs_team0 = finPartidoGC.m_home;
            qs_team1 = finPartidoGC.m_away;
        }
        else
        {
            qs_team0 = finPartidoGC.m_away;
            qs_team1 = finPartidoGC.m_home;
        }

        // m_points always holds the cumulative score reported by the host, not the quarter's share
        // of it.
        qs_team0.m_points = this.m_HomeTeam_points;
        // Quarter 1 needs no subtraction, because the cumulative total is already the quarter
        // score.
        if (MatchManager.instance.quarter == 1)
        {
            qs_team0.m_pointsQ1 = this.m_HomeTeam_points;
        }
        if (MatchManager.instance.quarter == 2)
        {
            // Example: 20 points stored for Q1 and a total of 45 now gives m_pointsQ2 = 45 - 20 =
            // 25.
            qs_team0.m_pointsQ2 = this.m_HomeTeam_points - qs_team0.m_pointsQ1;
        }
        if (MatchManager.instance.quarter == 3)
        {
            // Continuing the example, a total of 70 gives 70 - (20 + 25) = 25. The result is only
            // right if Q1 and Q2 were stored by earlier messages in this order.
            qs_team0.m_pointsQ3 = this.m_HomeTeam_points - (qs_team0.m_pointsQ1 + qs_team0.m_pointsQ2);
        }
        if (MatchManager.instance.quarter == 4)
        {
            // A quarter value outside 1–4 writes no per-quarter slot, so only m_points and the
            // other totals change.
            qs_team0.m_pointsQ4 = this.m_HomeTeam_points - (qs_team0.m_pointsQ1 + qs_team0.m_pointsQ2 + qs_team0.m_pointsQ3);
        }

        // The remaining counters are cumulative copies with no split by quarter.
        qs_team0.m_free_throw_attempted = this.m_HomeTeam_free_throw_attempted;
        qs_team0.m_free_throw_made = this.m_HomeTeam_free_throw_made;
        qs_team0.m_two_points_attempted = this.m_HomeTeam_two_points_attempted;
        qs_team0.m_two_points_made = this.m_HomeTeam_two_points_made;
        qs_team0.m_three_points_attempted = this.m_HomeTeam_three_points_attempted;
        qs_team0.m_three_points_made = this.m_HomeTeam_three_points_made;
        qs_team0.m_total_rebounds = this.m_HomeTeam_total_rebounds;
        qs_team0.m_total_assists = this.m_HomeTeam_total_assists;
        qs_team0.m_total_recovers = this.m_HomeTeam_total_recovers;
        qs_team0.m_total_turnovers = this.m_HomeTeam_total_turnovers;
        qs_team0.m_total_fouls = this.m_HomeTeam_total_fouls;
        qs_team0.m_total_blocks = this.m_HomeTeam_total_blocks;
        qs_team0.m_rating = this.m_HomeTeam_rating;
        qs_team0.m_BestPlayerID = this.m_HomeTeam_BestPlayerID;
        qs_team0.m_BestPlayerPoints = this.m_HomeTeam_BestPlayerPoints;
        qs_team0.m_BestPlayerRebounds = this.m_HomeTeam_BestPlayerRebounds;
        qs_team0.m_BestPlayerAssists = this.m_HomeTeam_BestPlayerAssists;
        qs_team0.m_BestPlayerRating = this.m_HomeTeam_BestPlayerRating;

        // The other team gets the same cumulative-minus-earlier-quarters treatment, using the
        // AwayTeam fields.
        qs_team1.m_points = this.m_AwayTeam_points;
        if (MatchManager.instance.quarter == 1)
        {
            qs_team1.m_pointsQ1 = this.m_AwayTeam_points;
        }
        if (MatchManager.instance.quarter == 2)
        {
            qs_team1.m_pointsQ2 = this.m_AwayTeam_points - qs_team1.m_pointsQ1;
        }
        if (MatchManager.instance.quarter == 3)
        {
            qs_team1.m_pointsQ3 = this.m_AwayTeam_points - (qs_team1.m_pointsQ1 + qs_team1.m_pointsQ2);
        }
        if (MatchManager.instance.quarter == 4)
        {
            qs_team1.m_pointsQ4 = this.m_AwayTeam_points - (qs_team1.m_pointsQ1 + qs_team1.m_pointsQ2 + qs_team1.m_pointsQ3);
        }
        qs_team1.m_free_throw_attempted = this.m_AwayTeam_free_throw_attempted;
        qs_team1.m_free_throw_made = this.m_AwayTeam_free_throw_made;
        qs_team1.m_two_points_attempted = this.m_AwayTeam_two_points_attempted;
        qs_team1.m_two_points_made = this.m_AwayTeam_two_points_made;
        qs_team1.m_three_points_attempted = this.m_AwayTeam_three_points_attempted;
        qs_team1.m_three_points_made = this.m_AwayTeam_three_points_made;
        qs_team1.m_total_assists = this.m_AwayTeam_total_assists;
        qs_team1.m_total_rebounds = this.m_AwayTeam_total_rebounds;
        qs_team1.m_total_recovers = this.m_AwayTeam_total_recovers;
        qs_team1.m_total_turnovers = this.m_AwayTeam_total_turnovers;
        qs_team1.m_total_fouls = this.m_AwayTeam_total_fouls;
        qs_team1.m_total_blocks = this.m_AwayTeam_total_blocks;
        qs_team1.m_rating = this.m_AwayTeam_rating;
        qs_team1.m_BestPlayerID = this.m_AwayTeam_BestPlayerID;
        qs_team1.m_BestPlayerPoints = this.m_AwayTeam_BestPlayerPoints;
        qs_team1.m_BestPlayerRebounds = this.m_AwayTeam_BestPlayerRebounds;
        qs_team1.m_BestPlayerAssists = this.m_AwayTeam_BestPlayerAssists;
        qs_team1.m_BestPlayerRating = this.m_AwayTeam_BestPlayerRating;
    }
}
