/*
 * Runs a cutscene's dialogue from localized strings, one speech bubble at a time. Start parses
 * every line into a Dialog and caches one canvas and one character object per speaker. GoDialog
 * shows the line at compteur and then increments it, so compteur - 1 is always the line on screen.
 * PassBulle hides it and either shows the next line or ends the sequence. Display is driven from
 * outside through SetDisplay and setDialogCutscene, and advancing happens from Update on key press
 * or from the EndSoonBulles timer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using SmartLocalization;
using System.Text.RegularExpressions;
using System;

public class DialogManager : MonoBehaviour {

    private CinematicManager _manager;
    
    public int numChapter;
    public int numCinematic;
    
    public string nomDialogue;
    
    public int nbDialog;
    
    public Dictionary<string, Canvas> tabCanvas = new Dictionary<string, Canvas>();
    public Dictionary<string, GameObject> tabPersos = new Dictionary<string, GameObject>();
    private List<Dialog> tabDialogs = new List<Dialog>();

    private int compteur;

    private bool displayText;

    private bool _dialogCutscene;

    private bool isLast;

    private bool _isClosed;

    /// <summary>
    /// One flag per line, set once FermeBouche has closed that line's mouth, so that a late
    /// WaitBouche leaves it alone.
    /// </summary>
    private ArrayList _listBool;

    private string[] strArr;
    
    void Start () {
        _manager = GameObject.Find("Manager_" + numCinematic).GetComponent<CinematicManager>();
        LanguageManager.Instance.ChangeLanguage(DataControl.control.languageCode);
        compteur = 0;
        displayText = false;
        _dialogCutscene = false;
        _listBool = new ArrayList();
        for(int i = 0; i < nbDialog; i++)
        {
            _listBool.Add(false);
        }
        for (int k = 0; k < nbDialog; k++)
        {

            // The key is built from the chapter, the dialogue name and the index; for example
            // chapter 2, name "A" and k 0 give "2_csA_0". The text is split on '_' into content,
            // speaker, expression, launchAnim, last, timeEnd and pass, and an eighth field turns
            // sound off.
            strArr = LanguageManager.Instance.GetTextValue(numChapter + "_cs" + nomDialogue + "_" + k).Split('_');
            
            // The mouth stays closed for content with no ASCII letter or digit, or with an
            // asterisk.
            _isClosed = Regex.Matches(strArr[0], "[a-zA-Z0-9]").Count == 0 || Regex.Matches(strArr[0], @"\*").Count != 0;

            if (strArr.Length != 8)
            {
                tabDialogs.Add(new Dialog(strArr[0], strArr[1], int.Parse(strArr[2]), int.Parse(strArr[3]), int.Parse(strArr[4]), float.Parse(strArr[5]), int.Parse(strArr[6]), _isClosed));
            }else
            {
                tabDialogs.Add(new Dialog(strArr[0], strArr[1], int.Parse(strArr[2]), int.Parse(strArr[3]), int.Parse(strArr[4]), float.Parse(strArr[5]), int.Parse(strArr[6]), _isClosed, false));
            }

            // The first line of each speaker registers its canvas, found as "CanvasDialogue" plus
            // the speaker name, and its character object, found by that same name.
            if (!tabCanvas.ContainsKey(strArr[1]))
            {
                
                tabCanvas.Add(strArr[1], GameObject.Find("CanvasDialogue" + strArr[1]).GetComponent<Canvas>());
            }
            if (!tabPersos.ContainsKey(strArr[1]))
            {
                
                tabPersos.Add(strArr[1], GameObject.Find(strArr[1]));
            }
        }
    }

    void Update() {
        if (_dialogCutscene && displayText)
        {
            GoDialog();
        }
        // The line checked is the one being shown, at compteur - 1.
        if (displayText && (InputManager.instance.validateKey || InputManager.instance.keyPressed(KeyCode.Space)))
        {
            if(tabDialogs[compteur-1]._pass)
                PassBulle();
        }
    }

    public void PassBulle()
    {
        CleanBulles();
        if (compteur > 0 && tabDialogs[compteur - 1]._launchAnim == 2)
        {
            StartCoroutine(_manager.WaitPause(0.0f, "TextFin"));
        }
        // When a last line is passed, isLast is set and display stops. A further pass while isLast
        // is still set only clears it.
        if (isLast)
        {
            displayText = false;
            isLast = false;
        }
        else {
            if (tabDialogs[compteur - 1]._last)
            {
                isLast = true;
                displayText = false;
            }
            if (!tabDialogs[compteur - 1]._last && displayText)
            {
                GoDialog();
            }
        }
        
    }

    private void CleanBulles()
    {
        foreach(var item in tabCanvas)
        {
            item.Value.GetComponent<MovingText>().DisplayBulle(false);
        }
        FermeBouche(compteur - 1);
    }

    private void GoDialog()
    {
        // This is cleared at once, so Update shows just one line for each request.
        _dialogCutscene = false;
        if (compteur < nbDialog)
        {

            // Si le dialogue a un temps de fin
            if (tabDialogs[compteur]._timeEnd != 0)
            {
                StartCoroutine(EndSoonBulles(tabDialogs[compteur]._timeEnd, (compteur + 1)));
            }

            // Si le dialogue a du son
            if (tabDialogs[compteur]._sound)
            {
                Bibliotheque.bibliotheque["soundScript"].GetComponent<SoundScript>().PlaySound("bulles");
            }
            // Si on parle avec vridniX pendant ses chapeaux, on ne lance pas l'anim de la bouche (car elle n'est que dans les chapeaux)
            if (tabPersos[tabDialogs[compteur]._cible].name == "vridniX" && tabPersos[tabDialogs[compteur]._cible].GetComponentsInChildren<Transform>()[tabPersos[tabDialogs[compteur]._cible].GetComponentsInChildren<Transform>().Length - 1].GetComponent<Animator>().GetInteger("NumAnimScenario") == 1 && !tabDialogs[compteur]._mouthClosed)
            {
                // When the last transform's Animator of vridniX is in scenario 1, it switches to
                // scenario 4 instead of opening the mouth.
                tabPersos[tabDialogs[compteur]._cible].GetComponentsInChildren<Transform>()[tabPersos[tabDialogs[compteur]._cible].GetComponentsInChildren<Transform>().Length - 1].GetComponent<Animator>().SetInteger("NumAnimScenario", 4);
            }
            else 
            {
                // Lance l'ouverture de la bouche
                tabPersos[tabDialogs[compteur]._cible].transform.GetComponentsInChildren<Transform>()[1].gameObject.GetComponent<Animator>().SetBool("IsDialog", true);
                // GetComponentsInChildren puts the root at index 0, so index 1 is the first child
                // found, which holds the mouth Animator.
                if (!tabDialogs[compteur]._mouthClosed)
                {
                    // Si c'est un hoop, on a besoin de l'expression contrairement aux autres persos
                    if (tabPersos[tabDialogs[compteur]._cible].tag == "Hoop")
                    {
                        tabPersos[tabDialogs[compteur]._cible].transform.GetComponentsInChildren<Transform>()[1].gameObject.GetComponent<Animator>().SetInteger("NumBouche", tabDialogs[compteur]._expression);
                    }
                    else
                    {
                        // Characters without the Hoop tag always use mouth state 1.
                        tabPersos[tabDialogs[compteur]._cible].transform.GetComponentsInChildren<Transform>()[1].gameObject.GetComponent<Animator>().SetInteger("NumBouche", 1);
                    }
                }
            }
            // lancement de la coroutine WaitBouche pour fermer la bouche du personnage pendant le dialogue
            StartCoroutine(WaitBouche(compteur, 1.0f));

            // Lance l'expression du personnage
            tabPersos[tabDialogs[compteur]._cible].GetComponentsInChildren<Transform>()[tabPersos[tabDialogs[compteur]._cible].GetComponentsInChildren<Transform>().Length - 1].GetComponent<Animator>().SetInteger("Expression", tabDialogs[compteur]._expression);
            // Set le content du dialogue dans le texte
            tabCanvas[tabDialogs[compteur]._cible].GetComponentInChildren<Text>().text = tabDialogs[compteur]._content;
            // Affiche la bulle le texte correspondant
            tabCanvas[tabDialogs[compteur]._cible].GetComponent<MovingText>().DisplayBulle(true);

            if (tabDialogs[compteur]._launchAnim == 1)
            {
                StartCoroutine(_manager.WaitPause(0.0f, "TextDebut"));

            }
            // The increment comes last, after every lookup above has used the index of the line
            // being shown.
            compteur++;
        }
    }

    IEnumerator EndSoonBulles(float timeWait, int oldCompteur)
    {
        yield return new WaitForSeconds(timeWait);
        if (compteur == oldCompteur)
        {
            PassBulle();
        }
    }


    IEnumerator WaitBouche(int cpt, float valueWait)
    {
        // After the delay, the mouth is reset unless FermeBouche has already closed it for this
        // line.
        yield return new WaitForSeconds(valueWait);
        if (!(bool)_listBool[cpt])
        {

            tabPersos[tabDialogs[cpt]._cible].GetComponentsInChildren<Transform>()[1].GetComponent<Animator>().SetInteger("NumBouche", 0);
        }

    }

    private void FermeBouche(int cpt)
    {
        // A value one past the end is pulled back to the last line's index.
        if (cpt == nbDialog)
        {
            cpt--;
        }

        tabPersos[tabDialogs[cpt]._cible].GetComponentsInChildren<Transform>()[1].GetComponent<Animator>().SetInteger("NumBouche", 0);
        _listBool[cpt] = true;
    }

    //Pour débuter l'affichage des bulles et pour l'arrêter
    public void SetDisplay(bool value)
    {
        displayText = value;
        if (!value)
        {
            foreach (var item in tabPersos)
            {
                // Hiding the dialogue turns IsDialog off on every cached character. Showing it
                // only clears isLast.
                item.Value.transform.GetComponentsInChildren<Transform>()[1].gameObject.GetComponent<Animator>().SetBool("IsDialog", value);
            }
        }
        else
        {
            isLast = false;
        }

    }

    // Set le bool _dialogCutscene
    public void setDialogCutscene(bool value)
    {
        // If display is also on, the next Update shows the line at compteur.
        _dialogCutscene = value;
    }
}
