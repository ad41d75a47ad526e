/*
 * Holds a single public flag, usable, that other scripts can read or set.
 */
using UnityEngine;

public class ButtonScript : MonoBehaviour {
	public bool usable;
}
