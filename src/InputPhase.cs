/// <summary>
/// Phases of an input event: press begin/end and focus changes.
/// </summary>
public enum InputPhase
{
    InputBegan,
    InputEnded,
    InputFocusOn,
    InputFocusOff,
    FocusOn,
    FocusOff
};
