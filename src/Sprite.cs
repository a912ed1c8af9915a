using UnityEngine;

/// <summary>
/// The game's quad sprite: one frame of a SpriteAsset on a mesh. It changes frame and, as a
/// progress bar, shows only the part of the quad that a fill from one side reaches.
/// </summary>
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class Sprite : MonoBehaviour
{
	/// <summary>
	/// The side a bar fills toward; indexes progressBar.
	/// </summary>
	public enum ProgressDirection
	{
		Left,
		Right,
		Top,
		Bottom
	}

	public SpriteAsset spriteAsset;
	public SpriteAssetFrame frame;
	public int frameIdx;
	public float sizePercent = 1f;
	/// <summary>
	/// The whole quad, listed clockwise from top-left as SpriteAsset builds it.
	/// </summary>
	public Vector3[] meshVertices = new Vector3[4];
	public Vector2[] meshUvs = new Vector2[4];
	/// <summary>
	/// Fill toward each side, from 0 to 1; 1 on every side shows the whole quad.
	/// </summary>
	public float[] progressBar = new float[] { 1f, 1f, 1f, 1f };

	private Mesh mesh;

	/// <summary>
	/// Called once the mesh and material are in place.
	/// </summary>
	public void Wake()
	{
		mesh = (GetComponent(typeof(MeshFilter)) as MeshFilter).mesh;
		UpdateMesh();
	}

	public void ChangeFrame2(int frameIdx)
	{
		ChangeFrame2(frameIdx, Vector3.zero, false);
	}

	/// <summary>
	/// Shows another frame of the asset at the same size; with reposition the quad moves to the
	/// centre of the frame's trimmed region, as SpriteAsset places it, shifted by offset.
	/// </summary>
	public void ChangeFrame2(int frameIdx, Vector3 offset, bool reposition)
	{
		this.frameIdx = frameIdx;
		frame = spriteAsset.frames[frameIdx];

		Rect textureRect = frame.textureRect;
		meshVertices[0] = new Vector3(textureRect.width / -2f, textureRect.height / 2f, 0f) * sizePercent;
		meshVertices[1] = new Vector3(textureRect.width / 2f, textureRect.height / 2f, 0f) * sizePercent;
		meshVertices[2] = new Vector3(textureRect.width / 2f, textureRect.height / -2f, 0f) * sizePercent;
		meshVertices[3] = new Vector3(textureRect.width / -2f, textureRect.height / -2f, 0f) * sizePercent;
		if (frame.uvRect != null)
		{
			for (int i = 0; i < frame.uvRect.Length; i++)
				meshUvs[i] = frame.uvRect[i];
		}

		if (reposition)
		{
			Vector3 pos = Vector3.zero;
			pos.x = frame.spriteSouceUvRect.xMin + frame.spriteSouceUvRect.width / 2.0f;
			pos.y = frame.sourceSize.y - frame.spriteSouceUvRect.yMin - frame.spriteSouceUvRect.height / 2.0f;
			transform.localPosition = pos * sizePercent + offset;
		}
		UpdateMesh();
	}

	public void ProgressBar(ProgressDirection direction, float value)
	{
		progressBar[(int)direction] = Mathf.Clamp(value, 0f, 1f);
		UpdateMesh();
	}

	/// <summary>
	/// Cuts the quad and its UVs to the fills: x from the left edge to the Right fill (less the
	/// Left fill from the right edge), y from the bottom edge to the Top fill likewise.
	/// </summary>
	private void UpdateMesh()
	{
		if (mesh == null)
			return;
		float xLow = 1f - progressBar[(int)ProgressDirection.Left];
		float xHigh = progressBar[(int)ProgressDirection.Right];
		float yLow = 1f - progressBar[(int)ProgressDirection.Bottom];
		float yHigh = progressBar[(int)ProgressDirection.Top];

		float[,] corners = new float[,] { { xLow, yHigh }, { xHigh, yHigh }, { xHigh, yLow }, { xLow, yLow } };
		Vector3[] vertices = new Vector3[4];
		Vector2[] uvs = new Vector2[4];
		for (int i = 0; i < 4; i++)
		{
			vertices[i] = QuadPoint(meshVertices[0], meshVertices[1], meshVertices[2], meshVertices[3], corners[i, 0], corners[i, 1]);
			uvs[i] = QuadPoint(meshUvs[0], meshUvs[1], meshUvs[2], meshUvs[3], corners[i, 0], corners[i, 1]);
		}
		mesh.vertices = vertices;
		mesh.uv = uvs;
	}

	/// <summary>
	/// The point at fractions x (left to right) and y (bottom to top) of a quad given clockwise
	/// from top-left.
	/// </summary>
	private static Vector3 QuadPoint(Vector3 topLeft, Vector3 topRight, Vector3 bottomRight, Vector3 bottomLeft, float x, float y)
	{
		return Vector3.Lerp(Vector3.Lerp(bottomLeft, bottomRight, x), Vector3.Lerp(topLeft, topRight, x), y);
	}
}
