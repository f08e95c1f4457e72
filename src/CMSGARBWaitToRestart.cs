/*
 * Puts one player into the wait-to-restart state. sendData stores the waiter's ID and then either
 * sends the message or, when not connected, runs process locally. process looks the player up and
 * makes its team the attacking team. It then turns the player toward that team's attack basket and
 * switches it to PlayerWaitToRestartCB.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// Host informa al CPU que el tipo dejo de hacer prompt
/// </summary>
[NetMessage(1210)]
public class CMSGARBWaitToRestart : CMSGBase
{
    public int m_PosTime;
    public byte m_waiter;
    public byte m_attackingTeam;

    public CMSGARBWaitToRestart()
        : base()
    {
    }

    //RECIBE!
    public override void process(CNetwork _net)
    {
        BasketPlayer player = MatchManager.instance.getPlayerByID(m_waiter);
        MyDebug.Log("RECIBO: CMSGARBWaitToRestart " + player.name);
        // The attacking team is taken from the waiter's own team.
        MatchManager.instance.attackingTeam = player.team;
        player.lookAt(player.team.attackBasket.position, true, false);
        player.stateMachine.changeState(PlayerWaitToRestartCB.instance);
    }

    /// <summary>
    /// Envia el CMSG por la red
    /// </summary>
    /// <param name="waiter">Ejecutante</param>
    public void sendData(byte waiter)
    {
        m_waiter = waiter;
        // When offline, process runs on this same instance, so local play goes through the same
        // state change. The log line is written in both cases, after the send or the local call.
        if (CNetwork.connected)
        {
            send(false);
        }
        else
        {
            //Llamo al IA
            process(CNetwork.instance);
        }
        MyDebug.Log("ENVIO: CMSGARBWaitToRestart " + m_waiter);
    }
}
