using UnityEngine;

/// <summary>
/// Real-time counterpart of MoveToLocalX: it keeps moving while timeScale is zero.
/// </summary>
public class NPMoveToLocalX : IAnimateKeyFrame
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

    public NPMoveToLocalX(int id, Transform obj, float end, float duration, Ease easeFunction)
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
            // Snaps to the exact end x once time runs out.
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
        startTime = Time.realtimeSinceStartup;
        elapsed = 0;
        // The start position is read at Start, so an earlier step's movement is taken into
        // account.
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
