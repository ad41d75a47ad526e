/*
 * Holds a paint's colour number and depth for other scripts to read.
 */
using UnityEngine;

public class PaintController : MonoBehaviour {

	public int numColor; // 0 : bleu, 1 : rouge, 2 : vert, 3 : jaune
	public float zPos;

	public int GetNumColor(){
		return numColor;
	}

	public float GetZPos(){
		return zPos;
	}
}
