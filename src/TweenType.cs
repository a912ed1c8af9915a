/// <summary>
/// Picks which property a tween animates: position, rotation or alpha.
/// </summary>
public enum TweenType
{
    TweenPosition,
    TweenRotation,
    TweenAlpha
}
