/*
 * Holds sprite sets assigned to public array fields and returns one through getTab, chosen by a
 * light type and an index within that type. The caller's length is used only when no set matches.
 */
using UnityEngine;

public class TabLights : MonoBehaviour
{
    public Sprite[] BlocsBords;
    public Sprite[] BlocsTranches;
    public Sprite[] BlocsBouts;
    public Sprite[] BlocsSeuls;
    public Sprite[] BlocsCoins;
    public Sprite[] Coins;

    public Sprite[] Decor1;
    public Sprite[] Decor2;
    public Sprite[] Decor3;
    public Sprite[] Decor4;

    public Sprite[] Fissure1;
    public Sprite[] Fissure2;
    public Sprite[] Fissure3;

    //Return the sprites matching a bloc number and a light type (0 = blocs, 1 = decors, 2 = fissures)
    public Sprite[] getTab(int numBloc, int length, int typeLight)
    {
        // Fallback when nothing matches: an array of length null entries, so typeLight 1 with
        // numBloc 5 yields length nulls.
        Sprite[] tab = new Sprite[length];

        if (typeLight == 0)
        {
            switch (numBloc)
            {
                // A match replaces tab with the field's own array, so length is ignored and edits
                // to the result change that field.
                case 0: tab = BlocsBords; break;
                case 1: tab = BlocsTranches; break;
                case 2: tab = BlocsBouts; break;
                case 3: tab = BlocsSeuls; break;
                case 4: tab = BlocsCoins; break;
                case 5: tab = Coins; break;
            }
        }

        if (typeLight == 1)
        {
            switch (numBloc)
            {
                case 0: tab = Decor1; break;
                case 1: tab = Decor2; break;
                case 2: tab = Decor3; break;
                case 3: tab = Decor4; break;
            }
        }

        if (typeLight == 2)
        {
            switch (numBloc)
            {
                case 0: tab = Fissure1; break;
                case 1: tab = Fissure2; break;
                case 2: tab = Fissure3; break;
            }
        }

        return tab;
    }
}
