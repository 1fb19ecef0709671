// Stand-in for the uSequencer cutscene plug-in: a timeline whose running time moves on while it
// plays and fires each of its child events once when the time passes the event's fire time.
using System;
using UnityEngine;

public class USSequencer : MonoBehaviour
{
    public float Duration = 10f;
    float m_runningTime;
    bool m_playing;

    public bool IsPlaying { get { return m_playing; } }
    public float RunningTime { get { return m_runningTime; } }

    public void Play() { m_playing = true; }
    public void Pause() { m_playing = false; }

    public void Stop()
    {
        m_playing = false;
        m_runningTime = 0f;
        foreach (USEventBase e in GetComponentsInChildren<USEventBase>(true))
        {
            e.m_fired = false;
        }
    }

    public void SkipTimelineTo(float time)
    {
        m_runningTime = time;
        Process();
    }

    void Update()
    {
        if (!m_playing)
        {
            return;
        }
        m_runningTime += Time.deltaTime;
        Process();
        if (m_runningTime >= Duration)
        {
            m_playing = false;
        }
    }

    void Process()
    {
        foreach (USEventBase e in GetComponentsInChildren<USEventBase>(true))
        {
            if (!e.m_fired && e.FireTime <= m_runningTime)
            {
                e.m_fired = true;
                e.FireEvent();
            }
            if (e.m_fired)
            {
                e.ProcessEvent(m_runningTime - e.FireTime);
            }
        }
    }
}

public abstract class USEventBase : MonoBehaviour
{
    public float FireTime;
    internal bool m_fired;

    public abstract void FireEvent();
    public abstract void ProcessEvent(float runningTime);
}

[AttributeUsage(AttributeTargets.Class)]
public class USequencerEventAttribute : Attribute
{
    public USequencerEventAttribute(string eventPath) { }
}
