/*
 * Defines the wire ids and message classes for chat and for the play-by-play arbitration of a
 * networked basketball match. Each class is tagged with a NetMessage attribute carrying its id,
 * holds public fields that make up its payload, and overrides process to apply a received message
 * to MatchManager, player and ball state machines, effects or the chat UI. Most classes also have
 * a sender method that fills the fields and calls send when CNetwork.connected is true; offline,
 * many instead set result fields themselves and call process directly, so the local game follows
 * the same path as a received reply. Several senders set MatchManager.waitResp to true, and the
 * matching process clears it, as do a few receive-only handlers. CMSGARBShot keeps static fields
 * that CMSGARBNearShot and CMSGARBShotFT also write, so whichever message ran last decides their
 * values.
 */
using UnityEngine;
using CustomLog;
using System;

/// <summary>
/// Ids de los mensajes que no lo llevan escrito (los demas usan 901-921, 1001-1020 y 12xx)
/// </summary>
public enum NetMessages : ushort
{
    /// <summary>
    /// Set explicitly to 925, so the next member implicitly takes 926.
    /// </summary>
    CMSGCHATLISTACONECTADOS = 925,
    CMSGCHATPRIVADO,
    /// <summary>
    /// Members from here on take consecutive values starting at 1220, so CMSGARB_SHOTJUMP ends up
    /// as 1240. Inserting, removing or reordering a member shifts the id of every member after it,
    /// and with it the id each attribute below sends and expects.
    /// </summary>
    CMSGARB_BALLOUT = 1220,
    CMSGARB_BEGINGAME,
    CMSGARB_BLOCKJUMP,
    CMSGARB_CHANGESTATE,
    CMSGARB_COURTBACK,
    CMSGARB_DRIBLING,
    CMSGARB_ENDPOSESSION,
    CMSGARB_FREETHROW,
    CMSGARB_GETBALL,
    CMSGARB_JUMPHITBALL,
    CMSGARB_MODIFY,
    CMSGARB_NEARSHOT,
    CMSGARB_PASS,
    CMSGARB_PICKBALL,
    CMSGARB_REBOUND,
    CMSGARB_RECEIVEPASS,
    CMSGARB_RESTART,
    CMSGARB_SCORE,
    CMSGARB_SHOT,
    CMSGARB_SHOTFT,
    CMSGARB_SHOTJUMP
}

/// <summary>
/// Receive-only list of connected chat users. Each record is parsed straight from m_buffer inside
/// process instead of into fields.
/// </summary>
[NetMessage((ushort)NetMessages.CMSGCHATLISTACONECTADOS)]  //CMSGChatListaConectados
public class CMSGChatListaConectados : CMSGBase
{
    /// <summary>
    /// Number of user records to read from m_buffer. Zero reads nothing but still refreshes the
    /// user list.
    /// </summary>
    public ushort m_total_conectados;
    public CBinaryReader m_buffer;

    public override void process(CNetwork _net)
    {
        Debug.Log("m_total_conectados " + m_total_conectados);

        // Each pass consumes exactly one record in a fixed field order. A read that is added,
        // dropped or reordered misaligns this record and every one after it.
        for (int i = 0; i < m_total_conectados; i++)
        {
            chatUserInfo _cui = new chatUserInfo();

            _cui.userID = m_buffer.ReadUInt32();
            _cui.teamID = m_buffer.ReadUInt32();
            _cui.userName = m_buffer.ReadString().ToUpper();        // lo ponemos en caps por defecto
            _cui.level = m_buffer.ReadInt16();
            // Unlike the other string reads, this one passes a length argument of 3.
            _cui.teamName = m_buffer.ReadString(3);
            _cui.state = m_buffer.ReadByte();
            _cui.userType = m_buffer.ReadUInt16();
            _cui.rep = m_buffer.ReadUInt16();
            _cui.weeklyTourney = m_buffer.ReadUInt16();
            _cui.division = m_buffer.ReadUInt16();
            _cui.posicion = m_buffer.ReadUInt32();
            _cui.pwp = m_buffer.ReadUInt16();
            // The payload carries wins and losses, but the record stores wins and total games. For
            // example, 7 wins and 3 losses give matchesWon 7 and matches 10.
            uint wins = m_buffer.ReadUInt32();
            uint losses = m_buffer.ReadUInt32();
            _cui.matchesWon = wins;
            _cui.matches = losses + wins;

            // C# evaluates operands left to right, so the first of the two strings read becomes
            // the text before the space. The joined result is upper-cased like userName.
            _cui.teamNameLarge = (m_buffer.ReadString() + " " + m_buffer.ReadString()).ToUpper();

            // Called statically with false for every record, so users are stored even when no chat
            // screen instance exists. The UI is then refreshed once after the loop instead of once
            // per user.
            chatGC.addUser(_cui, false);
        }

        if (chatGC.instance != null) chatGC.instance.updateUsers(false);
    }
}


[NetMessage((ushort)NetMessages.CMSGCHATPRIVADO)]  //CMSGChatPrivado
public class CMSGChatPrivado : CMSGBase
{
    public uint m_canal_id;
    public uint m_destinatario;
    public string m_msg_chat;

