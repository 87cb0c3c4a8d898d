using UnityEngine;

// This class is a template
// Just copy/rename it to create a new state that can be used to
// switch through state in the game

[System.Serializable]
public class TemplateState : StateBase {

	public override void OnActivate(object param) 
	{ base.OnActivate(param); }

	public override void OnDeactivate() 
	{ base.OnDeactivate(); }

	public override void OnUpdate() 
	{ base.OnUpdate(); }
}
