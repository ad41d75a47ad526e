using UnityEngine;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// The Action Manager.
/// Manage all the action for a cutscene.
/// Containt all the parameters to differents the actions.
/// </summary>
public class ActionManager : MonoBehaviour {
	
	public int _numCutscene;

	// The number of total actions
	public int nbActions;
	

	// The tab containing all the type of the cutscene actions
	public string[] _types = { "ActivateObject", "BarreCS", "ChangeAnimation", "ChangeCamera", "ChangeExpression", "ChangeGravity", "ChangeMusic", "ChangeScene","ChangeTag", "ChangeTransform","ChangeVolume", "ChangeZ", "Dialogue", "EnableControl", "JumpCharacter" 
		,"KillObject", "MoveCamera", "MoveCharacter",  "MovePhysicObject", "MoveVenn" , "PlaySound", "Ring", "ShakeCamera", "SlowMotion", "Switch", "TransitionCamera", "Wait", "ZoomCamera" };

	public string type = "default";


	//liste contenant toutes les actions, + une liste ( tableau ) par action
	// ces valeurs sont mises à jour dans l'éditeur 
	/*
		CAMERA ZOOM = ZoomCamera
	*/
	public List<CameraZoom.ZoomCameraData> listZoom = new List<CameraZoom.ZoomCameraData>(0);

	/*
		TRANSITION CAMERA = TransitionCamera
	*/
	public List<TransitionCamera.TransitionCameraData> listTransition = new List<TransitionCamera.TransitionCameraData>(0);

	/*
		CHANGE CAMERA = ChangeCamera
	*/
	public List<ChangeCamera.ChangeCameraData> listChangeCam = new List<ChangeCamera.ChangeCameraData>(0);

	/*
		CAMERA SHAKE = ShakeCamera
	*/
	public List<CameraShake.ShakeCameraData> listShake = new List<CameraShake.ShakeCameraData>(0);

	/*
		MOVE CAMERA = MoveCamera
	*/
	public List<ActionMoveCamera.MoveCameraData> listMoveCam = new List<ActionMoveCamera.MoveCameraData>(0);

	/*
		WAIT = Wait
	*/
	public List<ActionWait.WaitData> listWait = new List<ActionWait.WaitData>(0);

	/*
		MOVE VENN = MoveVenn
	*/
	public List<MoveVennTel.MoveVennData> listMoveVenn = new List<MoveVennTel.MoveVennData>(0);

	/*
		MOVE PHYSIQUE = MovePhysicObject
	*/
	public List<MovePhysical.MovePhysicalData> listMovePhysics = new List<MovePhysical.MovePhysicalData>(0);

	/*
		MOVE CHARACTER = MoveCharacter
	*/
	public List<MoveCharacter.MoveCharacterData> listMoveCharacter = new List<MoveCharacter.MoveCharacterData>(0);

	/*
		ChangeAnimation = ChangeAnimation
	*/
	public List<ChangeAnimation.ChangeAnimationData> listChangeAnimation = new List<ChangeAnimation.ChangeAnimationData>(0);

	/*
		ChangeGravity = ChangeGravity
	*/
	public List<ActionChangeGravity.ChangeGravityData> listChangeGravity = new List<ActionChangeGravity.ChangeGravityData>(0);

	/*
		ChangeZ = ChangeZ
	*/
	public List<ActionChangeZ.ChangeZData> listChangeZ = new List<ActionChangeZ.ChangeZData>(0);

	/*
		JUMP CHARACTER = JumpCharacter
	*/
	public List<JumpCharacter.JumpCharacterData> listJumpCharacter = new List<JumpCharacter.JumpCharacterData>(0);

	/*
		DIALOG = LaunchDialog
	*/
	public List<ActionLaunchDialog.LaunchDialogData> listDialog = new List<ActionLaunchDialog.LaunchDialogData>(0);

	/*
		KILLINGOBJECT = Kill
	*/
	public List<ActionKill.KillData> listKill = new List<ActionKill.KillData>(0);

	/*
		CHANGE VOLUME = ChangeVolume
	*/
	public List<ActionChangeVolume.ChangeVolumeData> listChangeVolume = new List<ActionChangeVolume.ChangeVolumeData>(0);

	/*
		CHANGE MUSIC= ChangeMusic
	*/
	public List<ActionChangeMusic.ChangeMusicData> listChangeMusic = new List<ActionChangeMusic.ChangeMusicData>(0);

	/*
		RING PHONE = Ring
	*/
	public List<ActionRing.RingData> listRing = new List<ActionRing.RingData>(0);

	/*
		PLAY SOUND = PlaySound
	*/
	public List<PlaySound.PlaySoundData> listPlaySound = new List<PlaySound.PlaySoundData>(0);

	/*
		CHANGE SCENE = ChangeScene
	*/
	public List<ChangeScene.ChangeSceneData> listChangeScene = new List<ChangeScene.ChangeSceneData>(0);
	
	/*
		ENABLE CONTROL = EnableControl
	*/
	public List<ActionEnableControl.EnableControlData> listEnableControl = new List<ActionEnableControl.EnableControlData>(0);

	/*
		SWITCH = Switch
	*/
	public List<ActionSwitch.ActionSwitchData> listSwitch = new List<ActionSwitch.ActionSwitchData>(0);