    public override void process(CNetwork _net)
    {
        // An incoming line is shown only when a chat screen exists and chat is switched on. The
        // false flag marks it as received, unlike the true used in sendValues for the local user's
        // own lines.
        if (chatGC.instance != null && Stats.chatOn == true)
            chatGC.instance.addPrivateLine(m_destinatario, m_msg_chat, false);
    }

    public void sendValues(uint _destinatario, string _msg_chat)
    {
        // The channel is always set to 1 here.
        m_canal_id = 1;
        m_destinatario = _destinatario;
        m_msg_chat = _msg_chat;

        // Sending depends only on Stats.chatOn and not on CNetwork.connected.
        if (Stats.chatOn==true)
            send();

        // The line is echoed locally whenever a chat screen exists, even when chatOn is false and
        // nothing was sent.
        if (chatGC.instance != null)
            chatGC.instance.addPrivateLine(m_destinatario, _msg_chat, true);

    }
}

[NetMessage((ushort)NetMessages.CMSGARB_BALLOUT)]   //CMSGARBBallOut
public class CMSGARBBallOut : CMSGBase
{
    public Vector3 m_ballPos;
    public byte m_gameState;
    public byte m_looseBallTeam;

    public override void process(CNetwork _net)
    {
        MyDebug.LogWarning("RECIBO: CMSGARBBALLOUT gameState " + m_gameState + " looseBallTeam " + m_looseBallTeam);
        // Releases the wait flag before the match manager reacts to the ball going out.
        MatchManager.waitResp = false;
        MatchManager.instance.onBallOut(m_looseBallTeam, m_ballPos);
    }
        
    /// <summary>
    /// Only m_ballPos is filled. m_looseBallTeam and m_gameState keep whatever values the instance
    /// already holds, and the offline call to process passes them on as they are.
    /// </summary>
    public void sendData( Vector3 ballPosition, bool cpu)
    {
        m_ballPos = ballPosition;
        MyDebug.LogWarning("ENVIO: CMSGARBBALLOUT ");
        if (CNetwork.connected == true)
            send(cpu);
        else
            process(CNetwork.instance);
    }
}

[NetMessage((ushort)NetMessages.CMSGARB_BEGINGAME)]    //CMSGARBBeginGame
public class CMSGARBBeginGame : CMSGBase
{
    public int     m_timeStamp;

    public override void process(CNetwork _net)
    {
        MyDebug.LogWarning("RECIBE: CMSGARBBeginGame");
        MatchManager.instance.onBeginGame(m_timeStamp);
    }
    
    /// <summary>
    /// Sends only when connected. Offline nothing is processed, so onBeginGame is not called from
    /// here, and m_timeStamp is not filled by this method.
    /// </summary>
    public void sendData()
    {
        MyDebug.LogWarning("ENVIA: CMSGARBBeginGame");
        if (CNetwork.connected == true)
            send();
    }
}

[NetMessage((ushort)NetMessages.CMSGARB_BLOCKJUMP)] //CMSGARBBlockJump
public class CMSGARBBlockJump : CMSGBase
{
    public byte m_blocker;
    public byte m_success;
    public Vector3 m_ballPos;
    public Vector3 m_ballSpeed;
    public ushort m_effect;
    public byte m_affected;

    public override void process(CNetwork _net)
    {
        MyDebug.LogWarning("RECIBE: CMSGARBBlockJump " + m_blocker + " m_receiver " + m_success + " m_ballPos " + m_ballPos + " m_ballSpeed " + m_ballSpeed);

        BasketPlayer _net_blocker = MatchManager.instance.getPlayerByID(m_blocker);

        // An effect id of 0 means no effect. When m_affected is 0 the effect targets id 0; when it
        // is 1 it targets the blocker's descriptor id, but only if the blocker was found. Any
        // other value plays no effect.
        if (m_effect != 0)
        {
            if (m_affected == 0)
                effectManager.doEffect(EffectGC.type.court, m_effect, new int[] { 0 }, 2);
            else if (m_affected == 1 && _net_blocker != null)
                effectManager.doEffect(EffectGC.type.court, m_effect, new int[] { _net_blocker.descriptor.id }, 2);
        }

        // 0xff means the block failed, and the blocker goes through PlayerBlockJump via
        // sendMessage(false). Every other value, including the offline 0xfc, plays the successful
        // block state with argument 2.
        if (m_success == 0xff)
        {
            _net_blocker.stateMachine.changeState(PlayerBlockJump.instance.sendMessage(false), 0);
        }
        else
        {
            _net_blocker.stateMachine.changeState(PlayerBlockJumpDo.instance, 2);
        }
    }

