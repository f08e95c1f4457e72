/*
 * Blinks by swapping the eye material's texture offset to a fixed value and back, timing both
 * phases with one countdown.
 */
using System;
using UnityEngine;

public class CBlink : MonoBehaviour {

	private float m_blink;
	private bool m_blinking;
	private Vector2 m_beforeBlink;
	private Material m_eyeMaterial;

	public float m_timeToBlink = 1.5f;
	public float m_blinkTime = 0.125f; //seconds

	// Use this for initialization
	void Awake ()
	{
		m_eyeMaterial = transform.Find("body").renderer.sharedMaterials[0];
	}
	
	// Update is called once per frame
	void Update ()
	{
		// m_blink starts at zero, so the first frame begins a blink.
		m_blink -= Time.deltaTime;
		if (m_blink <= 0)
		{
			if (!m_blinking)
			{
				m_blinking= true;
				m_beforeBlink = m_eyeMaterial.mainTextureOffset;
				m_eyeMaterial.mainTextureOffset = new Vector2(0.253f,0f); //Guiño
				// The blink lasts a random time between m_blinkTime and twice that, e.g. 0.125 to
				// 0.25 seconds.
				m_blink = UnityEngine.Random.Range(m_blinkTime,m_blinkTime*2f);
			}
			else 
			{
				m_blinking = false;
				m_eyeMaterial.mainTextureOffset = m_beforeBlink;
				m_blink = UnityEngine.Random.Range(m_timeToBlink,m_timeToBlink*2f);
			}
		}
	}
	
	public void Reset()
	{
		// During a blink, the saved offset is replaced instead, so the blink still ends at zero
		// offset.
		if (!m_blinking) m_eyeMaterial.mainTextureOffset = new Vector2(0,0f); 
		else m_beforeBlink = new Vector2(0,0f);
	}
}
