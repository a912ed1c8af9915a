/*
 * Empty serializable type; SpriteAsset keeps a list of these as events.
 */
using UnityEngine;

[System.SerializableAttribute]
public class SpriteAssetEvent
{
	
}
