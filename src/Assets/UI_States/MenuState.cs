/*
 * Runs the main menu as one state of a state machine. On activation it points the main camera at
 * this menu's locator, starts the menu music, shows the UI, starts the grid moving, switches on
 * both banner grids and labels the Performance button. On deactivation it hides the UI. Each
 * update it reads the buttons reported by the StateUI component on the same object and dispatches
 * on each one's command string. A command can switch state, open a web page, toggle audio or
 * performance, reset progress, or show platform leaderboards and achievements.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class MenuState : StateBase
{
	/// <summary>
	/// Handed to the main camera's TargetLocator on activation, so the camera moves to this menu's
	/// view.
	/// </summary>
	public Transform cameraLocator;
	private object command;
	private bool lastComPlay;
	
	/// <summary>
	/// The camera target is set before the base activation runs; the rest of the menu setup follows
	/// it.
	/// </summary>
	public override void OnActivate(object param) {
		(Camera.main.GetComponent(typeof(TargetLocator)) as TargetLocator).SetLocator(cameraLocator);
		base.OnActivate(param);
		MusicClips.instance.PlayMusic(EMusicTrack.MENU);
		(GetComponent(typeof(StateUI)) as StateUI).OnActivate();
		command = String.Empty;
		((GameObject.Find("grid").GetComponent(typeof(GridElevator)) as GridElevator)).StartMoving(true);
		StateManager.instance.SwitchGrids(Banner.ELEFTBANNER, true);
		StateManager.instance.SwitchGrids(Banner.ERIGHTBANNER, true);
		
		(GetComponent(typeof(StateUI)) as StateUI).updateXp();
		StateManager.instance.LogFlurry("Main Menu ENTERED", false);
		
		GameObject button;
		// The label follows StateManager's crappyDevice flag: true shows "Low", false shows
		// "High".
		button = (GetComponent(typeof(StateUI)) as StateUI).getButton("Performance");
		if(StateManager.instance.crappyDevice)
			(button.transform.GetChild(0).FindChild("text").GetComponent(typeof(TextMesh))as TextMesh).text = "Low";
		else
			(button.transform.GetChild(0).FindChild("text").GetComponent(typeof(TextMesh))as TextMesh).text = "High";
	}
	
	/// <summary>
	/// The base deactivation runs first, then the menu UI is told to exit.
	/// </summary>
	public override void OnDeactivate() {
		base.OnDeactivate();
		(transform.GetComponent(typeof(StateUI)) as StateUI).exitUI();
	}
	
	public override void OnUpdate() {
		base.OnUpdate();
		// Holds UIbuttoninfo entries handled in order, so several commands can fire in one frame.
		UnityScript.Lang.Array buttons = (GetComponent(typeof(StateUI)) as StateUI).OnUpdate(); 
		
		// Any exception raised while handling a command is caught and discarded, and the loop
		// stops there, so later buttons of that frame are not handled.
		try{
			foreach (object obj in buttons) {
				UIbuttoninfo buttoninfo = obj as UIbuttoninfo;
				string command = buttoninfo.command;
				if (command.Equals("Play")) {
					StateManager.instance.SetState(typeof(MissionState));
					// This static flag is cleared right after the switch to MissionState is
					// requested.
					MissionState.fromGameState = false;
				}
				else if (command.Equals("User")) {
					// The LevelState parameter is "PLAY" when the last level state was premade,
					// otherwise "USER_LEVELS".
					if(StateManager.instance.wasLastLevelStatePremade())
						StateManager.instance.SetState(typeof(LevelState), "PLAY");
					else
						StateManager.instance.SetState(typeof(LevelState), "USER_LEVELS");
				}
				else if (command.Equals("Money")) {
					StateManager.instance.SetState(typeof(StoreState));
				}
				else if (command.Equals("Facebook")) {
					StateManager.instance.LogFlurry("FACEBOOK link clicked", false);
					Application.OpenURL("https://www.facebook.com/ExampleStudio/");
				}
				else if (command.Equals("Twitter")) {
					StateManager.instance.LogFlurry("TWITTER link clicked", false);
					Application.OpenURL("http://twitter.com/ExampleStudio/");
				}
				else if (command.Equals("audio")) {
					GameObject _button = (GetComponent(typeof(StateUI)) as StateUI).getButton("Audio");
					(_button.GetComponentInChildren(typeof(AudioToggle)) as AudioToggle).ToggleAudio();
				}
				
				else if (command.Equals("cloud")) {
					string[] options = new string[2];
					string message = null;
					options[1] = "Cancel";
					if (BasicSettings.mySettings[1] == 1)
					{
						message = "Disable iCloud? Game will ONLY save locally.";
						options[0] = "Disable";
					}
					else
					{
						message = "Enable iCloud? Game will sync both local and iCloud data to the latest, based on your LEVEL PROGRESSION.";
						options[0] = "Enable";
					}
				}				
				else if (command.Equals("Quick")) {
					StateManager.instance.SetState(typeof(QuickBattleState));
				}
				else if (command.Equals("Leaderboards")) {
					// Leaderboards and achievements open only when signed in; otherwise the press
					// does nothing.
					if(PlayGameServices.isSignedIn()) {
						StateManager.instance.LogFlurry("Leaderboards CHECKED", false);
						PlayGameServices.showLeaderboards();
					}
				}
				else if (command.Equals("Achievements")) {
					if(PlayGameServices.isSignedIn()) {
						StateManager.instance.LogFlurry("Achievements CHECKED", false);
						PlayGameServices.showAchievements();
					}
				}
				else if (command.Equals("logo")) {
					StateManager.instance.SetState(typeof(AboutState));
				}
				else if (command.Equals("reset")) {
					// After the full reset the XP display is refreshed so the menu shows the reset
					// values; achievements are reset only for an authenticated player.
					PlayerWrapper.completeReset();
					(GetComponent(typeof(StateUI)) as StateUI).updateXp();
					if(GameCenterBinding.isPlayerAuthenticated())
						GameCenterBinding.resetAchievements();
				}
				else if (command.Equals("performance")) {
					// The stored setting and label follow crappyDevice: true stores 1 and shows
					// "Low", false stores 0 and shows "High". Both are saved before the
					// PerformanceLevelChanged coroutine starts on this component.
					GameObject _button = (GetComponent(typeof(StateUI)) as StateUI).getButton("Performance");
					if(StateManager.instance.crappyDevice)
					{
						BasicSettings.mySettings[2] = 1;
						BasicSettings.Save();
						(_button.transform.GetChild(0).FindChild("text").GetComponent(typeof(TextMesh))as TextMesh).text = "Low";
					}
					else
					{
						BasicSettings.mySettings[2] = 0;
						BasicSettings.Save();
						(_button.transform.GetChild(0).FindChild("text").GetComponent(typeof(TextMesh))as TextMesh).text = "High";
					}
					StartCoroutine(StateManager.instance.PerformanceLevelChanged());
				}
			}
		}catch(Exception){
				
		}
	}
	
	
	/// <summary>
	/// Toggles the CloudToggle found under the StateUI's "Cloud" button; the update loop in this
	/// class never calls it.
	/// </summary>
	public virtual void CloudButtonPressed(){
		GameObject _button = (GetComponent(typeof(StateUI)) as StateUI).getButton("Cloud");
		(_button.GetComponentInChildren(typeof(CloudToggle)) as CloudToggle).ToggleCloud();
	}

}
