/*
 * Runs a networked basketball match as a scene singleton. Awake sets the instance, the default
 * clocks and a StateMachine<MatchManager>. Update then sets Time.timeScale from network latency,
 * ticks the state machine and all teams, sends throttled echo messages, and counts down the game
 * and possession clocks in milliseconds while in MatchPlay. Incoming match events arrive through
 * the virtual on* handlers, which pick the attacking team, the throw-in point in outPosition and
 * the next state, such as MatchBallOut, MatchFreeThrow or MatchTimeOut. Most handlers write
 * m_attackingTeam directly, and only the attackingTeam setter moves the machine to
 * MatchChangePossession.
 */
using UnityEngine;

public class MatchManager : MonoBehaviour
{
    // Singleton
    private static MatchManager m_instance = null;
    /// <summary>
    /// Null until Awake runs; after that it is the latest MatchManager that woke.
    /// </summary>
    public static MatchManager instance
    {
        get { return m_instance; }
    }

	// esta variable es static porque se inicializa antes de poner el primer partido
	private static bool m_startGame = false;
    private static bool m_waitResp = false;
    /// <summary>
    /// Setting true stamps m_initWait with real time, so Update can measure how long a server reply
    /// has been pending; setting false puts Time.timeScale back to Stats.timeScale at once.
    /// </summary>
    public static bool waitResp
    {
        get { return m_waitResp; }
        set
        {
            m_waitResp = value;
            if (value)
            {
                m_initWait = Time.realtimeSinceStartup;
            }
            else
            {
                Time.timeScale = Stats.timeScale;
            }
        }
    }
    private static float m_initWait = 0;
    public static float initWait
    {
        get { return m_initWait; }
    }

    // ball refers
    BasketCourt m_court;

    /// <summary>
    /// Timeouts left for the local team: reset to Stats.timeOuts at game and quarter start, and
    /// decremented in onStartTimeOut.
    /// </summary>
    int m_timesOut = Stats.timeOuts;
	public int timesOut
	{
		get { return m_timesOut; }
		set { m_timesOut = value; }
	}
	
	public static bool startGame
	{
		get { return MatchManager.m_startGame; }
		set { MatchManager.m_startGame = value; }
	}

	/// <summary>
	/// Read from the main camera once, when the class is first initialized, so it keeps that mask;
	/// the tutorial writes it back to the camera at step 0.
	/// </summary>
	private static int m_cameraCullingMask = Camera.mainCamera.cullingMask;

    public static int cameraCullingMask
    {
        get { return MatchManager.m_cameraCullingMask; }
        set { MatchManager.m_cameraCullingMask = value; }
    }

	/// <summary>
	/// Starts at 1; onBeginQuarter sets it from the message and onEndGame forces 4.
	/// </summary>
	private int m_quarter = 1;
	public int quarter
	{
		get { return m_quarter; }
		set { m_quarter = value; }
	}

    // this point is setted when ball is out
    Vector3 m_outPosition = new Vector3();
    public Vector3 outPosition
    {
        get { return m_outPosition; }
        set { m_outPosition = value; }
    }

    /// <summary>
    /// Holds a large default until onBeginGame sets it to the begin timestamp plus 2000.
    /// </summary>
    private static int m_jumpTime = 10000000;
    public static int jumpTime
    {
        get { return m_jumpTime; }
        set { m_jumpTime = value; }
    }
	
    // debug purpose only, let se user cards
    bool m_useCards = false;
    public bool useCards
    {
        get { return m_useCards; }
        set { m_useCards = true; }
    }

    /// <summary>
    /// Public field, so assignments to it skip the setter below and its state change.
    /// </summary>
    public BasketTeam m_attackingTeam;
    public BasketTeam attackingTeam
    {
        get { return m_attackingTeam; }
        // Assigning the current team does nothing. The first assignment from null only stores the
        // team. Later changes store the new team first and then switch to MatchChangePossession,
        // so that state already sees the new attacker.
        set
        {
            if (m_attackingTeam != value)
            {
                if (m_attackingTeam != null)
                {
                    m_attackingTeam = value;
                    stateMachine.changeState(MatchChangePossession.instance);
                }
                else
                {
                    m_attackingTeam = value;
                }
            }
        }
    }

