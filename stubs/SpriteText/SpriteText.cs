// Stand-in for SpriteText, an asset-store text mesh component that no package registry serves.
// There is no font or text mesh here: the component holds the text it shows.
using UnityEngine;

/// <summary>
/// A text label. The text field is the text shown; the Text property reads it and, when set,
/// stores and redraws it, so the two are always the same text.
/// </summary>
public class SpriteText : MonoBehaviour
{
    /// <summary>
    /// The shown text. Writing it directly shows at once through Text as well.
    /// </summary>
    public string text = string.Empty;

    public string Text
    {
        get { return text; }
        set
        {
            text = value;
            Redraw();
        }
    }

    /// <summary>
    /// Called when the language changes: redraws the current text.
    /// </summary>
    public void UpdateLocalizedString()
    {
        Redraw();
    }

    // A text mesh shows null as nothing: the redrawn text is the current text, null as empty.
    void Redraw()
    {
        if (text == null)
        {
            text = string.Empty;
        }
    }
}
