using UnityEngine;

/// <summary>
/// Eases an audio source's pitch using unscaled real time, so it still runs while timeScale is
/// zero.
/// </summary>
public class NPAudioPitchKeyFrame : IAnimateKeyFrame
{
    public int Id;
    protected EaseFloat easeFloatDelegate; //delegate to function performing easing
    protected AudioSource obj; //audio source whose pitch is animated
    protected float valueStart; //beginning value
    protected float valueEnd; //end value
    protected float duration; //duration of animation
    protected float elapsed; //holds elapsed time
    protected float delta; //change in end and beginning
    protected float startTime; //time keyframe was started

    public NPAudioPitchKeyFrame(int id, AudioSource obj, float end, float duration, Ease easeFunction)
    {
        Id = id;
        this.obj = obj;
        this.duration = duration;
        valueEnd = end;
        this.easeFloatDelegate = Animate.FloatDelegates[(int)easeFunction];
    }

    public bool Update()
    {
        //increment elapsed time
        elapsed = Time.realtimeSinceStartup - startTime;

        // When start and end are about equal, the step ends at once and writes the end value, with
        // no easing.
        if (elapsed > duration || Mathf.Approximately(delta, 0))
        {
            obj.pitch = valueEnd;
            return false;
        }
        else
        {
            //otherwise, set new pitch
            obj.pitch = easeFloatDelegate(elapsed, valueStart, delta, duration);
            return true;
        }

    }

    public void Start()
    {
        //set elapsed time and beggining val
        startTime = Time.realtimeSinceStartup;
        elapsed = 0;
        // The current pitch is taken as the start, so the curve carries on from any earlier
        // change.
        valueStart = obj.pitch;
        //cached for a little extra performance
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
