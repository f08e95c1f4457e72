/*
 * Drives a computer-controlled ball carrier attacking on the opponent's half. Each frame it
 * chooses between shooting, driving at the basket, moving to a shooting region, passing or holding
 * the ball. Enter claims the ball, picks a region list by role and caches the five teammates. It
 * may then shoot at once after a dribble, or send the carrier to a region when it comes from the
 * own-half state. Execute first handles the forced shot from CheckShotToAvoidPossessionFault and
 * the free-lane test, then decides by whether the timer is still under m_time. handleCPUShot turns
 * a shot decision into a jump shot, pre-shot, dunk or lay-up state. One shared instance holds
 * array, playerList, the timer and the free-way flags for every player.
 */
using UnityEngine;
using System.Linq;

public class CPUPlayerControlAttack : State<BasketPlayer>
{
    #region Singleton Wizardry
    /// <summary>
    /// Single static instance, so every field below is shared by all players that enter this state;
    /// CPUPlayerDelayCB also reads array and calls methods through it.
    /// </summary>
    private static CPUPlayerControlAttack m_instance = new CPUPlayerControlAttack();
    public static CPUPlayerControlAttack instance { get { return m_instance; } }
    #endregion
    //-------------------------------------------------------------------


    private BasketPlayer[] playerList = new BasketPlayer[5];
    /// <summary>
    /// Compared with a squared distance (sqrMagnitude) in handleCPUShot, so no square root is
    /// taken. A carrier 5 units away gives 25, which is above this and takes the jump-shot path.
    /// </summary>
    protected const float m_cDistanciaMinimaTiro = 20.25f; // 4.5 metros^2
    /// <summary>
    /// Used two ways in handleCPUShot: as a plain z bound (|z| &lt; 4) in the side test, and
    /// against the squared distance, where 4 means 2 units.
    /// </summary>
    protected const float m_areaPivot = 4.0f;
    /// <summary>
    /// Region IDs for the carrier's role, set in Enter and reshuffled by several methods. A role
    /// not matched in the switch leaves whatever the previous Enter stored.
    /// </summary>
    internal int[] array;
    /// <summary>
    /// Length of the early decision window. While the timer reads below this, Execute only takes
    /// quick chances; once it is reached, Execute resets the timer and runs the full decision.
    /// </summary>
    private float m_time = 2.0f;
    private OwnTimer myTimer = new OwnTimer();
    private int count = 0;
    /// <summary>
    /// When true, the free-lane test runs only after a successful PonderateFreeWay roll. It is set
    /// false once a lane is found, so the lane is then tested every frame until it is blocked.
    /// </summary>
    bool m_bPonderateFreeWay = true;
    /// <summary>
    /// Remembers that the last lane test found the lane free, so the first blocked result after a
    /// free one sets m_bPenetrationFinish once.
    /// </summary>
    bool m_bPrevFreeWay = false;


    /// <summary>
    /// Set when a free drive gets blocked, or when the carrier comes within 0.25 of the basket in
    /// both x and z. Execute shoots when this is set and the carrier is within 2 units of the
    /// basket, then clears it.
    /// </summary>
    private bool m_bPenetrationFinish = false;


    //-------------------------------------------------------------------
    //-------------------------------------------------------------------
    public override void Enter(BasketPlayer _player)
    {
        // Control and ball ownership are claimed first, since the shot and pass checks below may
        // change state straight away.
        _player.team.onControl = _player;
        BasketCourt.ball.owner = _player;
        _player.moveMode = true;
        _player.Play("IdleCB");

        // Each role aims for its own court zone; for example, a Center picks from
        // BasketCourt.lane.
        switch (_player.role)
        {
            case BasketPlayer.PlayerRole.PointGuard: array = BasketCourt.pointguard_regions; break;
            case BasketPlayer.PlayerRole.ShootingGuard: array = BasketCourt.two_pointer_long; break;
            case BasketPlayer.PlayerRole.SmallForward: array = BasketCourt.three_pointer_lat; break;
            case BasketPlayer.PlayerRole.PowerForward: array = BasketCourt.two_pointer_mid; break;
            case BasketPlayer.PlayerRole.Center: array = BasketCourt.lane; break;
            default: break;
        }

        Utils.Shuffle(array);

        // Players are indexed five per team by team id, so team 1 fills playerList from indices 5
        // to 9.
        int idx = _player.team.id * 5;

        for (int i = 0; i < 5; i++)
        {
            this.playerList[i] = MatchManager.instance.players[i + idx];
        }

        //---------------------------------------------------------------
        CheckShotAfterDribbling(_player);

        //---------------------------------------------------------------
        CheckPassingHalfCourt(_player);

        // Started last, so the early window in Execute counts from the end of Enter.
        myTimer.StartTimer();
    }

