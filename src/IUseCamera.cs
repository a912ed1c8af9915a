/*
 * Lets a component choose its own camera or be given one.
 */
using UnityEngine;

public interface IUseCamera
{
    void SetCamera();
    void SetCamera(Camera c);

    Camera RenderCamera
    {
        get;
        set;
    }
}