    public void sendData(byte _player, Vector3 _position)
    {
        m_blocker = _player; 
        m_ballPos = _position;
        // Unit direction from the blocker to the current ball owner. For example, a blocker at
        // (0,0,0) and an owner at (3,0,4) give (0.6,0,0.8).
        m_ballSpeed = (BasketCourt.ball.owner.position - MatchManager.instance.getPlayerByID(m_blocker).position).normalized;
                
        MyDebug.LogWarning("ENVIA: CMSGARBBlockJump " + m_blocker + " BlockerPos(" + m_ballPos + " cpuSend " + MatchManager.instance.getPlayerByID(m_blocker).cpuSend + ")");

        if (CNetwork.connected == true)
            send(MatchManager.instance.getPlayerByID(m_blocker).cpuSend);
        else
        {
            // Offline, the block is treated as a success, because 0xfc is not 0xff. The direction
            // is scaled to length 6, so (0.6,0,0.8) becomes (3.6,0,4.8) before process runs.
            m_success = 0xfc;
            m_ballSpeed = m_ballSpeed * 6;
            process(CNetwork.instance);
        }
    }
}

[NetMessage((ushort)NetMessages.CMSGARB_CHANGESTATE)]   //CMSGARBChangeState
public class CMSGARBChangeState : CMSGBase
{
    public byte m_id;
    public ushort m_state;
    public short m_x;
    public short m_z;
    public short m_hx;
    public short m_hz;
    public int m_parm;

    public override void process(CNetwork _net)
    {
        // State id 0 is ignored.
        if (m_state == 0)
            return;

        // Remote state changes are ignored entirely in pve mode.
        if (Stats.gameMode == Mode.pve)
            return;

        BasketPlayer bp = MatchManager.instance.getPlayerByID(m_id);

        if (bp != null)
        {
            // Only players driven by the network may take a remotely sent state. A local player is
            // left untouched and an error is logged.
            if (bp.net == false)
            {
                MyDebug.LogError("ATENCION el jugador " + m_id + " no esta controla por red y le intenta poner el estado " + (PlayerStates)m_state);
                return;
            }
            State<BasketPlayer> _state = StateFactory.instance.getById((PlayerStates)m_state);

            if (_state == null)
            {
                MyDebug.LogError("ATENCION el estado " + (PlayerStates)m_state + " no esta registrado.");
                return;
            }
            // The parameter is applied to the state object before changeState, so the state sees
            // it when entered.
            _state.setParam(bp, m_parm);

            // Coordinates travel as thousandths in a short, for example m_x 12345 becomes 12.345.
            // The short range therefore limits positions to about ±32.767.
            Vector3 _position = new Vector3(m_x / 1000f, 0, m_z / 1000f);
            Vector3 _target = new Vector3(m_hx / 1000f, 0, m_hz / 1000f);
            
            // If the state machine refuses the change, the target and position are kept as next
            // values instead of being lost.
            if(bp.stateMachine.changeState(_state, 1)==false)
            {
                bp.stateMachine.nextTarget = _target;
                bp.stateMachine.nextPosition = _position;
            }
           
            // The target is updated whether or not the state change was accepted.
            bp.target = _target;

            // Only states flagged as position-critical correct the position. The correction
            // happens only when the local and remote positions differ by more than 4.5, the square
            // root of 20.25.
            if (_state.criticalPosition)
            {
                if ((bp.position - _position).sqrMagnitude > 20.25f)
                {
                    // Moves 60% of the way toward the remote position instead of snapping. For
                    // example, local (0,0,0) and remote (6,0,0): the squared distance 36 exceeds
                    // 20.25, so the player moves to (3.6,0,0).
                    bp.position = bp.position * 0.4f + _position * 0.6f;
                }
            }
        }
    }

    public void sendData(BasketPlayer _player, State<BasketPlayer> _state, int _parm)
    {
        m_id = _player.id;
        // The state is sent as its factory id, which the receiver maps back through
        // StateFactory.getById.
        m_state = (ushort)StateFactory.instance.getByState(_state);
        // Positions are scaled by 1000 and cast to short, so each coordinate must stay within
        // about ±32.767 to round-trip.
        m_x = (short)(_player.position.x * 1000);
        m_z = (short)(_player.position.z * 1000);
        m_hx = (short)(_player.target.x * 1000);
        m_hz = (short)(_player.target.z * 1000);
        m_parm = _parm;
        if (CNetwork.connected == true)
            send();
    }
}

[NetMessage((ushort)NetMessages.CMSGARB_COURTBACK)]     //CMSGARBCourtBack
public class CMSGARBCourtBack : CMSGBase
{
    public byte m_teamCourtBack;

    public override void process(CNetwork _net)
    {
        MyDebug.Log(" RECIBO: CMSGARBCourtBack - TEAM " + m_teamCourtBack);
        // Clears the wait flag and lets the match manager handle the back-court event for the
        // given team.
        MatchManager.waitResp = false;
        MatchManager.instance.onBackCourt(m_teamCourtBack);
    }

    /// <summary>
    /// Unlike most senders here, this one calls send without checking CNetwork.connected and has no
    /// local process path.
    /// </summary>
    public void sendData(byte _teamID)
    {
        m_teamCourtBack = _teamID;

        MyDebug.Log("ENVIA: CMSGARBCourtBack " + m_teamCourtBack);
        send();
    }
}

