/*
 * Central state controller, reached through the static instance set in Awake. SetState deactivates
 * the current StateBase, records its type as lastStateType, and finds the child component of the
 * requested type to activate with a parameter. Update forwards each frame to that state. While no
 * GameState is active, it also animates two rows of floating background grids. It sets frame rate
 * and physics by device class, handles first-run settings, toggles sound and cloud saving, and
 * maps achievement keys to Play Games IDs in a Hashtable used by the increment and unlock methods.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class StateManager : MonoBehaviour
{
	[NonSerialized]
	public static string gameVersion = "1.3.0";
	
	[NonSerialized]
	public static string gameCenterNick = string.Empty;
	
	public virtual void Awake(  )
	{
		// The first StateManager becomes the instance; a later one only logs, but still runs the
		// rest of Awake.
		if ( ! instance )
		{
			instance = this;
		}
		else
		{
			Debug.Log( "Instance of StateManager already exists!" );
		}
		
		gameCenterNick = string.Empty;
		
		showingSplashes = true;
		
		// A 0.0165 s fixed step gives about 60.6 physics steps a second; maximumDeltaTime below
		// caps one frame's step at 0.05 s.
		Time.fixedDeltaTime = 0.0165f;
		
		// Sized by maxGrids, which the constructor sets to 40. InitStateManager must fill every
		// slot before Update runs, because Update reads each one.
		floatingGrids = new GameObject[maxGrids];
		
		floatingGridsUpper = new GameObject[maxGrids];
		
		floatingGridGroup = GameObject.Find( "SingleGrids" );
		
		crappyDevice = false;
		
		narrowScreen = false;
		
		isRetina = false;
		
		isTablet = false;
		
		Time.maximumDeltaTime = 0.05f;
		
		if ( Screen.width > 700 )
		{
			isTablet = true;
		}
		
		// The width × height product is multiplied as long. For example, 1280×1200 = 1,536,000
		// sets isRetina, but 1280×800 = 1,024,000 does not.
		if ( ((((long)(Screen.width)) * ((long)(Screen.height)))) > 1500000 )
		{
			isRetina = true;
		}
		
		MoveCameras movecams = ((MoveCameras)Camera.main.GetComponent( typeof(MoveCameras) ));
		
		movecams.correctRatio();
	}
	
	public virtual void TurnOffAllAds(  )
	{
		// Active screens get StartMoving(false); inactive ones are left alone.
		for (int i=0; i < adWall.Length; i++)
		{	                
			if ( adWall[i].active == true )
			{
				((ArenaScreen)adWall[i].GetComponent( typeof(ArenaScreen) )).StartMoving( false );
			}
		}
	}
	
	public virtual void SwitchAds( int ID, bool onoroff )
	{
		if ( onoroff == true )
		{
			// Turning on switches the whole object tree on, while turning off only calls
			// StartMoving(false) on its ArenaScreen.
			adWall[ID].SetActiveRecursively( true );
		}
		else
		{
			((ArenaScreen)adWall[ID].GetComponent( typeof(ArenaScreen) )).StartMoving( false );
		}
	}
	
	public virtual void SwitchGrids( int ID, bool onoroff )
	{
		// Null entries and grids already in the requested state are skipped.
		if ( gridGroup[ID] && gridGroup[ID].active != onoroff )
		{
			gridGroup[ID].SetActiveRecursively( onoroff );
		}
	}
	
	public virtual void InitStateManager(  )
	{
		// create floating grids
		
		for (int i=0; i < maxGrids; i++)
		{
			// Pre-warmed grids start spread along their path instead of all at the spawn end.
			floatingGrids[i] = AddGrid( true );
		
			floatingGridsUpper[i] = AddGridUpper( true );
		}
		
		if ( narrowScreen )
		{
			GameObject editor = null;
	
			editor = GameObject.Find( "EditorCamera" );
			
			if ( editor )
			{
				editor.transform.localPosition = new Vector3( 0.4f, 7.8f, 0 );
			}
		}
	}
	
	public virtual void Start(  )
	{
		if ( crappyDevice == true )
		{
			// Devices flagged by crappyDevice run at 30 fps with 3 solver iterations, and others
			// at 60 fps with 6.
			Application.targetFrameRate = 30;
			Physics.solverIterationCount = 3;
		}
		else
		{
			Application.targetFrameRate =  60;
			Physics.solverIterationCount = 6;
		}
		
	}
	
	public virtual void LoadPlayerSettings(  )
	{
		if ( PlayerWrapper.isFirstTime() == true )
		{
			// The first-run path requires both PlayerWrapper's first-time flag and mySettings[0]
			// == 0. It resets player data, sets "firsttime" and goes straight to QuickBattleState.
			// Every other case clears "firsttime", syncs unsaved data and enters the state type
			// found on initialState.
			if ( BasicSettings.mySettings[0] == 0 )
			{
				PlayerWrapper.completeReset();
				
				TempData.setItem( "firsttime", true );
		
				MusicClips.instance.PlayMusic( EMusicTrack.MENU );

				SetState( typeof(QuickBattleState) );
			}
			else
			{
				TempData.setItem( "firsttime", false );
			
				PlayerWrapper.syncUnsavedData();
			
				SetState( ((StateBase)initialState.GetComponent( typeof(StateBase) )).GetType() );
			}
			
		
		}
		else
		{
			TempData.setItem( "firsttime", false );
			
			PlayerWrapper.syncUnsavedData();
			
			SetState( ((StateBase)initialState.GetComponent( typeof(StateBase) )).GetType() );
		}
		
		showingSplashes = false;
	    	
	    	// Set to 1 here, so the first-run path is taken only while it is still 0.
	    	if ( (BasicSettings.mySettings[0]) == 0 )
	    	{
	    		 BasicSettings.mySettings[0] = 1;
	    	}
	    	
	    	// Without iCloud, the cloud setting in slot 1 is forced off and saving stays local.
	    	if ( !iCloudBinding.isiCloudAvailable() )
	    	{
	    		BasicSettings.mySettings[1] = 0;
	    	
	    		iCloudManager.forceLocal = true;
	    	}
	    	
	    	BasicSettings.Save();
	    	
	    	// ### GOOGLE PLAY SERVICES ###
	    	
	    	GoogleIAB.init( "YOUR_GOOGLE_PLAY_LICENSE_PUBLIC_KEY" );
	    	
	    	PlayGameServices.setWelcomeBackToastSettings( GPGToastPlacement.TOP, 0 );
	    	
	    	PlayGameServices.setAchievementToastSettings( GPGToastPlacement.TOP, 0 );
	    	
	    	// The key-to-ID entries below are what IncrementAchievement and
	    	// SubmitSingleAchievement look up. The key ending 006 has no entry.
	    	PlayGameServices.authenticate();
	    	
	    	androidAchievement["com.melvifen.pinwar.001"] = "YOUR_ACHIEVEMENT_ID_001";
	    	
	    	androidAchievement["com.melvifen.pinwar.002"] = "YOUR_ACHIEVEMENT_ID_002";
	    	
	    	androidAchievement["com.melvifen.pinwar.003"] = "YOUR_ACHIEVEMENT_ID_003";
	    	
	    	androidAchievement["com.melvifen.pinwar.004"] = "YOUR_ACHIEVEMENT_ID_004";
	    	
	    	androidAchievement["com.melvifen.pinwar.005"] = "YOUR_ACHIEVEMENT_ID_005";
	    	
	    	androidAchievement["com.melvifen.pinwar.007"] = "YOUR_ACHIEVEMENT_ID_007";
	    	
	    	androidAchievement["com.melvifen.pinwar.008"] = "YOUR_ACHIEVEMENT_ID_008";
	    	
	    	androidAchievement["com.melvifen.pinwar.009"] = "YOUR_ACHIEVEMENT_ID_009";
	    	
	    	androidAchievement["com.melvifen.pinwar.010"] = "YOUR_ACHIEVEMENT_ID_010";
	    	
	    	androidAchievement["com.melvifen.pinwar.011"] = "YOUR_ACHIEVEMENT_ID_011";
	    	
	    	androidAchievement["com.melvifen.pinwar.012"] = "YOUR_ACHIEVEMENT_ID_012";
	    	
	    	androidAchievement["com.melvifen.pinwar.013"] = "YOUR_ACHIEVEMENT_ID_013";
	    	
	    	androidAchievement["com.melvifen.pinwar.014"] = "YOUR_ACHIEVEMENT_ID_014";
	    	
	    	androidAchievement["com.melvifen.pinwar.015"] = "YOUR_ACHIEVEMENT_ID_015";
	    	
	    	androidAchievement["com.melvifen.pinwar.016"] = "YOUR_ACHIEVEMENT_ID_016";
	    	
	    	androidAchievement["com.melvifen.pinwar.017"] = "YOUR_ACHIEVEMENT_ID_017";
	    	
	    	androidAchievement["com.melvifen.pinwar.018"] = "YOUR_ACHIEVEMENT_ID_018";
	    	
	    	androidAchievement["com.melvifen.pinwar.019"] = "YOUR_ACHIEVEMENT_ID_019";
	    	
	    	androidAchievement["com.melvifen.pinwar.020"] = "YOUR_ACHIEVEMENT_ID_020";
	    	
	    	androidAchievement["com.melvifen.pinwar.021"] = "YOUR_ACHIEVEMENT_ID_021";
	    	
	    	androidAchievement["com.melvifen.pinwar.022"] = "YOUR_ACHIEVEMENT_ID_022";
	    	
	    	androidAchievement["com.melvifen.pinwar.023"] = "YOUR_ACHIEVEMENT_ID_023";
	    	
	    	androidAchievement["com.melvifen.pinwar.024"] = "YOUR_ACHIEVEMENT_ID_024";
	    	
	    	androidAchievement["com.melvifen.pinwar.025"] = "YOUR_ACHIEVEMENT_ID_025";
	    	
	    	androidAchievement["com.melvifen.pinwar.026"] = "YOUR_ACHIEVEMENT_ID_026";
	    	
	    	androidAchievement["com.melvifen.pinwar.027"] = "YOUR_ACHIEVEMENT_ID_027";
	    	
	    	androidAchievement["com.melvifen.pinwar.028"] = "YOUR_ACHIEVEMENT_ID_028";
	    	
	    	androidAchievement["com.melvifen.pinwar.029"] = "YOUR_ACHIEVEMENT_ID_029";
	    	
	    	androidAchievement["com.melvifen.pinwar.030"] = "YOUR_ACHIEVEMENT_ID_030";
	}
	
	public virtual void SetBillingSupported( bool isIt )
	{
		IABillingSupported = isIt;
	}
	
	/// <summary>
	/// Spawns one lower grid. Its x is in [-22.5, -4.6] and its y in [0.77, 0.95]. Its z is -25, or
	/// anywhere in [-25, 6] when pre-warmed. X scale is 0.5 to 1, and Y scale is that value ±0.2,
	/// so an x of 0.7 gives a y between 0.5 and 0.9.
	/// </summary>
	public virtual GameObject AddGrid( bool preWarmed )
	{
		
		float rand1 = UnityEngine.Random.Range( -22.5f, -4.6f );
		
		float rand2 = -25;
		
		if ( preWarmed )
		{
			rand2 = UnityEngine.Random.Range( -25f, 6f );
		}
		
		GameObject grid = ((GameObject)(UnityEngine.Object.Instantiate( floatingGrid, new Vector3( rand1, UnityEngine.Random.Range( 0.77f, 0.95f ), rand2 ), Quaternion.identity )));
		            
		// A -90° turn about X makes the local -Y axis point along world +Z, which Update relies on
		// to move these grids forward.
		grid.transform.Rotate( -90, 0, 0 );
		
		float newScale = UnityEngine.Random.Range( 0.5f, 1 );
		
		Vector3 theScaleX = grid.transform.localScale;
		
		float newScaleY;
		
		Vector3 theScaleY;
		
		theScaleX.x = newScale;
		
		grid.transform.localScale = theScaleX;
		
		newScaleY = grid.transform.localScale.x + UnityEngine.Random.Range( -0.2f, 0.2f );
		
		theScaleY = grid.transform.localScale;
		
		theScaleY.y = newScaleY;
		
		grid.transform.localScale = theScaleY;
						
		grid.transform.parent = floatingGridGroup.transform;
        
		return grid;
	}
	
	/// <summary>
	/// Spawns one upper grid at z -19 with y in [7.1, 8], using the same random scaling as AddGrid.
	/// When pre-warmed, it is pushed 0 to 22 units along its local Y, along its path.
	/// </summary>
	public virtual GameObject AddGridUpper( bool preWarmed )
	{
		float rand1 = UnityEngine.Random.Range( -22.5f, -4.6f );
		
		float rand2 = -19;
		
		GameObject grid = ((GameObject)(UnityEngine.Object.Instantiate( floatingGrid, new Vector3( rand1, UnityEngine.Random.Range( 7.1f, 8 ), rand2 ), Quaternion.identity )));
		            
		grid.transform.Rotate( 103, 0, 0 );
		
		float newScale = UnityEngine.Random.Range( 0.5f, 1 );
		
		Vector3 theScaleX = grid.transform.localScale;
		
		float newScaleY;
		
		Vector3 theScaleY;
		
		theScaleX.x = newScale;
		
		grid.transform.localScale = theScaleX;
		
		newScaleY = grid.transform.localScale.x + UnityEngine.Random.Range( -0.2f, 0.2f );
		
		theScaleY = grid.transform.localScale;
		
		theScaleY.y = newScaleY;
		
		grid.transform.localScale = theScaleY;
						
		grid.transform.parent = floatingGridGroup.transform;
        
        if ( preWarmed )
		{
			grid.transform.Translate( new Vector3( 0, UnityEngine.Random.Range( 0f, 22f ), 0 ) );
		
		}
        
		return grid;
	}
	
	public virtual void LogFlurry( string gottenLogevent, bool isTimed )
	{
		FlurryAndroid.logEvent( gottenLogevent, isTimed );
	}
	
	/// <summary>
	/// The current state is updated every frame. The grids move only while their group is active
	/// and the current state is not GameState.
	/// </summary>
	public virtual void Update(  )
	{
		if ( currentState != null )
		{
			currentState.OnUpdate();
		}
		
		if ( ! floatingGridGroup.active )
		{
			return;
		}
		
		float dis;
		
		dis = 7;
		
		if ( currentStateType != typeof( GameState ) )
		{
			// MOVE FLOATING GRIDS and check if they're over their livetimes
			
			for (int i=0; i < maxGrids; i++)
			{
			
				// Each grid moves at 0.8 × its X scale units per second, so a 0.5 grid moves 0.4
				// u/s. Once its z reaches 7, it is destroyed and replaced by a fresh grid at the
				// start of its path.
				if ( floatingGrids[i].transform.position.z < dis )
				{
					floatingGrids[i].transform.Translate( new Vector3( 0, Time.deltaTime * (((floatingGrids[i].transform.localScale.x)) * 0.8f) * (-1), 0 ) );
				}
				else
				{
					UnityEngine.Object.Destroy( floatingGrids[i] );
				
					floatingGrids[i] = AddGrid( false );
				}
				
				if ( floatingGridsUpper[i].transform.position.z < dis )
				{
					// Rotated 103° about X, local +Y points mostly along world +Z and slightly
					// down, so upper grids also drift forward until z reaches 7.
					floatingGridsUpper[i].transform.Translate( new Vector3( 0, Time.deltaTime * (floatingGridsUpper[i].transform.localScale.x) * 0.8f, 0 ) );
				}
				else
				{
					UnityEngine.Object.Destroy( floatingGridsUpper[i] );
				
					floatingGridsUpper[i] = AddGridUpper( false );
				}
			}
		}
	}
	
	/// <summary>
	/// LevelState is re-entered with "PLAY" or "USER_LEVELS", depending on the last level
	/// selection. EditorState gets "CREATE", and other states get no parameter.
	/// </summary>
	public virtual void SetLastState(  )
	{
		if ( (lastStateType == typeof( LevelState )) != false )
		{
			if ( lastLevelSelectionWasPremade == true )
			{
				SetState( lastStateType, "PLAY" );
			}
			else
			{
				SetState( lastStateType, "USER_LEVELS" );
			}
		}
		else
		{
			if ( lastStateType == typeof( EditorState ) )
			{
				SetState( lastStateType, "CREATE" );
			}
			else
			{
				SetState( lastStateType );
			}
		}
	}
	
	public virtual void SetState( Type stateType, object param )
	{
		// The outgoing state is deactivated before the new one is looked up. lastStateType ends up
		// as the outgoing type, or MenuState when nothing was active.
		if ( currentState != null )
		{
			currentState.OnDeactivate();
			
			if ( (currentStateType == typeof( StoreState )) != false )
			{
				lastStateType = typeof(MenuState);
			}
			
			lastStateType = currentStateType;
		}
		else
		{
			lastStateType = typeof(MenuState);
		}
		
	
		currentStateType = stateType;
		
		// Searches this object's children. StateBase.OnDeactivate leaves each state's root active,
		// which keeps the component within reach of this search.
		currentState = this.GetComponentInChildren( stateType ) as StateBase;
	
		if ( currentState != null )
		{
			try
			{
				currentState.OnActivate( param );
			}
			catch (System.Exception e)
			{
				Debug.Log( "err" );
			}
				
			SfxClips.instance.PlaySfx( SoundEffect.cameraMovement );	
		}
		else
		{
			Debug.Log( "StateManager: state '" + stateType.ToString() + "' not found." );
		}
	}
	
	public virtual void SetState( Type stateType )
	{
		SetState( stateType, null );
	}
	
	public virtual StateBase GetCurrentState(  )
	{
		return currentState;
	}
	
	public virtual Type GetCurrentStateType(  )
	{
		return currentStateType;
	}
	
	public virtual void ToggleSound(  )
	{
		// Any volume other than exactly 1 becomes 1.
		if ( AudioListener.volume == 1 )
		{
			AudioListener.volume = 0;
		}
		else
		{
			AudioListener.volume = 1;
		}
	}
	
	/// <summary>
	/// Turning cloud saving on requires iCloud to be available; otherwise it stays off. The setting
	/// is saved, and the new on/off value is returned.
	/// </summary>
	public virtual bool ToggleCloud(  )
	{
		bool cloudEnabled = false;
	
		if ( BasicSettings.mySettings[1] == 1 )
		{
			BasicSettings.mySettings[1] = 0;
			
			P31Prefs.ForceLocal( true );
			
			cloudEnabled = false;
			
			iCloudManager.forceLocal = true;
    	}
    	else if (iCloudBinding.isiCloudAvailable())
    	{
    		BasicSettings.mySettings[1] = 1;
    		
    		 P31Prefs.ForceLocal( false );
    		 
    		 cloudEnabled = true;
    		 
    		 iCloudManager.forceLocal = false;
    	}
    	else
    	{
    		BasicSettings.mySettings[1] = 0;
    		
    		cloudEnabled = false;
    		
    		iCloudManager.forceLocal = true;
    	}
    	
    	BasicSettings.Save();
    	
    	return cloudEnabled;
	}
	
	/// <summary>
	/// Finds the child named after the previous state's class and deactivates its StateUI. It is
	/// skipped when there is no previous state or it equals the current one.
	/// </summary>
	public virtual void removeLastUI(  )
	{
		if ( lastStateType != null && lastStateType != currentStateType )
		{
			((StateUI)this.transform.FindChild( lastStateType.Name ).GetComponent( typeof(StateUI) )).OnDeactivate();
		}
	}
	
	public virtual void sendMessageTolast( string s )
	{
		if ( lastStateType != null && lastStateType != currentStateType )
		{
			// DontRequireReceiver means a previous state without a handler for the message raises
			// no error.
			this.transform.FindChild( lastStateType.Name ).SendMessage( s, SendMessageOptions.DontRequireReceiver );
		}
	}
	
	public virtual void lastLevelSelection( bool wasPremade )
	{
		lastLevelSelectionWasPremade = wasPremade;
	}
	
	public virtual bool wasLastLevelStatePremade(  )
	{
		return lastLevelSelectionWasPremade;
	}
	
	public virtual void updateStateXp(  )
	{
		if ( currentState != null )
		{
			((StateUI)GetCurrentState().gameObject.GetComponent( typeof(StateUI) )).updateXp();
		}
	}
	
	public virtual void iCloudWasUpdatedCustomText( string customText )
	{
	}
		
	public virtual IEnumerator iCloudWasUpdated(  ) {
		yield break;	    	    
	}
	
	/// <summary>
	/// Shows the notifier with text chosen by mySettings[2], waits two seconds, then reloads the
	/// current scene.
	/// </summary>
	public virtual IEnumerator PerformanceLevelChanged(  ) {
			TextMesh bigText = ((TextMesh)iCloudUpdateNotifier.transform.Find( "row1" ).GetComponent( typeof(TextMesh) ));
			
			TextMesh smallText = ((TextMesh)iCloudUpdateNotifier.transform.Find( "row2" ).GetComponent( typeof(TextMesh) ));
			
			if ( BasicSettings.mySettings[2] == 1 )
			{
				bigText.text = "Increasing\nperformance";
			}
			else
			{
				bigText.text = "Decreasing\nperformance";
			}
			
			smallText.text = "Please wait...";
			
			iCloudUpdateNotifier.SetActiveRecursively( true );
			
			yield return new WaitForSeconds(2);
		
			Application.LoadLevel(Application.loadedLevel);
	}
	
	public virtual IEnumerator SyncTablesUnlockedAchievements( bool preMadeLevels ) {
			yield break;
	}
	
	public virtual IEnumerator SyncLevelUpAchievements(  ) {
			yield break;
	}
	
	public virtual IEnumerator SyncMissionAchievements( bool missionWon, int starAmount, bool singlePlayer ) {
			yield break;
	}
	
	public virtual IEnumerator SyncBattleAchievements( bool singlePlayer, bool battleWon ) {
			yield break;
	}
	
	public virtual void IncrementAchievement( string achievementID )
	{
		IncrementAchievement( achievementID, 1 );
	}
	
	public virtual void IncrementAchievement( string achievementID, int steps )
	{
		// Proceeds only when the key maps to a non-empty ID and the player is signed in. The
		// Hashtable indexer returns null for an unknown key, so unknown keys are ignored.
		if ( androidAchievement[achievementID] != null && !object.Equals( androidAchievement[achievementID], string.Empty ) && PlayGameServices.isSignedIn() )
		{
			PlayGameServices.incrementAchievement( ((string)(androidAchievement[achievementID])), steps );
			
			LogFlurry( "Achievement INCREMENT: " + androidAchievement[achievementID], false );
		}
	}
	
	public virtual void SubmitSingleAchievement( string achievementID )
	{
		// Runs the coroutine overload with 100 as the percentage.
		StartCoroutine_Auto( SubmitSingleAchievement( achievementID, 100f ) );
	}
	
	public virtual IEnumerator SubmitSingleAchievement( string achievementID, float percentage ) {
			if ( androidAchievement[achievementID] != null && !object.Equals( androidAchievement[achievementID], string.Empty ) && PlayGameServices.isSignedIn() )
			{
				PlayGameServices.unlockAchievement( ((string)(androidAchievement[achievementID])), true );
				
				LogFlurry( "GOTTEN Achievement: " + androidAchievement[achievementID], false );
			}

			
			yield break;
	}
	
	public virtual IEnumerator UpdateAchievements(  ) {
			yield break;
	}
	
	public virtual void Main(  )
	{
	}

	public StateManager()
	{
		// Set before Awake, which uses it to size both grid arrays.
		maxGrids = 40;
		
		lastLevelSelectionWasPremade = true;
		
		showingSplashes = true;
		
		androidAchievement = new Hashtable();
	}
	
	public GameObject floatingGrid;
	
	private int maxGrids;
	
	private GameObject[] floatingGrids;
	
	private GameObject[] floatingGridsUpper;
	
	private GameObject floatingGridGroup;
	
	private bool lastLevelSelectionWasPremade;
	
	public GameObject[] gridGroup;
	
	public GameObject[] adWall;
	
	public GameObject initialState;
	
	public bool crappyDevice;
	
	public bool narrowScreen;
	
	public bool isRetina;
	
	public bool isTablet;
	
	[NonSerialized]
	public static StateManager instance;
	
	public GameObject iCloudUpdateNotifier;
	
	private StateBase currentState;
	
	private StateBase lastState;
	
	private Type currentStateType;
	
	private Type lastStateType;
	
	private bool showingSplashes;
	
	/// <summary>
	/// Maps achievement keys to Play Games IDs, filled in LoadPlayerSettings.
	/// </summary>
	private Hashtable androidAchievement;
	
	public bool IABillingSupported;
			
	private bool updatingAchievements;
}
