/*
 * Tutorial version of the match manager that handles match events locally instead of over the
 * network. Scoring calls onScore directly, cards and talents notify the tutorial step states and
 * can force a shot to score, and a ball out hands the ball back to the active player. Its own
 * Update checks whether the ball is out, advances the tutorial when Return is pressed on a step
 * not yet handled, then ticks the state machine and teams. None of the base clock, time-scale or
 * network logic runs here.
 */
using System;
using UnityEngine;

public class MatchManagerTutorial : MatchManager
{
    /// <summary>
    /// Index into BasketTeam.me.players of the player who gets the ball back after it goes out.
    /// </summary>
    public static int ACTIVE_PLAYER = 1;
    public static int INC_SKILLS_PLAYER = 20;

    /// <summary>
    /// Set when onScore removes the Effect100 child from the ball.
    /// </summary>
    private bool m_bTrailDestroyed = false;
    public bool trailPreDestroyed
    {
        get { return m_bTrailDestroyed; }
        set { m_bTrailDestroyed = value; }
    }

    /// <summary>
    /// Starts at 98, which has no case in Update, so Return does nothing until this public field
    /// holds a handled step; m_usPrevStep starts at 100 so any handled step can run once.
    /// </summary>
    public ushort m_usCurrentStep = 98;
    private ushort m_usPrevStep = 100;
    
    /// <summary>
    /// Any rebound simply frees the ball; nothing is sent.
    /// </summary>
    public override void onRebound (bool _localShot){
        BasketCourt.ball.stateMachine.changeState(BallFree.instance);
    }

    // on networking client
    public override void onScoring()
    {
        // El jugador es el 1 del equipo que 0
        onScore((byte)BasketTeam.me.teamID, CMSGARBShot.m_puntos);
    }

    /// <summary>
    /// Like onScoring, passes the local team's id and CMSGARBShot.m_puntos to onScore, even for CPU
    /// shots.
    /// </summary>
    public override void onScoringCPU()
    {
        onScore((byte)BasketTeam.me.teamID, CMSGARBShot.m_puntos);
    }

    // usar carta
    public override bool onCard(int _idCaster, byte _teamID, int _idSlot, int _idCard)
    {
        // Slot numbers wrap by 3, so slot 4 is reported as card 1. Only the card that step offers
        // forces a 50 percent scoring chance, and the method always returns true.
        MatchTutoStepThirteen.instance.CardActivated(_idSlot % 3);
        if (_idCard == MatchTutoStepThirteen.instance.AvailableCardID)
        {
            PlayerShotJumpTutorial.instance.ScoreWithForcedProbability(50f);
        }
        else
        {
            MyDebug.Log("Card still not supported in Tutorial: " + _idCard);
        }
        return true;
    }

    public override bool onTalent(int _idCaster, byte _teamID, int _idSlot, int _idPlayer, int _idTalent)
    {
        // A talent counts only if its id is in the step's list and it was used on the step's
        // talented player; the shot is then forced to score.
        MatchTutoStepTwelve2.instance.TalentActivated();
        int[] AvailableTalents = MatchTutoStepTwelve2.instance.AvailableTalents;
        if (Array.Exists(AvailableTalents, delegate(int t) { return t == _idTalent;})
            && MatchTutoStepTwelve2.instance.TalentedPlayer.id == _idPlayer)
        {
            PlayerShotJumpTutorial.instance.ForceBallScored(true);
        }
        return true;
    }

    // message
    public override void onScore(byte _idTeam, int _score)
    {
        // Only a direct child named exactly Effect100 is detached and destroyed 2 s later; no
        // score, possession or state changes here.
        Transform ballEffectT = BasketCourt.ball.transform.Find("Effect100");

        if (ballEffectT)
        {
            ballEffectT.parent = null;
            Destroy(ballEffectT.gameObject, 2f);
            m_bTrailDestroyed = true;
        }
    }

    public override void onBallOut(byte _idTeam, Vector3 _ballPos)
    {
        BasketCourt.court.silbato();
        // Instead of a throw-in, the player at ACTIVE_PLAYER takes attacking control, and the ball
        // goes to BallGrab, which turns its gravity off.
        BasketTeam.me.players[MatchManagerTutorial.ACTIVE_PLAYER].stateMachine.changeState(PlayerControlAttackCBTutorial.instance);
		BasketCourt.ball.stateMachine.changeState(BallGrab.instance);
    }

    public void ForceUpdate()
    {
        // Runs this class's Update.
        Update();
    }

