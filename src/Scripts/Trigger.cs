/*
 * Asset holding an array of prefabs, empty by default.
 */
using UnityEngine;

public class Trigger : ScriptableObject
{
	public GameObject[] prefabs = new GameObject[0];
}
