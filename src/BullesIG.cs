/*
 * Shows a one-time speech bubble for a creature. FixedUpdate waits until an object on the
 * _whatIsVridnix layers comes within _range, and for a Hoop also until it has not fallen.
 * LaunchBulle then animates the mouth for 1 second, pauses a Hoop or Babidabouwi walker, turns to
 * face the character, and shows the localized text on the canvas at a child target. After 0.1 s
 * plus 8 s, Update fades the bubble out, then destroys it and this component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class BullesIG : MonoBehaviour {

    public enum leType { Hoop, Cythotek, Babidabouwi, Rouxbot, Trogoglux, Venn };

    public string _key;
    public leType _type;
    public float _range;
    public LayerMask _whatIsVridnix;
    public Canvas _canvasBulle;

    private bool _display;
    private bool _finished;
    private float _alpha = 1;
    private bool _hide;

    private GameObject target;
    private GameObject bulle;
    private GameObject character;
    private string _content;
    private string[] strArr;

	void Start () {
        _display = false;
        _finished = false;
        _hide = false;
        // Child indices depend on hierarchy order. Index 0 of GetComponentsInChildren is this
        // object's own transform.
        target = GetComponentsInChildren<Transform>()[5].gameObject;
        bulle = _canvasBulle.GetComponentsInChildren<Transform>()[1].gameObject;
        character = Bibliotheque.bibliotheque["character"];
        StartCoroutine(SetContent());
    }

    IEnumerator SetContent()
    {
        yield return new WaitForSeconds(0.5f);
        // The key joins the enum name and _key. For example, type Hoop with _key "3" reads
        // "DIG_Hoop_3".
        _content = LanguageManager.Instance.GetTextValue("DIG_" + _type + "_" + _key);
        _canvasBulle.GetComponentInChildren<Text>().text = _content;
    }
	
	void FixedUpdate () {
        if (!_finished)
        {
            _display = Physics2D.OverlapCircle(transform.position, _range, _whatIsVridnix);
            if (_display && (_type != BullesIG.leType.Hoop || !GetComponent<HoopScript>().GetFallen()))
            {
                // _finished makes the check stop for good after the first launch.
                _finished = true;
                LaunchBulle();
                
            }
        }
	}

    void Update()
    {
        if (_hide)
        {
            // Alpha drops by 0.02 each frame, so it reaches zero after about 50 frames from 1.
            // Only this component is destroyed, not its GameObject.
            if (bulle.GetComponent<Image>().color.a > 0)
            {
                _alpha -= 0.02f;
                bulle.GetComponent<Image>().color = new Color(bulle.GetComponent<Image>().color.r, bulle.GetComponent<Image>().color.g, bulle.GetComponent<Image>().color.b, _alpha);
                bulle.GetComponentsInChildren<Transform>()[1].GetComponent<Text>().color = new Color(bulle.GetComponentsInChildren<Transform>()[1].GetComponent<Text>().color.r, bulle.GetComponentsInChildren<Transform>()[1].GetComponent<Text>().color.g, bulle.GetComponentsInChildren<Transform>()[1].GetComponent<Text>().color.b, _alpha);
            }
            else
            {
                Destroy(bulle);
                Destroy(this);
            }
        }
    }

    void LaunchBulle()
    {
        // NumBouche is set to 1 here and back to 0 by WaitBouche.
        transform.GetComponentsInChildren<Transform>()[1].GetComponent<Animator>().SetInteger("NumBouche", 1);
        StartCoroutine(WaitBouche(1.0f));
        if (_type == BullesIG.leType.Hoop && GetComponent<HoopScript>().maxSpeed != 0)
        {
            StartCoroutine(GetComponent<HoopScript>().StopHoop(true));
        }
        if(_type == BullesIG.leType.Babidabouwi && GetComponent<BabidabouwiScript>().maxSpeed != 0)
        {
            StartCoroutine(GetComponent<BabidabouwiScript>().StopBabidabouwi(true));
        }
        Vector3 theScale = transform.localScale;
        // Scale x is set outright to ±1, so the creature faces the character whatever its earlier
        // facing was.
        if(character.transform.position.x < transform.position.x)
        {
            theScale.x = -1;
        }else
        {
            theScale.x = 1;
        }

        transform.localScale = theScale;
        SoundScript.instance.PlaySound("bulles");
        _canvasBulle.GetComponentInChildren<Text>().text = _content;
        // The z offset of -10 places the canvas in front of the target.
        _canvasBulle.transform.position = new Vector3(target.transform.position.x, target.transform.position.y, target.transform.position.z - 10);
        _canvasBulle.enabled = true;
        StartCoroutine(HideBulle(8.0f));
        
    }

    IEnumerator WaitBouche(float valueWait)
    {
        yield return new WaitForSeconds(valueWait);
        transform.GetComponentsInChildren<Transform>()[1].GetComponent<Animator>().SetInteger("NumBouche", 0);
    }

    IEnumerator HideBulle(float valueWait)
    {
        yield return new WaitForSeconds(0.1f);
        // The collider is sized to the rect after a short wait, once the text has set the bubble's
        // size.
        bulle.GetComponent<BoxCollider2D>().size = new Vector2(bulle.GetComponent<RectTransform>().rect.width, bulle.GetComponent<RectTransform>().rect.height);
        yield return new WaitForSeconds(valueWait);
        _hide = true;
    }
}
