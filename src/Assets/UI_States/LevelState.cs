/*
 * Drives the level-selection screen: it fills the level carousel with premade or user tables,
 * shows and cycles battle options, and turns button commands into state changes, purchases and
 * deletions. OnActivate reads a string parameter to pick which table set to load and syncs every
 * option button with stored player options. OnUpdate either runs a short timed transition between
 * the premade and user sets or handles the command StateUI reports for this frame. A switch
 * started by changeToUserOrPremade reloads this same state, and the static changedTable flag tells
 * the next OnActivate that it came from such a switch.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class LevelState : StateBase
{
	public GUISkin skin;
	public Texture fadeTexture;
	private bool showRemoveQuestion;
	private LevelCarousel levelCarousel;
	private bool user;
	/// <summary>
	/// Static, so every LevelState and other classes see which table set is shown; true for the
	/// "PLAY" set and false for the user sets.
	/// </summary>
	[NonSerialized]
	public static bool premade;
	public Transform levelLocator;
	public Transform levelChangeLocator;
	private StateUI stateUI;
	private bool camNotSet = true;
	private bool changeLevel;
	/// <summary>
	/// Seconds left before a table switch reloads the state; it only counts down while changeTables
	/// is set and the value is above zero.
	/// </summary>
	private float elevatorTimer = -1f;
	private bool changeTables;
	private bool changeToUser;
	/// <summary>
	/// Set just before a table switch reloads this state; the next OnActivate reads it to skip the
	/// waiting StateUI activation, then clears it.
	/// </summary>
	[NonSerialized]
	private static bool changedTable;
	public InGameCoinLogic ingamecoin;
	/// <summary>
	/// Static flag checked by the "Create" command; while true, creating a table is ignored.
	/// </summary>
	[NonSerialized]
	public static bool isScrolling;
	public TextMesh rewardAmountText;
	private bool gridsFixed;
	
	public override void  OnActivate(object param)
	{
		base.OnActivate(param);
		GameState.instance.isMission = false;
		ingamecoin = InGameCoinLogic.GetInstance();
		
		GameState.instance.ElevateMainGrid(false);
		MusicClips.instance.PlayMusic(EMusicTrack.MENU);
		
		// After a table switch the UI is activated at once; a normal entry uses OnActivateWithWait
		// instead.
		if (changedTable)
		{
			(GetComponent(typeof(StateUI)) as StateUI).OnActivate();
			changedTable = false;
		}
		else
			(GetComponent(typeof(StateUI)) as StateUI).OnActivateWithWait();
		
		levelCarousel = GetComponentInChildren(typeof(LevelCarousel)) as LevelCarousel;
		changeLevel = false;
		camNotSet = true;
		
		// The parameter picks the table set and how it is built. "PLAY" loads premade tables;
		// "USER_LEVELS" loads user tables. The RELOAD and LEVELREMOVED variants deinit the
		// carousel first, and "LEVELADDED" loads without deiniting. Any other value leaves user
		// and premade unchanged from the last activation.
		if (object.Equals(param, "PLAY")){
			levelCarousel.InitLevels(false, false, false);
			premade = true;
			this.user = false;
		}
		else if (object.Equals(param, "USER_LEVELS")){
			levelCarousel.InitLevels(true, false, false);
			this.user = true;
			premade = false;
		}
		else if (object.Equals(param, "RELOAD_USER_LEVELS")){
			levelCarousel.DeinitLevels();
			levelCarousel.InitLevels(true, false, false);
			this.user = true;
			premade = false;
		}
		else if (object.Equals(param, "LEVELREMOVED_USER_LEVELS"))
		{
			levelCarousel.DeinitLevels();
			levelCarousel.InitLevels(true, true, false);
			this.user = true;
			premade = false;
		}
		else if (object.Equals(param, "LEVELADDED")) {
			levelCarousel.InitLevels(true, true, true);
			this.user = true;
			premade = false;
		}
		(GetComponentInChildren(typeof(BatteryController)) as BatteryController).IsUserLevels(this.user);
		
		if (premade)
			StateManager.instance.LogFlurry("Orig Battle Menu ENTERED", false);
		else {
			StateManager.instance.LogFlurry("User Battle Menu ENTERED", false);
			
			// When the saved level count is higher than the recorded TABLES_CREATED statistic, the
			// statistic is raised to that count and the achievements are sent. This happens once
			// per rise, so re-entering the screen with no new tables sends nothing.
			if (PlayerWrapper.getLevelCount() > PlayerWrapper.getStatistic(GameStatistics.TABLES_CREATED)) {
				PlayerWrapper.setStatistic(GameStatistics.TABLES_CREATED, PlayerWrapper.getLevelCount());
				StateManager.instance.SubmitSingleAchievement("com.melvifen.pinwar.002");
				
				// Increment modder achievements for designer.
				StateManager.instance.IncrementAchievement("com.melvifen.pinwar.025");
				StateManager.instance.IncrementAchievement("com.melvifen.pinwar.026");
			}
		}
		
		stateUI = gameObject.GetComponent(typeof(StateUI)) as StateUI;
		stateUI.updateXp();
		stateUI.useCustomSound();
		
		
		GameObject button = null;
					
		button = stateUI.getButton("Lives");
		(button.transform.GetChild(0).FindChild("lives").GetComponent(typeof(TextMesh))as TextMesh).text = PlayerWrapper.getOption(GameOptions.HEALTH).ToString();
			
		button = stateUI.getButton("Multiballs");
		(button.transform.GetChild(0).FindChild("multiballs").GetComponent(typeof(TextMesh))as TextMesh).text = PlayerWrapper.getOption(GameOptions.MULTIBALLS).ToString();
			
		// Maps the stored pickup option to its label: 1 → "MIN", 2 → "MED", 3 → "MAX", and any
		// other value → "OFF". The "Pickups" command in OnUpdate uses the same mapping.
		string p;
		if (PlayerWrapper.getOption(GameOptions.PICKUPS) == 1)
			p = "MIN";
		else if (PlayerWrapper.getOption(GameOptions.PICKUPS) == 2)
			p = "MED";
		else if (PlayerWrapper.getOption(GameOptions.PICKUPS) == 3)
			p = "MAX";
		else
			p = "OFF";

		button = stateUI.getButton("Pickups");
		(button.transform.GetChild(0).FindChild("pickups").GetComponent(typeof(TextMesh))as TextMesh).text = p;
		
		
		button = stateUI.getButton("RewardAmount");
		rewardAmountText = button.transform.GetChild(0).FindChild("rewardAmount").GetComponent(typeof(TextMesh)) as TextMesh;
	    rewardAmountText.text = Convert.ToString(GameHud.instance.CountBattleReward());
			
		button = stateUI.getButton("Vs");
		// The icon for the current mode stays visible and the other is hidden. AGAINSTAI 1 hides
		// the human plane, so the computer plane shows.
		if (PlayerWrapper.getOption(GameOptions.AGAINSTAI) == 1)
			button.transform.GetChild(0).FindChild("GUIPlaneHuman").renderer.enabled = false;
		else
			button.transform.GetChild(0).FindChild("GUIPlaneComp").renderer.enabled = false;
		
		
					
		button = null;
		// Shows the active mode as selected: its button is made unclickable by retagging it "none"
		// and shows only selectedPlane. The other mode button is tagged "UIButton" and shows its
		// normal plane and text, so the player can switch to it.
		if (this.user==true)
		{
			// Handle User Mode Btn
			button = stateUI.getButton("UserMode");
			button.transform.GetChild(0).renderer.enabled = false;
			button.transform.GetChild(0).tag = "none";
			foreach (Transform child in button.transform.GetChild(0)) {
				if(child.gameObject.name.Equals("GUIplane"))
					child.renderer.enabled = false;
				else if(child.gameObject.name.Equals("selectedPlane"))
					child.renderer.enabled = true;
				else if(child.gameObject.name.Equals("theText"))
					child.renderer.enabled = false;
			}
			
			// Handle Premade Mode Btn
			button = stateUI.getButton("PremadeMode");
			button.transform.GetChild(0).renderer.enabled = true;
			button.transform.GetChild(0).tag = "UIButton";
			foreach (Transform child in button.transform.GetChild(0)) {
				if(child.gameObject.name.Equals("GUIplane"))
					child.renderer.enabled = true;
				else if(child.gameObject.name.Equals("selectedPlane"))
					child.renderer.enabled = false;
				else if(child.gameObject.name.Equals("theText"))
					child.renderer.enabled = true;
			}
			
			
		} else {
			// Handle User Mode Btn
			button = stateUI.getButton("UserMode");
			button.transform.GetChild(0).renderer.enabled = true;
			button.transform.GetChild(0).tag = "UIButton";
			foreach (Transform child in button.transform.GetChild(0)) {
				if(child.gameObject.name.Equals("GUIplane"))
					child.renderer.enabled = true;
				else if(child.gameObject.name.Equals("selectedPlane"))
					child.renderer.enabled = false;
				else if(child.gameObject.name.Equals("theText"))
					child.renderer.enabled = true;
			}
			
			// Handle Premade Mode Btn
			button = stateUI.getButton("PremadeMode");
			button.transform.GetChild(0).renderer.enabled = false;
			button.transform.GetChild(0).tag = "none";
			foreach (Transform child in button.transform.GetChild(0)) {
				if(child.gameObject.name.Equals("GUIplane"))
					child.renderer.enabled = false;
				else if(child.gameObject.name.Equals("selectedPlane"))
					child.renderer.enabled = true;
				else if(child.gameObject.name.Equals("theText"))
					child.renderer.enabled = false;
			}
			
			
		}
				
		
		(Camera.main.GetComponent(typeof(TargetLocator)) as TargetLocator).SetLocator(levelLocator.transform);
	}
	
	public override void  OnDeactivate()
	{
		base.OnDeactivate();
		gridsFixed = false;
		// Turns off the banner on the side that matches the table set being left: left for premade
		// tables, right for user tables.
		if (premade ) {
			StateManager.instance.SwitchAds(Banner.ELEFTBANNER, false);
		}
		else {
			StateManager.instance.SwitchAds(Banner.ERIGHTBANNER, false);
		}
		

		if (changeTables) {
			changeTables = false;
		}
	}

	public override void OnUpdate ()
	{
		base.OnUpdate();
			
		// Runs once per activation, after the camera's TargetLocator reports that it is ready.
		// OnDeactivate clears gridsFixed so the next entry hides both grids again.
		if(!gridsFixed && (Camera.main.GetComponent(typeof(TargetLocator)) as TargetLocator).IsReady())
		
		{
			StateManager.instance.SwitchGrids(Banner.ELEFTBANNER, false);
			StateManager.instance.SwitchGrids(Banner.ERIGHTBANNER, false);
			gridsFixed = true;
		}
		
		// While a table switch is pending, button input is not read. When the 1.5 s timer set by
		// changeToUserOrPremade reaches zero, the carousel is deinited and this state is set again
		// with "USER_LEVELS" or "PLAY".
		if (changeTables) {
			if (elevatorTimer > 0f) {
				elevatorTimer -= Time.deltaTime;
				if (elevatorTimer <= 0f) {
					LevelState.changedTable = true;
					if (changeToUser) {
						levelCarousel.DeinitLevels();
						StateManager.instance.SetState(typeof(LevelState), "USER_LEVELS");
					}
					else {
						levelCarousel.DeinitLevels();
						StateManager.instance.SetState(typeof(LevelState), "PLAY");
					}
				}
			}
		
		}
		else {
			// The returned array has the pressed UIbuttoninfo first; any later elements are
			// GameObjects, and the last one becomes button. If the array is empty, command stays
			// null and the first Equals throws; the catch below ends that frame's handling.
			UnityScript.Lang.Array buttons = (GetComponent(typeof(StateUI)) as StateUI).OnUpdate(); 
			
			try{
				int b = 0;
				string command = null;
				GameObject button = null;
				foreach (object obj in buttons) {
					if(b==0){
						UIbuttoninfo buttoninfo = obj as UIbuttoninfo;
						command = buttoninfo.command;
						b++;
					}else{
						button = obj as GameObject;
					}
				}
				
				if (command.Equals("Play")){
					stateUI.playButtonSound(1);
					levelCarousel.StartLevel(false);
				}
				else if (command.Equals("Back")) {
					stateUI.playButtonSound(1);
					StateManager.instance.lastLevelSelection(premade);
					StateManager.instance.SetState(typeof(MenuState));
				}
				else if (command.Equals("Lives")) {
					stateUI.playButtonSound(2);
					// Lives cycle through 3 → 5 → 10 → 3. Below 5 becomes 5, exactly 5 becomes 10,
					// and above 5 wraps to 3. The new value is stored and the reward text is
					// recalculated.
					int _lives = int.Parse((button.transform.FindChild("lives").GetComponent(typeof(TextMesh))as TextMesh).text);
					if(_lives < 5)
						_lives = 5;
					else if (_lives == 5 )
						_lives = 10;
					else
						_lives = 3;
					(button.transform.FindChild("lives").GetComponent(typeof(TextMesh))as TextMesh).text = Convert.ToString(_lives);
					PlayerWrapper.setOption(GameOptions.HEALTH, _lives);
					rewardAmountText.text = Convert.ToString(GameHud.instance.CountBattleReward());
				}
				else if (command.Equals("Vs")) {
					stateUI.playButtonSound(2);
					if (PlayerWrapper.getOption(GameOptions.AGAINSTAI) == 1)
					{
						PlayerWrapper.setOption(GameOptions.AGAINSTAI,0);
						button.transform.FindChild("GUIPlaneComp").renderer.enabled = false;
						button.transform.FindChild("GUIPlaneHuman").renderer.enabled = true;
					}
					else
					{
						PlayerWrapper.setOption(GameOptions.AGAINSTAI,1);
						button.transform.FindChild("GUIPlaneComp").renderer.enabled = true;
						button.transform.FindChild("GUIPlaneHuman").renderer.enabled = false;
					}
					rewardAmountText.text = Convert.ToString(GameHud.instance.CountBattleReward());
					
				}
				else if (command.Equals("Edit")) {
					stateUI.playButtonSound(1);
					levelCarousel.EditLevel(false);
				}
				else if (command.Equals("Create")) {
					if (!LevelState.isScrolling) {
						stateUI.playButtonSound(1);
						levelCarousel.EditLevel(true);
						StateManager.instance.LogFlurry("Table CREATED", false);
					}
				}
				else if (command.Equals("Remove")) {
					// Asks for confirmation: all buttons are hidden except the erase prompt, and
					// carousel input is disabled until "eraseOK" or "eraseCancel" turns it back
					// on.
					stateUI.playButtonSound(1);
					stateUI.DeactivateAllButtonsWithAnim();
					stateUI.ActivateButtonWithAnim("eraseOK");
					stateUI.ActivateButtonWithAnim("eraseCancel");
					stateUI.ActivateButtonWithAnim("eraseText");
					showRemoveQuestion = true;
					levelCarousel.disableInput();
				}
				else if(command.Equals("Multiballs")){
					stateUI.playButtonSound(2);
					// Counts up from the displayed value and wraps to 1 after MAXMULTIBALLS. For
					// example, with a maximum of 3: 3 → 1.
					int _balls = int.Parse((button.transform.FindChild("multiballs").GetComponent(typeof(TextMesh))as TextMesh).text);
					_balls++;
					if(_balls > PlayerWrapper.getOption(GameOptions.MAXMULTIBALLS))
						_balls = 1;
					(button.transform.FindChild("multiballs").GetComponent(typeof(TextMesh))as TextMesh).text = Convert.ToString(_balls);
					PlayerWrapper.setOption(GameOptions.MULTIBALLS, _balls);
					rewardAmountText.text = Convert.ToString(GameHud.instance.CountBattleReward());
				}
				else if(command.Equals("Pickups")){
					stateUI.playButtonSound(2);
					// Cycles the stored pickup level 0 → 1 → 2 → 3 → 0, then shows the same label
					// mapping used in OnActivate.
					int pickupType = PlayerWrapper.getOption(GameOptions.PICKUPS);
					pickupType++;
					if(pickupType > 3)
						pickupType = 0;
					string _pickups = null;
					if(pickupType == 1)
						_pickups = "MIN";
					else if(pickupType == 2)
						_pickups = "MED";
					else if(pickupType == 3)
						_pickups = "MAX";
					else
						_pickups = "OFF";
					
					(button.transform.FindChild("pickups").GetComponent(typeof(TextMesh))as TextMesh).text = _pickups;
					PlayerWrapper.setOption(GameOptions.PICKUPS, pickupType);
					rewardAmountText.text = Convert.ToString(GameHud.instance.CountBattleReward());
				}
				else if(command.Equals("Money")){
					stateUI.playButtonSound(1);
					StateManager.instance.lastLevelSelection(premade);
					StateManager.instance.SetState(typeof(StoreState));
				}
				else if (command.Equals("eraseOK")) {
					StateManager.instance.LogFlurry("Table DELETED", false);
					stateUI.playButtonSound(1);
					// Restores the buttons, then hides Create, Play and Locked again before the
					// carousel updates them for the next table. A refund is given only if more
					// than one level remains after the delete.
					stateUI.ActivateAllButtons();
					stateUI.DeactivateButton("eraseOK");
					stateUI.DeactivateButton("eraseCancel");
					stateUI.DeactivateButton("eraseText");
					stateUI.DeactivateButton("Create");
					stateUI.DeactivateButton("Play");
					stateUI.DeactivateButton("Locked");
					levelCarousel.DeleteLevel();
					if(levelCarousel.levelCount()>1){
						InGameCoinLogic.GetInstance().refundCustomLevel();
						
					}
					stateUI.updateXp();
					levelCarousel.enableInput();
				}
				else if (command.Equals("eraseCancel")) {
					stateUI.playButtonSound(1);
					// Same button restore as eraseOK, but animated. No level is deleted.
					stateUI.ActivateAllButtonsWithAnim();
					stateUI.DeactivateButton("Locked");
					stateUI.DeactivateButtonWithAnim("eraseOK");
					stateUI.DeactivateButtonWithAnim("eraseCancel");
					stateUI.DeactivateButtonWithAnim("eraseText");
					stateUI.DeactivateButton("Create");
					stateUI.DeactivateButton("Play");
					levelCarousel.enableInput();
				}
				else if (command.Equals("audio")) {
					GameObject _button = stateUI.getButton("Audio");
					(_button.GetComponentInChildren(typeof(AudioToggle)) as AudioToggle).ToggleAudio();
					stateUI.playButtonSound(1);
				}
				else if (command.Equals("premade")) {
				
					changeToUserOrPremade(false);
					
				} else if (command.Equals("user")) { 
					
					changeToUserOrPremade(true);				
					
				}
				else if (command.Equals("lock")) {
					stateUI.playButtonSound(1);
					Level lev = levelCarousel.currentLevel();
					// Buys the current carousel level at its price. On success the carousel marks
					// it bought and XP is redrawn; otherwise the "Xp" button flashes.
					if(ingamecoin.buyLevel(lev.getPrice())){
						levelCarousel.levelBought();
						stateUI.updateXp();
					}
					else
						stateUI.flashButton("Xp");
				}
			}catch(Exception){
				
			}
		}
		
	}

	/// <summary>
	/// Deinits the carousel unless the current state is EditorState or GameState, which are reached
	/// from this screen to play or edit a table.
	/// </summary>
	public virtual void lateDeath() {
		if (StateManager.instance.GetCurrentStateType() != typeof(EditorState) && StateManager.instance.GetCurrentStateType() != typeof(GameState))
			levelCarousel.DeinitLevels();
	}		
	
	/// <summary>
	/// Starts a switch only when the target set differs from the one shown; a request for the
	/// current set does nothing. It raises the main grid, exits the UI and starts the 1.5 s timer
	/// that OnUpdate counts down. It also turns off the banner of the set being left: left for
	/// premade, right for user.
	/// </summary>
	public virtual void changeToUserOrPremade(bool toUser) {
		if(toUser && !this.user)
		{
			stateUI.playButtonSound(1);
			camNotSet = true;
			changeLevel = true;						
			GameState.instance.ElevateMainGrid(true);
			changeTables = true;
			elevatorTimer = 1.5f;
			(GetComponent(typeof(StateUI)) as StateUI).exitUI();
			changeToUser = true;
			
			StateManager.instance.SwitchAds(Banner.ELEFTBANNER, false);
		}
		else if(!toUser && this.user)
		{
			stateUI.playButtonSound(1);
			camNotSet = true;
			changeLevel = true;						
			GameState.instance.ElevateMainGrid(true);
			changeTables = true;
			elevatorTimer = 1.5f;
			(GetComponent(typeof(StateUI)) as StateUI).exitUI();
			changeToUser = false;
			
			StateManager.instance.SwitchAds(Banner.ERIGHTBANNER, false);
		}
	}
	
}
