/*
 * Starts a cutscene on the first frame that one of the listed controls reports true, calling SetGo
 * on the manager object.
 */
using UnityEngine;

public class StartViaInput : MonoBehaviour {

	public GameObject _manager;

	public enum Control{
		ChangeDirection,Jump,Esc,Enter
	}


	public Control[] myControl;


	bool startOK = true;

	void Start () {
	}
	

	void Update () {

		// startOK is checked only before the loop, so two listed controls true in the same frame
		// both call SetGo, which only sets the same flag again.
		if(startOK)
		for(int i=0;i<myControl.Length;i++){
			switch(myControl[i]){
			case Control.ChangeDirection :
				if(InputManager.instance.changeKey){
					_manager.GetComponent<CinematicManager>().SetGo();
					startOK = false;
				}
				break;
			case Control.Enter:
				if(InputManager.instance.keyPressed(KeyCode.Return)){
					_manager.GetComponent<CinematicManager>().SetGo();
					startOK = false;
				}
				break;
			case Control.Esc:
				if(InputManager.instance.escapeKey){
					_manager.GetComponent<CinematicManager>().SetGo();
					startOK = false;
				}
				break;
			case Control.Jump:
				if(InputManager.instance.jumpKey){
					_manager.GetComponent<CinematicManager>().SetGo();
					startOK = false;
				}
				break;
			}
		}


	}
}
