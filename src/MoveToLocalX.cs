using UnityEngine;

/// <summary>
/// Eases the local x position from wherever it is at Start to a fixed end value, timed by scaled
/// game time.
/// </summary>
public class MoveToLocalX : IAnimateKeyFrame
{
    public int Id;

    protected EaseFloat easeFloatDelegate; //delegate to function performing easing
    protected Transform obj;//transform property
    protected float valueStart; //beginning value
    protected float valueEnd; //end value
    protected float duration; //duration of animation
    protected float elapsed; //holds elapsed time
    protected float delta; //change in end and beginning

    public MoveToLocalX(int id, Transform obj, float end, float duration, Ease easeFunction)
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
            // Snaps to the exact end so the last frame never stops short of it, since the eased
            // value is only sampled before time runs out.
            obj.localPosition = new Vector3(valueEnd, obj.localPosition.y, obj.localPosition.z);
            return false;
        }
        else
        {
            //otherwise, set new x localPosition
            obj.localPosition = new Vector3(easeFloatDelegate(elapsed, valueStart, delta, duration), obj.localPosition.y, obj.localPosition.z);
            return true;
        }

    }

    public void Start()
    {
        //set elapsed time and beggining val
        elapsed = 0;
        // The start is read here rather than in the constructor, so a step queued earlier still
        // begins from the position at the moment it runs.
        valueStart = obj.localPosition.x;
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