[NetMessage((ushort)NetMessages.CMSGARB_DRIBLING)]  //CMSGARBDribling
public class CMSGARBDribling : CMSGBase
{
    public byte m_dribling;
    public byte m_dribled;

    public override void process(CNetwork _net)
    {
        MyDebug.LogWarning("RECIBE: CMSGARBDribling " + m_dribling + " " + m_dribled);
        // Both player lookups are null-checked. The dribbling player enters PlayerDriblingDo with
        // argument 2, and the dribbled player enters PlayerDribled with argument 1.
        BasketPlayer player = MatchManager.instance.getPlayerByID(m_dribling);

        if (player != null)
        {
            player.stateMachine.changeState(PlayerDriblingDo.instance, 2);
        }

        player = MatchManager.instance.getPlayerByID(m_dribled);

        if (player != null)
        {
            player.stateMachine.changeState(PlayerDribled.instance, 1);
        }
    }

    public void sendData(byte _feint, byte _feinted)
    {
        m_dribling = _feint;
        m_dribled = _feinted;
        MyDebug.LogWarning("ENVIA: CMSGARBDribling " + m_dribling + " " + m_dribled);

        // The dribbling player's cpuSend flag is passed to send.
        if (CNetwork.connected == true)
            send(MatchManager.instance.getPlayerByID(_feint).cpuSend);
        else
        {
            process(CNetwork.instance);
        }
    }
}

[NetMessage((ushort)NetMessages.CMSGARB_ENDPOSESSION)]  //CMSGARBEndPosesion
public class CMSGARBEndPosesion : CMSGBase
{
    public byte m_teamLoose;

    /// <summary>
    /// Receive-only: clears the wait flag and ends possession for the given team.
    /// </summary>
    public override void process(CNetwork _net)
    {
        MatchManager.waitResp = false;
        MatchManager.instance.onEndPosession(m_teamLoose);
    }
}

[NetMessage((ushort)NetMessages.CMSGARB_FREETHROW)] //CMSGARBFreeThrow
public class CMSGARBFreeThrow : CMSGBase
{
    public float X1;
    public float X2;
    public float X3;
    public float Z;
    public float X_Shooter;

    public int m_gameState;

    /// <summary>
    /// Handling a received free throw only logs. None of the fields are applied.
    /// </summary>
    public override void process(CNetwork _net)
    {
        MyDebug.LogWarning("RECIBE: CMSGARBFreeThrow ");
    }
}

[NetMessage((ushort)NetMessages.CMSGARB_GETBALL)]   //CMSGARBGetBall
public class CMSGARBGetBall : CMSGBase
{
    public byte m_id;
    public int m_possesionTime;
    public int m_quarterTime;
    public int m_GameTime;

    public override void process(CNetwork _net)
    {
        MyDebug.LogWarning("RECIBO: CMSGARBGetBall  " + m_id + " RemotePosesionTime " + (m_possesionTime - CNetwork.latTime) + " LocalPosesionTime " + MatchManager.instance.posesionTime);
        // Both clocks are reduced by CNetwork.latTime to make up for transit delay. For example, a
        // remote possession time of 24000 with latTime 150 becomes 23850. m_GameTime is not read
        // here.
        MatchManager.instance.posesionTime = m_possesionTime - CNetwork.latTime;
        MatchManager.instance.currentTime = m_quarterTime - CNetwork.latTime;
    }

    /// <summary>
    /// Only m_id is filled. On the offline path, process runs with the time fields as the instance
    /// already holds them.
    /// </summary>
    public void sendData(byte _target)
    {
        m_id = _target;
        MyDebug.LogWarning("ENVIO: CMSGARBGetBall  " + m_id + " _target ");

        if (CNetwork.connected == true)
            send(MatchManager.instance.getPlayerByID(m_id).cpuSend);
        else
        {
            process(CNetwork.instance);
        }
    }
}

[NetMessage((ushort)NetMessages.CMSGARB_JUMPHITBALL)]   //CMSGARBJumpHitBall
public class CMSGARBJumpHitBall : CMSGBase
{
    public int m_timeStamp;
    public byte m_saca;
    public byte m_recibe;
    public byte m_gameState;
    public byte m_teamType;

    public override void process(CNetwork _net)
    {
        // Releases the wait flag that sendData sets. Offline, sendData sets the flag and this
        // clears it straight away.
        MatchManager.waitResp = false;

        MyDebug.LogWarning("RECIBE: CMSGARBJumpHitBall saca " + m_saca + " recibe " + m_recibe);

        // The sender's network time becomes the quarter length time.
        MatchManager.instance.quarterLengthTime = m_timeStamp;
        BasketPlayer _pla1 = MatchManager.instance.getPlayerByID(m_saca);
        BasketPlayer _pla2 = MatchManager.instance.getPlayerByID(m_recibe);
        // The team of the receiving player becomes the attacking team before the jumper's state is
        // set.
        MatchManager.instance.attackingTeam = _pla2.team;

        // The jumper plays the jump-ball tap toward the receiver, then the match switches to
        // MatchPlay.
        _pla1.stateMachine.changeState(PlayerJumpBallDo.instance.setValues(_pla2), 2);
        MatchManager.instance.stateMachine.changeState(MatchPlay.instance, 0);
    }

