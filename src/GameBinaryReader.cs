using System.IO;
using UnityEngine;

/// <summary>
/// BinaryReader for the mid-level save; reads back what GameBinaryWriter wrote.
/// </summary>
public class GameBinaryReader : BinaryReader
{
	public GameBinaryReader(Stream input) : base(input) {
	}

	public Vector3 ReadVector3() {
		return new Vector3(ReadSingle(), ReadSingle(), ReadSingle());
	}

	public Quaternion ReadQuaternion() {
		return new Quaternion(ReadSingle(), ReadSingle(), ReadSingle(), ReadSingle());
	}

	public Color ReadColor() {
		return new Color(ReadSingle(), ReadSingle(), ReadSingle(), ReadSingle());
	}
}