    protected StateMachine<MatchManager> m_stateMachine;
    public StateMachine<MatchManager> stateMachine
    {
        get { return m_stateMachine; }
    }

    /// <summary>
    /// Ten slots, which getPlayerByID indexes directly with 0 to 9.
    /// </summary>
    BasketPlayer[] m_players = new BasketPlayer[10];
    public BasketPlayer[] players
    {
        get { return m_players; }
        set { m_players = value; }
    }

	public BasketPlayer getPlayerByID(int _id){
		// Ids outside 0..9, such as -1 or 10, give null instead of an index error.
		if(_id < 0 || _id > 9)
			return null;
		return m_players[_id];
	}
	
	/// <summary>
	/// Searches by descriptor id rather than by slot index, and returns the first match or null.
	/// </summary>
	public BasketPlayer getPlayerByIdUNICO(int id) {
		foreach( BasketPlayer player in m_players) {
			if (player.descriptor.id == id) {
                return player;
            }
		}
		return null;
	}

    /// <summary>
    /// BasketTeam.me's descriptors are searched before BasketTeam.you's, so a duplicate id resolves
    /// to the local team; null when neither team has the id.
    /// </summary>
    public teamDescriptor.playerDescriptor getPlayerDescriptorByID(int id)
    {
        foreach (teamDescriptor.playerDescriptor p in BasketTeam.me.descriptor.players)
        {
            if (p.id == id)
            {
                return p;
            }
        }

        foreach (teamDescriptor.playerDescriptor p in BasketTeam.you.descriptor.players)
        {
            if (p.id == id)
            {
                return p;
            }
        }

        return null;
    }

    private bool m_pauseNet;
    public bool pauseNet
    {
        get { return m_pauseNet; }
        // Unpausing calls resetTime, which clears m_nextTime, so processNetwork sends on its next
        // call instead of waiting out a pending 2 s pause interval.
        set
        {
            m_pauseNet = value;
            if (!value)
            {
                resetTime();
            }
        }
    }

    private int m_quarterLengthTime;
    public int quarterLengthTime
    {
        get { return m_quarterLengthTime; }
        // Also restarts the game clock: setting 600000 makes currentTime 600000 too.
        set
        {
            m_quarterLengthTime = value;
            m_currentTime = m_quarterLengthTime;
        }
    }


    private int m_currentTime;
    public int currentTime
    {
        get { return m_currentTime; }
        set { m_currentTime = value; }
    }

    /// <summary>
    /// Milliseconds left on the possession clock. The setter clamps negatives, so a frame that
    /// would leave -30 stores 0.
    /// </summary>
    private int m_posesionTime;
    public int posesionTime
    {
        get { return m_posesionTime; }
        set
        {
            if (value < 0)
            {
                m_posesionTime = 0;
            }
            else
            {
                m_posesionTime = value;
            }
        }
    }
    
	private static bool m_doRebound = false;
	private static bool m_gotoRebound = false;
	public static bool doRebound
	{
		get { return m_doRebound; }
		set 
		{ 
			m_doRebound = value; 
			if( m_doRebound == true ) //in case rebounder is close, local user will stop moving  
				m_gotoRebound = false; 
		}
	}

	/// <summary>
	/// Cleared whenever doRebound is set to true.
	/// </summary>
	public static bool gotoRebound
    {
        get { return m_gotoRebound; }
        set { m_gotoRebound = value; }
    }

	private static Vector3 m_rebounderPos = Vector3.zero;
    public static Vector3 rebounderPos
    {
        get { return m_rebounderPos; }
        set{ m_rebounderPos = value; }
    }

    /// <summary>
    /// Real time before which processNetwork sends nothing; 0 means it sends on the next eligible
    /// call.
    /// </summary>
    private float m_nextTime = 0;

    /// <summary>
    /// Starts the clocks at 120000 ms (two minutes) and 15000 ms of possession, calls
    /// BasketTeam.clear(), publishes the singleton, then builds the state machine with this manager
    /// as its owner.
    /// </summary>
    void Awake()
    {
        m_currentTime = 120000;
        m_posesionTime = 15000;
        BasketTeam.clear();
        m_instance = this;

        StateFactory factory = StateFactory.instance;
        m_stateMachine = new StateMachine<MatchManager>(this);
    }

