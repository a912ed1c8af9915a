/*
 * Runs all child keyframes at once. Start starts each child and lists it in playingFrames, and
 * Update drives every listed child, dropping and reporting to Animate those that finish.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = System.Object;

public class SimultaneousKeyFrame : IAnimateKeyFrame
{
    public IAnimateKeyFrame[] KeyFrames;
    List<Object> playingFrames;
    public int Id;

    public SimultaneousKeyFrame(int id, params IAnimateKeyFrame[] keyFrames)
    {
        Id = id;
        KeyFrames = keyFrames;
        playingFrames = new List<Object>();
    }

    public void Start()
    {
        playingFrames.Clear();
        for (int i = 0; i < KeyFrames.Length; ++i)
        {
            KeyFrames[i].Start();
            playingFrames.Add(KeyFrames[i]);
        }
    }

    public void Stop()
    {

    }

    public bool Update()
    {
        // i advances only when nothing is removed, since RemoveAt shifts the next child into slot
        // i. With three children where the second ends, slot 1 is checked again.
        for (int i = 0; i < playingFrames.Count;)
        {
            if (!(playingFrames[i] as IAnimateKeyFrame).Update())
            {
                Animate.Instance.OnFinished((playingFrames[i] as IAnimateKeyFrame).GetId());
                playingFrames.RemoveAt(i);
            }
            else {
                i++;
            }

        }
        return (playingFrames.Count > 0);
    }

    public int GetId()
    {
        return Id;
    }
}
