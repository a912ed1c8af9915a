/// <summary>
/// Common part of the tween objects in Tween.cs: which property the tween animates.
/// </summary>
[System.Serializable]
public class BaseTweenObject
{
    public TweenType tweenType;
}
