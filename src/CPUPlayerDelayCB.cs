/*
 * Holds the CPU ball carrier for a short pause before it returns to an attack state. After
 * CPUPlayerControlAttack it usually trots to another region from that state's role list; otherwise
 * it stands still. Execute handles the forced shot from CheckShotToAvoidPossessionFault, and hands
 * back once the carrier reaches its target or the timer passes 3. Runaway, which
 * CPUPlayerControlAttack also uses, picks an escape target after a collision.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class CPUPlayerDelayCB : State<BasketPlayer>
{
    /// <summary>
    /// A separate timer from the attack state's, restarted on each Enter.
    /// </summary>
    private OwnTimer myTimer = new OwnTimer();

    #region Singleton Wizardry
    private static CPUPlayerDelayCB m_instance = new CPUPlayerDelayCB();
    public static CPUPlayerDelayCB instance { get { return m_instance; } }
    #endregion

    //-------------------------------------------------------------------

    //-----------------------------------------------------------------------
    public override bool netOverride { get { return true; } } //Como si fuera client id = 0

    //-------------------------------------------------------------------
    public override void Enter(BasketPlayer _player)
    {
        _player.team.onControl = _player;
        BasketCourt.ball.owner = _player;

        if (_player.stateMachine.previous == CPUPlayerControlAttack.instance)
        {
            // Coming from the attack state the timeout is 1.5 to 2.0; from any other state it is
            // 0.1 to 0.7.
            _player.stateMachine.timeout = Utils.RandomRangeFloat(1.5f, 2.0f);
            // Range(0, 5) gives 0 to 4, so the carrier moves on 4 of 5 entries and stands still on
            // the rest.
            if (UnityEngine.Random.Range(0, 5) > 0)
            {
                _player.moveMode = true;
                // A copy, so removing the current region leaves the attack state's array
                // untouched. Remove drops only the first occurrence, and the list must keep at
                // least one other region for the pick below.
                var tempLst = new List<int>(CPUPlayerControlAttack.instance.array);
                tempLst.Remove(_player.currentRegion);
                _player.target = _player.destino = BasketCourt.court.getRegionCenter(tempLst[UnityEngine.Random.Range(0, tempLst.Count)], 1 - _player.team.side);
                _player.lookAt(_player.destino);
                _player.Play("TroteCB");
            }
            else
            {
                _player.moveMode = false;
                _player.stop();
                _player.Play("IdleCB");
            }
        }
        else
        {
            _player.stateMachine.timeout = Utils.RandomRangeFloat(0.1f, 0.7f);
            _player.moveMode = false;
            _player.stop();
            _player.Play("IdleCB");
        }

        // Runs after positioning, so a shot may still replace this state during Enter.
        CPUPlayerControlAttack.instance.CheckShotAfterDribbling(_player);

        myTimer.StartTimer();
    }

    //-------------------------------------------------------------------
    public override void Execute(BasketPlayer _player)
    {
        myTimer.UpdateTimer();

        // SHOOT TO AVOID POSSESSION FAULT
        if (MatchManager.instance.CheckShotToAvoidPossessionFault())
        {
            _player.stateMachine.changeState(PlayerShotJump.instance);
            return;
        }

        if (Utils.OnPossessionChange())
        {
            Blackboard.instance.OnEndPossesion();
        }

        // The limit of 3 is separate from the stateMachine.timeout set in Enter; here either
        // arrival or the timer ends the pause.
        if (_player.atTarget || myTimer.realtimeSinceStartup > 3f)
        {
            OnTimeout(_player);
        }
        else
        {
            if (_player.moveMode == true)
            {
                _player.Play("TroteCB");
            }
            else
            {
                _player.Play("IdleCB");
            }
        }
    }

    //-------------------------------------------------------------------
    public override void Exit(BasketPlayer _player)
    {
        // Stops the carrier so a trot started here does not carry into the next state.
        _player.stop();
    }

    //-------------------------------------------------------------------
    public override void OnTimeout(BasketPlayer _player)
    {

        // On its own side the carrier returns to CPUAttackingStillOnMySide, otherwise to the
        // attack state, whose Enter reruns its entry checks with this state as the previous one.
        if (_player.mySide)
            _player.stateMachine.changeState(CPUAttackingStillOnMySide.instance);
        else
            _player.stateMachine.changeState(CPUPlayerControlAttack.instance);
    }

    //-------------------------------------------------------------------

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
        Runaway(_player, _other);
    }

    //-------------------------------------------------------------------
    public void Runaway(BasketPlayer _player, BasketPlayer _other)
    {
        // For example, diffPos (3, 4) gives the perpendicular (-4, 3) of length 5, so the target
        // moves -4 in x and 3 in z.
        Vector2 diffPos = new Vector2(_player.position.x - _other.position.x, _player.position.z - _other.position.z);
        // The escape is a step sideways from the player, perpendicular to the line to the other
        // player and as long as the gap between them (at most 20).
        Vector2 diffPosPerpVect = Vector2.MoveTowards(new Vector2(0f, 0f), new Vector2(-diffPos.y, diffPos.x), 20f);
        Vector3 escape = new Vector3(diffPosPerpVect.x, 0f, diffPosPerpVect.y);
        _player.target = _player.position + escape;

        // Off its own side, the sideways step is replaced by 2 units along +z, flipped to -2 when
        // the sweep hits something. The carrier moves only if the final target is in bounds and
        // clear; otherwise it stops and faces the basket. On its own side the sideways target
        // stands and no animation is played.
        if (!_player.mySide)
        {
            _player.target = new Vector3(_player.position.x, _player.position.y, _player.position.z + Vector3.forward.z * 2f);

            if (CheckPlayerOutOfBounds(_player) == false && TestSweep(_player.GetComponent<Rigidbody>(), _player.target - _player.transform.position))
            {
                _player.target = new Vector3(_player.position.x, _player.position.y, _player.position.z + Vector3.forward.z * -2f);
            }

            if (CheckPlayerOutOfBounds(_player) == false
                &&
                TestSweep(_player.GetComponent<Rigidbody>(), _player.target - _player.transform.position) == false)
            {
                _player.destino = _player.target;
                _player.lookAt(_player.target);
            }
            else
            {
                _player.stop();
                _player.lookAt(_player.team.attackBasket.position);
            }

            _player.Play("TroteCB");
        }
    }

    /// <summary>
    /// Keeps a 0.65 margin from every edge; for example, with m_halfLength 14, a target at x 13.5
    /// counts as out because 14.15 &gt; 14.
    /// </summary>
    private bool CheckPlayerOutOfBounds(BasketPlayer _player)
    {
        // Only happen on the CPU player side
        if (_player.onControl == false)
            return false;

        Vector3 position = _player.target;
        return position.x + 0.65f > BasketCourt.m_halfLength ||
                position.x - 0.65f < -BasketCourt.m_halfLength ||
                position.z + 0.65f > BasketCourt.m_halfWidth ||
                position.z - 0.65f < -BasketCourt.m_halfWidth;
    }

    private bool TestSweep(Rigidbody _rb, Vector3 dir)
    {
        RaycastHit hit;
        // True when the rigidbody would hit a collider within 5 units along dir.
        return _rb.SweepTest(dir, out hit, 5f);
    }
}
