/*
 * One atlas frame, built from the text fields of an atlas description. The constructor parses the
 * frame rectangle, the rotated and trimmed flags, the source rectangle and the source size from
 * strings. RecalculateUVRect must run before the frame is turned into a mesh, because it fills the
 * four normalised UV corners that CreateSpriteObject copies.
 */
using UnityEngine;

[System.SerializableAttribute]
public partial class SpriteAssetFrame
{
	public string name;
	public Rect textureRect;
	public Vector2[] uvRect;
	public bool rotated;
	public bool trimmed;
	public Rect spriteSouceUvRect;
	public Vector2 sourceSize;
	
	public SpriteAssetFrame(string _name, string _frame, string _rotated, string _trimmed, string _spriteSourceFrame, string _sourceSize)
	{
		SetName(_name);
		SetRect(ref textureRect, _frame);
	 	SetFlag(ref rotated, _rotated);
		SetFlag(ref trimmed, _trimmed);
		SetRect(ref spriteSouceUvRect, _spriteSourceFrame);
		SetSourceSize(_sourceSize);
	}
	
	void SetName(string text)
	{
	 	name = text;
	}
	void SetFlag(ref bool flag, string text)
	{
	 	// Only the exact lowercase text "true" sets the flag, so "True" yields false, and a null
	 	// string throws.
	 	flag = text.Equals("true");
	}
	void SetSourceSize(string text)
	{
		// The substring arithmetic fits text such as {"w":120,"h":80}. Here 'w' is at 2, so the
		// width starts at 5 with length 10-2-5=3, giving "120". 'h' is at 10, so the height starts
		// at 13 with length 15-10-3=2, giving "80".
		string width = text.Substring(text.IndexOf('w')+3, text.IndexOf('h')-text.IndexOf('w')-5);
		string height = text.Substring(text.IndexOf('h')+3, text.IndexOf('}')-text.IndexOf('h')-3);
		
		sourceSize.x = float.Parse(width);
		sourceSize.y = float.Parse(height);
	}
	
	/// <summary>
	/// The atlas y is measured from the top, while UV v is measured from the bottom, hence
	/// textureHeight minus y. With a 256x256 texture and a rectangle at (0,0) of size 64x32, the
	/// corners come out as (0,1), (0.25,1), (0.25,0.875) and (0,0.875).
	/// </summary>
	public void RecalculateUVRect(int textureWidth, int textureHeight)
	{
		
		float xFrom = 0f;
		float yFrom = 0f;
		float xTo = 0f;
		float yTo = 0f;
		
		uvRect = new Vector2[4];
		if (!rotated)
		{
			xFrom = textureRect.xMin;
			yFrom = textureHeight - textureRect.yMin;
			xTo = textureRect.xMax;
			yTo = textureHeight - textureRect.yMax;
		}
		else
		{
			xFrom = textureRect.xMin;
			yFrom = textureHeight - textureRect.yMin;
			// A rotated frame is stored sideways in the atlas, so its width and height swap when
			// the covered pixel area is computed.
			xTo = textureRect.xMin+textureRect.height;
			yTo = textureHeight - (textureRect.yMin + textureRect.width);
		}
		
		if (!rotated)
		{
			uvRect[0] = new Vector2(xFrom, yFrom);
			uvRect[1] = new Vector2(xTo, yFrom);
			uvRect[2] = new Vector2(xTo, yTo);
			uvRect[3] = new Vector2(xFrom, yTo);
		}
		else
		{
			// The corner order shifts by one here, so the sideways region maps back onto the
			// quad's unrotated vertex order.
			uvRect[0] = new Vector2(xTo, yFrom);
			uvRect[1] = new Vector2(xTo, yTo);
			uvRect[2] = new Vector2(xFrom, yTo);
			uvRect[3] = new Vector2(xFrom, yFrom);
		}
		for (int i = 0; i < uvRect.Length; i++)
		{
			// A zero texture width or height gives infinite or NaN UVs.
			uvRect[i].x /= textureWidth;
			uvRect[i].y /= textureHeight;
		}
	}
}
