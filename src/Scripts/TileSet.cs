/*
 * Asset holding an array of tile prefabs, empty by default.
 */
using UnityEngine;

public class TileSet : ScriptableObject
{
	public Transform[] prefabs = new Transform[0];
}