    /// <summary>
    /// Lets a carrier shoot straight after a dribble on the opponent's half when its region is one
    /// of its shooting regions and fewer than 2 defenders share it. Point guards use their own
    /// after-dribble list; other roles use the role list through instance, which lets
    /// CPUPlayerDelayCB.Enter call this too. The return only ends this method, and the caller goes
    /// on with its remaining steps.
    /// </summary>
    internal void CheckShotAfterDribbling(BasketPlayer _player)
    {
        if (_player.stateMachine.previous == PlayerDriblingDo.instance && !_player.mySide)
        {
            int[] array = null;
            if (_player.role == BasketPlayer.PlayerRole.PointGuard)
            {
                array = BasketCourt.pointguard_afterDribbling;
            }
            else
            {
                array = instance.array;
            }

            // Both conditions must hold: 1 defender in a listed region leads to a shot, 2 do not.
            if (array.Contains(BasketCourt.court.getRegionID(_player.transform.position))
                && _player.ammountOfDefendersInMyRegion() < 2)
            {
                instance.handleCPUShot(_player);
                return;
            }
        }
    }

    /// <summary>
    /// Runs only when the carrier has just left the own-half attacking state. It reshuffles array
    /// and trots to the center of the first region, passing 1 - team.side as the side, as every
    /// region lookup in this state does.
    /// </summary>
    void CheckPassingHalfCourt(BasketPlayer _player) 
    {
        if (_player.stateMachine.previous == CPUAttackingStillOnMySide.instance)
        {
            Utils.Shuffle(array);
            _player.destino = BasketCourt.court.getRegionCenter(array[0], 1 - _player.team.side);
            _player.target = _player.destino;
            _player.Play("TroteCB");
        }
    }