    public void sendData(byte _player, byte _target, byte _exito)
    {
        MatchManager.waitResp = true;
        // Captures CNetwork.netTime at send time; process later stores it as the quarter length
        // time.
        m_timeStamp = CNetwork.netTime;
        m_saca = _player;
        m_recibe = _target;
        // The success argument travels in m_gameState, which process does not read.
        m_gameState = _exito;

        MyDebug.LogWarning("ENVIA: CMSGARBJumpHitBall saca " + m_saca + " recibe " + m_recibe);

        if (CNetwork.connected == true)
            send(MatchManager.instance.getPlayerByID(_player).cpuSend);
        else
        {
            process(CNetwork.instance);
        }
    }
}

[NetMessage((ushort)NetMessages.CMSGARB_MODIFY)]    //CMSGARBModify
public class CMSGARBModify : CMSGBase
{
    public byte m_mod_type;
    public byte m_player;
    public byte m_controlled;

    /// <summary>
    /// Handling a received modify message only logs.
    /// </summary>
    public override void process(CNetwork _net)
    {
        MyDebug.LogWarning("RECIBE: CMSGARBModify");
    }

    /// <summary>
    /// Sends only when connected, using the affected player's cpuSend flag. There is no offline
    /// path.
    /// </summary>
    public void sendData(byte _mod_type, byte _player, byte _controlled)
    {
        m_mod_type = _mod_type;
        m_player = _player;
        m_controlled = _controlled;
        MyDebug.LogWarning("ENVIA: CMSGARBModify");

        if (CNetwork.connected == true)
            send(MatchManager.instance.getPlayerByID(_player).cpuSend);
    }
}


[NetMessage((ushort)NetMessages.CMSGARB_NEARSHOT)]    //CMSGARBNearShot
public class CMSGARBNearShot : CMSGBase
{
    public byte m_penalty_points;
    public byte m_board;
    public byte m_shoter;
    public byte m_shotType;

    public override void process(CNetwork _net)
    {
        MyDebug.LogWarning("RECIBE: CMSGARBNearShot " + m_penalty_points + " board " + m_board + " shoter " + m_shoter + " shotType " + m_shotType);
        MatchManager.waitResp = false;
        // Stores the board flag, points and shooter descriptor in the static fields of
        // CMSGARBShot, where they stay until another shot message overwrites them.
        CMSGARBShot.useBoard = m_board == 1;
        CMSGARBShot.m_puntos = m_penalty_points;

        BasketPlayer _player = MatchManager.instance.getPlayerByID(m_shoter);
        CMSGARBShot.m_actorDescriptor = _player.descriptor;

        // Zero points sets the attacking basket's tap flag; any other value clears it.
        if (m_penalty_points == 0)
        {
            _player.team.attackBasket.setTap(true);
        }
        else
        {
            _player.team.attackBasket.setTap(false);
        }
    }

    public void sendData(byte _shoter, byte _value)
    {
        MatchManager.waitResp = true;
        m_shoter = _shoter;
        // The same value is sent as both the shot type and the points.
        m_shotType = m_penalty_points = _value;

        MyDebug.LogWarning("ENVIA: CMSGARBNearShot " + m_shoter + " " + m_shotType);

        if (CNetwork.connected == true)
            send(MatchManager.instance.getPlayerByID(_shoter).cpuSend);
        else
        {
            // Offline, the points are forced to 0, so local processing always sets the tap flag.
            m_penalty_points = 0;
            process(CNetwork.instance);
        }
    }
}

[NetMessage((ushort)NetMessages.CMSGARB_PASS)]  //CMSGARBPass
public class CMSGARBPass : CMSGBase
{
    public byte m_sender;
    public byte m_receiver;
    public byte m_passType;
    public byte m_success;

    public override void process(CNetwork _net)
    {
        MyDebug.LogWarning("RECIBE: CMSGARBPass m_sender " + m_sender + " m_recibe " + m_receiver + " m_success " + m_success);
        MatchManager.waitResp = false;
        BasketPlayer _sender = MatchManager.instance.getPlayerByID(m_sender);
        BasketPlayer _receiver = MatchManager.instance.getPlayerByID(m_receiver);

        // A network-driven sender plays the pass with the success flag. For a local sender, only a
        // failed pass (m_success 0) has an effect.
        if (_sender.net)
        {
            _sender.stateMachine.changeState(PlayerMakePass.instance.setValues(_receiver, m_success == 1), 2);
        }
        else
        {
            if (m_success == 0)
            {
                // If the receiver already holds the ball, its velocity is boosted by 1.5 and the
                // ball is freed.
                if (_receiver.haveBall)
                {
                    BasketCourt.ball.rigidbody.velocity = BasketCourt.ball.rigidbody.velocity * 1.5f;
                    BasketCourt.ball.stateMachine.changeState(BallFree.instance, 0);
                }
                MyDebug.Log("Pone a recebiber en PlayerWaitLost.instance " + _receiver.name);
                // On a failed pass the ball is freed and the receiver is put into PlayerWaitLost.
                BasketCourt.ball.stateMachine.changeState(BallFree.instance, 0);
                _receiver.stateMachine.changeState(PlayerWaitLost.instance, 1);
            }
        }
    }

