/*
 * Measures round-trip time to keep a smoothed latency estimate and to compute a one-time network
 * time value. doPing sends every 0.1 s until ten samples exist, then every 5 s. Each reply updates
 * CNetwork.latencia. After the first ten half-RTT samples, their average in milliseconds goes into
 * CNetwork.netTime and syncDone is set. All sampling state is static, so it is shared across
 * instances. CMSGPing2 declares similar fields with an empty process.
 */
using System;
using UnityEngine;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// Mensaje para la comunicacion de NTP
/// </summary>
[NetMessage(1008)]
public class CMSGGameNTP : CMSGBase
{
    public Int32 m_beef;
    public float m_time;
    public Int32 m_timet;

    public CMSGGameNTP() : base()
    {
    }

    /// <summary>
    /// m_cnt counts samples up to 10, and nothing in this file resets it. The fast interval and the
    /// sync therefore happen only once per run.
    /// </summary>
    public static Int32 m_cnt = 0;
    public static float[] m_pings = new float[10];
    public static float m_lastPing = 0.0f;
    public static float m_nextPing = 0.0f;

    public override void process(CNetwork _net)
    {
        // The RTT is measured against the m_time field of the received message; sendValues stamps
        // that field with Time.realtimeSinceStartup.
        float rtt = Time.realtimeSinceStartup - m_time;

        // Only the first ten samples are kept, each stored as half the round trip. Example: an RTT
        // of 0.2 s stores 0.1.
        if (m_cnt < 10)
            m_pings[m_cnt++] = (rtt / 2.0f);

        // The first reply seeds latencia directly, and any stored value of exactly 0 counts as
        // unseeded. Later replies blend 80% old with 20% new. Example: 0.2 and a new 0.3 give
        // 0.22.
        if (CNetwork.latencia == 0.0f)
            CNetwork.latencia = rtt;
        else
            CNetwork.latencia = (CNetwork.latencia * 0.8f) + (rtt * 0.2f);

        m_lastPing = Time.realtimeSinceStartup;

        // Both conditions must hold, ten samples and syncDone still false, so the average is
        // computed only once.
        if ((m_cnt >= 10) && (!CNetwork.instance.syncDone))
        {
            float acum = 0.0f;
            foreach (var p in m_pings)
            {
                acum += p;
            }
            // This averages the ten half-RTTs and converts the result to milliseconds. Example:
            // ten samples of 0.1 s give 100.
            CNetwork.netTime = ((Int32)(acum / 10.0f * 1000.0f));
            CNetwork.instance.syncDone = true;
        }
    }
    
    public void sendValues()
    {
        m_time = Time.realtimeSinceStartup;
        send(false);
    }

    public static void doPing()
    {
        if (Time.realtimeSinceStartup > m_nextPing)
        {
            float pingSeconds;

            // Once ten samples are collected, the interval switches from 0.1 s to 5 s.
            if (m_cnt < 10)
                pingSeconds = 0.1f;
            else
                pingSeconds = 5.0f;

            m_nextPing = (Time.realtimeSinceStartup + pingSeconds);
            CNetwork.getMessage<CMSGGameNTP>().sendValues();
        }
    }
}

public class CMSGPing2 : CMSGBase
{
    public Int32 m_sec;
    public float m_time;
    public Int32 m_timet;

    public CMSGPing2()
        : base()
    {
    }

    public override void process(CNetwork _net)
    {
    }
}
