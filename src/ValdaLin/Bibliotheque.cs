/*
 * Keeps a global, string-keyed registry of scene GameObjects, so other scripts can reach shared
 * objects without searching the scene themselves. fillEmptyDictionary creates every key with a
 * null value, refillDictionary then looks each object up by name or tag and stores what it finds,
 * and ChangeCharacter refreshes only the player entry. The cutscene action classes read the
 * "cinematicScripts" entry to reach their MonoBehaviours, so that object must have been found
 * before any action launches. All state is static and lives until the domain reloads, so entries
 * outlast the scene that filled them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Bibliotheque
{
    //Dictionary
    public static Dictionary<string, GameObject> bibliotheque = new Dictionary<string, GameObject>();
    /// <summary>
    /// Holds the tag searches that return many objects, stored as the whole array under one key.
    /// </summary>
    public static Dictionary<string, GameObject[]> bibliothequeTab = new Dictionary<string, GameObject[]>();

    //Create empty entries
    public static void fillEmptyDictionary()
    {
        #region Iterables single GameObject
        // Several of these keys, such as "cythoteks" and "trogoglux", are not all refilled below
        // and can stay null.
        bibliotheque.Add("character", null);
        bibliotheque.Add("gameController", null);
        bibliotheque.Add("RotationController", null);
        bibliotheque.Add("tabGoals", null);
        bibliotheque.Add("HSController", null);
        bibliotheque.Add("enemy1", null);
        bibliotheque.Add("enemy2", null);
        bibliotheque.Add("hoops", null);
        bibliotheque.Add("megamolons", null);
        bibliotheque.Add("cythoteks", null);
        bibliotheque.Add("babidabouwis", null);
        bibliotheque.Add("rouxbots", null);
        bibliotheque.Add("trogoglux", null);
        bibliotheque.Add("movings", null);
        bibliotheque.Add("spawners", null);
        bibliotheque.Add("obstacles", null);
        bibliotheque.Add("traversable", null);
        bibliotheque.Add("decors", null);
        bibliotheque.Add("fissures", null);
        bibliotheque.Add("level", null);
        bibliotheque.Add("missiles", null);
        bibliotheque.Add("projectiles", null);
        bibliotheque.Add("missileLaunchers", null);
        bibliotheque.Add("tracker", null);
        bibliotheque.Add("score", null);
        bibliotheque.Add("jingle", null);
        bibliotheque.Add("actionManager", null);
        bibliotheque.Add("cinematicScripts", null);
        bibliotheque.Add("soundScript", null);
        #endregion Iterables single GameObject

        #region Iterables array GameObject
        // Array entries start as null, not as empty arrays, so readers must check before
        // iterating.
        bibliothequeTab.Add("bumpers", null);
        bibliothequeTab.Add("blocs", null);
        #endregion Iterables array GameObject
    }

    //Fill dictionary with data
    public static void refillDictionary()
    {
        // Collects the names of every lookup that fails, so a scene with several missing objects
        // produces one log line instead of many.
        String print = "Cannot find... ";

        #region Iterables single GameObject
        // Each found object is searched for twice, once for the check and once for the store. When
        // a lookup fails, the old value is kept rather than cleared, so an entry can still point
        // to an object from an earlier scene.
        if (GameObject.FindWithTag("Player") == null) { print += "character + "; } else { bibliotheque["character"] = GameObject.FindWithTag("Player"); }
        if (GameObject.FindWithTag("GameController") == null) { print += "GameController + "; } else { bibliotheque["gameController"] = GameObject.Find("GameController"); }
        if (GameObject.Find("RotationController") == null) { print += "RotationController + "; } else { bibliotheque["rotationController"] = GameObject.Find("RotationController"); }
        if (GameObject.Find("TabGoals") == null) { print += "TabGoals + "; } else { bibliotheque["tabGoals"] = GameObject.Find("TabGoals"); }
        if (GameObject.Find("HSController") == null) { print += "HSController + "; } else { bibliotheque["HSController"] = GameObject.Find("HSController"); }
        if (GameObject.Find("Category1") == null) { print += "Category1 + "; } else { bibliotheque["enemy1"] = GameObject.Find("Category1"); }
        if (GameObject.Find("Category2") == null) { print += "Category2 + "; } else { bibliotheque["enemy2"] = GameObject.Find("Category2"); }
        if (GameObject.Find("Hoops") == null) { print += "hoops + "; } else { bibliotheque["hoops"] = GameObject.Find("Hoops"); }
        if (GameObject.Find("Megamolons") == null) { print += "megamolons + "; } else { bibliotheque["megamolons"] = GameObject.Find("Megamolons"); }
        if (GameObject.Find("Cythoteks") == null) { print += "cythoteks + "; } else { bibliotheque["cythoteks"] = GameObject.Find("Cythoteks"); }
        if (GameObject.Find("Babidabouwis") == null) { print += "babidabouwis + "; } else { bibliotheque["babidabouwis"] = GameObject.Find("Babidabouwis"); }
        if (GameObject.Find("Rouxbots") == null) { print += "rouxbots + "; } else { bibliotheque["rouxbots"] = GameObject.Find("Rouxbots"); }
        // The stored array replaces any earlier one as a whole; objects are not merged across
        // calls.
        if (GameObject.FindGameObjectsWithTag("Bumper") == null) { print += "Bumpers + "; } else { bibliothequeTab["bumpers"] = GameObject.FindGameObjectsWithTag("Bumper"); }
        if (GameObject.Find("Spawners") == null) { print += "Spawners + "; } else { bibliotheque["spawners"] = GameObject.Find("Spawners"); }
        if (GameObject.Find("Obstacles") == null) { print += "Obstacles + "; } else { bibliotheque["obstacles"] = GameObject.Find("Obstacles"); }
        if (GameObject.Find("Movings") == null) { print += "Movings + "; } else { bibliotheque["movings"] = GameObject.Find("Movings"); }
        if (GameObject.Find("Traversable") == null) { print += "Traversable + "; } else { bibliotheque["traversable"] = GameObject.Find("Traversable"); }
        if (GameObject.Find("ParallaxDecors") == null) { print += "Decors + "; } else { bibliotheque["decors"] = GameObject.Find("ParallaxDecors"); }
        if (GameObject.Find("Fissures") == null) { print += "Fissures + "; } else { bibliotheque["fissures"] = GameObject.Find("Fissures"); }
        if (GameObject.FindWithTag("Level") == null) { print += "Level + "; } else { bibliotheque["level"] = GameObject.Find("Level"); }
        if (GameObject.Find("Missiles") == null) { print += "Missiles + "; } else { bibliotheque["missiles"] = GameObject.Find("Missiles"); }
        if (GameObject.Find("Projectiles") == null) { print += "Projectiles + "; } else { bibliotheque["projectiles"] = GameObject.Find("Projectiles"); }
        if (GameObject.Find("MissileLaunchers") == null) { print += "MissileLaunchers + "; } else { bibliotheque["missileLaunchers"] = GameObject.Find("MissileLaunchers"); }
        if (GameObject.Find("Tracker") == null) { print += "Tracker + "; } else { bibliotheque["tracker"] = GameObject.Find("Tracker"); }
        if (GameObject.Find("Score") == null) { print += "Score + "; } else { bibliotheque["score"] = GameObject.Find("Score"); }
        if (GameObject.Find("jingleUnlock") == null) { print += "jingleUnlock + "; } else { bibliotheque["jingle"] = GameObject.Find("jingleUnlock"); }
        if (GameObject.Find("ActionManager") == null) { print += "ActionManager + "; } else { bibliotheque["actionManager"] = GameObject.Find("ActionManager"); }
        if (GameObject.Find("CinematicScripts") == null) { print += "CinematicScripts + "; } else { bibliotheque["cinematicScripts"] = GameObject.Find("CinematicScripts"); }
        if (GameObject.Find("SoundScript") == null) { print += "soundScript + "; } else { bibliotheque["soundScript"] = GameObject.Find("SoundScript"); }
        #endregion Iterables single GameObject

        #region Iterables array GameObject
        if (GameObject.FindGameObjectsWithTag("Blocs") == null) { print += "Blocs + "; } else { bibliothequeTab["blocs"] = GameObject.FindGameObjectsWithTag("Blocs"); }
        #endregion Iterables array GameObject

        // The log is written even when nothing was missing, giving "Cannot find...  ...that's all
        // !" as the success case.
        print += " ...that's all !";
        Debug.Log(print);
    }

    //Fill dictionary bibliotheque when change character
    public static void ChangeCharacter()
    {
        // Leaves the old character reference in place when no object carries the Player tag, so it
        // never becomes null here.
        if (GameObject.FindWithTag("Player") != null)
        {
            bibliotheque["character"] = GameObject.FindWithTag("Player");
        }
    }
}