    //-------------------------------------------------------------------
    //-------------------------------------------------------------------
    public override void Execute(BasketPlayer _player)
    {
        // Advanced every frame so the m_time comparison below reflects the time spent in this
        // state.
        myTimer.UpdateTimer();

        // SHOOT TO AVOID POSSESSION FAULT
        if (MatchManager.instance.CheckShotToAvoidPossessionFault())
        {
            // Takes priority over every other choice and returns at once, so no lane or pass logic
            // runs in the same frame.
            _player.stateMachine.changeState(PlayerShotJump.instance);
            return;
        }

        //-------------------------------------------------------------------

        CheckFreeWayToBasket(_player);
        // A penetration is finished only near the basket. A drive blocked 1.5 units away shoots
        // now; one blocked 5 units away leaves the flag set for a later frame. The flag is cleared
        // first so the shot is triggered once.
        if (m_bPenetrationFinish && Mathf.Abs(Utils.Distance2D(_player.transform.position, _player.team.attackBasket.position2D)) < 2.0f)
        {
            m_bPenetrationFinish = false;

            instance.handleCPUShot(_player);
            return;
        }

        //-------------------------------------------------------------------

        if (Utils.OnPossessionChange())
        {
            Blackboard.instance.OnEndPossesion();
        }

        // Stored on the player because CenterShotResolution and CPUPlayerDelayCB.Enter read
        // currentRegion rather than the position.
        _player.currentRegion = BasketCourt.court.getRegionID(_player.transform.position);

        // Early window: only a post shot, a shot when alone outside the half_court regions, or a
        // pass are tried. With no pass available, the carrier is sent to CPUPlayerDelayCB.
        if (myTimer.realtimeSinceStartup < m_time)
        {
            // bAfterRebound false skips the previous-state test, so a Center or PowerForward in
            // its zone may shoot here even without a rebound.
            if (CenterShotResolution(_player, false))
            {
                instance.handleCPUShot(_player);
            }
            else if (_player.atTarget)
            {
                if (_player.iAmAlone() && !BasketCourt.half_court.Contains(_player.currentRegion))
                    instance.handleCPUShot(_player);
                else
                {
                    // findAPartnerToPass changes state itself on success, so only a failure needs
                    // the explicit change and return here.
                    if (!findAPartnerToPass(_player) )
                    {
                        _player.stateMachine.changeState(CPUPlayerDelayCB.instance);
                        return;
                    }
                }
            }
            else if (_player.stateMachine.previous == PlayerReboundDo.instance)
            {
                // Coming from a rebound, the carrier keeps trotting toward its target until it
                // arrives.
                _player.Play("TroteCB");
            }
        }
        else
        {
            // The full decision runs once per window, and resetting here starts the next early
            // window.
            myTimer.ResetTimer();

            // A post shot here needs the rebound as the previous state, because bAfterRebound is
            // true.
            if (CenterShotResolution(_player, true))
            {
                instance.handleCPUShot(_player);
            }
            else if(!BasketCourt.half_court.Contains(_player.currentRegion) && !findASpotToShot(_player))
            {
                // Reached outside half_court when findASpotToShot rejected every region. A pass is
                // tried first, then a shot against fewer than 2 defenders, then a hand-back to the
                // guard. When findASpotToShot succeeds it has already set a trot to a new spot,
                // and the next branch is still tested.
                if (!findAPartnerToPass(_player))
                {
                    if (_player.ammountOfDefenders() < 2)
                    {
                        instance.handleCPUShot(_player);
                    }
                    else
                    {
                        revertToGuard(_player);
                    }
                }
            }
            else if (_player.atTarget && array.Contains(_player.currentRegion) || BasketCourt.proximity_penetration.Contains(_player.currentRegion))
            {
                // Reached when the carrier is at target in a role region, or anywhere in
                // proximity_penetration whether at target or not, since && binds before ||. A
                // carrier that slipped away shoots. With fewer than 2 defenders it passes,
                // shooting only if no pass is found; otherwise it hands the ball back to the
                // guard.
                if (_player.SlippedAway())
                {
                    instance.handleCPUShot(_player);
                }
                else if (_player.ammountOfDefenders() < 2)
                {
                    if (!findAPartnerToPass(_player))
                    {
                        instance.handleCPUShot(_player);
                    }
                }
                else
                {
                    revertToGuard(_player);
                }
            }
        }
    }
    //-------------------------------------------------------------------
    
    
    private void CheckFreeWayToBasket(BasketPlayer _player) 
    {
        // With m_bPonderateFreeWay false the lane test runs every frame; otherwise it waits on a
        // PonderateFreeWay roll.
        if (!m_bPonderateFreeWay || PonderateFreeWay(_player))
        {
            // A free lane turns the carrier toward the basket's 2D position; a blocked one turns
            // pondering back on.
            if (CheckFreeWayToBasketAux(_player))
            {
                _player.Play("TroteCB");
                _player.target = _player.team.attackBasket.position2D;
                m_bPonderateFreeWay = false;
            }
            else
                m_bPonderateFreeWay = true;
        }

        // Within 0.25 in both x and z, the carrier stops by targeting its own position and flags
        // the finish, so Execute shoots on its 2-unit check.
        if (Mathf.Abs(_player.transform.position.x - _player.team.attackBasket.position2D.x) < 0.25f)
        {
            if (Mathf.Abs(_player.transform.position.z - _player.team.attackBasket.position2D.z) < 0.25f)
            {
                _player.target = _player.transform.position;
                m_bPenetrationFinish = true;
            }
        }
    }

