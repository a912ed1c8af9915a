/*
 * A ScriptableObject that holds one sprite atlas, with its texture, material, description text and
 * frame list, and builds renderable sprite objects from it. ImportAtlas stores those references,
 * points the material at the texture and then calls Reimport. CreateSpriteObject turns a single
 * frame into a child GameObject. It places the child by the frame's source rectangle, gives it a
 * pixel-sized quad mesh with the frame's precomputed UVs, and wires a Sprite component to this
 * asset. FindSpriteIndexByName and ParseFrameName handle lookups and name normalising, so frame
 * names can be matched in a consistent form.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

[System.Serializable]
public class SpriteAsset : ScriptableObject
{
	public string designation;
	public string path;
	public Texture2D texture;
	public Material material;
	public TextAsset description;
	public List<SpriteAssetFrame> frames;
	public List<SpriteAssetEvent> events;
	
	public Vector2 commonSize = Vector2.zero;
	
	/// <summary>
	/// Parallel to engChars: the character at index i here is replaced by engChars[i], so both
	/// arrays must keep the same 18 entries in the same order.
	/// </summary>
	private static char[] plChars = new char[] { 'ą', 'ć', 'ę', 'ł', 'ń', 'ó', 'ś', 'ź', 'ż', 'Ą', 'Ć', 'Ę', 'Ł', 'Ń', 'Ó', 'Ś', 'Ź', 'Ż' };
	private static char[] engChars = new char[] { 'a', 'c', 'e', 'l', 'n', 'o', 's', 'z', 'z', 'A', 'C', 'E', 'L', 'N', 'O', 'S', 'Z', 'Z' };
		
	public void ImportAtlas(string name, string path, TextAsset description, Texture2D texture, Material material)
	{
		this.designation = name;
		this.path = path;
		this.description = description;
		this.texture = texture;
		this.material = material;
		// This writes into the material that was passed in, so every user of that material now
		// shows this atlas texture.
		this.material.mainTexture = texture;

		Reimport();
	}
	
	public void CreateSpriteObject(int frameIdx, float sizePercent, Transform parent)
	{
		// frameIdx is not range-checked; an index outside frames makes the List indexer throw
		// before anything is created.
		GameObject go = new GameObject(frames[frameIdx].name);
		Transform t = go.transform;
		t.parent = parent;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;	
		
		Vector3 pos = Vector3.zero;
		// The offset is the centre of the frame's source rectangle. For example, xMin 30 and width
		// 40 give x = 50.
		pos.x = frames[frameIdx].spriteSouceUvRect.xMin + frames[frameIdx].spriteSouceUvRect.width / 2.0f;
		// Y is flipped, because the source rectangle is measured from the top. With sourceSize.y
		// 100, yMin 10 and height 20, y = 100 - 10 - 10 = 80, and a sizePercent of 0.5 then gives
		// (25, 40).
		pos.y = frames[frameIdx].sourceSize.y - frames[frameIdx].spriteSouceUvRect.yMin - frames[frameIdx].spriteSouceUvRect.height / 2.0f;
		pos *= sizePercent;
		
		t.localPosition = pos;
		

		// Nothing in this method adds a MeshFilter or MeshRenderer, so the two GetComponent
		// lookups below depend on adding Sprite bringing them along.
		Sprite sprite = go.AddComponent(typeof(Sprite)) as Sprite;
		
		sprite.spriteAsset = this;
		sprite.frame = frames[frameIdx];
		sprite.frameIdx = frameIdx;
		sprite.sizePercent = sizePercent;
						
		//create mesh
		Mesh mesh = new Mesh();
        Rect textureRect = frames[frameIdx].textureRect;
		// A quad centred on the origin, sized in atlas pixels, with corners in the order top-left,
		// top-right, bottom-right, bottom-left. This is the same order that RecalculateUVRect uses
		// for its UV corners.
		Vector3[] newVertices = new Vector3[]
        {
            new Vector3 (textureRect.width / -2f, textureRect.height / 2f, 0f),
            new Vector3 (textureRect.width / 2f, textureRect.height / 2f, 0f),
            new Vector3 (textureRect.width / 2f, textureRect.height / -2f, 0f),
            new Vector3 (textureRect.width / -2f, textureRect.height / -2f, 0f),
        };
		
		for (int i = 0; i < newVertices.Length; i++)
		{
			newVertices[i] *= sizePercent;
		}
		
        // Two triangles, 0-1-2 and 2-3-0, cover the quad. They wind clockwise when seen from
        // negative z, which Unity treats as the front face.
        int[] newTrinagles = new int[] { 0, 1, 2, 2, 3, 0 };

        // The copies go into the Sprite's own arrays, which therefore need room for four entries
        // each. The mesh is then built from those arrays, not from the local ones.
        for (int i = 0; i < newVertices.Length; i++)
            sprite.meshVertices[i] = newVertices[i];
		// uvRect is filled by SpriteAssetFrame.RecalculateUVRect; if that has not run, uvRect is
		// null and this line throws.
		for (int i = 0; i < frames[frameIdx].uvRect.Length; i++)
			sprite.meshUvs[i] = frames[frameIdx].uvRect[i];
        
		mesh.vertices = sprite.meshVertices;
        mesh.triangles = newTrinagles;
        // The same frame UVs go into all three UV channels.
        mesh.uv = mesh.uv1 = mesh.uv2 = sprite.meshUvs;
        mesh.RecalculateBounds();
        mesh.RecalculateNormals();

        (go.GetComponent(typeof(MeshFilter)) as MeshFilter).mesh = mesh;
		(go.GetComponent(typeof(MeshRenderer)) as MeshRenderer).material = material;
		
		// Wake runs only after the mesh, material and frame data are all in place.
		sprite.Wake();
	}
	
	/// <summary>
	/// Returns the index of the first exact, case-sensitive name match, or -1 when no frame
	/// matches.
	/// </summary>
	public int FindSpriteIndexByName(string name)
	{
		for (int i=0; i<frames.Count; i++)
		{
			if(frames[i].name.Equals(name))
				return i;
		}
		return -1;
	}
	
	/// <summary>
	/// Each run of whitespace becomes a single underscore, listed Polish letters become plain
	/// ASCII, and ".png" is removed. For example, "Ząb  duży.png" becomes "Zab_duzy", and trailing
	/// whitespace leaves a trailing underscore.
	/// </summary>
	public static string ParseFrameName(string name)
	{
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		
		bool lastWhitespace = false;
		for (int i = 0; i < name.Length; ++i)
		{
			if(char.IsWhiteSpace(name[i]))
			{
				if (!lastWhitespace)
				{
					sb.Append('_');
					
					lastWhitespace = true;
				}
				
				continue;
			}
			else
			{
				int idx = System.Array.IndexOf(plChars, name[i]);
				if (idx >= 0)
					sb.Append(engChars[idx]);
				else
					sb.Append(name[i]);
			}
			
			lastWhitespace = false;
		}
		
		// Every occurrence is removed, not only a suffix; only the exact forms ".png" and ".PNG"
		// match, so ".Png" is kept.
		string res = sb.ToString().Replace(".png", string.Empty);
		return res.Replace(".PNG", string.Empty);
	}
	
	public void Reimport()
	{
	}

	void FindSpriteObjects()
	{
	}
}
