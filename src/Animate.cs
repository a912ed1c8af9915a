using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Easing equation in Penner's form: time, beginning value, change in value, duration.
/// </summary>
public delegate float EaseFloat(float t, float b, float c, float d);

/// <summary>
/// Index into Animate.FloatDelegates, so the order of both must match.
/// </summary>
public enum Ease
{
    Linear,
    EaseInBack,
    EaseOutBounce,
    EaseInOutBounce
}

/// <summary>
/// Runs started keyframes every frame until their Update returns false. One instance per scene,
/// created on first use.
/// </summary>
public class Animate : MonoBehaviour
{
    private static Animate instance;
    private List<IAnimateKeyFrame> keyFrames = new List<IAnimateKeyFrame>();

    public static readonly EaseFloat[] FloatDelegates = new EaseFloat[] { Linear, EaseInBack, EaseOutBounce, EaseInOutBounce };

    public static Animate Instance
    {
        get
        {
            if (instance == null)
                instance = new GameObject("Animate").AddComponent<Animate>();
            return instance;
        }
    }

    /// <summary>
    /// Starting a running keyframe again restarts it; null starts nothing.
    /// </summary>
    public void StartKeyFrame(IAnimateKeyFrame keyFrame)
    {
        if (keyFrame == null)
            return;
        keyFrames.Remove(keyFrame);
        keyFrame.Start();
        keyFrames.Add(keyFrame);
    }

    public void StopKeyFrame(IAnimateKeyFrame keyFrame)
    {
        if (keyFrames.Remove(keyFrame))
            keyFrame.Stop();
    }

    public void OnFinished(int id)
    {
        if (DebuggerLog.Animate)
            Debug.Log("Keyframe finished " + id);
    }

    private void Update()
    {
        // A keyframe's callbacks may start or stop others, so the list is walked as a copy.
        foreach (IAnimateKeyFrame keyFrame in keyFrames.ToArray())
        {
            if (keyFrames.Contains(keyFrame) && !keyFrame.Update())
            {
                keyFrames.Remove(keyFrame);
                keyFrame.Stop();
                OnFinished(keyFrame.GetId());
            }
        }
    }

    public static float Linear(float t, float b, float c, float d)
    {
        return c * t / d + b;
    }

    public static float EaseInBack(float t, float b, float c, float d)
    {
        const float s = 1.70158f;
        t /= d;
        return c * t * t * ((s + 1) * t - s) + b;
    }

    public static float EaseOutBounce(float t, float b, float c, float d)
    {
        t /= d;
        if (t < 1 / 2.75f)
            return c * (7.5625f * t * t) + b;
        if (t < 2 / 2.75f)
        {
            t -= 1.5f / 2.75f;
            return c * (7.5625f * t * t + 0.75f) + b;
        }
        if (t < 2.5f / 2.75f)
        {
            t -= 2.25f / 2.75f;
            return c * (7.5625f * t * t + 0.9375f) + b;
        }
        t -= 2.625f / 2.75f;
        return c * (7.5625f * t * t + 0.984375f) + b;
    }

    public static float EaseInOutBounce(float t, float b, float c, float d)
    {
        if (t < d / 2)
            return (c - EaseOutBounce(d - t * 2, 0, c, d)) * 0.5f + b;
        return EaseOutBounce(t * 2 - d, 0, c, d) * 0.5f + c * 0.5f + b;
    }
}
