/*
 * Reorders BasketTeam.you's player descriptors so that slots 0 to 4 hold the five on court, then
 * sends their ids over the network. Each court slot has a fixed first and second bench slot. A
 * starter who is listed in illPlayerUniqueID, has fouled out, or has fatigue above 5 is swapped
 * with a bench player that qualifies. Swaps happen in place during the loop, so later slots see
 * the roster left by earlier ones. Any exception is logged and stops the rest, while swaps already
 * made are kept.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

internal class CPUSubstitutions
{
    #region Singleton Wizardry
    private static CPUSubstitutions m_instance = new CPUSubstitutions();
    public static CPUSubstitutions instance { get { return m_instance; } }
    #endregion
    //---------------------------------------------------------------

    // Esto cuando la IA reingresa
    public static List<int> illPlayerUniqueID = new List<int>();

    public void CPUSubstitutionManagement()
    {
        try
        {
            // The -1 values are overwritten by the switch on every pass before use.
            int benchIdx0 = -1;
            int benchIdx1 = -1;

            // At least 9 players are needed; with 9 or 10, a bench choice past the last slot falls
            // to the last one.
            if (BasketTeam.you.descriptor.players.Length < 9)
                return;

            // Pairs are 0→5/6, 1→6/5, 2→7/6, 3→8/9 and 4→9/8, so bench slot 6 is a choice for
            // three court slots.
            for (int i = 0; i < 5; i++)
            {
                switch (i)
                {
                    case 0:
                        benchIdx0 = 5;
                        benchIdx1 = 6;
                        break;
                    case 1:
                        benchIdx0 = 6;
                        benchIdx1 = 5;
                        break;
                    case 2:
                        benchIdx0 = 7;
                        benchIdx1 = 6;
                        break;
                    case 3:
                        benchIdx0 = 8;
                        benchIdx1 = 9;
                        break;
                    case 4:
                        benchIdx0 = 9;
                        benchIdx1 = 8;
                        break;
                }
                // With 9 players, both choices for court slot 3 become 8.
                benchIdx0 = Mathf.Min(benchIdx0, BasketTeam.you.descriptor.players.Length - 1);
                benchIdx1 = Mathf.Min(benchIdx1, BasketTeam.you.descriptor.players.Length - 1);


                MyDebug.Log("Player: " + BasketTeam.you.descriptor.players[i] + " fatigue: " + BasketTeam.you.descriptor.players[i].fatige);


                //Reentry applies
                if (illPlayerUniqueID.Contains(BasketTeam.you.descriptor.players[i].id))
                {
                    // A listed player leaves even when both usual bench players have fouled out.
                    // The fallback is one past the larger choice, for example 7 for court slot 0,
                    // clamped to the last slot.
                    if (BasketTeam.you.descriptor.players[benchIdx0].faltas < Stats.numberFaultsPerPlayer)
                    {
                        SwapPlayers(i, benchIdx0);
                    }
                    else if (BasketTeam.you.descriptor.players[benchIdx1].faltas < Stats.numberFaultsPerPlayer)
                    {
                        SwapPlayers(i, benchIdx1);
                    }
                    else
                    {
                        SwapPlayers(i, Mathf.Min(Mathf.Max(benchIdx0, benchIdx1) + 1, BasketTeam.you.descriptor.players.Length - 1));
                    }
                }

                // Foul out
                if (BasketTeam.you.descriptor.players[i].faltas >= Stats.numberFaultsPerPlayer &&
                    BasketTeam.you.descriptor.players[benchIdx0].faltas < Stats.numberFaultsPerPlayer)
                {
                    // These checks read the player now in slot i, which may be the one just
                    // swapped in, while the bench slot may now hold the player just sent out.
                    SwapPlayers(i, benchIdx0);
                }
                else if (BasketTeam.you.descriptor.players[i].faltas >= Stats.numberFaultsPerPlayer &&
                    BasketTeam.you.descriptor.players[benchIdx1].faltas < Stats.numberFaultsPerPlayer)
                {
                    SwapPlayers(i, benchIdx1);
                }

                // Fatigue
                else if (BasketTeam.you.descriptor.players[i].fatige > 5f)
                {
                    // Only a bench player who is less tired than the starter, not fouled out and
                    // not listed as ill is brought in; when both qualify, the first choice wins.
                    if (BasketTeam.you.descriptor.players[benchIdx0].fatige < BasketTeam.you.descriptor.players[i].fatige &&
                        BasketTeam.you.descriptor.players[benchIdx0].faltas < Stats.numberFaultsPerPlayer &&
                        illPlayerUniqueID.Contains(BasketTeam.you.descriptor.players[benchIdx0].id) == false)
                    {
                        SwapPlayers(i, benchIdx0);
                    }
                    else if (BasketTeam.you.descriptor.players[benchIdx1].fatige < BasketTeam.you.descriptor.players[i].fatige &&
                        BasketTeam.you.descriptor.players[benchIdx1].faltas < Stats.numberFaultsPerPlayer &&
                        illPlayerUniqueID.Contains(BasketTeam.you.descriptor.players[benchIdx1].id) == false)
                    {
                        SwapPlayers(i, benchIdx1);
                    }
                }
            }

            // Enviar los cambios
            int[] playerIds = new int[] {
            BasketTeam.you.descriptor.players[0].id
            , BasketTeam.you.descriptor.players[1].id
            , BasketTeam.you.descriptor.players[2].id
            , BasketTeam.you.descriptor.players[3].id
            , BasketTeam.you.descriptor.players[4].id};

            // Sends the five court ids; the other arguments are fixed, twelve -1 values and twelve
            // zero bytes.
            CNetwork.getMessage<CMSGMNGEndTimeOut>().sendData(0, playerIds, new int[12] { -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1 }, new byte[12], true);
        }
        catch (Exception e)
        {
            Debug.LogError("ERROR " + e);
        }
    }

    private void SwapPlayers(int idxOnCourt, int idxBench)
    {
        // Swaps references in descriptor.players only; the BasketPlayer objects on court are not
        // changed here.
        teamDescriptor.playerDescriptor temp = null;
        temp = BasketTeam.you.descriptor.players[idxOnCourt];

        BasketTeam.you.descriptor.players[idxOnCourt] = BasketTeam.you.descriptor.players[idxBench];
        BasketTeam.you.descriptor.players[idxBench] = temp;
    }


}