    void Update()
    {
        // Checked every frame; the override uses neither argument passed here.
        if (BasketCourt.ball != null && BasketCourt.ball.isOut)
        {
            onBallOut((byte)BasketTeam.me.teamID, Vector3.zero);
        }

        tutorialGC tutoGC = newRoot.root.getChildByName("tutorial") as tutorialGC;

        // Return acts once per step, because each handled case copies m_usCurrentStep into
        // m_usPrevStep.
        if (Input.GetKeyUp(KeyCode.Return)
            && m_usCurrentStep != m_usPrevStep )
        {
            switch (m_usCurrentStep)
            {
                // Step 99 opens the first tutorial step.
                case 99:
                tutoGC.showContenedorInferior(true, false, false);
                stateMachine.changeState(MatchTutoStepOne.instance);
                m_usPrevStep = m_usCurrentStep;
                break;
                case 0:
                // Restores the camera mask captured when MatchManager was first initialized.
                Camera.mainCamera.cullingMask = MatchManager.cameraCullingMask;
                tutoGC.showContenedorInferior(true, false, false);
                stateMachine.changeState(MatchTutoStepTwo.instance);
                m_usPrevStep = m_usCurrentStep;
                Resources.UnloadUnusedAssets();
                System.GC.Collect();
                break;
                case 1:
                tutoGC.showContenedorInferior(true, false, false);
                stateMachine.changeState(MatchTutoStepThree.instance);
                m_usPrevStep = m_usCurrentStep;
                 Resources.UnloadUnusedAssets();
                System.GC.Collect();
                break;
                case 2:
                tutoGC.showContenedorInferior(true, false, false);
                stateMachine.changeState(MatchTutoStepFour.instance);
                m_usPrevStep = m_usCurrentStep;
                 Resources.UnloadUnusedAssets();
                System.GC.Collect();
                break;
                case 3:
                tutoGC.showContenedorInferior(true, false, false);
                stateMachine.changeState(MatchTutoStepFive.instance);
                m_usPrevStep = m_usCurrentStep;
                 Resources.UnloadUnusedAssets();
                System.GC.Collect();
                break;
                case 4:
                tutoGC.showContenedorInferior(true, false, false);
                stateMachine.changeState(MatchTutoStepSix.instance);
                m_usPrevStep = m_usCurrentStep;
                 Resources.UnloadUnusedAssets();
    System.GC.Collect();
                break;
                case 5:
                tutoGC.showContenedorInferior(true, false, false);
                stateMachine.changeState(MatchTutoStepSeven.instance);
                m_usPrevStep = m_usCurrentStep;
                 Resources.UnloadUnusedAssets();
                System.GC.Collect();
                break;
                case 6:
                // Steps 6, 7 and 9 go through MatchTutoTransition, which is given the step to show
                // next.
                MatchTutoTransition.instance.NextStep = MatchTutoStepEight.instance;
                stateMachine.changeState(MatchTutoTransition.instance);
                m_usPrevStep = m_usCurrentStep;
                 Resources.UnloadUnusedAssets();
                System.GC.Collect();
                break;
                case 7:
                MatchTutoTransition.instance.NextStep = MatchTutoStepNine.instance;
                stateMachine.changeState(MatchTutoTransition.instance);
                m_usPrevStep = m_usCurrentStep;
                  Resources.UnloadUnusedAssets();
                System.GC.Collect();
                break;
                case 8:
                tutoGC.showContenedorInferior(true, false, false);
                stateMachine.changeState(MatchTutoStepTen.instance);
                m_usPrevStep = m_usCurrentStep;
                 Resources.UnloadUnusedAssets();
                System.GC.Collect();
                break;
                case 9:
                MatchTutoTransition.instance.NextStep = MatchTutoStepEleven.instance;
                stateMachine.changeState(MatchTutoTransition.instance);
                m_usPrevStep = m_usCurrentStep;
                  Resources.UnloadUnusedAssets();
                System.GC.Collect();
                break;
                case 10:
                tutoGC.showContenedorInferior(true, false, false);
            stateMachine.changeState(MatchTutoStepTwelve2.instance);
				m_usPrevStep = m_usCurrentStep;
            Resources.UnloadUnusedAssets();
                System.GC.Collect();
                break;
                case 11:
                // Steps 99 and 11 skip the asset unload and collection that the other cases run.
                tutoGC.showContenedorInferior(true, false, false);
           stateMachine.changeState(MatchTutoStepThirteen.instance);
           m_usPrevStep = m_usCurrentStep;
				break;
                case 12:
                // Ends the tutorial and returns, so the state machine and teams are not updated
                // this frame.
                tutoGC.endTutorial();
				return;
            }
        }

        // Only the state machine and the teams run each frame here.
        m_stateMachine.Update();
        BasketTeam.UpdateAll();
    }
}
