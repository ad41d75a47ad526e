/*
 * Sets a block's sprite from its type and an orientation from 1 to 4. Start caches the
 * SpriteRenderer and fetches a sprite array from the TabLights component on the "TabLights"
 * object, or on "TabLightsMovings" when movings is set. changeBloc then turns the orientation and
 * picks the matching sprite from that array. Because myBloc and imgBlocs are only set in Start,
 * changeBloc must not run before Start.
 */
using UnityEngine;

public class BlocScript : MonoBehaviour {

    public int typeBloc;
    public int orientation;

    private int length;

    private Sprite[] imgBlocs;

    private SpriteRenderer myBloc;

    public bool movings;

    // Use this for initialization
	void Start () {
        myBloc = GetComponent<SpriteRenderer>();

        // (Bloc1/Bloc2 a 2 de longueur)
        if (typeBloc < 2)
        {
            // The type decides how many sprites are fetched. Types below 2 get two, types 2 to 4
            // get four, and types 5 and above get three.
            length = 2;
        }
        //Blocs 2D
        else if (typeBloc < 5)
        {
            length = 4;
        }
        //Blocs 3D
        else
        {
            length = 3;
        }

		if(!movings){
			imgBlocs = GameObject.Find("TabLights").GetComponent<TabLights>().getTab(typeBloc,length,0);
		}else{
			imgBlocs = GameObject.Find("TabLightsMovings").GetComponent<TabLights>().getTab(typeBloc,length,0);
		}
	}

    // Change l'orientation en fonction de sens
    public void changeBloc(int sens)
    {
        //clique G -> ORIENTATION 0 -> 4
        if (sens == 1)
        {
            orientation++;
            // Turning forward wraps around, so 4 becomes 5 and then 1.
            if (orientation > 4)
            {
                orientation = 1;
            }
        }
        //clique D -> ORIENTATION 1 <- 4
        else if (sens == -1)
        {
            orientation--;
            if (orientation < 1)
            {
                orientation = 4;
            }
        }
        else if(sens == 2)
        {
            // A sens of 2 turns the block half a turn: 1 becomes 3, 2 becomes 4, 3 becomes 1 and 4
            // becomes 2. Any other sens leaves the orientation as it is, but the sprite below is
            // still reapplied.
            if (orientation < 3)
            {
                orientation += 2;
            }
            else
            {
                orientation -= 2;
            }
        }

        if (typeBloc < 2)
        {
            // Two-sprite blocks share sprites: orientations 1 and 4 use sprite 0, and 2 and 3 use
            // sprite 1.
            if (orientation == 1 || orientation == 4)
            {
				myBloc.sprite=imgBlocs[0];
            }
            if (orientation == 2 || orientation == 3)
            {
				myBloc.sprite=imgBlocs[1];
            }
        }
        else if(typeBloc<5)
        {
            //choix de l'orientation du bloc
			myBloc.sprite = imgBlocs[orientation - 1];
        }
        else
        {
            // Three-sprite blocks map orientation 1 to sprite 0 and 4 to sprite 2. Orientations 2
            // and 3 both use sprite 1.
            if (orientation == 1)
            {
				myBloc.sprite=imgBlocs[0];
            }
            else if (orientation == 4)
            {
				myBloc.sprite=imgBlocs[2];
            }
            else
            {
				myBloc.sprite=imgBlocs[1];
            }
        }
    }
}
