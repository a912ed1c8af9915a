using UnityEngine;

/// <summary>
/// A note chart asset: its entries sorted by time.
/// </summary>
public class CommandDataContainer : ScriptableObject {
	public CommandData[] data;
}
