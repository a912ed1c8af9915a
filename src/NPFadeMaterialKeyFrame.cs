using UnityEngine;

/// <summary>
/// Eases only the alpha of a material's color using real time; red, green and blue are kept.
/// </summary>
public class NPFadeMaterialKeyFrame : IAnimateKeyFrame
{
    public int Id;
    protected EaseFloat easeFloatDelegate; //delegate to function performing easing
    protected Material fadeMat;//material whose alpha is animated
    protected float valueStart; //beginning value
    protected float valueEnd; //end value
    protected float duration; //duration of animation
    protected float elapsed; //holds elapsed time
    protected float delta; //change in end and beginning
    protected float startTime; //time keyframe was started

    public NPFadeMaterialKeyFrame(int id, Material fadeMat, float target, float duration, Ease easeFunction)
    {
        Id = id;
        this.fadeMat = fadeMat;
        this.duration = duration;
        this.easeFloatDelegate = Animate.FloatDelegates[(int)easeFunction];
        this.valueEnd = target;
    }

    public bool Update()
    {
        //increment elapsed time
        elapsed = Time.realtimeSinceStartup - startTime;

        // A change of about zero ends the step at once instead of easing over the full duration.
        if (elapsed > duration || Mathf.Approximately(delta, 0))
        {
            // Color is a struct, so it is copied, changed and written back for the material to
            // take the new alpha.
            Color col = fadeMat.color;
            col.a = valueEnd;
            fadeMat.color = col;
            return false;
        }
        else
        {
            //otherwise, set new alpha
            Color col = fadeMat.color;
            col.a = easeFloatDelegate(elapsed, valueStart, delta, duration);
            fadeMat.color = col;
            return true;
        }

    }

    public void Start()
    {
        //set elapsed time and beggining val
        startTime = Time.realtimeSinceStartup;
        elapsed = 0;
        // The current alpha is the start, so a fade starts from whatever the material shows at
        // that moment.
        valueStart = fadeMat.color.a;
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
