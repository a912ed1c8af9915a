using UnityEngine;

/// <summary>
/// Eases the local y scale from its value at Start to a fixed end, timed by scaled game time.
/// </summary>
public class ScaleToLocalY : IAnimateKeyFrame
{
    public int Id;

    protected EaseFloat easeFloatDelegate; //delegate to function performing easing
    protected Transform obj;//transform property
    protected float valueStart; //beginning value
    protected float valueEnd; //end value
    protected float duration; //duration of animation
    protected float elapsed; //holds elapsed time
    protected float delta; //change in end and beginning

    public ScaleToLocalY(int id, Transform obj, float end, float duration, Ease easeFunction)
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
        elapsed += Time.deltaTime;

        //if duration we are done
        if (elapsed > duration)
        {
            // Snaps to the exact end value because easing is only sampled within the duration.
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
        // The start is read at Start so the step continues from the current scale.
        valueStart = obj.localScale.y;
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
