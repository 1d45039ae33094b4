using UnityEngine;

/// <summary>Counts the seconds since the session began (first use after start).</summary>
public class TimeManager
{
    readonly double m_LoginTime = Time.realtimeSinceStartup;

    public double TimeFromLogin
    {
        get { return Time.realtimeSinceStartup - m_LoginTime; }
    }
}
