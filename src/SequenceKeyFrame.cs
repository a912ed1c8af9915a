/*
 * Runs child keyframes one after another. Start starts the first child, and each Update drives the
 * current one. When a child ends, Update reports it to Animate and starts the next.
 */
using UnityEngine;

public class SequenceKeyFrame : IAnimateKeyFrame
{
    public int index;
    public IAnimateKeyFrame[] KeyFrames;//list of keyframes
    public int Id;

    public SequenceKeyFrame(int id, params IAnimateKeyFrame[] keyFrames)
    {
        Id = id;
        KeyFrames = keyFrames;
    }
    public void Start()
    {
        //start at 0
        index = 0;
        KeyFrames[index].Start();
    }
    public void Stop()
    {

    }
    public bool Update()
    {
        if (index >= KeyFrames.Length)
        {
            if (DebuggerLog.Animate)
                Debug.LogWarning("Keyframe error " + Id);
            return false;
        }
        if (!KeyFrames[index].Update())
        {
            //last keyframe finish update
            Animate.Instance.OnFinished(KeyFrames[index].GetId());

            KeyFrames[index].Stop();
            index++;

            // Returns false once the last child finishes. Otherwise the next child is started in
            // the same frame but first updates on the following call.
            if (index >= KeyFrames.Length)
            {
                return false;
            }

            KeyFrames[index].Start();
        }

        return true;
    }

    public int GetId()
    {
        return Id;
    }
}
