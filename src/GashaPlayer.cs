/*
 * Plays one scripted shot by a team player model at a random court basket and times the effects
 * around it. Callers add the component and call init with the court at once; Start then hangs an
 * anchor on the right hand, LateUpdate pins the ball to it while m_grab holds, and a second later
 * Update starts the jump. A hide event launches the ball, then LateUpdate shows the burst at the
 * estimated arrival and reopens the gashaball window two seconds on.
 */
using UnityEngine;


public class GashaPlayer : MonoBehaviour
{
	
	Transform	m_ball;
	Transform	m_trail;
	Transform	m_buff;
	Transform	m_court;
	Transform	m_anmBall;
	
	float		m_initShotTime;
	float		m_endShotTime;
	float		m_endShotTime2;
	Transform	m_basket;
	bool		m_grab=true;
	
	bool		m_bOnce=true;

	// Use this for initialization
	void Start ()
	{
		//firstshot
		m_initShotTime = Time.realtimeSinceStartup + 1.0f;	
		//set right layer to be seen
		TeamRenderer.setPlayerLayer(gameObject, 0);
		//change scale a bit
		transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
		//put out of view
		transform.position = new Vector3(-6f, 0f, 0f);
		//init animation
		animation.Play("IdleCB");

		//get ball location in hand
		m_anmBall = new GameObject("Balon").transform; 
		// The anchor is a child of the right hand bone, so it follows the hand through every
		// animation.
		m_anmBall.parent = transform.Find("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Neck/Bip01 R Clavicle/Bip01 R UpperArm/Bip01 R Forearm/Bip01 R Hand");
		m_anmBall.localPosition = Vector3.zero;
		m_anmBall.localRotation = Quaternion.identity;
	}
	
	public void init(Transform _court)
	{
		m_court = _court;
		m_ball = m_court.transform.Find("BalonTriColor");
		m_ball.name = "Balon";
		m_trail = m_court.transform.Find("Effect100");
		m_trail.parent = m_ball;
		m_trail.position = m_ball.position;
		m_trail.gameObject.SetActiveRecursively(false);
		m_buff = m_court.transform.Find("EffectGashaball");
		m_buff.gameObject.SetActiveRecursively(false);
		
		Vector3 lookpos = m_court.transform.Find("CanastaCentral/DummyLocation").position;
		lookpos.y=0;
		transform.LookAt(lookpos);
	}

	void Update () {
		//shot
		if(m_bOnce && Time.realtimeSinceStartup > m_initShotTime)
		{
			//shot
			switch(Random.Range(0,3))
			{
				case 0: doShotTo("CanastaIzquierda/DummyLocation"); 
					break;
				case 1: doShotTo("CanastaCentral/DummyLocation"); 
					break;
				case 2: doShotTo("CanastaDerecha/DummyLocation"); 
					break;
			}
		}
		// Between 0.65 and 0.7 s into the jump, Tiro plays on layer 1 at full weight;
		// StopSameLayer stops only layer-1 clips, so the jump keeps running beneath it.
		if(animation["SuspensionDobles"].time > 0.65f && animation["SuspensionDobles"].time < 0.7f)
		{
			animation["Tiro"].layer = 1;
			animation["Tiro"].weight = 1.0f;
			animation.Play("Tiro", PlayMode.StopSameLayer);
		}
		// Before the first release m_grab is true, so the IdleCB started in Start is left alone.
		if(!animation["SuspensionDobles"].enabled && !m_grab)
		{
			animation.Play("Idle");
		}
	}

	void LateUpdate()
	{
		if(m_grab)
		{
			m_ball.position = m_anmBall.position;
			m_ball.rotation = m_anmBall.rotation;
		}
		else
		{
			//to control the trail
			if(m_endShotTime!=0 && Time.realtimeSinceStartup > m_endShotTime)
			{
				// Zeroing the time afterwards makes this run once, as 0 means nothing is pending.
				m_trail.gameObject.SetActiveRecursively(false);
				//buff effect
				m_buff.gameObject.SetActiveRecursively(true);
				m_buff.position = m_basket.position;
				m_endShotTime = 0.0f;
			}

			//wait
			if(m_endShotTime2!=0 && Time.realtimeSinceStartup > m_endShotTime2)
			{
				m_endShotTime2 = 0;
				//show info again
				gashaballGC.instance.onShowCompra();
			}
		}
	}
	
