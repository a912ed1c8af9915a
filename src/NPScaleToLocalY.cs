using UnityEngine;

/// <summary>
/// Eases the local y scale using real time, so it runs while the game is paused.
/// </summary>
public class NPScaleToLocalY : IAnimateKeyFrame
{
    public int Id;

    protected EaseFloat easeFloatDelegate; //delegate to function performing easing
    protected Transform obj;//transform property
    protected float valueStart; //beginning value
    protected float valueEnd; //end value
    protected float duration; //duration of animation
    protected float elapsed; //holds elapsed time
    protected float startTime; //time keyframe was started

    protected float delta; //change in end and beginning

    public NPScaleToLocalY(int id, Transform obj, float end, float duration, Ease easeFunction)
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

        //if duration we are done
        if (elapsed > duration)
        {
            // Snaps to the exact end scale once the duration has passed.
            obj.localScale = new Vector3(obj.localScale.x, valueEnd, obj.localScale.z);
            return false;
        }
        else
        {
            //otherwise, set new y localScale
            obj.localScale = new Vector3(obj.localScale.x, easeFloatDelegate(elapsed, valueStart, delta, duration), obj.localScale.z);
            return true;
        }

    }

    public void Start()
    {
        //set elapsed time and beggining val
        elapsed = 0;
        valueStart = obj.localScale.y;
        //cached for a little extra performance
        delta = valueEnd - valueStart;
        // The timestamp is set after the start value is read; Update subtracts it to get elapsed.
        startTime = Time.realtimeSinceStartup;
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
