using UnityEngine;

public partial class SpriteAssetFrame
{
	void SetRect(ref Rect rect, string text)
	{
		// Expects text of the form {x: X, y: Y, w: W, h: H}, read field by field as SetSourceSize
		// does.
		string x = text.Substring(text.IndexOf('x')+3, text.IndexOf('y')-text.IndexOf('x')-5);
		string y = text.Substring(text.IndexOf('y')+3, text.IndexOf('w')-text.IndexOf('y')-5);
		string width = text.Substring(text.IndexOf('w')+3, text.IndexOf('h')-text.IndexOf('w')-5);
		string height = text.Substring(text.IndexOf('h')+3, text.IndexOf('}')-text.IndexOf('h')-3);

		rect = new Rect(float.Parse(x), float.Parse(y), float.Parse(width), float.Parse(height));
	}
}
