using UnityEngine;

/// <summary>
/// Tells its listeners of the presses on its object's collider; TraceCollider finds the collider
/// and calls Broadcast.
/// </summary>
public class BroadcastCollider : MonoBehaviour
{
	public delegate void InputEventHandler(InputPhase inputPhase, BroadcastCollider broadcastCollider);

	public event InputEventHandler Input;

	public void Broadcast(InputPhase inputPhase)
	{
		if (Input != null)
			Input(inputPhase, this);
	}
}
