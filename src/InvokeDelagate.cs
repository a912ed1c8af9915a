/// <summary>
/// Receives the keyframe's id and the parameter it was given.
/// </summary>
public delegate void InvokeDelagateHandler(int id, object param);

/// <summary>
/// Calls its callback with its id and parameter on its first update, then ends.
/// </summary>
public class InvokeDelagate : IAnimateKeyFrame
{
    public int Id;
    private InvokeDelagateHandler callback;
    private object param;

    public InvokeDelagate(int id, InvokeDelagateHandler callback, object param = null)
    {
        Id = id;
        this.callback = callback;
        this.param = param;
    }

    public void Start()
    {
    }

    public void Stop()
    {
    }

    public bool Update()
    {
        callback(Id, param);
        return false;
    }

    public int GetId()
    {
        return Id;
    }
}