	/*
		CHANGE EXPRESSION = ChangeExpression
	*/
	public List<ActionChangeExpression.ActionChangeExpressionData> listChangeExpression = new List<ActionChangeExpression.ActionChangeExpressionData>(0);

	/*
		ACTIVATE OBJECT = ActivateObject
	*/
	public List<ActionActivateObject.ActionActivateObjectData> listActivateObject = new List<ActionActivateObject.ActionActivateObjectData>(0);

	/*
		CHANGE TAG = ActionChangeTag
	*/
	public List<ActionChangeTag.ActionChangeTagData> listChangeTag = new List<ActionChangeTag.ActionChangeTagData>(0);

	/*
		CHANGE TRANSFORM = ActionChangeTransform
	*/
	public List<ActionChangeTransform.ActionChangeTransformData> listChangeTransform = new List<ActionChangeTransform.ActionChangeTransformData>(0);

	/*
		SLOW MOTION = ActionSlowMotion
	*/
	public List<ActionSlowMotion.ActionSlowMotionData> listSlowMotion = new List<ActionSlowMotion.ActionSlowMotionData>(0);

	/*
		BARRE CSL = ActionBarreCS
	*/
	public List<ActionBarreCS.ActionBarreCSData> listBarreCS = new List<ActionBarreCS.ActionBarreCSData>(0);

	// liste contenant toutes les actions, afin de les trier comme souhaité par l'utilisateur
	ArrayList ListAllActions = new ArrayList();


	// fonction rangeant toutes les actions existantes dans une même arrayList
	void Start () {
		for (int i = 0; i < listZoom.Count; i++) {
			ListAllActions.Add(listZoom[i]);
		}
		for (int i = 0; i < listTransition.Count; i++) {
			ListAllActions.Add(listTransition[i]);
		}
		for (int i = 0; i < listChangeCam.Count; i++) {
			ListAllActions.Add(listChangeCam[i]);
		}
		for (int i = 0; i < listShake.Count; i++) {
			ListAllActions.Add(listShake[i]);
		}
		for (int i = 0; i < listMoveCam.Count; i++) {
			ListAllActions.Add(listMoveCam[i]);
		}
		for (int i = 0; i < listWait.Count; i++) {
			ListAllActions.Add(listWait[i]);
		}
		for (int i = 0; i < listMoveVenn.Count; i++) {
			ListAllActions.Add(listMoveVenn[i]);
		}
		for (int i = 0; i < listMovePhysics.Count; i++) {
			ListAllActions.Add(listMovePhysics[i]);
		}
		for (int i = 0; i < listMoveCharacter.Count; i++) {
			ListAllActions.Add(listMoveCharacter[i]);
		}
		for (int i = 0; i < listChangeAnimation.Count; i++) {
			ListAllActions.Add(listChangeAnimation[i]);
		}
		for (int i = 0; i < listChangeGravity.Count; i++) {
			ListAllActions.Add(listChangeGravity[i]);
		}
		for (int i = 0; i < listChangeZ.Count; i++) {
			ListAllActions.Add(listChangeZ[i]);
		}
		for (int i = 0; i < listJumpCharacter.Count; i++) {
			ListAllActions.Add(listJumpCharacter[i]);
		}
		for (int i = 0; i < listDialog.Count; i++) {
			ListAllActions.Add(listDialog[i]);
		}
		for (int i = 0; i < listKill.Count; i++) {
			ListAllActions.Add(listKill[i]);
		}
		for (int i = 0; i < listChangeVolume.Count; i++) {
			ListAllActions.Add(listChangeVolume[i]);
		}
		for (int i = 0; i < listChangeMusic.Count; i++) {
			ListAllActions.Add(listChangeMusic[i]);
		}
		for (int i = 0; i < listRing.Count; i++) {
			ListAllActions.Add(listRing[i]);
		}
		for (int i = 0; i < listPlaySound.Count; i++) {
			ListAllActions.Add(listPlaySound[i]);
		}
		for (int i = 0; i < listChangeScene.Count; i++) {
			ListAllActions.Add(listChangeScene[i]);
		}
		for (int i = 0; i < listEnableControl.Count; i++) {
			ListAllActions.Add(listEnableControl[i]);
		}
		for (int i = 0; i < listSwitch.Count; i++) {
			ListAllActions.Add(listSwitch[i]);
		}
		for (int i = 0; i < listChangeExpression.Count; i++) {
			ListAllActions.Add(listChangeExpression[i]);
		}
		for (int i = 0; i < listActivateObject.Count; i++) {
			ListAllActions.Add(listActivateObject[i]);
		}
		for (int i = 0; i < listChangeTag.Count; i++) {
			ListAllActions.Add(listChangeTag[i]);
		}
		for (int i = 0; i < listChangeTransform.Count; i++) {
			ListAllActions.Add(listChangeTransform[i]);
		}
		for (int i = 0; i < listSlowMotion.Count; i++) {
			ListAllActions.Add(listSlowMotion[i]);
		}
		for (int i = 0; i < listBarreCS.Count; i++) {
			ListAllActions.Add(listBarreCS[i]);
		}
	}
	public ArrayList getListAllActions(){
		return ListAllActions;
	}

	//test
	public List<int> leTest = new List<int>(0);
	
}
