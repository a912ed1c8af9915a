using UnityEngine;

/// <summary>
/// Eases the local x scale using real time, so it runs while the game is paused.
/// </summary>
public class NPScaleToLocalX : IAnimateKeyFrame
{
    public int Id;

    protected EaseFloat easeFloatDelegate; //delegate to function performing easing
    protected Transform obj;//transform property
    protected float valueStart; //beginning value
    protected float valueEnd; //end value
    protected float duration; //duration of animation
    protected float elapsed; //holds elapsed time
    protected float delta; //change in end and beginning
    protected float startTime; //time keyframe was started

    public NPScaleToLocalX(int id, Transform obj, float end, float duration, Ease easeFunction)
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
            // Snaps to the exact end scale so the last frame always lands on it.
            obj.localScale = new Vector3(valueEnd, obj.localScale.y, obj.localScale.z);
            return false;
        }
        else
        {
            //otherwise, set new x localScale
            obj.localScale = new Vector3(easeFloatDelegate(elapsed, valueStart, delta, duration), obj.localScale.y, obj.localScale.z);
            return true;
        }

    }

    public void Start()
    {
        //set elapsed time and beggining val
        startTime = Time.realtimeSinceStartup;
        elapsed = 0;
        // The start is read at Start so the step continues from the current scale.
        valueStart = obj.localScale.x;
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