    public void sendData(byte _sender, byte _receiver)
    {
        MatchManager.waitResp = true;
        m_sender = _sender;
        m_receiver = _receiver;

        // The log shows m_success as the instance already held it, because sendData does not set
        // it before this line.
        MyDebug.LogWarning("ENVIA: CMSGARBPass m_sender " + m_sender + " m_recibe " + m_receiver + " m_success " + m_success);

        if (CNetwork.connected == true)
            send(MatchManager.instance.getPlayerByID(m_sender).cpuSend);
        else
        {
            // Offline, the pass always succeeds, so a local sender takes no action in process
            // beyond clearing the wait flag.
            m_success = 1;
            process(CNetwork.instance);
        }
    }
}

[NetMessage((ushort)NetMessages.CMSGARB_PICKBALL)]  //CMSGARBPickBall
public class CMSGARBPickBall : CMSGBase
{
    public byte m_id;

    public override void process(CNetwork _net)
    {
        MyDebug.LogWarning("RECIBE: CMSGARBPickBall  " + m_id);
        MatchManager.waitResp = false;

        // The player is looked up and put into PlayerPickBallDo with argument 2; no null check
        // guards this.
        BasketPlayer _player = MatchManager.instance.getPlayerByID(m_id);
        _player.stateMachine.changeState(PlayerPickBallDo.instance, 2);
    }

    public void sendData(byte _targetID)
    {
        m_id = _targetID;
        
        MyDebug.LogWarning("ENVIA: CMSGARBPickBall  " + m_id);

        if (CNetwork.connected == true)
            send(MatchManager.instance.getPlayerByID(m_id).cpuSend);
        else
            process(CNetwork.instance);
    }
}

[NetMessage((ushort)NetMessages.CMSGARB_REBOUND)]  //CMSGARBRebound
public class CMSGARBRebound : CMSGBase
{
    public byte m_rebounder;
    public byte m_teamType;
    public Vector3 m_ball_pos;
    public Vector3 m_ball_dir;
    public float m_max_dist;

    public override void process(CNetwork _net)
    {
        MyDebug.LogWarning("RECIBE: CMSGARBRebound m_rebounder " + m_rebounder + " BallPos(" + m_ball_pos + ") Speed(" + m_ball_dir +")");
        MatchManager.waitResp = false;
        // Values below 10 are player ids, and a player takes the rebound. Anything from 10 up,
        // such as the offline 0xff, only moves the ball.
        if (m_rebounder < 10)
        {
            BasketPlayer _net_rebounder = MatchManager.instance.getPlayerByID(m_rebounder);
            BasketCourt.ball.doRebound(_net_rebounder.position);

            // A different team-mate who had control is put back into PlayerWait, and the rebounder
            // becomes the team's controlled player.
            if (_net_rebounder.team.onControl != null && _net_rebounder.team.onControl != _net_rebounder)
            {
                _net_rebounder.team.onControl.stateMachine.changeState(PlayerWait.instance, 0);
            }
            _net_rebounder.team.onControl = _net_rebounder;
            _net_rebounder.stateMachine.changeState(PlayerRebound.instance, 2);
        }
        else
        {
            //Sólo afectará a la bola
            BasketCourt.ball.doHit(m_ball_pos, m_ball_dir);
            // A no ser que no haya pasado un rebote
            if (MatchManager.instance.stateMachine.current == MatchPlay.instance || MatchManager.instance.stateMachine.current == MatchFreeThrow.instance)
            {
                // Our team always returns to TeamPlay. The other team does so only when it is not
                // network-driven, since a network-driven team gets its state remotely.
                BasketTeam.me.stateMachine.changeState(TeamPlay.instance, 0);
                if (BasketTeam.you.net == false)
                    BasketTeam.you.stateMachine.changeState(TeamPlay.instance, 0);
            }
        }
    }

    public void sendData( Vector3 ballPos, Vector3 ballDir, bool cpu)
    {
        MatchManager.waitResp = true;
        // Rebounder and team type always go out as 0, with a fixed maximum distance of 4.
        m_rebounder = 0;
        m_teamType = 0;
        m_ball_pos = ballPos;
        m_ball_dir = ballDir;
        m_max_dist = 4;

        MyDebug.LogWarning("ENVIA: CMSGARBRebound m_rebounder " + m_rebounder + " BallPos(" + m_ball_pos + ") Speed(" + m_ball_dir +")");
        
        if (CNetwork.connected == true)
            send(cpu);
        else
        {
            // Offline, 0xff selects the ball-only branch in process, so no player takes the
            // rebound locally.
            m_rebounder = 0xff;
            process(CNetwork.instance);
        }
    }
}

