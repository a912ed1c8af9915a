/*
 * Eases Time.timeScale from its value at Start to a target over a duration measured in real time.
 * Start records the start time, the current scale and the change. Each Update evaluates the chosen
 * ease, and once the duration has passed it sets the end value and returns false. Real time is
 * used because scaled time would slow along with the value being changed.
 */
using UnityEngine;

public class TimeScaleKeyFrame : IAnimateKeyFrame
{
    public int Id;
    protected EaseFloat easeFloatDelegate;
    protected float valueStart;
    protected float valueEnd;
    protected float duration;
    protected float elapsed;
    protected float delta;
    protected float startTime;

    public TimeScaleKeyFrame(int id, float end, float duration, Ease easeFunction)
    {
        Id = id;
        this.duration = duration;
        this.valueEnd = end;
        // The Ease value is the index into Animate.FloatDelegates.
        easeFloatDelegate = Animate.FloatDelegates[(int)easeFunction];
    }
    
	public bool Update()
    { 		
        elapsed = Time.realtimeSinceStartup - startTime;
        if (elapsed > duration)
        {
            Time.timeScale = valueEnd;
            return false;
        }
        // Ease arguments are elapsed, start, change and duration; for a linear ease from 1 to 0.2,
        // half the duration gives 1 + (-0.8 × 0.5) = 0.6.
        Time.timeScale = easeFloatDelegate(elapsed, valueStart, delta, duration);
        return true;
    }

    public void Start()
    {
        startTime = Time.realtimeSinceStartup;
        elapsed = 0;
        valueStart = Time.timeScale;
        delta = valueEnd - valueStart;
    }

    public void Stop()
    {
    }

    public bool IsEqual(object obj)
    {
        return false;
    }

    public int GetId()
    {
        return Id;
    }
}