    private bool CheckFreeWayToBasketAux(BasketPlayer _player)
    {
        // Both ends are raised to height 1 so the capsule sweeps at body height rather than along
        // the floor.
        Vector3 end = new Vector3(_player.team.attackBasket.position2D.x, 1, _player.team.attackBasket.position2D.z);
        Vector3 origin = _player.transform.position; origin.y = 1;
        // The cast length is dist / 0.75, a third longer than the gap. For example, 6 units to the
        // basket casts 8, so players just past the basket are hit too.
        float dist = (end - origin).magnitude;
        // Any opposing player among the hits blocks the lane, unless the carrier is within 1 unit
        // of the basket.
        RaycastHit[] raycastHits = Physics.CapsuleCastAll(origin, end, 1f, end - origin, dist / 0.75f);
        foreach (RaycastHit raycastHit in raycastHits)
        {
            // Hits without a BasketPlayer component are ignored, and so are the carrier and its
            // teammates.
            BasketPlayer bPlayer = raycastHit.collider.gameObject.GetComponent("BasketPlayer") as BasketPlayer;
            if (bPlayer != null && bPlayer != _player && bPlayer.team != _player.team && dist > 1)
            {
                
                // A lane that was free on the last test and is now blocked counts as the end of a
                // penetration.
                if (m_bPrevFreeWay)
                {
                    m_bPenetrationFinish = true;
                    m_bPrevFreeWay = false;
                }
                return false;
            }
        }
        // A free lane clears any pending finish and is remembered for the next test.
        m_bPenetrationFinish = false;
        m_bPrevFreeWay = true;
        return true;
    }

    /// <summary>
    /// Builds the value handed to Utils.DicePonderation from descriptor values 0, 1 and 3. With 70,
    /// 40 and 60: attackFactor is 30, ponderation is 50 - 6 = 44, and the value passed is 44 - 30 -
    /// 6 = 8. With values[3] at 30 it is negated to -30, ponderation stays 50, and the value passed
    /// is 50 - 30 + 3 = 23.
    /// </summary>
    private bool PonderateFreeWay(BasketPlayer _player) 
    {
        int attackFactor = _player.descriptor.values[0] - _player.descriptor.values[1];
        int movementFactor = _player.descriptor.values[3];
        int ponderation = 50;
        if (movementFactor < 50)
            movementFactor = -movementFactor;
        else
            ponderation = 50 - (movementFactor / 10);

        return m_bPonderateFreeWay && Utils.DicePonderation(ponderation - attackFactor - (movementFactor/10));
    }