[NetMessage((ushort)NetMessages.CMSGARB_RECEIVEPASS)] //CMSGARBReceivePass
public class CMSGARBReceivePass : CMSGBase
{
    public byte m_recibe;
    public byte m_gameState;
    public byte m_lastGameState;
    public byte m_teamType;
    public override void process(CNetwork _net)
    {
        MyDebug.LogWarning("RECIBE: CMSGARBReceivePass m_gameState " + m_gameState + " m_lastGameState " + m_lastGameState);
        MatchManager.waitResp = false;
        // Game state 3 leaves the match state machine as it is; any other value switches to
        // MatchPlay.
        if (m_gameState != 3)
            MatchManager.instance.stateMachine.changeState(MatchPlay.instance, 0);
    }

    /// <summary>
    /// Only the receiver is filled. m_gameState is logged and sent as the instance already holds
    /// it.
    /// </summary>
    public void sendData( byte _targetID)
    {
        m_recibe = _targetID;

        MyDebug.LogWarning("ENVIA: CMSGARBReceivePass CourtState = " + m_gameState);

        if (CNetwork.connected == true)
            send(MatchManager.instance.getPlayerByID(m_recibe).cpuSend);
        else
        {
            process(CNetwork.instance);
        }
    }
}

[NetMessage((ushort)NetMessages.CMSGARB_RESTART)]   //CMSGARBRestart
public class CMSGARBRestart : CMSGBase
{
    public int     m_timeStamp;
    public byte    m_fixed_position;
    public byte    m_scape_allowed;

    /// <summary>
    /// Receiving a restart has no effect.
    /// </summary>
    public override void process(CNetwork _net)
    {

    }
}

[NetMessage((ushort)NetMessages.CMSGARB_SCORE)]  //CMSGARBScore
public class CMSGARBScore : CMSGBase {
    public byte m_points;
    public byte m_teamScore;
    public byte m_remainingFT;
    public override void process(CNetwork _net)
    {
        MyDebug.LogWarning("RECIBE: CMSGARBScore " + m_points + " m_teamScore " + m_teamScore);
        // Credits m_points to the team given by m_teamScore.
        MatchManager.instance.onScore(m_teamScore, m_points);
    }
    
    public void sendData(bool cpu)
    {
        MyDebug.LogWarning("ENVIA: CMSGARBScore "+cpu);

        if (CNetwork.connected == true)
            send(cpu);
        else
        {
            // Offline, the points are forced to 2. m_teamScore is left as the instance already
            // holds it.
            m_points = 2;
            process(CNetwork.instance);
        }
     }
}

[NetMessage((ushort)NetMessages.CMSGARB_SHOT)]  //CMSGARBShot
public class CMSGARBShot : CMSGBase
{
    public byte m_shoter;
    public byte m_points;
    /// <summary>
    /// Static and shared with CMSGARBNearShot and CMSGARBShotFT, so it holds the points of
    /// whichever of those messages ran last. It starts at 2.
    /// </summary>
    static public byte m_puntos = 2;
    public byte m_shotType;
    public byte m_board;
    public sbyte m_forceY;
    public ushort m_effectBola;
    public ushort m_effect;
    public byte m_affected;
    static public bool useBoard;
    /// <summary>
    /// Static descriptor of the last player who shot, written by all three shot messages.
    /// </summary>
    static public teamDescriptor.playerDescriptor m_actorDescriptor;
    /// <summary>
    /// Holds an upward force that process could not apply because the ball was not yet in the
    /// BallShot state.
    /// </summary>
    static public float m_staticForceY;
    
    public override void process(CNetwork _net)
    {
        MyDebug.LogWarning("RECIBE: CMSGARBShot " + m_shoter + " m_penalty_points " + m_points + " forceY " + m_forceY + " m_effect " + m_effect + " m_affected " + m_affected);
        MatchManager.waitResp = false;
        // Si es un taponazo le envía los puntos al actor (0)
        // Si le entran los puntos al jugador que remataba
        useBoard = m_board == 1;
        
        BasketPlayer _player = MatchManager.instance.getPlayerByID(m_shoter);
        m_actorDescriptor = _player.descriptor;
        // Reset on every shot, so a force stored by an earlier shot is not carried over.
        m_staticForceY = 0;

        // Zero points marks a missed or blocked shot, and m_forceY is pushed onto the ball. The
        // force is applied now if the ball is already in BallShot; otherwise it is stored in
        // m_staticForceY.
        if (m_points == 0)
        {
            m_puntos = 0;

            if (BasketCourt.ball.stateMachine.current == BallShot.instance)
                BasketCourt.ball.rigidbody.AddForce(new Vector3(0f, m_forceY, 0f));
            else
                m_staticForceY = m_forceY;

            _player.team.attackBasket.setTap(true);
        }
        else
        {
            _player.team.attackBasket.setTap(false);
            m_puntos = m_points;
        }

        // Only network-driven shooters are animated here. Shot type 0, 1 or 2 picks the animation,
        // and any other value changes no state.
        if (_player.net)
        {
            switch (m_shotType)
            {
                case 0:
                    _player.stateMachine.changeState(PlayerShot.instance, 1);
                    break;
                case 1:
                    _player.stateMachine.changeState(PlayerFadeAway.instance, 1);
                    break;
                case 2:
                    _player.stateMachine.changeState(PlayerHook.instance, 1);
                    break;
            }
        }

        if (m_effectBola != 0)
        {
            effectManager.doEffect(EffectGC.type.court, m_effectBola, new int[] { 0 }, 2);
        }
        if (m_effect != 0)
        {
            // An affected value of 255 targets -3; any other value targets the shooter's
            // descriptor id.
            if (m_affected == 255)
                effectManager.doEffect(EffectGC.type.court, m_effect, new int[] { -3 }, 2);
            else
                effectManager.doEffect(EffectGC.type.court, m_effect, new int[] { _player.descriptor.id }, 2);
        }
    }

