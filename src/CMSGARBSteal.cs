/*
 * Carries the outcome of a steal between the host and its peers. sendData fills in the stealer,
 * the robbed player, the ball position and the stealer's targetDir as the ball speed. If the
 * network is connected it sends the message; otherwise it forces m_foul to 253, scales the speed
 * and runs process on the spot. process resolves both players by ID, fires an optional court
 * effect and drops the ball height to 1. It then branches on m_foul to drive the ball and player
 * state machines and the foul counts.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// Host pregunta si se puede robar, le manda la posicion de la pelota
/// </summary>
[NetMessage(1205)]
public class CMSGARBSteal : CMSGBase
{
    /// <summary>
    /// m_stealer and m_stealed are player IDs, resolved through
    /// MatchManager.instance.getPlayerByID.
    /// </summary>
    public byte m_stealer;
    public Vector3 m_ballPos;
    public Vector3 m_ballSpeed;
    public byte m_teamStealer;
    public byte m_foul;
    public byte m_gameState;
    public byte m_stealed;    
    public int m_time_to_repos;
    public int m_shotsAmmount;
    /// <summary>
    /// An m_effect of 0 means no court effect. m_affected picks the effect's target: 0 targets id
    /// 0, 1 targets the stealer, and any other value targets the robbed player.
    /// </summary>
    public ushort m_effect;
    public byte m_affected;
    /// <summary>
    /// m_faltas and m_teamFouls are absolute counts. In the foul cases they overwrite the stealer's
    /// own tally and its team's tally.
    /// </summary>
    public byte m_faltas;
    public byte m_teamFouls;

    public CMSGARBSteal()
        : base()
    {
    }

    //RECIBE
    public override void process(CNetwork _net)
    {
        BasketPlayer player = null;
        MyDebug.LogWarning("RECIBE: CMSGARBSteal TIPO " + m_foul + " el ladron es " + m_stealer + " StealerPos(" + m_ballPos + ") Speed(" + m_ballSpeed + ")");
        // Every m_foul value except 128 clears MatchManager.waitResp; case 128 leaves it as it
        // was.
        if (m_foul != 128)
        {
            //Si entra aca es mentira que sea el oponente del que salio el mensaje (el q lo recibe) porque es el ladron
            MatchManager.waitResp = false;
        }
        player = MatchManager.instance.getPlayerByID(m_stealer);
        // The stealer's descriptor is stored in the static CMSGARBShot.m_actorDescriptor before
        // any branch runs, so every case updates it.
        CMSGARBShot.m_actorDescriptor = player.descriptor;
        BasketPlayer robbed = MatchManager.instance.getPlayerByID(m_stealed);

        if (m_effect != 0)
        {
            // If m_affected is 1 but the stealer did not resolve, control falls through to the
            // robbed-player branch.
            if (m_affected == 0)
            {
                effectManager.doEffect(EffectGC.type.court, m_effect, new int[] { 0}, 2.0f);
            }
            else if (m_affected == 1 && player != null)
            {
                effectManager.doEffect(EffectGC.type.court, m_effect, new int[] { player.descriptor.id}, 2.0f);
            }
            else if (robbed != null)
            {
                effectManager.doEffect(EffectGC.type.court, m_effect, new int[] { robbed.descriptor.id }, 2.0f);
            }
        }

        // The incoming height is replaced with 1.0 before any case uses m_ballPos.
        m_ballPos.y = 1.0f; //Bajo al piso
        // An m_foul value other than 1, 2, 128 or 253 matches no case, so only the effect and
        // ball-height steps run.
        switch (m_foul)
        {
            // Case 1 knocks the ball loose, leaves it with no owner and puts it in BallFoul. A
            // networked stealer then plays PlayerStealDo, while a local one ends back in
            // PlayerControlNeutro. Finally the foul counts are applied and onFoul is called with 0
            // shots.
            case 1:
            {

                BasketCourt.ball.PlayRobo();
                BasketCourt.ball.doHit(m_ballPos, m_ballSpeed);
                BasketCourt.ball.owner = null;
                BasketCourt.ball.stateMachine.changeState(BallFoul.instance);

                if (player.net)
                {
                    player.stateMachine.changeState(PlayerStealDo.instance.setData(m_stealed), 2);
                }
                else
                {
                    player.stateMachine.endState(PlayerControlNeutro.instance);
                }
                player.faltas = m_faltas;
                player.team.descriptor.teamFouls = m_teamFouls;
                MatchManager.instance.onFoul(player, robbed, 0);

                break;
            }
            // Case 2 does the same foul bookkeeping but skips doHit, so the ball is not
            // re-launched. It passes m_shotsAmmount to onFoul.
            case 2:
            {
                MyDebug.Log("ERROR: las faltas con tiros no estan soportadas");
                BasketCourt.ball.PlayRobo();

                BasketCourt.ball.owner = null;
                player.faltas = m_faltas;
                player.team.descriptor.teamFouls = m_teamFouls;
                BasketCourt.ball.stateMachine.changeState(BallFoul.instance);
                MatchManager.instance.onFoul(player, robbed, m_shotsAmmount);
                break;
            }
            // Case 128 changes neither the ball nor the foul counts. Only a networked stealer
            // enters PlayerSteal.
            case 128:
            {
                //El stole del defensor es true repito
                if (player.net)
                {
                    player.stateMachine.changeState(PlayerSteal.instance.setData(m_stealed), 1);
                }
                break;
            }
            // Case 253 is the value sendData sets when offline. The ball is hit with the scaled
            // speed, the stealer always enters PlayerStealDo, and no foul is recorded.
            case 253:
            {
                BasketCourt.ball.PlayRobo();
                //Actualizo la pelota
                BasketCourt.ball.doHit(m_ballPos, m_ballSpeed);
                BasketCourt.ball.owner = null;

                player.stateMachine.changeState(PlayerStealDo.instance.setData(m_stealed), 2);
                break;
            }

        }
    }

    /// <summary>
    /// El robo es homologado valido por el host!
    /// </summary>
    /// <param name="stealer"></param>
    /// <param name="ballPosition"></param>
    public void sendData(byte stealer, byte stealed, Vector3 ballPosition)
    {
        m_stealer = stealer;
        m_stealed = stealed;
        m_ballPos = ballPosition;
        // The speed sent is the stealer's targetDir at the moment of the call, not the ball's own
        // velocity.
        m_ballSpeed = MatchManager.instance.getPlayerByID(m_stealer).targetDir;
        MyDebug.LogWarning("ENVIO: CMSGARBSteal Ladron es " + stealer + " StealerPos(" + m_ballPos + ")");
        if (CNetwork.connected)
        {
            send(MatchManager.instance.getPlayerByID(m_stealer).cpuSend);
        }
        else
        {
            // Offline, the message is processed right away on this same instance. Example: a
            // targetDir of (1,0,0) becomes a hit speed of (6,0,0).
            m_foul = 253;
            m_ballSpeed *= 6.0f;
            process(CNetwork.instance);
        }
    }
}
