using System.IO;
using UnityEngine;

/// <summary>
/// BinaryWriter for the mid-level save, with the engine's value types.
/// </summary>
public class GameBinaryWriter : BinaryWriter
{
	public GameBinaryWriter(Stream output) : base(output) {
	}

	public void Write(Vector3 value) {
		Write(value.x);
		Write(value.y);
		Write(value.z);
	}

	public void Write(Quaternion value) {
		Write(value.x);
		Write(value.y);
		Write(value.z);
		Write(value.w);
	}

	public void Write(Color value) {
		Write(value.r);
		Write(value.g);
		Write(value.b);
		Write(value.a);
	}
}
