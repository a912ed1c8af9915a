/// <summary>
/// One step of a keyframe animation run by Animate: Start once, then Update every frame until it
/// returns false, then Stop.
/// </summary>
public interface IAnimateKeyFrame
{
    void Start();
    void Stop();
    bool Update();
    int GetId();
}
