using UnityEngine;

/// <summary>
/// Eases only the alpha of a material's color in game time; the scaled-time twin of
/// NPFadeMaterialKeyFrame.
/// </summary>
public class FadeInKeyFrame : NPFadeMaterialKeyFrame, IAnimateKeyFrame
{
    public FadeInKeyFrame(int id, Material fadeMat, float target, float duration, Ease easeFunction = Ease.Linear)
        : base(id, fadeMat, target, duration, easeFunction)
    {
    }

    public new bool Update()
    {
        elapsed += Time.deltaTime;
        Color col = fadeMat.color;
        bool running = elapsed <= duration && !Mathf.Approximately(delta, 0);
        col.a = running ? easeFloatDelegate(elapsed, valueStart, delta, duration) : valueEnd;
        fadeMat.color = col;
        return running;
    }
}
