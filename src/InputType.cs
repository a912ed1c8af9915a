/// <summary>
/// Input source kind; None, value 0, is the default.
/// </summary>
public enum InputType {
	None,
    Mouse,
    Touch,
    TouchScript
};
