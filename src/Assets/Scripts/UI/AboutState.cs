/*
 * Runs the About screen. On activation it points the main camera's locator at this state's UI
 * camera, fills the credit and legal text meshes, and resets the Credits button's child to a z
 * angle of 270. It also submits an achievement and logs an analytics event. Each update spins that
 * child about z while rotate is set, snapping and stopping at 30, 150 or 270 degrees. The Credits
 * command starts a spin and Back returns to MenuState.
 */
using UnityEngine;

[System.Serializable]
public class AboutState : StateBase {
	private StateUI stateUI;
	private GameObject creditButton;
	/// <summary>
	/// True while the credits panel is spinning; set by the Credits command and cleared when the
	/// angle reaches a stop.
	/// </summary>
	private bool rotate;
	
	private bool backSide;
	private bool rotMax;
	private bool switchText;
	
	public override void  OnActivate ( object param  ){
		// Cleared so a spin left unfinished when the state was exited does not resume.
		rotate = false;
		
		((TargetLocator)Camera.main.GetComponent(typeof(TargetLocator))).SetLocator(((StateUI)gameObject.GetComponent(typeof(StateUI))).cam.transform);
		
		base.OnActivate(param);
		
		stateUI = (StateUI)GetComponent(typeof(StateUI));
		stateUI.OnActivate();
		
		creditButton = stateUI.getButton("Credits");
		// The object that rotates is the button's first child, not the button itself.
		creditButton = creditButton.transform.GetChild(0).gameObject;
		
		// Each axis is set by reading eulerAngles, editing the copy and assigning rotation back;
		// editing the copy alone would not move the object. End result: z 270, x and y 0.
		Quaternion creditRotation = creditButton.transform.rotation;
		Vector3 creditAngles = creditRotation.eulerAngles;
		creditAngles.z = 270;
		creditRotation.eulerAngles = creditAngles;
		creditButton.transform.rotation = creditRotation;
		
		creditRotation = creditButton.transform.rotation;
		creditAngles = creditRotation.eulerAngles;
		creditAngles.y = 0;
		creditRotation.eulerAngles = creditAngles;
		creditButton.transform.rotation = creditRotation;
		
		creditRotation = creditButton.transform.rotation;
		creditAngles = creditRotation.eulerAngles;
		creditAngles.x = 0;
		creditRotation.eulerAngles = creditAngles;
		creditButton.transform.rotation = creditRotation;
		
		
		// Index order matches the text meshes filled below.
		string[] legals = new string[] {
			"Alex Morgan\nJamie Lindqvist\nSam Carter\nRiley Novak\nTaylor Brooks\nJordan Ellis\nCasey Holm",
			"Morgan Blake\nDrew Palmer\nAvery Quinn\nCameron Reyes\nRowan Hart\nParker Lane\nSkyler Dunn\nQuinn Harper",
			"PinWar",
			"Version " + StateManager.gameVersion,
			"(c) 2013 Northwind Games Ltd.\nAll rights reserved.\nPublished by Blueharbor Interactive.",
			"www.northwindgames.example\nwww.blueharbor.example"
		};
		
		((TextMesh)GameObject.Find("PrankNames").GetComponent(typeof(TextMesh))).text = legals[0];
		((TextMesh)GameObject.Find("BulkyNames").GetComponent(typeof(TextMesh))).text = legals[1];
		((TextMesh)GameObject.Find("LegalTitle").GetComponent(typeof(TextMesh))).text = legals[2];
		((TextMesh)GameObject.Find("LegalDisc").GetComponent(typeof(TextMesh))).text = legals[3];
		((TextMesh)GameObject.Find("LegalNames").GetComponent(typeof(TextMesh))).text = legals[4];
		
		((TextMesh)GameObject.Find("WebSites").GetComponent(typeof(TextMesh))).text = legals[5];
		
		StateManager.instance.SubmitSingleAchievement("com.melvifen.pinwar.005");
		StateManager.instance.LogFlurry("About Menu ENTERED", false);
	}
	
	public override void  OnDeactivate (  ){
		base.OnDeactivate();
		// Uses the stateUI cached in OnActivate, so OnActivate must have run first.
		stateUI.exitUI();
	}
	
	public override void  OnUpdate (  ){
		base.OnUpdate();
		
		if(rotate) {
			// Turns 4 degrees per frame about z. From 270 it takes 30 frames to reach 390, read
			// back as 30, inside the 26–32 window; the 6-degree window is wider than the step, so
			// it is not skipped.
			creditButton.transform.Rotate(new Vector3(0,0,4));
			
			// Snaps exactly to the stop and zeroes x and y so float drift does not build up from
			// one spin to the next.
			if(creditButton.transform.rotation.eulerAngles.z > 26 && creditButton.transform.rotation.eulerAngles.z < 32){
				var rota = creditButton.transform.rotation;
				var v3 = rota.eulerAngles;
				
				v3.z = 30;
				v3.y = 0;
				v3.x = 0;
				
				rota.eulerAngles = v3;			
				
				creditButton.transform.rotation = rota;
				
				rotate = false;
			}
			
			
			// The stops are 120 degrees apart: 30, then 150, then 270, each reached after 30
			// frames.
			if(creditButton.transform.rotation.eulerAngles.z > 146 && creditButton.transform.rotation.eulerAngles.z < 152){
				var rota2 = creditButton.transform.rotation;
				var v32 = rota2.eulerAngles;
				
				v32.z = 150;
				v32.y = 0;
				v32.x = 0;
				
				rota2.eulerAngles = v32;			
				
				creditButton.transform.rotation = rota2;
				
				rotate = false;
			}
			
			if(creditButton.transform.rotation.eulerAngles.z > 266 && creditButton.transform.rotation.eulerAngles.z < 272){
				
				var rota3 = creditButton.transform.rotation;
				var v33 = rota3.eulerAngles;
				
				v33.z = 270;
				v33.y = 0;
				v33.x = 0;
				
				rota3.eulerAngles = v33;			
				
				creditButton.transform.rotation = rota3;
				
				rotate = false;
			}
			
		}
		
		// Null when no button fired; otherwise Shift takes its first entry as the pressed button's
		// info.
		var obj = stateUI.OnUpdate();
		if(obj != null){
			var button = obj.Shift() as UIbuttoninfo;
			if (button.command.Equals("back" ) ) StateManager.instance.SetState(typeof (MenuState));
			// A press during a spin changes nothing, since rotate is already set.
			if(button.command.Equals("credits") && !rotate) rotate = true;
		}
	}
	
}
