/*
 * Prepares the level editor screen on activation: it starts the editor music, then shows either
 * the new-level setup buttons or the normal editing ones depending on param. It leaves the UI on
 * deactivation.
 */
using UnityEngine;

[System.Serializable]
public class EditorState : StateBase {
	
	public override void  OnActivate ( object param  ){
		
		base.OnActivate(param);

		MusicClips.instance.PlayMusic( (int) MusicTracks.editor );
		

		StateUI stateUI = (StateUI)GetComponent(typeof(StateUI));
		stateUI.OnActivate();
		
		// Comparing from the literal means a null or non-string param simply takes the normal
		// editing branch.
		if("CREATE".Equals(param)){
			
			stateUI.DeactivateButton("Back");
			stateUI.DeactivateButton("Start");
			stateUI.DeactivateButton("Zoom");
			stateUI.DeactivateButton("Settings");
			stateUI.DeactivateButton("Yes");
			stateUI.DeactivateButton("No");
			stateUI.DeactivateButton("Cancel");
			stateUI.DeactivateButton("Text");
			
			
			stateUI.ActivateButtonWithAnim("Xp");
			stateUI.ActivateButtonWithAnim("Audio");
			stateUI.ActivateButtonWithAnim("Name");
			stateUI.ActivateButtonWithAnim("OK");
			
			stateUI.updateXp();
			
	
			GameObject name = null;
			name = stateUI.getButton("Name");
			
			EditorHud editorHud = ((EditorHud)(transform.Find("EditorHud").GetComponent(typeof(EditorHud))));
			
			(name.GetComponentInChildren(typeof(TextMesh)) as TextMesh).text = EditorHud.level.levelName;
			editorHud.settingsOn();
			editorHud.isNewLevel(true);
			
			
		} else {
			
		
			// The dialog buttons stay hidden in both branches.
			stateUI.DeactivateButton("Yes");
			stateUI.DeactivateButton("No");
			stateUI.DeactivateButton("Cancel");
			stateUI.DeactivateButton("Text");
			
			stateUI.ActivateButton("Back");
			stateUI.ActivateButton("Start");
			stateUI.ActivateButton("Zoom");
			stateUI.ActivateButton("Settings");
			
		}
	}
	
	public override void  OnDeactivate (  ){
		base.OnDeactivate();
		
		((StateUI)GetComponent(typeof(StateUI))).exitUI();
	}
	
	public override void  OnUpdate (  ){
		base.OnUpdate();
	}
}
