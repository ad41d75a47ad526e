using UnityEngine;

public class ImageRotationScript : MonoBehaviour
{

	public int typeImage;
	public int numImage;
	private int length;

	private Sprite[] mySprites;

	// Use this for initialization
	void Start ()
	{
		if (typeImage == 1) {
			length = 4;
		}
		if (typeImage == 2) {
			length = 3;
		}
		mySprites = GameObject.Find ("TabLights").GetComponent<TabLights> ().getTab (numImage, length, typeImage);
	}

	// Change le sprite en fonction de value
	public void changeSprite(int value)
	{
		GetComponent<SpriteRenderer> ().sprite = mySprites [value];
	}
}
