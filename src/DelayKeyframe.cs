using UnityEngine;

/// <summary>
/// Waits a set number of game seconds; the scaled-time twin of NPDelayKeyframe.
/// </summary>
public class DelayKeyframe : IAnimateKeyFrame
{
    public int Id;
    public float Delay;

    private float elapsed;

    public DelayKeyframe(int id, float delay)
    {
        Id = id;
        Delay = delay;
    }

    public bool Update()
    {
        elapsed += Time.deltaTime;
        return (elapsed < Delay);
    }

    public void Start()
    {
        elapsed = 0;
    }

    public void Stop()
    {
    }

    public int GetId()
    {
        return Id;
    }
}