    /// <summary>
    /// Walks the shuffled role regions and picks the first one that is not marked occupied and
    /// whose straight line from the carrier passes the hit test. On success it sets target, faces
    /// it and trots. destino is overwritten for every region tried, so after a failure it holds the
    /// last region's center. Returns false when every region is rejected.
    /// </summary>
    private bool findASpotToShot(BasketPlayer _player) 
    {
        count = 0;
        // The array is shuffled once, so each region is tried once in a random order. count only
        // measures how many passes ran.
        Utils.Shuffle(array);
        for (int i = 0; i < array.Length; ++i)
        {
            int reg = array[i];
            count++;

            // Check occupied spots Red/Blue indicator
            if (BasketCourt.occupiedRegions.Exists(item => item == reg))
                continue;

            // Check my spot
            Vector3 from = _player.transform.TransformPoint(0.5f, 1, 0f);

            _player.destino = BasketCourt.court.getRegionCenter(reg, 1 - _player.team.side);

            Vector3 to = _player.destino; to.y = 1;


            // The ray starts 0.5 to the carrier's side and 1 up, and ends at the region center at
            // height 1.
            RaycastHit[] raycastHits = Physics.RaycastAll(from, to - from, (to - from).magnitude);
            bool realRegionSelection = false;
            BasketPlayer bPlayer = null;
            // Any opponent hit, or a teammate hit within 2 units of the carrier, rejects the
            // region whatever the hit order. A hit on the carrier itself or on a farther teammate
            // accepts it. If only objects without BasketPlayer are hit, the region stays rejected,
            // while no hits at all accepts it.
            if (raycastHits.Length > 0)
            {
                foreach (var raycastHit in raycastHits)
                {
                    bPlayer = raycastHit.collider.gameObject.GetComponent("BasketPlayer") as BasketPlayer;
                    if (bPlayer != null)
                    {
                        if (bPlayer.team == _player.team)
                        {
                            if (bPlayer != _player)
                            {
                                // NEED OFFSET
                                float dist = (_player.position - bPlayer.position).magnitude;
                                if (dist < 2) // 2 mts
                                {
                                    realRegionSelection = false;
                                    break;
                                }
                            }
                            realRegionSelection = true;
                        }
                        else
                        {
                            realRegionSelection = false;
                            break;
                        }
                    }
                }
            }
            else realRegionSelection = true;

            if (realRegionSelection)
            {
                _player.Play("TroteCB");
                _player.target = _player.destino;

                _player.lookAt(_player.destino);

                return true;
            }
        }
        if (count >= array.Length)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Tries teammates in random order and passes to the first one allowed by the back-court rule
    /// that is either alone, or has slipped away with fewer than 2 defenders in its region and wins
    /// an 80 roll. The pass is made by changing state to PlayerMakePass before returning true.
    /// </summary>
    private bool findAPartnerToPass(BasketPlayer _player) 
    {
        // playerList holds the carrier too, hence the skip below; the shuffle also changes the
        // shared order seen by later callers.
        Utils.Shuffle(playerList);
        for (int i = 0; i < 5; i++)
        {
            BasketPlayer target = playerList[i];
            if (target != _player)
            {
                // BACK RULE
                if (checkBackCourt(_player, target))
                    continue;

                if (target.iAmAlone() || (target.SlippedAway() && target.ammountOfDefendersInMyRegion() < 2 && Utils.DicePonderation(80)))
                {
                    // HANDBALL RULE
                    if ((_player.stateMachine.previous == PlayerReceiveBall.instance && Blackboard.instance.isHandballPassAllowed())
  || _player.stateMachine.previous != PlayerReceiveBall.instance)
                    {
                        // A carrier that has just received the ball may pass only when Blackboard
                        // allows a handball pass; any other carrier may pass freely.
                        _player.stateMachine.changeState(PlayerMakePass.instance.setValues(target, true));
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// True when ball x times team.direction is below 0.3 and receiver x times direction is at
    /// least 0. For example, with direction 1, a ball at x 0.1 and a receiver at x 3 give true and
    /// the pass is skipped; a ball at x 5 gives false.
    /// </summary>
    internal bool checkBackCourt(BasketPlayer _sender, BasketPlayer _receiver)
    {
        Vector3 ballPos = BasketCourt.ball.transform.position;
        Vector3 receiverPos = _receiver.transform.position;
        receiverPos.y = 0;

        if (ballPos.x * _sender.team.direction < 0.3
            && receiverPos.x * _sender.team.direction >= 0)
        {
            return true;
        }

        return false;
    }

    private void revertToGuard(BasketPlayer _player) 
    {
        // Prefers the team's first slot, and falls back to the second slot when the carrier is the
        // first. If the back-court rule forbids that pass, the carrier waits in CPUPlayerDelayCB
        // instead.
        BasketPlayer newCurrentPlayer = MatchManager.instance.players[0 + _player.team.id * 5];
        if (_player == newCurrentPlayer)
            newCurrentPlayer = MatchManager.instance.players[1 + _player.team.id * 5];

        if (checkBackCourt(_player, newCurrentPlayer))
        {
            _player.stateMachine.changeState(CPUPlayerDelayCB.instance);
        }
        else
        {
            _player.stateMachine.changeState(PlayerMakePass.instance.setValues(newCurrentPlayer, true));
        }
    }

    private bool CenterShotResolution(BasketPlayer _player, bool bAfterRebound = true) 
    {
        // Returns false when a rebound is required but the previous state was not PlayerReboundDo,
        // or when the role is neither Center nor PowerForward. It also returns false when a Center
        // is outside the lane, or a PowerForward is outside both the lane and two_pointer_mid.
        if (_player.stateMachine.previous != PlayerReboundDo.instance && bAfterRebound ||
    (_player.role != BasketPlayer.PlayerRole.Center && _player.role != BasketPlayer.PlayerRole.PowerForward || (_player.role == BasketPlayer.PlayerRole.Center && !BasketCourt.lane.Contains(_player.currentRegion) || _player.role == BasketPlayer.PlayerRole.PowerForward && !BasketCourt.lane.Contains(_player.currentRegion) && !BasketCourt.two_pointer_mid.Contains(_player.currentRegion))))
        {
            return false;
        }

        // With no defender found, the shot is always taken.
        BasketPlayer defensor = Utils.GetMyDefensor(_player);

        if (defensor == null)
        {
            return true;
        }


        // Both loads come before the comparison below reads their Ammount fields.
        _player.loadData();
        defensor.loadBlockDefenseAndStaminaData();


        // Shoots in three cases. The first is under 4 defenders in the region with
        // twoPointsAmmount above a quarter of the defender's defense plus half its block. The
        // second is alone with under 2 in the region and aggression over 30; the third is under 3
        // in the region with aggression over 50. For example, defense 60 and block 40 give 35, so
        // twoPointsAmmount 40 qualifies.
        return (_player.ammountOfDefendersInMyRegion() < 4
            && (_player.twoPointsAmmount > (((defensor.defenseAmmount * 0.25f) + (defensor.blockAmmount * 0.5f))))
            || (_player.iAmAlone() && (_player.ammountOfDefendersInMyRegion() < 2) && _player.agressiveAmmount > 30)
            || (_player.ammountOfDefendersInMyRegion() < 3 && _player.agressiveAmmount > 50));
    }


    /// <summary>
    /// Returns true except in the close side case below, which returns false without changing
    /// state. The callers in this document ignore the result, so the carrier then stays in its
    /// current state.
    /// </summary>
    internal bool handleCPUShot(BasketPlayer player)
    {
        //CHECK IF FAR FROM BASKET		

        float distancia = (player.position - player.team.attackBasket.position).sqrMagnitude;

        bool aloneFlag = false;

        // Far shots always end in a jump shot; a carrier that is not at target and faces away goes
        // through PlayerPreShot first.
        if (distancia > m_cDistanciaMinimaTiro)
        {
            //CHECK IF I'M NOT STANDING OR USE SHOT3P CHECK TO ACT				
            Vector3 canasta = new Vector3(player.team.attackBasket.position.x - player.position.x, 0, player.team.attackBasket.position.z - player.position.z).normalized;

            // This is the dot product between facing and the basket direction, so under 0.5 means
            // facing more than 60 degrees away from the basket, or with the back to it.
            float facing = player.transform.forward.x * canasta.x + player.transform.forward.z * canasta.z;

            if (facing < .5f && player.atTarget == false)
                player.stateMachine.changeState(PlayerPreShot.instance);
            else
                player.stateMachine.changeState(PlayerShotJump.instance);
        }
        else //VERIFY DUNK				
        {
            // Close in, the carrier starts out as alone, and only the blocker scan below can clear
            // that.
            aloneFlag = true;

            // For example, with the basket at x 13, a carrier at x 13.5 with |z| under 4 exceeds
            // 13.25 and gets no shot here.
            if ((Mathf.Abs(player.position.x) > Mathf.Abs(player.team.attackBasket.position.x) + .25f) && Mathf.Abs(player.position.z) < m_areaPivot)
            {
                return false;
            }

            bool dunkFlag = false;

            // A squared distance above 4 means more than 2 units away. The carrier is turned
            // toward the basket only so InverseTransformPoint gives coordinates along that line,
            // and its rotation is restored afterwards.
            if (distancia > m_areaPivot)
            {
                Quaternion rotacion = player.transform.rotation;
                player.transform.LookAt(player.team.attackBasket.position2D);

                if (player.team.opponent != null)
                {
                    foreach (BasketPlayer opponent in player.team.opponent.players)
                    {
                        Vector3 localPoint = player.transform.InverseTransformPoint(opponent.position);

                        // An opponent more than 0.5 ahead blocks the shot if its sideways offset
                        // is under half of pivote.
                        if (localPoint.z > .5f)
                        {
                            // pivote = 1.3 × (1 − (a − b)/(a + b)), with a = player values[4] and
                            // b = opponent values[10]. For example, 60 and 40 give 1.3 × 0.8 =
                            // 1.04, a half-width of 0.52; 40 and 60 give 1.56, a half-width of
                            // 0.78.
                            float pivote = 1.3f * (1f - (float)(player.descriptor.values[4] - opponent.descriptor.values[10]) / (float)(player.descriptor.values[4] + opponent.descriptor.values[10]));

                            if (Mathf.Abs(localPoint.x) < pivote * .5f)
                            {
                                aloneFlag = false;
                                break;
                            }
                        }
                    }
                }

                if (aloneFlag)
                {
                    // Integer Random.Range returns 0 to 99, so a values[3] of 30 dunks on 31 of
                    // 100 outcomes.
                    int myRnd = Random.Range(0, 100);

                    if (myRnd <= player.descriptor.values[3])
                        dunkFlag = true;
                    else
                        dunkFlag = false;
                }
                player.transform.rotation = rotacion;
            }
            else
            {
                // Within 2 units, aloneFlag stays true. The best values[10] among opponents within
                // 2 units is set against values[3], with each side adding a roll of 0 to 49.
                float bestBlock = 0;
                if (player.team.opponent != null)
                {
                    foreach (BasketPlayer opponent in player.team.opponent.players)
                    {
                        if ((player.position - opponent.position).sqrMagnitude < 4f && opponent.descriptor.values[10] > bestBlock)
                        {
                            bestBlock = opponent.descriptor.values[10];
                        }
                    }


                    int myRnd1 = Random.Range(0, 50);
                    int myRnd2 = Random.Range(0, 50);

                    if (bestBlock + myRnd1 <= player.descriptor.values[3] + myRnd2)
                        dunkFlag = true;
                    else
                        dunkFlag = false;
                }
                else
                {
                    // With no opponent team, the carrier always dunks.
                    dunkFlag = true;
                }
            }

            // aloneFlag is false only after a blocker was found in the mid-range scan, and that
            // always means a lay-up.
            if (aloneFlag)
            {
                if (dunkFlag)
                    player.stateMachine.changeState(PlayerDunk.instance);
                else
                    player.stateMachine.changeState(PlayerLayUp.instance);
            }
            else
            {
                player.stateMachine.changeState(PlayerLayUp.instance);
            }
        }

        return true;
    }

    /// <summary>
    /// The first roll is made only for a carrier with values[4] over 50 against an opponent with
    /// values[10] under 40; if it fails or is skipped, the 85 roll is tried. A dribble also needs
    /// Blackboard permission; otherwise the carrier runs away using CPUPlayerDelayCB.
    /// </summary>
    public override void OnCollisionEnter(BasketPlayer _player, BasketPlayer _other)
    {
        // More chances to dribble
        if ((_player.descriptor.values[4] > 50 && _other.descriptor.values[10] < 40 && Utils.DicePonderation(50)) ||
            // Steal Protection
            Utils.DicePonderation(85))
        {
            if (Blackboard.instance.isDribblingAllowed())
            {
                PlayerDribling.instance.m_feinted = _other;
                _player.stateMachine.changeState(PlayerDribling.instance);
                return;
            }
        }

        // Escape Maneurver
        CPUPlayerDelayCB.instance.Runaway(_player, _other);
    }

}