	public void doShotTo(string _basket)
	{
		m_basket = m_court.transform.Find(_basket);
		Vector3 lookpos = m_basket.position;
		lookpos.y=0;
		transform.LookAt(lookpos);
		//start animation and wait processing the info to do the shot
		animation.Play("SuspensionDobles");
		m_bOnce = false;
	}
	
	/// <summary>
	/// The hide event launches from the ball's current position toward the basket doShotTo chose,
	/// so doShotTo must have run first.
	/// </summary>
	public void Event(string _event)
	{
		if(_event == "xpecial")
		{
			animation.Play("TiroFin");
		}
		else if(_event == "hide")
		{
			m_trail.gameObject.SetActiveRecursively(true);
			doShot(m_ball.position, m_basket.position);
		}
	}
	
	public void doShot(Vector3 _org, Vector3 _basket, bool _useBoard=false)
	{
		m_grab = false;
		
		Vector3 target;
		
		Vector3 basket = _basket;
		if(_useBoard)
		{
			if(basket.x>0)
			{
				basket.x += 0.5f;
			}
			else
			{
				basket.x -= 0.5f;
			}
		}
		
		target = new Vector3(basket.x-_org.x, 0.0f, basket.z-_org.z);
		float distance = target.magnitude;

		float initialAngle = (35.0f + Random.value * 10.0f) * Mathf.Deg2Rad;
		float gravity = -Physics.gravity.y;
		float zeroX = basket.y+0.2f-_org.y;

		// With the target above release height (zeroX > 0), rad2 exceeds 40° and replaces a lower
		// random angle; the next check lifts 40° or less to 50°, so the final angle is always
		// above 40°.
		float rad2 = Mathf.Atan(Mathf.Tan(40.0f * Mathf.Deg2Rad) + 2 * zeroX / distance);
		if(rad2 > initialAngle)
		{
			// other angle
			initialAngle = rad2;
		}
		if(initialAngle<=(40.0f * Mathf.Deg2Rad))
		{
			initialAngle = 50.0f * Mathf.Deg2Rad;
		}

		// Solving y = x·tanθ − g·x²/(2v²cos²θ) at x = d, y = zeroX gives the speed. Example with g
		// 9.81, d 5, zeroX 1: θ ≈ 51.1°, bracket ≈ 1.039, denominator ≈ 0.819, v ≈ 7.74, flight
		// time d/(v·cosθ) ≈ 1.03 s.
		float bracket = Mathf.Tan(initialAngle) - (zeroX) / distance;
		if(bracket < 0)
		{
			bracket = Mathf.Tan(initialAngle);
		}
		float denominator = 2 * Mathf.Cos(initialAngle) * Mathf.Cos(initialAngle) * bracket;

		float velocity = Mathf.Sqrt(gravity * distance / denominator);

		// Euler pitches Vector3.right up by θ about Z, then yaws it by atan2(−z, x), giving a unit
		// vector toward the basket raised by θ.
		Matrix4x4 matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.Euler(0, Mathf.Atan2(-target.z, target.x) * Mathf.Rad2Deg, initialAngle * Mathf.Rad2Deg), Vector3.one);

		//set angle
		target = matrix.MultiplyPoint3x4(Vector3.right);
		//set velocity
		m_ball.rigidbody.velocity = target * velocity;
		//set time when will response
		m_endShotTime = Time.realtimeSinceStartup + (distance / (velocity * Mathf.Cos(initialAngle)));
		//wait 2 seconds and show shop
		m_endShotTime2 = m_endShotTime+2.0f;
	}

}
