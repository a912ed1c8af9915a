using UnityEngine;

/// <summary>
/// Eases the local y position from its value at Start to a fixed end value, timed by scaled game
/// time.
/// </summary>
public class MoveToLocalY : IAnimateKeyFrame
{
    public int Id;

    protected EaseFloat easeFloatDelegate; //delegate to function performing easing
    protected Transform obj;//transform property
    protected float valueStart; //beginning value
    protected float valueEnd; //end value
    protected float duration; //duration of animation
    protected float elapsed; //holds elapsed time
    protected float delta; //change in end and beginning

    public MoveToLocalY(int id, Transform obj, float end, float duration, Ease easeFunction)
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
            // Snaps to the exact end value, because the eased value is only sampled while elapsed
            // is within the duration.
            obj.localPosition = new Vector3(obj.localPosition.x, valueEnd, obj.localPosition.z);
            return false;
        }
        else
        {
            //otherwise, set new y localPosition
            obj.localPosition = new Vector3(obj.localPosition.x, easeFloatDelegate(elapsed, valueStart, delta, duration), obj.localPosition.z);
            return true;
        }

    }

    public void Start()
    {
        //set elapsed time and beggining val
        elapsed = 0;
        // Read at Start so the step picks up the position left by whatever ran before it.
        valueStart = obj.localPosition.y;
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
