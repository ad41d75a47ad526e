using UnityEngine;

public class ConsoleNamedKeyBugFix : MonoBehaviour {

    //Set in OnGUI with a temporary focus
    private void OnGUI()
    {
        //OnGUI are called so many times, to avoid a slowing down, using this hashcode line 
        //was better than to use an update function, to change the control for every frame.
        string controlName = gameObject.GetHashCode().ToString();
        GUI.SetNextControlName(controlName);

        //Avoid user see that control, because sometimes strange control appear...
        Rect r = new Rect(-9999, -9999, 0, 0);
        GUI.TextField(r, string.Empty, 0);
    }

}