    /// <summary>
    /// Draws a yellow wire sphere of radius 1 at the current throw-in point.
    /// </summary>
    public void OnDrawGizmos()
    {
        if (instance != null)
        {
            Gizmos.color = Color.yellow;
            Gizmos.DrawWireSphere(instance.outPosition, 1.0f);
        }
    }

    // Use this for initialization
    protected void Start()
    {
        // Swaps in timeUpdater as TimeManager.Updater, then caches the BasketCourt component from
        // this GameObject.
        TimeManager.Updater = new TimeManager.timeUpdate(timeUpdater);
        m_court = gameObject.GetComponent<BasketCourt>();
    }

    // Update is called once per frame
    protected void Update()
    {
		// Salida del partido a través del botón de vuelta atrás para dispositivos android y pc
		if (Stats.gameMode == Mode.pve && Input.GetKeyDown (KeyCode.Escape)) 
		{
			// Mostrar el popup con confirmación antes de salir del partido
			popupGC.instance.showPopup (popupGC.Mode.AceptarCancelar, newLocalization.getTextByID(10046), _this =>
            {
                // Runs only if the player confirms the popup: before the game has started, the
                // local team's preview balls are destroyed, and then the main menu loads.
                if (!startGame)
                {
                    cleanBalls(BasketTeam.me);
                }
                preloadGC.goMain();
            }, null);

			// Once the popup is shown, Update ends for this frame, so no clock, state or network
			// step runs.
			return;
		}

        // Latency pacing applies only while connected and in MatchPlay, MatchBallOut or
        // MatchThrowIn; every other case resets Time.timeScale to Stats.timeScale each frame.
        if (CNetwork.connected)
        {
            //handle speed in multiplayer
            if ((stateMachine.current == MatchPlay.instance || stateMachine.current == MatchBallOut.instance || stateMachine.current == MatchThrowIn.instance) )
            {
                //liquid waiting for the server
                if (waitResp && (Time.realtimeSinceStartup - MatchManager.initWait) > Stats.maxLatency)
                {
                    // A server reply pending longer than Stats.maxLatency almost freezes the game.
                    Time.timeScale = 0.01f;
                }
                //liquid waiting for the other player
                else
                    if (Stats.gameMode == Mode.online && Time.realtimeSinceStartup - BasketTeam.m_lastNetTime > Stats.maxLatency)
                    {
                        // If the other player has been silent longer than Stats.maxLatency, the
                        // scale shrinks by 4% per frame. For example, it falls from 1 to about
                        // 0.66 after ten frames, until the condition clears and the else branch
                        // restores Stats.timeScale.
                        Time.timeScale *= 0.96f;
                    }
                    else
                        Time.timeScale = Stats.timeScale;
            }
            else
                Time.timeScale = Stats.timeScale;
        }
        else
            Time.timeScale = Stats.timeScale;

        // The state machine runs first, then all teams, then network sending, all in the same
        // frame.
        m_stateMachine.Update();
        BasketTeam.UpdateAll();
		
        processNetwork();

        // The clocks run only in MatchPlay. TimeManager.deltaTime is in seconds, so 0.02 takes 20
        // ms off each clock.
        if (instance.stateMachine.current == MatchPlay.instance)
        {
            int previousTime = currentTime;
            currentTime -= (int)(TimeManager.deltaTime * 1000);

            // Beeps as the clock crosses each of the last four whole seconds; going from 3010 to
            // 2990 crosses 3000 and beeps. The else-if chain allows at most one beep per frame.
            if (previousTime > 4000 && currentTime <= 4000)
            {
                BasketCourt.court.beep();
            }
            else if (previousTime > 3000 && currentTime <= 3000)
            {
                BasketCourt.court.beep();
            }
            else if (previousTime > 2000 && currentTime <= 2000)
            {
                BasketCourt.court.beep();
            }
            else if (previousTime > 1000 && currentTime <= 1000)
            {
                BasketCourt.court.beep();
            }

            // Goes through the clamping setter, so the possession clock stops at 0 rather than
            // going negative.
            posesionTime -= (int)(TimeManager.deltaTime * 1000);

            if (inGameGC.instance != null)
            {
                inGameGC.instance.updateTimers();
            }
        }
    }
    /// <summary>
    /// Measures real time since the previous call, independent of Time.timeScale: calls at 10.00 s
    /// and 10.02 s give a deltaTime of 0.02.
    /// </summary>
    internal void timeUpdater()
    {
        TimeManager.deltaTime = Time.realtimeSinceStartup - TimeManager.realtimeSinceStartup;
        TimeManager.realtimeSinceStartup = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// Zero makes the next processNetwork call eligible to send immediately.
    /// </summary>
    public void resetTime()
    {
        m_nextTime = 0;
    }

    /// <summary>
    /// For each player that holds a preview ball, destroys that ball's blob and its GameObject;
    /// players without one are skipped.
    /// </summary>
    private void cleanBalls(BasketTeam team)
    {
        foreach (BasketPlayer p in team.players)
        {
            if (p.previewBall != null)
            {
                GameObject blob = (p.previewBall as BasketBall).Blob;
                GameObject ball = (p.previewBall as BasketBall).gameObject;

                if (blob != null)
                {
                    GameObject.Destroy(blob);
                }

                if (ball != null)
                {
                    GameObject.Destroy(ball);
                }
            }
        }
    }

    /// <summary>
    /// Sends only while connected, in MatchPlay or MatchBallOut, and once m_nextTime has passed.
    /// The next send is scheduled 0.25 s later, or 2 s later while pauseNet is set.
    /// </summary>
    public void processNetwork()
    {
        //process network
        if (CNetwork.connected && m_nextTime < Time.realtimeSinceStartup)
        {
            if (stateMachine.current == MatchPlay.instance || stateMachine.current == MatchBallOut.instance)
            {
                if (!m_pauseNet)
                {
                    m_nextTime = Time.realtimeSinceStartup + 0.25f;
                }
                else
                {
                    m_nextTime = Time.realtimeSinceStartup + 2f;
                }

                // The local team's network stamp is echoed on every send. In pve the opponent's
                // stamp follows, with the second argument set to true.
                CNetwork.getMessage<CMSGEcho>().sendValues(BasketTeam.me.serializeNetworkStamp(), false);

                if (Stats.gameMode == Mode.pve)
                {
                    CNetwork.getMessage<CMSGEcho>().sendValues(BasketTeam.you.serializeNetworkStamp(), true);
                }
            }
        }
    }

    //ONLY ONLINE
    public virtual void changePossesion()
    {
        // Swaps possession by writing the field directly, so unlike the attackingTeam setter it
        // causes no MatchChangePossession. Any team other than me becomes me.
        if (m_attackingTeam == BasketTeam.me)
        {
            m_attackingTeam = BasketTeam.you;
        }
        else
        {
            m_attackingTeam = BasketTeam.me;
        }
    }

    /// <summary>
    /// Shows the foul count of CMSGARBShot.m_actorDescriptor and whistles. With no shots, the
    /// fouled player's team inbounds from the court edge and the match goes to MatchBallOut;
    /// otherwise it goes to MatchFreeThrow.
    /// </summary>
    public virtual void onFoul(BasketPlayer _thief, BasketPlayer _stealed, int _shotsAmmount = 0)
    {
        if (inGameGC.instance != null)
        {
            // Counts below 3 use the centered message; 3 or more use the buzzer message.
            if (CMSGARBShot.m_actorDescriptor.faltas < 3)
            {
                inGameGC.instance.showMessage(inGameGC.MessageType.CENTERED_INFORMATIVE, CMSGARBShot.m_actorDescriptor.modelDescriptor.nick, string.Format(newLocalization.getTextByID(10125), CMSGARBShot.m_actorDescriptor.faltas));
            }
            else
            {
                inGameGC.instance.showMessage(inGameGC.MessageType.BUZZER_INFORMATIVE, CMSGARBShot.m_actorDescriptor.modelDescriptor.nick, string.Format(newLocalization.getTextByID(10126), CMSGARBShot.m_actorDescriptor.faltas));
            }
        }

        BasketCourt.court.silbato();
        if (_shotsAmmount == 0)
        {
            // The throw-in point is the ball's 2D position pushed out to the court edge, and the
            // fouled player's team gets the ball without a MatchChangePossession.
            outPosition = getOutPosition(BasketCourt.ball.position2D);
            m_attackingTeam = _stealed.team;

            string mcName;
            // The home player panel is refreshed when the fouling player is on the local team, the
            // away panel otherwise.
            if (_thief.team == BasketTeam.me)
            {
                mcName = "mcPlayerHome";
            }
            else
            {
                mcName = "mcPlayerAway";
            }
            (inGameGC.instance.getChildByName(mcName) as inGamePlayerGC).forceUpdate();
            instance.stateMachine.changeState(MatchBallOut.instance);
        }
        else
        {
            instance.stateMachine.changeState(MatchFreeThrow.instance);
        }
    }

    /// <summary>
    /// Clamps x to [-16.17, 16.17] and z to [-8.888, 8.888], then pushes the coordinate nearer its
    /// limit out to ±17.47 for x or ±10.188001 for z, keeping its sign; y is untouched. For
    /// example, (15, 0, 3) is 1.17 from the x limit and 5.888 from the z limit, so it becomes
    /// (17.47, 0, 3). (20, 0, -20) clamps to (16.17, 0, -8.888); both distances are 0, so z wins
    /// and the result is (16.17, 0, -10.188001).
    /// </summary>
    private Vector3 getOutPosition(Vector3 ballPosition)
    {
        //kind of hard use-case cases
        if (ballPosition.x > 16.17f)
            ballPosition.x = 16.17f;
        else
            if (ballPosition.x < -16.17f)
                ballPosition.x = -16.17f;

        if (ballPosition.z > 8.888f)
            ballPosition.z = 8.888f;
        else
            if (ballPosition.z < -8.888f)
                ballPosition.z = -8.888f;

        //x or z guess
        if (Mathf.Abs(Mathf.Abs(ballPosition.x) - 16.17f) < Mathf.Abs(Mathf.Abs(ballPosition.z) - 8.888f))
        {
            if (ballPosition.x > 0)
            {
                ballPosition.x = 17.47f;
            }
            else
            {
                ballPosition.x = -17.47f;
            }
        }
        else
        {
            if (ballPosition.z > 0)
            {
                ballPosition.z = 10.188001f;
            }
            else
            {
                ballPosition.z = -10.188001f;
            }
        }

        return ballPosition;
    }

    // on networking client
    public virtual void onScoring()
    {
        // Only reports the basket to the server with the local team's cpuSend; the score itself is
        // changed in onScore.
        CNetwork.getMessage<CMSGARBScore>().sendData(BasketTeam.me.cpuSend);
    }

    public virtual void onScoringCPU()
    {
        // Sends only when the opposing team is CPU-controlled, using that team's cpuSend.
        if (BasketTeam.you.cpu)
        {
            CNetwork.getMessage<CMSGARBScore>().sendData(BasketTeam.you.cpuSend);
        }
    }

    // usar carta
    public virtual bool onCard(int _idCaster, byte _teamID, int _idSlot, int _idCard)
    {
        // The card slot is sent as given, and the method always returns false.
        CNetwork.getMessage<CMSGMNGActivateItem>().sendData(_idCaster, (byte)_idSlot, _teamID, _idCard);
        return false;
    }

    public virtual bool onTalent(int _idCaster, byte _teamID, int _idSlot, int _idPlayer, int _idTalent)
    {
        // Talents share the card message with slots shifted up by 3, so talent slot 1 goes out as
        // slot 4. _idPlayer is not sent.
        CNetwork.getMessage<CMSGMNGActivateItem>().sendData(_idCaster, (byte)(_idSlot+3), _teamID, _idTalent);
        return false;
    }

    // message
    public virtual void onScore(byte _idTeam, int _score)
    {
        // Detaches the first child whose name contains Effect and destroys it 2 s later, so it
        // stays where the basket was made instead of following the ball. At most one child is
        // removed.
        foreach (Transform child in BasketCourt.ball.transform)
        {
            if (child.name.Contains("Effect"))
            {
                child.parent = null;
                Destroy(child.gameObject, 2f);
                break;
            }
        }

        if (inGameGC.instance != null)
        {
            // A score of exactly 3 picks the three-point message.
            inGameGC.instance.showMessage(_score == 3 ? inGameGC.MessageType.SLOT_MACHINE_3PTS_INFORMATIVE : inGameGC.MessageType.SLOT_MACHINE_INFORMATIVE, CMSGARBShot.m_actorDescriptor.modelDescriptor.nick, string.Format(newLocalization.getTextByID(10127), _score));
        }
        // The scoring team loses the ball: the other team attacks and inbounds from the
        // scoreThowIn of its own homeBasket.
        if (_idTeam == BasketTeam.me.id)
        {
            m_attackingTeam = BasketTeam.you;

            MyDebug.Log("HE MARCADO CANASTA!!!! ");
            BasketTeam.me.addScore(_score);

            instance.outPosition = BasketTeam.you.homeBasket.scoreThowIn;
        }
        else
        {
            m_attackingTeam = BasketTeam.me;

            MyDebug.Log("ME HAN MARCADO CANASTA!!!!");
            BasketTeam.you.addScore(_score);

            instance.outPosition = BasketTeam.me.homeBasket.scoreThowIn;
        }

        MyDebug.Log("Estado actual de la maquina de estados " + stateMachine.current);
        // Only MatchPlay and MatchFreeThrow move to MatchBallOut; in other states the score and
        // possession still change, but the state stays.
        if (stateMachine.current == MatchPlay.instance || stateMachine.current == MatchFreeThrow.instance)
        {
            instance.stateMachine.changeState(MatchBallOut.instance);
        }
    }

    // message
    public virtual void onRebound(bool _localShot)
    {
        // Only a local shot reported in MatchPlay or MatchFreeThrow sends the ball's rigidbody
        // position and velocity; other calls do nothing.
        if (_localShot)
        {
            MyDebug.Log("onrebound " + stateMachine.current);
            if (instance.stateMachine.current == MatchPlay.instance || stateMachine.current == MatchFreeThrow.instance)
                CNetwork.getMessage<CMSGARBRebound>().sendData(BasketCourt.ball.rigidbody.position, BasketCourt.ball.rigidbody.velocity, BasketTeam.me.cpuSend);
        }
    }

    // message
    public virtual void onBallOut(byte _idTeam, Vector3 _ballPos)
    {
        // The team named by _idTeam loses the ball: if it is the local team, the opponent attacks.
        BasketCourt.court.silbato();
        if (_idTeam == BasketTeam.me.id)
        {
            m_attackingTeam = BasketTeam.you;
        }
        else
        {
            m_attackingTeam = BasketTeam.me;
        }

        instance.outPosition = getOutPosition(_ballPos);
        // When already in MatchBallOut, the machine first moves to MatchThrowIn, so the change
        // below always comes from another state.
        if (instance.stateMachine.current == MatchBallOut.instance)
        {
            instance.stateMachine.changeState(MatchThrowIn.instance);
        }
        instance.stateMachine.changeState(MatchBallOut.instance);
    }

    // message
    public virtual void onEndPosession(byte _idTeam)
    {
        // Sounds the buzzer and zeroes the possession clock. The team named by _idTeam loses the
        // ball, and play restarts in MatchBallOut at the new attacker's scoreThowIn. In pve the
        // Blackboard is told after the state change.
        BasketCourt.court.buzzer();
        m_posesionTime = 0;

        if (inGameGC.instance != null)
        {
            inGameGC.instance.updateTimers();
        }

        if (_idTeam == BasketTeam.me.id)
        {
            m_attackingTeam = BasketTeam.you;
        }
        else
        {
            m_attackingTeam = BasketTeam.me;
        }
        instance.outPosition = m_attackingTeam.homeBasket.scoreThowIn;
        instance.stateMachine.changeState(MatchBallOut.instance);

        if (Stats.gameMode == Mode.pve)
        {
            Blackboard.instance.OnEndPossesion();
        }
    }

    // message
    public virtual void onBackCourt(byte _idTeam)
    {
        BasketCourt.court.silbato();
        if (_idTeam == BasketTeam.me.id)
        {
            m_attackingTeam = BasketTeam.you;
        }
        else
        {
            m_attackingTeam = BasketTeam.me;
        }

        // Possession flips in every state, but only from MatchPlay does the throw-in at (0, 0,
        // 8.888) and the MatchBallOut change happen.
        if (instance.stateMachine.current == MatchPlay.instance)
        {
            instance.outPosition = new Vector3(0, 0, 8.888f);
            instance.stateMachine.changeState(MatchBallOut.instance);
        }
    }

    /// <summary>
    /// Restores the timeout count and plays a court transition whose callback starts
    /// MatchStarterJump. It then sets jumpTime 2000 after the given timestamp, so 50000 gives
    /// 52000.
    /// </summary>
    public virtual void onBeginGame(int _timeStamp)
    {
        MyDebug.Log("onBeginGame " + _timeStamp);
        timesOut = Stats.timeOuts;
        BasketCourt.court.showTransition(1, delegate
                                         {
                                             instance.stateMachine.changeState(MatchStarterJump.instance);
                                         });
        jumpTime = _timeStamp + 2000;
    }

    /// <summary>
    /// Resets timeouts and talents, sets the quarter, and restarts the clock from
    /// quarterLengthTime. Play then resumes in MatchBallOut at the attacking team's throw-in point.
    /// </summary>
    public virtual void onBeginQuarter(byte _quarter)
    {
        MyDebug.Log("onBeginQuarter " + _quarter);
        timesOut = Stats.timeOuts;

        //activar los indicadores para los talento
        if(timesOut != 0)
            cartasTalentosGC.instance.getChildByName("mcIndicador6").enable = true;

        quarter = _quarter;
        newTweenerTalents.removeAllTalents();
        (inGameGC.instance.getChildByName("mcCartasTalentos") as cartasTalentosGC).activateTalentsAndCards();
       
        // Both teams switch sides only when the third quarter begins.
        if (quarter == 3)
        {
            BasketTeam.me.switchSide();
            BasketTeam.you.switchSide();
        }

        // Uses the attacking team that onEndQuarter chose through the setter.
        instance.outPosition = attackingTeam.homeBasket.scoreThowIn;
        instance.currentTime = instance.quarterLengthTime;

        if (inGameGC.instance != null)
        {
            inGameGC.instance.updateTimers();
            inGameGC.instance.updateQuarter();
        }

        // Unpausing also clears m_nextTime, so the first echo of the quarter goes out on the next
        // processNetwork call.
        instance.pauseNet = false;
        instance.stateMachine.changeState(MatchBallOut.instance);
    }

    /// <summary>
    /// Saves both teams' players and starts a break of Stats.breakTime from the current real time;
    /// in pve the CPU substitutions are handled first.
    /// </summary>
    public virtual void onEndQuarter(byte _motivo, byte _teamStarter)
    {
        BasketTeam.me.savePlayers();
        BasketTeam.you.savePlayers();
        Stats.startBreakTime = Time.realtimeSinceStartup;
        Stats.lengthBreakTime = Stats.breakTime;

        MyDebug.Log(" onEndQuarter " + _motivo + " TEAM [" + _teamStarter + "]");
        if (Stats.gameMode == Mode.pve)
        {
            CPUSubstitutions.instance.CPUSubstitutionManagement();
        }

        BasketCourt.court.horn();
        // The only handler here that uses the attackingTeam setter. If the starting team differs
        // from a current non-null team, the match first enters MatchChangePossession, and the
        // MatchTimeOut change below then replaces it.
        instance.attackingTeam = BasketTeam.me.id == _teamStarter ? BasketTeam.me : BasketTeam.you;

        // The finPartido screen is loaded with m_timeout 0, while onStartTimeOut sets 1 and loads
        // medioTiempo.
        medioTiempoGC.m_timeout = 0;
        newRoot.loadMovie("finPartido", null, precargaIngameGC.container);

        stateMachine.changeState(MatchTimeOut.instance);

        // Asset unloading and collection come after the screen load request and the state change.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    public void sendBeginQuarter()
    {
        CNetwork.getMessage<CMSGMNGBeginQuarter>().sendData(BasketTeam.me.cpuSend);
    }

    /// <summary>
    /// Pauses network sending, fixes the quarter at 4, and shows a popup only for a nonzero reason.
    /// It then enters MatchTimeOut and replaces any loaded half-time or end screen with a new
    /// finPartido.
    /// </summary>
    public virtual void onEndGame(byte _motivo)
    {
        BasketCourt.court.horn();
        instance.pauseNet = true;
        instance.quarter = 4;

        if (_motivo != 0)
        {
            popupGC.instance.showPopup(popupGC.Mode.Aceptar, newLocalization.getTextByID(10096), null, null);
        }

        stateMachine.changeState(MatchTimeOut.instance);

        if (medioTiempoGC.instance)
		{
            medioTiempoGC.instance.unloadMovie();
        }
        
        if (finPartidoGC.instance)
		{
            finPartidoGC.instance.unloadMovie();
        }
        
		newRoot.loadMovie("finPartido", null, precargaIngameGC.container);
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    /// <summary>
    /// Only logs the team id; no state changes.
    /// </summary>
    public virtual void onTimeOut(byte _idTeam, Vector3 _ballPos)
    {
        MyDebug.Log("onTimeOut!!!! " + _idTeam);
    }

    public virtual void onCallTimeOut(byte _idTeam)
    {
        // Tells the in-game UI whether the local team called the timeout.
        inGameGC.instance.setTimeout(_idTeam == BasketTeam.me.id);
    }

    /// <summary>
    /// The break length uses Stats.timeoutTime rather than breakTime, and network sending pauses
    /// until onEndTimeOut.
    /// </summary>
    public virtual void onStartTimeOut(byte _team)
    {
        BasketTeam.me.savePlayers();
        BasketTeam.you.savePlayers();
        Stats.startBreakTime = Time.realtimeSinceStartup;
        Stats.lengthBreakTime = Stats.timeoutTime;
        instance.pauseNet = true;
        if (BasketTeam.me.id == _team)
        {
            // Only the local team's count drops. From 2 it becomes 1 and re-enables the indicator;
            // reaching 0 leaves the indicator as it was.
            --timesOut;
			if(timesOut != 0)
				cartasTalentosGC.instance.getChildByName("mcIndicador6").enable = true;
        }

        stateMachine.changeState(MatchTimeOut.instance);
        medioTiempoGC.m_timeout = 1;
        newRoot.loadMovie("medioTiempo", null, precargaIngameGC.container);
    }

    public virtual void onEndTimeOut(CMSGMNGEndTimeOut _data)
    {
        if (medioTiempoGC.instance != null)
            medioTiempoGC.instance.unloadMovie();
        if (finPartidoGC.instance != null)
            finPartidoGC.instance.unloadMovie();
        inGameGC.instance.clearTimeouts();

        // A local team with id 0 takes the m_reds changes and the opponent takes m_blues;
        // otherwise the lists are reversed. Only the local call passes true.
        if (BasketTeam.me.id == 0)
        {
            BasketTeam.me.makeChanges(_data.m_reds, true);
            BasketTeam.you.makeChanges(_data.m_blues);
        }
        else
        {
            BasketTeam.me.makeChanges(_data.m_blues, true);
            BasketTeam.you.makeChanges(_data.m_reds);
        }
        BasketTeam.me.setCovers();
        BasketTeam.you.setCovers();
        instance.pauseNet = false;
        // Only m_tiempo_muerto equal to 1 resumes play in MatchBallOut and resets the quarter
        // cards; any other value leaves the state as it is.
        if (_data.m_tiempo_muerto == 1)
        {
            instance.stateMachine.changeState(MatchBallOut.instance);
            //setearCartas del nuevo equipo
            (inGameGC.instance.getChildByName("mcCartasTalentos") as cartasTalentosGC).setQCards();
            Debug.Log("SLOT2 " + Stats.currentTeam.cardSlots[0] + " " + Stats.currentTeam.cardSlots[1] + " " + Stats.currentTeam.cardSlots[2]);
        }
    }

    /// <summary>
    /// Uses a strict comparison, so a tie returns false.
    /// </summary>
    public static bool myTeamIsWinning(BasketTeam _myTeam)
    {
        return _myTeam.score > _myTeam.opponent.score;
    }

    public bool CheckShotToAvoidPossessionFault()
    {
        // True when the possession clock is below Stats.forceShotTimeThreshold and the game clock
        // is either above Stats.effectivePossessionTime or also below that threshold. With the
        // game clock between the two values, it is false.
        return posesionTime < Stats.forceShotTimeThreshold && (currentTime > Stats.effectivePossessionTime || currentTime < Stats.forceShotTimeThreshold);
    }
}
