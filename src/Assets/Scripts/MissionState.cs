/*
 * Runs the mission-select menu. On activation it merges saved play counts and picks two
 * single-player and two multiplayer missions from the least-played ones, plus one of each jackpot
 * kind, and prepares a hidden Level. OnUpdate drives TakeTheStars until the star animation and
 * button reveals finish. It then scrambles button labels for 1.5 seconds, shows the real names and
 * handles button commands. Picking a mission loads its options into the level, calls SetUpMission
 * to set shared Scoring, GameHud and TempData values, and switches to GameState. rankMission,
 * called after a game, awards 0 to 3 stars and updates play counts, totals and leaderboards.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[System.Serializable]
public class MissionState : StateBase
{
	
	/// <summary>
	/// Star count for the bar while stars are being added; -1 means not read yet, and TakeTheStars
	/// reloads it from TempData "starstoshow" before each increment.
	/// </summary>
	private int starsToShow = -1;
	
	/// <summary>
	/// Leaderboard keys passed to PlayGameServices.submitScore in rankMission.
	/// </summary>
	private string missionsDoneLeaderboardID = "LEADERBOARD_ID_MISSIONS_DONE";
	private string biggestOverdriveLeaderboardID = "LEADERBOARD_ID_BIGGEST_OVERDRIVE";
	private string medalsGottenLeaderboardID = "LEADERBOARD_ID_MEDALS_GOTTEN";
	
	public GameObject levelPrefab;

	
	/// <summary>
	/// Mission pools: single-player, multiplayer, and the two jackpot pools. Each entry's
	/// options.played is the play count that drives the least-played selection, and the sync
	/// methods mirror it into the player's saved table.
	/// </summary>
	public Mission[] SPmissions;
	public Mission[] MPmissions;
	public Mission[] SPJPmissions;
	public Mission[] MPJPmissions;
	
	/// <summary>
	/// When zero or more, these replace the randomly picked indices after randomization: 1 and 2 go
	/// into the SP pair, 3 and 4 into the MP pair. -1 leaves the pick alone. The value is an array
	/// index into SPmissions or MPmissions, not a mission id.
	/// </summary>
	public int forceMission1 = -1;
	public int forceMission2 = -1;
	public int forceMission3 = -1;
	public int forceMission4 = -1;
	
	/// <summary>
	/// Set when a mission button is clicked; SetUpMission and rankMission read its options, so it
	/// must be set before either runs.
	/// </summary>
	private Mission selectedMission;
	
	/// <summary>
	/// Created once from levelPrefab and reused across activations; kept inactive while the menu
	/// shows and activated only when a mission starts.
	/// </summary>
	private Level missionLevel;
	
	private StateUI stateUI;
	
	/// <summary>
	/// Chosen pool indices, two per list: element 0 labels type1 or type3, element 1 labels type2
	/// or type4. They persist between activations when no new randomization runs.
	/// </summary>
	private Array randomizedSPIndices = new Array();
	private Array randomizedMPIndices = new Array();
	/// <summary>
	/// Loop guard and per-list flags for the pick loop in OnActivate; randomSP and randomMP turn
	/// true once a pair with different names is found for that list.
	/// </summary>
	private bool randomizingDone;
	private bool randomMP;
	private bool randomSP;
	private int tempInt;
	private bool tempBool;
	/// <summary>
	/// Position, within the lowest-played index list, of the first SP pick (rand1) or MP pick
	/// (rand2); -1 means that first pick has not been made yet.
	/// </summary>
	private int rand1 = -1;
	private int rand2 = -1;
	private int counter;
	
	/// <summary>
	/// Set when the SP or MP pool is null or empty, which skips randomization entirely.
	/// </summary>
	private bool nosinglemissionsavailable;
	private bool nomultiemissionsavailable;
	
	/// <summary>
	/// True when the player holds a full star bar or a jackpot is pending in TempData "jp"; the
	/// menu then shows the two jackpot buttons instead of the four mission buttons.
	/// randomizedJPIndices gets the SP jackpot index, then the MP one, each added only when its
	/// pool is non-empty.
	/// </summary>
	private bool spawnJackpot;
	private Array randomizedJPIndices = new Array();
	
	/// <summary>
	/// Star bar found under the StarBar button in OnActivate; static, so code outside this class
	/// can reach it.
	/// </summary>
	public static starbar sb;
	
	/// <summary>
	/// Scramble timer: counts up to 1.5 seconds once the stars are taken, then is set to -1 when
	/// the real names are shown.
	/// </summary>
	private float newTimer;
	
	/// <summary>
	/// When true, the next activation picks new missions and the labels scramble. It is cleared
	/// once names are revealed or a button is clicked, and set again by rankMission.
	/// </summary>
	private bool randomizeNames = true; 
	
	/// <summary>
	/// Labels drawn at random for the buttons during the scramble.
	/// </summary>
	public string[] randomNames;
	
	private GameObject tempButton;
	
	/// <summary>
	/// Set once TakeTheStars has revealed the mission buttons; from then on OnUpdate stops calling
	/// TakeTheStars.
	/// </summary>
	public static bool starsTaken;
	/// <summary>
	/// First-call guard so star icons are sent down only once per activation.
	/// </summary>
	private bool starsBeingTaken;
	/// <summary>
	/// Seconds left before the next reveal step in TakeTheStars, counted down by frame time.
	/// </summary>
	private float buttonDelay = 1;
	/// <summary>
	/// Separates the title reveal step from the later mission-button reveal step.
	/// </summary>
	private bool titlesActivated;
	
	/// <summary>
	/// Set through addNewStar and consumed by TakeTheStars, which adds one star to the bar each
	/// time it is set.
	/// </summary>
	public static bool addStar;
	
	/// <summary>
	/// When true, TakeTheStars waits until the main camera's TargetLocator reports ready.
	/// </summary>
	public static bool fromGameState;
	
	/// <summary>
	/// Index into whichever pool was played; rankMission uses it to update that mission's play
	/// count, with playedSingle and playedSingleJP naming the pool.
	/// </summary>
	private int levelPlayed;
	
	private bool playedSingle;
	private bool playedSingleJP;
	
	/// <summary>
	/// Only raises the flag; the star is added on a later frame by TakeTheStars while a reveal
	/// delay is running.
	/// </summary>
	public static void addNewStar() {
    	addStar = true;
    }
	
	
	
	/// <summary>
	/// Steps the reveal once per frame. The first call sends every StarIcon down and waits 1.5
	/// seconds, or 0 with no icons. Next it shows the title and waits 0.5 seconds per star being
	/// added, at least 0.5. Last it shows the SP and MP headers plus either four mission buttons or
	/// two jackpot buttons, and sets starsTaken. Example: icons present and 2 stars to add give 1.5
	/// s, then 1.0 s, then the buttons.
	/// </summary>
	public virtual void TakeTheStars() {
		if(!starsBeingTaken) 
		{
			GameObject titles = stateUI.getButton("StarBar");
			
			
			StarIcon[] starsGrabbed = (StarIcon[])FindObjectsOfType(typeof(StarIcon));
			if(starsGrabbed.Length > 0)
			{
				buttonDelay = 1.5f;
				// Passed to getNotgainedPlace starting at 2 and counting down once per icon, in
				// the order FindObjectsOfType returns them.
				int counter = 2;
				foreach(StarIcon star in starsGrabbed)
				{
					star.GoDown(sb.getNotgainedPlace(counter, star.isGranted));
					counter--;
				}
			}
			else
			{
				buttonDelay = 0;
			}
			starsBeingTaken = true;
		}
		
		// While buttonDelay is positive, only the else branch below runs: it counts down and shows
		// pending stars.
		if(buttonDelay <= 0)
		{
			if(!titlesActivated)
			{
				// A missing or zero "starstoadd" value falls back to the 0.5-second minimum.
				int starsToAdd = 0;
				if(RuntimeServices.ToBool(TempData.getItem("starstoadd")))
				{
					starsToAdd = RuntimeServices.UnboxInt32(TempData.getItem("starstoadd"));
					if(starsToAdd > 0)
						buttonDelay = 0.5f*starsToAdd;
					else
						buttonDelay = 0.5f;
				}
				else
				{
					buttonDelay = 0.5f;
				}
				// Cleared so later reveals and returns to the menu do not replay the same added
				// stars.
				TempData.setItem("starstoadd",0);
				sb.resetStarCount();
				stateUI.ActivateButtonWithAnim("Title");
				titlesActivated = true;
				// Returns so the mission buttons wait for the new buttonDelay to run out.
				return; 
			}
			else
			{
				TempData.setItem("starstoadd",0);
				// Animated activation and the scramble sound are used only when the labels will
				// scramble.
				if(randomizeNames)
				{
					SfxClips.instance.PlaySfx(SoundEffect.letterScramble);
					stateUI.ActivateButtonWithAnim("SP");
					stateUI.ActivateButtonWithAnim("MP");
				}
				else
				{
					stateUI.ActivateButton("SP");
					stateUI.ActivateButton("MP");
				}
				
				if(!spawnJackpot)
				{
				if(randomizeNames)
				{
					stateUI.ActivateButtonWithAnim("type1");
					stateUI.ActivateButtonWithAnim("type3");
					stateUI.ActivateButtonWithAnim("type2");
					stateUI.ActivateButtonWithAnim("type4");
				}
				else
				{
					stateUI.ActivateButton("type1");
					stateUI.ActivateButton("type3");
					stateUI.ActivateButton("type2");
					stateUI.ActivateButton("type4");
				}
				}
				else
				{
					stateUI.ActivateButtonWithAnim("jackpot1");
					stateUI.ActivateButtonWithAnim("jackpot2");
					
					tempButton = stateUI.getButton("jackpot1");
					// Jackpot labels are written here because the scramble and reveal in OnUpdate
					// skip jackpot menus. Both entries of randomizedJPIndices are needed.
					tempButton.GetComponentInChildren<TextMesh>().text = SPJPmissions[(int)randomizedJPIndices[0]].name;
					
					tempButton = stateUI.getButton("jackpot2");
					tempButton.GetComponentInChildren<TextMesh>().text = MPJPmissions[(int)randomizedJPIndices[1]].name;
				}
				starsTaken = true;
				// Turns on ads slot 1; OnDeactivate turns it off again.
				StateManager.instance.SwitchAds(1,true);
			}
		}
		else
		{
			// Stars raised through addNewStar are shown only in this waiting branch, one per set
			// flag.
			buttonDelay -= Time.deltaTime;
			
			if(addStar)
			{
				// Reads the current count from TempData, first writing 0 when the value is absent
				// or zero.
				if(RuntimeServices.ToBool(TempData.getItem("starstoshow")))
					starsToShow = RuntimeServices.UnboxInt32(TempData.getItem("starstoshow"));
				else
				{
					TempData.setItem("starstoshow",0);
					starsToShow = RuntimeServices.UnboxInt32(TempData.getItem("starstoshow"));
				}
				starsToShow++;
				
				// Reaching starmax exactly submits an achievement, and a higher count is clamped.
				// Example: starmax 5 and count 4 give 5 and the submit; a further star stays at 5.
				if(starsToShow == sb.starmax)
					StateManager.instance.SubmitSingleAchievement("com.melvifen.pinwar.001");
				if(starsToShow > sb.starmax)
					starsToShow = sb.starmax;
				
				TempData.setItem("starstoshow",starsToShow);
				sb.CreateStars();
				addStar = false;
			}
		}
	}
	
	/// <summary>
	/// Order matters. Play counts are merged before the least-played search, then the level and UI
	/// are prepared, then every button is deactivated so TakeTheStars can reveal them. Errors in
	/// sync or selection are logged and the menu still opens.
	/// </summary>
	public override void OnActivate(object param)
	{
		base.OnActivate(param);
		
		GameState.instance.isMission = true;
		
		StateManager.instance.LogFlurry("Mission Menu ENTERED",false);
		
		// The low-end variant also forces missions marked notForCrappy to a high play count.
		try
		{
			if(StateManager.instance.crappyDevice)
				syncMissionsPlayedCrappy();
			else
				syncMissionsPlayed();
		}
		catch(System.Exception e)
		{
			Debug.Log(e);
		}
		
		StateManager.instance.SwitchGrids(0,true);
		StateManager.instance.SwitchGrids(1,true);
		GameState.instance.ElevateMainGrid(true);
		
		// Resets the reveal so TakeTheStars starts again from its first step.
		starsBeingTaken = false;
		titlesActivated = false;
		starsTaken = false;
		
		buttonDelay = 0;
		
		// Cleared here; SetUpMission sets it again when TempData "jp" is truthy.
		Scoring.instance.jackpot = false;
		
		newTimer = 0;
		
		// New missions are picked only when randomizeNames is set; otherwise the indices from the
		// last pick are reused.
		if(!randomizeNames)
			randomizingDone = true;
		else
			randomizingDone = false;
		nomultiemissionsavailable = false;
		nosinglemissionsavailable = false;
		
		// Check if we have any missions available
		if((SPmissions == null) || (SPmissions.Length == 0)) 
		{
			nosinglemissionsavailable = true;
			randomizingDone = true;
		}
		if((MPmissions == null) || (MPmissions.Length == 0)) 
		{
			nomultiemissionsavailable = true;
			randomizingDone = true;
		}
		
		// Seeds each minimum with element 0, or 0 for an empty pool, and the loops below lower it.
		// Example: played counts 6, 0, 0, 7 give minSP 0 and lowestSPIndices {1, 2}.
		int minSP = nosinglemissionsavailable ? 0 : SPmissions[0].options.played;
		int minMP = nomultiemissionsavailable ? 0 : MPmissions[0].options.played;
		int minSPJP = ((SPJPmissions == null) || (SPJPmissions.Length == 0)) ? 0 : SPJPmissions[0].options.played;
		int minMPJP = ((MPJPmissions == null) || (MPJPmissions.Length == 0)) ? 0 : MPJPmissions[0].options.played;
		
		// Each list holds every index whose count ties the minimum, so the pick is random among
		// all least-played missions.
		Array lowestSPIndices = new Array();
		Array lowestMPIndices = new Array();
		Array lowestSPJPIndices = new Array();
		Array lowestMPJPIndices = new Array();
		
		try
		{
			if(!randomizingDone)
			{
				for(int i1 = 0; i1 < SPmissions.Length; i1++)
					if(SPmissions[i1].options.played < minSP)
						minSP = SPmissions[i1].options.played;
				for(int i2 = 0; i2 < MPmissions.Length; i2++)
					if(MPmissions[i2].options.played < minMP)
						minMP = MPmissions[i2].options.played;
						
				for(int i3 = 0; i3 < SPJPmissions.Length; i3++)
					if(SPJPmissions[i3].options.played < minSPJP)
						minSPJP = SPJPmissions[i3].options.played;
				for(int i4 = 0; i4 < MPJPmissions.Length; i4++)
					if(MPJPmissions[i4].options.played < minMPJP)
						minMPJP = MPJPmissions[i4].options.played;
						
				
				for(int i5 = 0; i5 < SPmissions.Length; i5++)
					if(SPmissions[i5].options.played == minSP)
						lowestSPIndices.Add(i5);
				
				for(int i6 = 0; i6 < MPmissions.Length; i6++)
					if(MPmissions[i6].options.played == minMP)
						lowestMPIndices.Add(i6);
						
				for(int i7 = 0; i7 < SPJPmissions.Length; i7++)
					if(SPJPmissions[i7].options.played == minSPJP)
						lowestSPJPIndices.Add(i7);
				
				for(int i8 = 0; i8 < MPJPmissions.Length; i8++)
					if(MPJPmissions[i8].options.played == minMPJP)
						lowestMPJPIndices.Add(i8);
			}
			
			// Picking runs only when both SP and MP pools have missions and randomizing was
			// requested. All three lists are cleared first, so the jackpot list is rebuilt as
			// well.
			if( !nomultiemissionsavailable && !nosinglemissionsavailable && !randomizingDone ) 
			{
				randomizedSPIndices.Clear();
				randomizedMPIndices.Clear();
				randomizedJPIndices.Clear();
				counter = 0;
				
				bool lowestAllSameName = false;
				bool sameNameCheckPending = true;
				string compString = null;
				// Each pass makes one attempt for SP until randomSP is set, then for MP until
				// randomMP is set, using continue to restart. The loop ends only once each list
				// has a pair with different names.
				while(!randomizingDone)
				{
					
		
					if(!randomSP)
					{
						// Fallback when every least-played mission shares one name: pair the first
						// pick with any mission from the whole pool whose name differs, redrawing
						// on each pass until one is found.
						if(lowestAllSameName)
						{
							
							tempInt = Random.Range(0,SPmissions.Length);
							if(SPmissions[tempInt].name != SPmissions[(int)lowestSPIndices[rand1]].name)
							{
								
								// Unshift puts the later call first, so the list reads [first
								// pick, partner].
								randomizedSPIndices.Unshift(tempInt);
								randomizedSPIndices.Unshift(lowestSPIndices[rand1]);
								
								randomSP = true;
								
								
								sameNameCheckPending = true;
								lowestAllSameName = false;
							}
							
							
						}
						else
						{
							// The first pass stores the first pick; later passes need a different
							// position holding a different name. The first miss runs the same-name
							// check once.
							tempInt = Random.Range(0,lowestSPIndices.length);
							if(rand1 < 0) 
								rand1 = tempInt;
							else if((tempInt != rand1) && (SPmissions[(int)lowestSPIndices[tempInt]].name != SPmissions[(int)lowestSPIndices[rand1]].name))
							{
								
								randomizedSPIndices.Unshift(lowestSPIndices[tempInt]);
								randomizedSPIndices.Unshift(lowestSPIndices[rand1]);
								
								
								randomSP = true;					
								sameNameCheckPending = true;
								
							}
							else if(sameNameCheckPending)
							{
									
								// lowestAllSameName ends true only if every least-played name
								// equals the first one. Example: names A, A give true; A, B give
								// false, so random retries continue.
								compString = SPmissions[(int)lowestSPIndices[0]].name;
								for(int icount = 0; icount < lowestSPIndices.length; icount++)
								{
									
									if(!compString.Equals(SPmissions[(int)lowestSPIndices[icount]].name))
									{
										lowestAllSameName = false;
										break;
									}
									else
									{
										lowestAllSameName = true;
									}
								}
								// Keeps the scan from repeating on later misses; it is set back to
								// true after each successful pair.
								sameNameCheckPending = false;
							}
						}
						continue;
					}
					
					if(!randomMP)
					{
						if(lowestAllSameName)
						{
							tempInt = Random.Range(0,MPmissions.Length);
							if(MPmissions[tempInt].name != MPmissions[(int)lowestMPIndices[rand2]].name)
							{
								
								randomizedMPIndices.Unshift(tempInt);
								randomizedMPIndices.Unshift(lowestMPIndices[rand2]);
								
								randomMP = true;
								sameNameCheckPending = true;
								lowestAllSameName = false;
							}
							
						}
						else
						{
							tempInt = Random.Range(0,lowestMPIndices.length);
							if(rand2 < 0)
								rand2 = tempInt;
							else if((tempInt != rand2) && (MPmissions[(int)lowestMPIndices[tempInt]].name != MPmissions[(int)lowestMPIndices[rand2]].name))
							{
								
								// Adding in this order gives the same [first pick, partner] layout
								// as the SP list.
								randomizedMPIndices.Add(lowestMPIndices[rand2]);
								randomizedMPIndices.Add(lowestMPIndices[tempInt]);
								
								randomMP = true;
								sameNameCheckPending = true;
								
							}
							else if(sameNameCheckPending)
							{
								
								
								compString = MPmissions[(int)lowestMPIndices[0]].name;
								for(int icount1 = 0; icount1 < lowestMPIndices.length; icount1++)
								{
									
									if(!compString.Equals(MPmissions[(int)lowestMPIndices[icount1]].name))
									{
										lowestAllSameName = false;
										break;
									}
									else
									{
										lowestAllSameName = true;
									}
								}
								
								sameNameCheckPending = false;
							}
						}
						continue;
					}
					// Reached only after both pairs exist.
					randomizingDone = true;
				}
				
				// Also check the jackpots here
				bool spJPavailable = true;
				bool mpJPavailable = true;
				if( (MPJPmissions == null) || (MPJPmissions.Length < 1) )
					mpJPavailable = false;
				if( (SPJPmissions == null) || (SPJPmissions.Length < 1) )
					spJPavailable = false;
					
				int tempInt1 = 0;
				
				// One random least-played index is taken from each non-empty jackpot pool, SP
				// first, then MP.
				if(spJPavailable)
				{
					tempInt1 = Random.Range(0, lowestSPJPIndices.length);
					randomizedJPIndices.Add(lowestSPJPIndices[tempInt1]);
				}
				
				if(mpJPavailable)
				{
					tempInt1 = Random.Range(0, lowestMPJPIndices.length);
					randomizedJPIndices.Add(lowestMPJPIndices[tempInt1]);
				}
				
				// Cleanup
				randomizingDone = false;
				// Resets the loop flags and the first picks, so the next activation starts a fresh
				// search.
				randomSP = false;
				randomMP = false;
				mpJPavailable = false;
				spJPavailable = false;
				rand1 = -1;
				rand2 = -1;
				
				
				
				// Developer force missions
				if(forceMission1 >= 0)
					randomizedSPIndices[0] = forceMission1;
				if(forceMission2 >= 0)
					randomizedSPIndices[1] = forceMission2;
				if(forceMission3 >= 0)
					randomizedMPIndices[0] = forceMission3;
				if(forceMission4 >= 0)
					randomizedMPIndices[1] = forceMission4;
			}
			
			// Mission level creation
			if(missionLevel == null)
			{
				// Spawned at the LevelCarouselLocator object and made inactive right away; it
				// stays hidden until a mission is chosen.
				missionLevel = ((GameObject)Instantiate(levelPrefab, GameObject.Find("LevelCarouselLocator").transform.position,Quaternion.identity)).GetComponent<Level>();
				missionLevel.gameObject.SetActiveRecursively(false);
			}
			
			
				
		}
		catch (System.Exception e)
		{
			Debug.Log(e);
		}
		
		
		// Reads StateUI directly because the stateUI field is assigned only on the next line and
		// is still unset on the first activation.
		Camera.main.GetComponent<TargetLocator>().SetLocator(gameObject.GetComponent<StateUI>().cam.transform);
		
		stateUI = gameObject.GetComponent<StateUI>();
		stateUI.OnActivate();
		
		// Manual UI updates
		stateUI.updateXp();
		stateUI.updateMissionCount();
		
		GameObject titles = stateUI.getButton("StarBar");
		titles.transform.GetChild(0).tag = "none";
		
		
		// Must be set before the jackpot check below, which compares the player's stars to
		// sb.starmax.
		sb = titles.transform.GetChild(0).FindChild("starbar").gameObject.GetComponent<starbar>();
		
		// A full bar starts a jackpot and records it in TempData "jp". If that flag is already
		// set, stars are raised back to starmax so the bar shows full. Otherwise normal missions
		// are offered.
		if(PlayerWrapper.getCurrentStars() >= sb.starmax)
		{
			spawnJackpot = true;
			TempData.setItem("jp",true);
		}
		else if(RuntimeServices.EqualityOperator(TempData.getItem("jp"),true))
		{
			spawnJackpot = true;
			PlayerWrapper.setCurrentStars(sb.starmax);
		}
		else
		{
			spawnJackpot = false;
		}
		
		
		sb.CreateStars();
		
		
		
		// Without a scramble, the real labels are written now; with one, OnUpdate writes them
		// after 1.5 seconds.
		if(!randomizeNames)
		{
			if(!spawnJackpot)
			{
				tempButton = stateUI.getButton("type1");
				tempButton.GetComponentInChildren<TextMesh>().text = SPmissions[(int)randomizedSPIndices[0]].name;

				tempButton = stateUI.getButton("type2");
				tempButton.GetComponentInChildren<TextMesh>().text = SPmissions[(int)randomizedSPIndices[1]].name;

				tempButton = stateUI.getButton("type3");
				tempButton.GetComponentInChildren<TextMesh>().text = MPmissions[(int)randomizedMPIndices[0]].name;

				tempButton = stateUI.getButton("type4");
				tempButton.GetComponentInChildren<TextMesh>().text = MPmissions[(int)randomizedMPIndices[1]].name;
			}
			else
			{
				tempButton = stateUI.getButton("jackpot1");
				tempButton.GetComponentInChildren<TextMesh>().text = SPJPmissions[(int)randomizedJPIndices[0]].name;

				tempButton = stateUI.getButton("jackpot2");
				tempButton.GetComponentInChildren<TextMesh>().text = MPJPmissions[(int)randomizedJPIndices[1]].name;
			}
		}
		
		 
		
		// All buttons start hidden; TakeTheStars activates them in stages.
		stateUI.DeactivateButton("type1");
		stateUI.DeactivateButton("type2");
		stateUI.DeactivateButton("type3");
		stateUI.DeactivateButton("type4");
		
		stateUI.DeactivateButton("jackpot1");
		stateUI.DeactivateButton("jackpot2");
		
		stateUI.DeactivateButton("SP");
		stateUI.DeactivateButton("MP");
		
		stateUI.DeactivateButton("Title");
	}
	
	
	private ScreenOverlay overLayComponent;
	/// <summary>
	/// Sets overlay intensity to 1 + |sin(3t)|, so it swings between 1 and 2 about once every 1.05
	/// seconds. The ScreenOverlay is looked up on first use and cached.
	/// </summary>
	public virtual void PulsateYellowScreen()
	{
		if(!overLayComponent)
			overLayComponent = Camera.mainCamera.GetComponent<ScreenOverlay>();
		
		
		float pulse = Mathf.Sin(Time.time*3);
		if(pulse < 0)
			pulse = - pulse;
		
		overLayComponent.intensity = 1 + pulse;
	}
	
	/// <summary>
	/// Switches the overlay and grayscale effects on or off together. When switching on, it builds
	/// a fresh 1x1 opaque yellow texture and assigns it to the overlay.
	/// </summary>
	public virtual void YellowScreen(bool really)
	{
		if(!overLayComponent)
			overLayComponent = Camera.mainCamera.GetComponent<ScreenOverlay>();
			
		if(really)
		{
			Texture2D myTexture = new Texture2D(1,1,TextureFormat.ARGB32,false);
			myTexture.SetPixel(0,0,new Color(1,1,0,1));
			myTexture.Apply(false);
			
			
			overLayComponent.texture = myTexture;
		}
		
		overLayComponent.enabled = really;
			 
		Camera.mainCamera.GetComponent<GrayscaleEffect>().enabled = really;
	}
	
	/// <summary>
	/// Hides this state's UI and turns off the ads slot that TakeTheStars enabled.
	/// </summary>
	public override void OnDeactivate()
	{
		base.OnDeactivate();
		stateUI.exitUI();

		StateManager.instance.SwitchAds(1,false);
	}
	
	/// <summary>
	/// Per frame: runs the reveal until starsTaken is set, then the 1.5-second scramble and name
	/// reveal. It keeps TempData "starstoshow" in step with the player's stars and handles the
	/// first button event that StateUI returns.
	/// </summary>
	public override void OnUpdate()
	{
		base.OnUpdate();
		
		if(!starsTaken)
		{
			// else go directly
			if(fromGameState)
			{
				if(Camera.main.GetComponent<TargetLocator>().IsReady())
					TakeTheStars();
			}
			else
				TakeTheStars();
		}
		else
		{
			// The timer advances even when labels are not scrambled, so the reveal below still
			// runs after 1.5 seconds; jackpot menus skip both.
			if((newTimer >= 0) && (newTimer < 1.5f) && !spawnJackpot)
			{
				newTimer += Time.deltaTime;
				
				if(randomizeNames)
				{
					
					tempButton = stateUI.getButton("type1");
					tempButton.GetComponentInChildren<TextMesh>().text = randomNames[Random.Range(0,randomNames.Length)];

					tempButton = stateUI.getButton("type2");
					tempButton.GetComponentInChildren<TextMesh>().text = randomNames[Random.Range(0,randomNames.Length)];

					tempButton = stateUI.getButton("type3");
					tempButton.GetComponentInChildren<TextMesh>().text = randomNames[Random.Range(0,randomNames.Length)];

					tempButton = stateUI.getButton("type4");
					tempButton.GetComponentInChildren<TextMesh>().text = randomNames[Random.Range(0,randomNames.Length)];
				}
			}
			else if((newTimer >= 1.5f) && !spawnJackpot)
			{
				// Setting -1 makes both timer branches false, so the reveal runs once per
				// activation.
				newTimer = -1;
				randomizeNames = false;
				
				tempButton = stateUI.getButton("type1");
				tempButton.GetComponentInChildren<TextMesh>().text = SPmissions[(int)randomizedSPIndices[0]].name;

				tempButton = stateUI.getButton("type2");
				tempButton.GetComponentInChildren<TextMesh>().text = SPmissions[(int)randomizedSPIndices[1]].name;

				tempButton = stateUI.getButton("type3");
				tempButton.GetComponentInChildren<TextMesh>().text = MPmissions[(int)randomizedMPIndices[0]].name;

				tempButton = stateUI.getButton("type4");
				tempButton.GetComponentInChildren<TextMesh>().text = MPmissions[(int)randomizedMPIndices[1]].name;
				
				
				
				// Keeps the level hidden while the menu is showing.
				if(missionLevel)
				{
					missionLevel.gameObject.SetActiveRecursively(false);
				}
				
				
				
			}
			else if((newTimer >= 1.5f) && spawnJackpot)
			{
				if(missionLevel)
				{
					missionLevel.gameObject.SetActiveRecursively(false);
				}
			}
			
			// Keeps TempData current with the player's stars, so the next star animation starts
			// from them.
			TempData.setItem("starstoshow",PlayerWrapper.getCurrentStars());
		}
		
		Array arr = stateUI.OnUpdate();
		
		if(!RuntimeServices.EqualityOperator(arr,null))
		{
			// Only the first queued button event is handled each frame.
			UIbuttoninfo b = arr.Shift() as UIbuttoninfo;
	
			// A click during the scramble shows the real names at once and stops further
			// scrambling. newTimer is 0 before the stars are taken and -1 after the reveal, so
			// neither counts as scrambling.
			if(b.command != string.Empty && (newTimer > 0) && (newTimer < 1.5f))
			{
				// Click on button will prevent randomization from showing anymore
				randomizeNames = false;
				if(!spawnJackpot)
				{
					tempButton = stateUI.getButton("type1");
					tempButton.GetComponentInChildren<TextMesh>().text = SPmissions[(int)randomizedSPIndices[0]].name;

					tempButton = stateUI.getButton("type2");
					tempButton.GetComponentInChildren<TextMesh>().text = SPmissions[(int)randomizedSPIndices[1]].name;

					tempButton = stateUI.getButton("type3");
					tempButton.GetComponentInChildren<TextMesh>().text = MPmissions[(int)randomizedMPIndices[0]].name;

					tempButton = stateUI.getButton("type4");
					tempButton.GetComponentInChildren<TextMesh>().text = MPmissions[(int)randomizedMPIndices[1]].name;
				}
			}
		
			// Back and xp switch state only once no StarIcon objects remain, so the star animation
			// finishes first.
			if(b.command.Equals("back"))
			{
				StarIcon[] starsGrabbed2 = (StarIcon[])FindObjectsOfType(typeof(StarIcon));
				if(starsGrabbed2.Length <= 0) 
				{
					missionLevel.gameObject.SetActiveRecursively(false);
					
					StateManager.instance.SetState(typeof(MenuState));
				}
			}
			else if(b.command.Contains("type"))
			{
				// Quick fix for jackpot/missions state transition
				missionLevel.gameObject.SetActiveRecursively(true);
				
				// Clears pending added stars before the game starts.
				TempData.setItem("starstoadd", 0);
				
				
				// stype1 and stype2 pick SP slots 0 and 1, mtype1 picks MP slot 0, and any other
				// command containing "type" picks MP slot 1. In jackpot mode only stype1 and
				// mtype1 select a jackpot mission.
				if(!spawnJackpot)
				{
					if(b.command.Equals("stype1"))
					{
						levelPlayed = (int)randomizedSPIndices[0];
						playedSingle = true;
						selectedMission = SPmissions[(int)randomizedSPIndices[0]];
						missionLevel.setMissionOptions(SPmissions[(int)randomizedSPIndices[0]].options);
						missionLevel.fileName = SPmissions[(int)randomizedSPIndices[0]].level;
						StateManager.instance.LogFlurry("Solo Mission STARTED",false);
					}
					else if(b.command.Equals("stype2"))
					{
						levelPlayed = (int)randomizedSPIndices[1];
						playedSingle = true;
						selectedMission = SPmissions[(int)randomizedSPIndices[1]];
						missionLevel.setMissionOptions(SPmissions[(int)randomizedSPIndices[1]].options);
						missionLevel.fileName = SPmissions[(int)randomizedSPIndices[1]].level;
						StateManager.instance.LogFlurry("Solo Mission STARTED",false);
					}
					else if(b.command.Equals("mtype1"))
					{
						levelPlayed = (int)randomizedMPIndices[0];
						playedSingle = false;
						selectedMission = MPmissions[(int)randomizedMPIndices[0]];
						missionLevel.setMissionOptions(MPmissions[(int)randomizedMPIndices[0]].options);
						missionLevel.fileName = MPmissions[(int)randomizedMPIndices[0]].level;
						StateManager.instance.LogFlurry("Multi Mission STARTED",false);
					}
					else
					{
						levelPlayed = (int)randomizedMPIndices[1];
						playedSingle = false;
						selectedMission = MPmissions[(int)randomizedMPIndices[1]];
						missionLevel.setMissionOptions(MPmissions[(int)randomizedMPIndices[1]].options);
						missionLevel.fileName = MPmissions[(int)randomizedMPIndices[1]].level;
						StateManager.instance.LogFlurry("Multi Mission STARTED",false);
					}
				}
				else
				{
					if(b.command.Equals("stype1"))
					{
						levelPlayed = (int)randomizedJPIndices[0];
						selectedMission = SPJPmissions[(int)randomizedJPIndices[0]];
						missionLevel.setMissionOptions(SPJPmissions[(int)randomizedJPIndices[0]].options);
						missionLevel.fileName = SPJPmissions[(int)randomizedJPIndices[0]].level;
						playedSingleJP = true;
						StateManager.instance.LogFlurry("Solo JackPot STARTED",false);
					}
					else if(b.command.Equals("mtype1"))
					{
						levelPlayed = (int)randomizedJPIndices[1];
						selectedMission = MPJPmissions[(int)randomizedJPIndices[1]];
						missionLevel.setMissionOptions(MPJPmissions[(int)randomizedJPIndices[1]].options);
						missionLevel.fileName = MPJPmissions[(int)randomizedJPIndices[1]].level;
						playedSingleJP = false;
						StateManager.instance.LogFlurry("Multi JackPot STARTED",false);
					}
				}
				
				
				
				
				// Must run after selectedMission is set, since it reads selectedMission.options.
				SetUpMission();
				
				missionLevel.isMission = true;
				missionLevel.LoadAndInit(false);   
				
				// GameState receives the prepared level through this initializer.
				GameStateInitializer gsi = new GameStateInitializer();
				gsi.isMission = true;
				gsi.isEditor = false;
				gsi.startedLevel = missionLevel;
				
				
				
				missionLevel.SelectLevel();
				StateManager.instance.SetState(typeof(GameState), gsi);
			}
			else if (b.command.Equals("xp"))
			{
				// Quick fix for jackpot/missions state transition
				StarIcon[] starsGrabbed3 = (StarIcon[])FindObjectsOfType(typeof(StarIcon));
				if(starsGrabbed3.Length <= 0) 
				{
					missionLevel.gameObject.SetActiveRecursively(false);
					StateManager.instance.SetState(typeof(StoreState));
				}
			}
			else if (b.command.Equals("audio"))
			{
				GameObject titles2 = stateUI.getButton("Audio");
				titles2.GetComponentInChildren<AudioToggle>().ToggleAudio();
			}
		}
		
		
	}

	
	
	/// <summary>
	/// Turns the selected mission's options into shared game settings: timed mode and win/lose
	/// flags on Scoring and GameHud; starting health, ball count and AI flag in TempData; and star
	/// thresholds on the HUD.
	/// </summary>
	public virtual void SetUpMission()
	{
	
		MissionOptions opts = selectedMission.options;
		
		// Timed only with a positive limit and one of the three timed types. SurviveTimeLimit2P
		// sets survive and clears loseWithTime, while the other two keep loseWithTime true.
		// Example: CoinsBeforeTimeRunsOut with limit 60 gives isTimed and loseWithTime.
		if (opts.Time_limit > 0
			&& (opts.missionType == MissionType.CoinsBeforeTimeRunsOut 
			|| opts.missionType == MissionType.DefeatP2BeforeTimeRunsOut 
			|| opts.missionType == MissionType.SurviveTimeLimit2P ))
		{
			GameHud.instance.isTimed = true;
			if(opts.missionType == MissionType.SurviveTimeLimit2P)
			{
				Scoring.instance.loseWithTime = false;
				Scoring.instance.survive = true;
			}
			else
				Scoring.instance.loseWithTime = true;
		}
		else
		{
			
			Scoring.instance.loseWithTime = true;
		}
		
		TempData.setItem("p1health",opts.P1_health);
		TempData.setItem("pickups", 0);
		TempData.setItem("p2health", opts.P2_health);
		
		Scoring.instance.SetP2Health(opts.P2_health);
		
		Scoring.instance.mission = true;
		
		if(opts.Against_AI)
			TempData.setItem("ai", 1);
		else
			TempData.setItem("ai", 0);
		TempData.setItem("multiballs", opts.NumberOfBalls);
		
		// HealthLeft sets only diffP1 and TotalHealthLeft sets both, the same split rankMission
		// uses for star scoring.
		if(opts.rankingSystem.rsystem == RSystemType.HealthLeft)
		{
			GameHud.instance.diffP1 = true;
		}
		else if(opts.rankingSystem.rsystem == RSystemType.TotalHealthLeft)
		{
			GameHud.instance.diffP1 = true;
			GameHud.instance.diffP2 = true;
		}
		
		
		
		GameHud.instance.isMission = true;
		GameHud.instance.isRematch = false;
		GameHud.instance.runningFromEditor = false;
		GameHud.instance.stars2 = opts.rankingSystem.stars2;
		GameHud.instance.stars3 = opts.rankingSystem.stars3;
		
		// Jackpot scoring follows the TempData "jp" flag that OnActivate sets.
		if(RuntimeServices.ToBool(TempData.getItem("jp")))
			Scoring.instance.jackpot = true;
	}
	
	/// <summary>
	/// Clears the mission flags that SetUpMission put on Scoring and GameHud, and empties the
	/// level's spawners.
	/// </summary>
	public virtual void resetMission()
	{
		missionLevel.emptySpawners();
		
		Scoring.instance.mission = false;
		Scoring.instance.timeout = false;
		Scoring.instance.loseWithTime = true;
		Scoring.instance.survive = false;
		
		
		GameHud.instance.gameWonByCoins = false;

		GameHud.instance.isMission = false;
		GameHud.instance.isRematch = false;
		GameHud.instance.runningFromEditor = true;
		GameHud.instance.isTimed = false;
		GameHud.instance.isRematch = false;
		
		
		
	}
	
	/// <summary>
	/// Scores and records a finished mission. A win outside a jackpot compares time, player 1
	/// health or combined health against stars3, then stars2, giving 3, 2 or 1. A loss, a jackpot
	/// or another ranking type gives 0. Example: TimeLeft with stars2 10, stars3 20 and time 15
	/// gives 2.
	/// </summary>
	public virtual void rankMission(bool win, float time, int p1health, int p2health)
	{
		if(PlayerWrapper.getMissionsDone() == 0)
			PlayerWrapper.setMissionsDone(0);
		
		int newResult;
		
		
		if(win && (!Scoring.instance.jackpot))
		{
			MissionOptions opts2 = selectedMission.options;
			
			
			RankingSystem rs2 = opts2.rankingSystem;
			newResult = 0;
			if(rs2.rsystem == RSystemType.TimeLeft)
			{
				if(time >= rs2.stars3)
					newResult = 3;
				else if(time >= rs2.stars2)
					newResult = 2;
				else
					newResult = 1;
			}
			else if(rs2.rsystem == RSystemType.HealthLeft)
			{
				if(p1health >= rs2.stars3)
					newResult = 3;
				else if(p1health >= rs2.stars2)
					newResult = 2;
				else
					newResult = 1;
			}
			else if(rs2.rsystem == RSystemType.TotalHealthLeft)
			{
				if((p1health+p2health) >= rs2.stars3)
					newResult = 3;
				else if((p1health+p2health) >= rs2.stars2)
					newResult = 2;
				else
					newResult = 1;
			}
			else
				newResult = 0;
		}
		else
		{
			newResult = 0;
		}
		
		// Requests a fresh mission pick on the next OnActivate.
		randomizeNames = true;
		
		
		// The pool is chosen by playedSingle, the jackpot flag and playedSingleJP, and levelPlayed
		// indexes into it.
		if(levelPlayed >= 0)
		{
			int tempMissionId;
			
			
			try
			{
				if(playedSingle && !Scoring.instance.jackpot)
				{
					// A first play jumps the count to 6 (3 for jackpots) and later plays add 1, so
					// played missions leave the least-played set. Example: 0 becomes 6, 6 becomes
					// 7. The new count is saved under the mission's id.
					if(SPmissions[levelPlayed].options.played < 6)
						SPmissions[levelPlayed].options.played = 6;
					else
						SPmissions[levelPlayed].options.played = SPmissions[levelPlayed].options.played + 1;
					
					
					tempMissionId = SPmissions[levelPlayed].id;
					
					PlayerWrapper.getMissionsPlayed()[tempMissionId.ToString()] = SPmissions[levelPlayed].options.played;
					PlayerWrapper.setMissionsPlayed(PlayerWrapper.getMissionsPlayed());
				}
				else if(!Scoring.instance.jackpot)
				{
					if(MPmissions[levelPlayed].options.played < 6)
						MPmissions[levelPlayed].options.played = 6;
					else
						MPmissions[levelPlayed].options.played = MPmissions[levelPlayed].options.played + 1;
					
					tempMissionId = MPmissions[levelPlayed].id;
					
					PlayerWrapper.getMissionsPlayed()[tempMissionId.ToString()] = MPmissions[levelPlayed].options.played;
					PlayerWrapper.setMissionsPlayed(PlayerWrapper.getMissionsPlayed());
				}
				else if(playedSingleJP)
				{
					if(SPJPmissions[levelPlayed].options.played < 3)
						SPJPmissions[levelPlayed].options.played = 3;
					else
						SPJPmissions[levelPlayed].options.played = SPJPmissions[levelPlayed].options.played + 1;
					
					tempMissionId = SPJPmissions[levelPlayed].id;
					
					PlayerWrapper.getMissionsPlayed()[tempMissionId.ToString()] = SPJPmissions[levelPlayed].options.played;
					PlayerWrapper.setMissionsPlayed(PlayerWrapper.getMissionsPlayed());
				}
				else
				{
					if(MPJPmissions[levelPlayed].options.played < 3)
						MPJPmissions[levelPlayed].options.played = 3;
					else
						MPJPmissions[levelPlayed].options.played = MPJPmissions[levelPlayed].options.played + 1;
					
					tempMissionId = MPJPmissions[levelPlayed].id;
					
					PlayerWrapper.getMissionsPlayed()[tempMissionId.ToString()] = MPJPmissions[levelPlayed].options.played;
					PlayerWrapper.setMissionsPlayed(PlayerWrapper.getMissionsPlayed());
				}
				
			}
			catch(System.Exception e)
			{
				Debug.Log(e);
			}
			
		}
		
		
		bool missionDone = false;
		bool biggestOverdriveUpdatedThisGame = false;
		
		
		// A jackpot game, won or lost, ends the jackpot: the flag is cleared, stars reset to 0,
		// and it counts as a mission done. A coin count above the stored record becomes the new
		// biggest-overdrive statistic.
		if(Scoring.instance.jackpot)
		{
			TempData.setItem("jp", false);
			PlayerWrapper.setCurrentStars(0);
			TempData.setItem("starstoshow",0);
			
			TempData.setItem("starstoadd",0);
			
			missionDone = true;
			
			if(GameState.instance.collectedCoins > PlayerWrapper.getStatistic(GameStatistics.BIGGEST_OVERDRIVE))
			{
				PlayerWrapper.setStatistic(GameStatistics.BIGGEST_OVERDRIVE, GameState.instance.collectedCoins);
				biggestOverdriveUpdatedThisGame = true;
			}
		}
		else
		{
			// For a normal mission, starstoshow keeps the old total for the animation, starstoadd
			// holds the new stars, and the saved total grows. Only a result above 0 counts as
			// done.
			TempData.setItem("starstoshow",PlayerWrapper.getCurrentStars());
			
			TempData.setItem("starstoadd",newResult);
			PlayerWrapper.setCurrentStars(PlayerWrapper.getCurrentStars() + newResult);
			
			PlayerWrapper.setStatistic(GameStatistics.STARS_GOTTEN, PlayerWrapper.getStatistic(GameStatistics.STARS_GOTTEN) + newResult);
			
			if (newResult > 0)
				missionDone = true;
		}
		
		
		
		if(missionDone)
		{
			PlayerWrapper.setMissionsDone(PlayerWrapper.getMissionsDone() + 1);
			
			// Jackpots count toward the SP or MP total by playedSingleJP, normal missions by
			// playedSingle.
			if((playedSingle && !Scoring.instance.jackpot) || (Scoring.instance.jackpot && playedSingleJP))
				PlayerWrapper.setStatistic(GameStatistics.SP_MISSIONS_DONE, PlayerWrapper.getStatistic(GameStatistics.SP_MISSIONS_DONE) + 1);
			else
				PlayerWrapper.setStatistic(GameStatistics.MP_MISSIONS_DONE, PlayerWrapper.getStatistic(GameStatistics.MP_MISSIONS_DONE) + 1);
		}
		
		long missionsDone = PlayerWrapper.getMissionsDone();
		long starsGotten = PlayerWrapper.getStatistic(GameStatistics.STARS_GOTTEN);
		long biggestOverdrive = PlayerWrapper.getStatistic(GameStatistics.BIGGEST_OVERDRIVE);
		
		
		// Leaderboard and achievement submissions happen only when signed in; the local counters
		// above are updated either way.
		if(PlayGameServices.isSignedIn())
		{
			PlayGameServices.submitScore(missionsDoneLeaderboardID,missionsDone);
			PlayGameServices.submitScore(medalsGottenLeaderboardID,starsGotten);
			
			
			// Three stars and a mission not done each submit their own achievement, split by
			// single or multiplayer.
			if(playedSingle)
			{
				
				if(newResult == 3)
					StateManager.instance.SubmitSingleAchievement("com.melvifen.pinwar.010");
				if(!missionDone)
					StateManager.instance.SubmitSingleAchievement("com.melvifen.pinwar.012");
			}
			else
			{
				if(newResult == 3)
					StateManager.instance.SubmitSingleAchievement("com.melvifen.pinwar.011");
				if(!missionDone)
					StateManager.instance.SubmitSingleAchievement("com.melvifen.pinwar.013");
			}
			
			if(missionDone)
			{
				// Incremental achievements
				StateManager.instance.IncrementAchievement("com.melvifen.pinwar.017");
				StateManager.instance.IncrementAchievement("com.melvifen.pinwar.018");
				StateManager.instance.IncrementAchievement("com.melvifen.pinwar.019");
			}
			
			if(biggestOverdriveUpdatedThisGame)
				PlayGameServices.submitScore(biggestOverdriveLeaderboardID,biggestOverdrive);
				
				
			
		}
		
	}
	
	/// <summary>
	/// Merges each mission's play count with the saved table, keyed by id as a string, and keeps
	/// the higher value in both. Example: saved 4 and local 7 put 7 in the table; saved 9 and local
	/// 7 set the mission to 9. Missing ids are added.
	/// </summary>
	private void syncMissionsPlayed()
	{
		Hashtable table = PlayerWrapper.getMissionsPlayed();
		int counter;
		
		// An empty table is rebuilt from the current counts of all four pools.
		if((RuntimeServices.EqualityOperator(table,null)) || (table.Count <= 0))
		{
			// create from scratch
			
			table.Clear();
			// Hashtable.Add throws on a repeated key, so ids must be unique across all four pools;
			// OnActivate's catch logs such a failure.
			for( counter = 0; counter < SPmissions.Length; counter++)
				table.Add(SPmissions[counter].id.ToString(),SPmissions[counter].options.played);
				
			for( counter = 0; counter < MPmissions.Length; counter++)
				table.Add(MPmissions[counter].id.ToString(),MPmissions[counter].options.played);
			
			for( counter = 0; counter < SPJPmissions.Length; counter++)
				table.Add(SPJPmissions[counter].id.ToString(),SPJPmissions[counter].options.played);
				
			for( counter = 0; counter < MPJPmissions.Length; counter++)
				table.Add(MPJPmissions[counter].id.ToString(),MPJPmissions[counter].options.played);
			
			PlayerWrapper.setMissionsPlayed(table);
		}
		else
		{
			int tempInt = 0;
			for( counter = 0; counter < SPmissions.Length; counter++)
			{
				if(table.ContainsKey(SPmissions[counter].id.ToString()))
				{
					tempInt = RuntimeServices.UnboxInt32(table[SPmissions[counter].id.ToString()]);
					if(tempInt < SPmissions[counter].options.played)
						table[SPmissions[counter].id.ToString()] = SPmissions[counter].options.played;
					else
						SPmissions[counter].options.played = tempInt;
				}
				else
					table.Add(SPmissions[counter].id.ToString(),SPmissions[counter].options.played);
			}
			
			for( counter = 0; counter < MPmissions.Length; counter++)
			{
				if(table.ContainsKey(MPmissions[counter].id.ToString()))
				{
					tempInt = RuntimeServices.UnboxInt32(table[MPmissions[counter].id.ToString()]);
					if(tempInt < MPmissions[counter].options.played)
						table[MPmissions[counter].id.ToString()] = MPmissions[counter].options.played;
					else
						MPmissions[counter].options.played = tempInt;
				}
				else
					table.Add(MPmissions[counter].id.ToString(),MPmissions[counter].options.played);
			}
			
			for( counter = 0; counter < SPJPmissions.Length; counter++)
			{
				if(table.ContainsKey(SPJPmissions[counter].id.ToString()))
				{
					tempInt = RuntimeServices.UnboxInt32(table[SPJPmissions[counter].id.ToString()]);
					if(tempInt < SPJPmissions[counter].options.played)
						table[SPJPmissions[counter].id.ToString()] = SPJPmissions[counter].options.played;
					else
						SPJPmissions[counter].options.played = tempInt;
				}
				else
					table.Add(SPJPmissions[counter].id.ToString(),SPJPmissions[counter].options.played);
			}
			
			for( counter = 0; counter < MPJPmissions.Length; counter++)
			{
				if(table.ContainsKey(MPJPmissions[counter].id.ToString()))
				{
					tempInt = RuntimeServices.UnboxInt32(table[MPJPmissions[counter].id.ToString()]);
					if(tempInt < MPJPmissions[counter].options.played)
						table[MPJPmissions[counter].id.ToString()] = MPJPmissions[counter].options.played;
					else
						MPJPmissions[counter].options.played = tempInt;
				}
				else
					table.Add(MPJPmissions[counter].id.ToString(),MPJPmissions[counter].options.played);
			}
			
			PlayerWrapper.setMissionsPlayed(table);
		}
	}
	
	/// <summary>
	/// Does the same merge as syncMissionsPlayed, except that missions marked notForCrappy get
	/// generatedValue in both the table and the mission, whenever their key already exists or the
	/// table is rebuilt.
	/// </summary>
	private void syncMissionsPlayedCrappy()
	{
		Hashtable table = PlayerWrapper.getMissionsPlayed();
		int counter;
		// Total SP plus MP missions done, raised to at least 100. Example: 30 done gives 100, 250
		// gives 250. Flagged missions then stay out of the least-played set while another mission
		// has a lower count.
		int generatedValue = PlayerWrapper.getStatistic(GameStatistics.SP_MISSIONS_DONE) + PlayerWrapper.getStatistic(GameStatistics.MP_MISSIONS_DONE);
		
		if(generatedValue < 100)
			generatedValue = 100;
		
		if((RuntimeServices.EqualityOperator(table,null)) || (table.Count <= 0))
		{
			// create from scratch
			
			table.Clear();
			for( counter = 0; counter < SPmissions.Length; counter++)
			{
				if(!SPmissions[counter].options.notForCrappy)
					table.Add(SPmissions[counter].id.ToString(),SPmissions[counter].options.played);
				else
				{
					table.Add(SPmissions[counter].id.ToString(),generatedValue);
					SPmissions[counter].options.played = generatedValue;
				}
			}

				
			for( counter = 0; counter < MPmissions.Length; counter++)
			{
				if(!MPmissions[counter].options.notForCrappy)
					table.Add(MPmissions[counter].id.ToString(),MPmissions[counter].options.played);
				else
				{
					table.Add(MPmissions[counter].id.ToString(),generatedValue);
					MPmissions[counter].options.played = generatedValue;
				}
			}

			
			for( counter = 0; counter < SPJPmissions.Length; counter++)
			{
				if(!SPJPmissions[counter].options.notForCrappy)
					table.Add(SPJPmissions[counter].id.ToString(),SPJPmissions[counter].options.played);
				else
				{
					table.Add(SPJPmissions[counter].id.ToString(),generatedValue);
					SPJPmissions[counter].options.played = generatedValue;
				}
			}

				
			for( counter = 0; counter < MPJPmissions.Length; counter++)
			{
				if(!MPJPmissions[counter].options.notForCrappy)
					table.Add(MPJPmissions[counter].id.ToString(),MPJPmissions[counter].options.played);
				else
				{
					table.Add(MPJPmissions[counter].id.ToString(),generatedValue);
					MPJPmissions[counter].options.played = generatedValue;
				}
			}
			
			PlayerWrapper.setMissionsPlayed(table);
		}
		else
		{
			int tempInt = 0;
			for( counter = 0; counter < SPmissions.Length; counter++)
			{
				if(table.ContainsKey(SPmissions[counter].id.ToString()))
				{
					tempInt = RuntimeServices.UnboxInt32(table[SPmissions[counter].id.ToString()]);
					// A flagged mission is overwritten even when the saved value is higher.
					if((tempInt < SPmissions[counter].options.played) || SPmissions[counter].options.notForCrappy)
					{
						if(!SPmissions[counter].options.notForCrappy)
							table[SPmissions[counter].id.ToString()] = SPmissions[counter].options.played;
						else
						{
							table[SPmissions[counter].id.ToString()] = generatedValue;
							SPmissions[counter].options.played = generatedValue;
						}
					}
					else
						SPmissions[counter].options.played = tempInt;
				}
				else
					table.Add(SPmissions[counter].id.ToString(),SPmissions[counter].options.played);
			}
			
			for( counter = 0; counter < MPmissions.Length; counter++)
			{
				if(table.ContainsKey(MPmissions[counter].id.ToString()))
				{
					tempInt = RuntimeServices.UnboxInt32(table[MPmissions[counter].id.ToString()]);
					if((tempInt < MPmissions[counter].options.played) || MPmissions[counter].options.notForCrappy)
					{
						if(!MPmissions[counter].options.notForCrappy)
							table[MPmissions[counter].id.ToString()] = MPmissions[counter].options.played;
						else
						{
							table[MPmissions[counter].id.ToString()] = generatedValue;
							MPmissions[counter].options.played = generatedValue;
						}
					}
					else
						MPmissions[counter].options.played = tempInt;
				}
				else
					table.Add(MPmissions[counter].id.ToString(),MPmissions[counter].options.played);
			}
			
			for( counter = 0; counter < SPJPmissions.Length; counter++)
			{
				if(table.ContainsKey(SPJPmissions[counter].id.ToString()))
				{
					tempInt = RuntimeServices.UnboxInt32(table[SPJPmissions[counter].id.ToString()]);
					if((tempInt < SPJPmissions[counter].options.played) || SPJPmissions[counter].options.notForCrappy)
					{
						if(!SPJPmissions[counter].options.notForCrappy)
							table[SPJPmissions[counter].id.ToString()] = SPJPmissions[counter].options.played;
						else
						{
							table[SPJPmissions[counter].id.ToString()] = generatedValue;
							SPJPmissions[counter].options.played = generatedValue;
						}
					}
					else
						SPJPmissions[counter].options.played = tempInt;
				}
				else
					table.Add(SPJPmissions[counter].id.ToString(),SPJPmissions[counter].options.played);
			}
			
			for( counter = 0; counter < MPJPmissions.Length; counter++)
			{
				if(table.ContainsKey(MPJPmissions[counter].id.ToString()))
				{
					tempInt = RuntimeServices.UnboxInt32(table[MPJPmissions[counter].id.ToString()]);
					if((tempInt < MPJPmissions[counter].options.played) || MPJPmissions[counter].options.notForCrappy)
					{
						if(!MPJPmissions[counter].options.notForCrappy)
							table[MPJPmissions[counter].id.ToString()] = MPJPmissions[counter].options.played;
						else
						{
							table[MPJPmissions[counter].id.ToString()] = generatedValue;
							MPJPmissions[counter].options.played = generatedValue;
						}
					}
					else
						MPJPmissions[counter].options.played = tempInt;
				}
				else
					table.Add(MPJPmissions[counter].id.ToString(),MPJPmissions[counter].options.played);
			}
			
			PlayerWrapper.setMissionsPlayed(table);
		}
	}
}
