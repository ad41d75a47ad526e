/*
 * Keeps named on/off switches in one static dictionary shared by all callers, without needing any
 * instance of this component.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;   
 
public class SwitchController : MonoBehaviour {

    public static Dictionary<string, bool> interrupteurs = new Dictionary<string, bool>();
    /// <summary>
    /// Add throws on a duplicate key, while TurnSwitch creates a missing key or overwrites an
    /// existing one.
    /// </summary>
    public static void AddSwitch(string key, bool value)
    {interrupteurs.Add (key,value);}
    public static void TurnSwitch(string key, bool value)
    {interrupteurs [key] = value;}
    public static void RemoveSwitch(string key)
    {interrupteurs.Remove (key);}
}
