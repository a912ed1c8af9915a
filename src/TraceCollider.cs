using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sits on the main camera and turns touches and mouse presses on a collider into input on that
/// object's BroadcastCollider: InputBegan and InputEnded where a press starts and ends,
/// InputFocusOff and InputFocusOn when a held press moves from one collider to another.
/// </summary>
public class TraceCollider : MonoBehaviour
{
	private const int MouseId = -1;

	private static TraceCollider instance;
	private bool inputEnabled = true;
	/// <summary>
	/// The collider each held finger (or the mouse) is on.
	/// </summary>
	private Dictionary<int, BroadcastCollider> pressed = new Dictionary<int, BroadcastCollider>();

	public static TraceCollider Instance
	{
		get { return instance; }
	}

	public bool IsEnabled
	{
		get { return inputEnabled; }
	}

	public bool IsDisabled()
	{
		return !inputEnabled;
	}

	public void EnableInput()
	{
		inputEnabled = true;
	}

	/// <summary>
	/// Presses held now end without InputEnded.
	/// </summary>
	public void DisableInput()
	{
		inputEnabled = false;
		pressed.Clear();
	}

	void Awake()
	{
		instance = this;
	}

	void Update()
	{
		if (!inputEnabled)
			return;

		for (int i = 0; i < Input.touchCount; i++)
		{
			Touch touch = Input.GetTouch(i);
			bool ended = touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled;
			Trace(touch.fingerId, touch.position, touch.phase == TouchPhase.Began, ended);
		}
		if (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0))
			Trace(MouseId, Input.mousePosition, Input.GetMouseButtonDown(0), Input.GetMouseButtonUp(0));
	}

	private void Trace(int id, Vector3 screenPosition, bool began, bool ended)
	{
		BroadcastCollider hit = null;
		RaycastHit hitInfo;
		if (Physics.Raycast(camera.ScreenPointToRay(screenPosition), out hitInfo))
			hit = hitInfo.collider.GetComponent<BroadcastCollider>();

		BroadcastCollider held;
		pressed.TryGetValue(id, out held);
		if (began) {
			held = hit;
			if (hit != null)
				hit.Broadcast(InputPhase.InputBegan);
		} else if (hit != held) {
			if (held != null)
				held.Broadcast(InputPhase.InputFocusOff);
			if (hit != null && !ended)
				hit.Broadcast(InputPhase.InputFocusOn);
			held = hit;
		}
		if (ended) {
			if (held != null)
				held.Broadcast(InputPhase.InputEnded);
			pressed.Remove(id);
		} else {
			pressed[id] = held;
		}
	}
}
