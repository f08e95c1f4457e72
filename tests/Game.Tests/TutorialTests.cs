using UnityEngine;
using Xunit;

// The tutorial as the mode choice starts it (precargaIngame in Mode.tutorial, no match server), driven
// by keys and clicks a frame at a time.
public class TutorialTests : Scene
{
	static MatchManagerTutorial start()
	{
		play(account(), "botTutorial");
		until(() => find("tutorial") != null, 20);
		Assert.Equal(newLocalization.getTextByID(40, 0), text("txtTitulo"));
		return MatchManager.instance as MatchManagerTutorial;
	}

	static void key(KeyCode _key) { Input.pressKey(_key); frame(); frame(); }

	static new string text(string _name) { return find("tutorial.mcContenedorInferior." + _name).text; }
	static bool shown(string _name) { return find("tutorial.mcContenedorInferior." + _name).visible; }
	static BasketPlayer active { get { return BasketTeam.me.players[MatchManagerTutorial.ACTIVE_PLAYER]; } }

	// Return goes on to the step, whose title and text show, and its drill waits to be done
	static void next(int _step)
	{
		key(KeyCode.Return);
		until(() => !shown("mcContinuar") && text("txtTitulo") == newLocalization.getTextByID(40, _step), 3);
		Assert.Equal(newLocalization.getTextByID(41, _step), text("txtTexto"));
	}

	static void drillDone(float _seconds = 5) { until(() => shown("mcContinuar"), _seconds); }

	// the user walks the player to the loose ball, an arrow at a time, until the drill is done (or _mark shows)
	static void walkToBall(string _mark = "mcContinuar")
	{
		until(() => { Vector3 d = BasketCourt.ball.position - active.position; if (PlayerPickBallDo.loose && active.atTarget) key(Mathf.Abs(d.x) > Mathf.Abs(d.z) ? (d.x > 0 ? KeyCode.RightArrow : KeyCode.LeftArrow) : (d.z > 0 ? KeyCode.UpArrow : KeyCode.DownArrow)); return shown(_mark); }, 12);
	}

	// the ball went through the rim of _basket this frame (BasketBall.checkBasket)
	static bool inBasket(Basket _basket)
	{
		Vector3 b = BasketCourt.ball.position, rim = _basket.position;
		return Mathf.Abs(b.x - rim.x) < 0.001f && Mathf.Abs(b.z - rim.z) < 0.001f && b.y < rim.y && b.y > rim.y - 0.5f;
	}

	static void scoreWith(string _indicator)
	{
		bool scored = false;
		click(game + "inGame.mcCartasTalentos." + _indicator);
		key(KeyCode.S);
		until(() => !active.haveBall, 2);
		until(() => (scored |= inBasket(BasketTeam.me.attackBasket)) && shown("mcContinuar") || active.haveBall, 5);
		Assert.Equal(scored, shown("mcContinuar"));
	}

	[Fact]
	public void EveryStepShowsItsTextAndGoesOnWhenItsDrillIsDoneThenBackToTheMenus()
	{
		start();
		key(KeyCode.Return);
		Assert.Equal(newLocalization.getTextByID(40, 1), text("txtTitulo"));
		drillDone(1);
		next(2);
		for (int i = 0; i < 4; i++) { key(KeyCode.UpArrow); frames(0.4f); }
		drillDone();
		next(3);
		key(KeyCode.A);
		drillDone();
		next(4);
		key(KeyCode.S);
		drillDone();
		next(5);
		for (int i = 0; i < 4; i++) { key(KeyCode.RightArrow); frames(0.3f); }
		key(KeyCode.S);
		drillDone();
		next(6);
		Input.pressKey(KeyCode.RightArrow);
		frame();
		key(KeyCode.A);
		drillDone();
		next(7);
		key(KeyCode.A);
		drillDone();
		next(8);
		key(KeyCode.A);
		walkToBall();
		next(9);
		frames(1.5f);
		key(KeyCode.S);
		drillDone();
		next(10);
		walkToBall();
		next(11);
		key(KeyCode.S);
		drillDone();
		next(12);
		scoreWith("mcIndicador3");
		next(13);
		// it may take a few tries
		for (int i = 0; i < 20 && !shown("mcContinuar"); i++)
			scoreWith("mcIndicador0");
		Assert.True(shown("mcContinuar"));

		key(KeyCode.Return);
		frames(0.5f);
		Assert.Null(find("precargaIngame"));
		Assert.Null(find("tutorial"));
		shows("main.mcContenedor.miniCabecera.modalidadJuego");
	}

	[Fact]
	public void ReturnWaitsForTheDrillAMissedBlockAndAShotWithoutTheTalentAreTriedAgainTheReboundWaitsForTheUserAndAnOutBallComesBack()
	{
		MatchManagerTutorial match = start();
		key(KeyCode.Return);
		drillDone(1);
		next(2);
		key(KeyCode.Return);
		frames(0.5f);
		Assert.Same(MatchTutoStepTwo.instance, match.stateMachine.current);
		for (int i = 0; i < 4; i++) { key(KeyCode.UpArrow); frames(0.4f); }
		drillDone();

		// step 8: stolen walking to the sideline, the ball goes out and is handed back
		match.m_usCurrentStep = 6;
		key(KeyCode.Return);
		until(() => match.stateMachine.current == MatchTutoStepEight.instance, 3);
		for (int i = 0; i < 3; i++) { key(KeyCode.DownArrow); frames(0.3f); }
		key(KeyCode.RightArrow);
		frames(0.5f);
		Input.pressKey(KeyCode.UpArrow);
		frame();
		key(KeyCode.A);
		until(() => BasketCourt.ball.isOut, 3);
		until(() => active.haveBall, 1);
		Assert.True(Mathf.Abs(active.position.z) < BasketCourt.m_halfWidth);
		Assert.Same(PlayerControlAttackCBTutorial.instance, active.stateMachine.current);
		drillDone(1);

		// step 9: S after the rival's shot, the user takes the loose ball: a missed block, tried again; S in time blocks
		next(9);
		frames(3);
		key(KeyCode.S);
		walkToBall("mcRepetir");
		Assert.True(BasketTeam.you.players[0].haveBall);
		frames(1.5f);
		key(KeyCode.S);
		drillDone();

		// step 10: the rebound waits for the user to walk to the ball
		next(10);
		frames(5);
		Assert.False(shown("mcContinuar"));
		walkToBall();

		match.m_usCurrentStep = 10;
		next(12);
		key(KeyCode.S);
		until(() => shown("mcRepetir"), 5);
		Assert.False(shown("mcContinuar"));
		Assert.True(active.haveBall);
		scoreWith("mcIndicador3");
	}
}