    public void sendData(byte _shoter, float _penalty, byte _shotType)
    {        
        MatchManager.waitResp = true;
        m_shoter = _shoter;
        // The fractional penalty is scaled by 20 and truncated to a byte. For example, 0.1 gives
        // 2, and 0.149 gives 2.98, which truncates to 2.
        m_points = (byte)(_penalty*20);
        m_shotType = _shotType;

        MyDebug.LogWarning("ENVIA: CMSGARBShot " + m_shoter + " m_penalty_points " + m_points);

        if (CNetwork.connected == true)
            send(MatchManager.instance.getPlayerByID(_shoter).cpuSend);
        else
        {
            // Offline, the points are forced to 0, so local processing always takes the zero-point
            // branch.
            m_points = 0;
            process(CNetwork.instance);
        }
    }
}

[NetMessage((ushort)NetMessages.CMSGARB_SHOTFT)]    //CMSGARBShotFT
public class CMSGARBShotFT : CMSGBase
{
    public byte m_shoter;
    public byte m_points;
    public Vector3 m_desviation;

    public override void process(CNetwork _net)
    {
        MyDebug.LogWarning("RECIBE: CMSGARBShotFT m_shoter " + m_shoter + " m_points " + m_points);

        BasketPlayer _player = MatchManager.instance.getPlayerByID(m_shoter);
        CMSGARBShot.m_actorDescriptor = _player.descriptor;
        // Writes the shared static points and shooter descriptor used by CMSGARBShot.
        CMSGARBShot.m_puntos = m_points;

        if (m_points == 0)
        {
            _player.team.attackBasket.setTap(true);
        }
        else
        {
            _player.team.attackBasket.setTap(false);
        }

        if (_player.net)
        {
            // Only a network-driven shooter is moved into the free-throw shot state.
            _player.stateMachine.changeState(PlayerControlFreeThrowCBShot.instance, 1);
        }
    }

    public void sendData(byte _shoter)
    {
        m_shoter = _shoter;
        // Always sends 0 points, so on the offline path process always sets the tap flag.
        m_points = 0;

        MyDebug.LogWarning("ENVIA: CMSGARBShotFT m_shoter " + m_shoter + " m_points " + m_points);

        if (CNetwork.connected == true)
            send(MatchManager.instance.getPlayerByID(_shoter).cpuSend);
        else
        {
            process(CNetwork.instance);
        }
    }
} 

[NetMessage((ushort)NetMessages.CMSGARB_SHOTJUMP)]  //CMSGARBShotJump
public class CMSGARBShotJump : CMSGBase
{
    public byte m_shoter;

    public override void process(CNetwork _net)
    {
        MyDebug.LogWarning("RECIBE: CMSGARBShotJump " + m_shoter);

        BasketPlayer _player = MatchManager.instance.getPlayerByID(m_shoter);
        // Only a network-driven shooter is moved into PlayerShotJump, with argument 0.
        if (_player.net)
        {
            _player.stateMachine.changeState(PlayerShotJump.instance, 0);
        }
    }

    public void sendData(byte _shoter)
    {
        m_shoter = _shoter;

        MyDebug.LogWarning("ENVIA: CMSGARBShotJump " + m_shoter);
        if (CNetwork.connected == true)
            send(MatchManager.instance.getPlayerByID(_shoter).cpuSend);
        else
        {
            process(CNetwork.instance);
        }
    }
} 

/// <summary>
/// Per-match counters with no behaviour. The empty constructor leaves every field at 0, the
/// per-quarter and total points are int, and most per-category counts are bytes limited to 0–255.
/// </summary>
public class quarterStats
{
    public int m_points;
    public int m_pointsQ1;
    public int m_pointsQ2;
    public int m_pointsQ3;
    public int m_pointsQ4;
    public Byte m_free_throw_attempted;
    public Byte m_free_throw_made;
    public Byte m_two_points_attempted;
    public Byte m_two_points_made;
    public Byte m_three_points_attempted;
    public Byte m_three_points_made;
    public Byte m_total_rebounds;
    public Byte m_total_assists;
    public Byte m_total_recovers;
    public Byte m_total_turnovers;
    public Byte m_total_fouls;
    public Byte m_total_blocks;
    public int m_rating;
    public int m_BestPlayerID;
    public Byte m_BestPlayerPoints;
    public Byte m_BestPlayerRebounds;
    public Byte m_BestPlayerAssists;
    public int m_BestPlayerRating;

    public quarterStats()
    {

    }
}
