/*
 * Shows a horizontal, scrollable row of level previews for either the premade or the user-made
 * levels, and turns taps and button actions into starting, editing, creating, deleting or
 * unlocking the centred level. InitLevels builds the ordered ID list and instantiates up to
 * maxLevels Level objects spaced levelGap apart. loadAndInitLevels then gives each object a file
 * name, a lock flag and a slot relative to the centre. Update drags listPosition, calls MoveLevels
 * whenever the nearest slot changes, snaps back on release, and initializes the remaining scenes a
 * few frames apart while the pointer is idle. The static themes table is shared by all instances
 * through getThemes and setThemes.
 */
using UnityEngine;
using UnityScript.Lang;
using System.Collections;

[System.Serializable]
public class LevelCarousel : MonoBehaviour   
{
	/// <summary>
	/// Arrow indices passed to StateManager.SwitchAds, and the sound index played when a locked
	/// level is tapped.
	/// </summary>
	private const int BUTTON_RIGHT = 0;
	private const int BUTTON_LEFT = 2;
	private const int SOUND_CLICK_NEGATIVE = 1;

	/// <summary>
	/// Premade level IDs; InitLevels and listLockedLevels both use it as the reference list of
	/// every premade level.
	/// </summary>
	public string[] levelList;
		
	public GameObject levelPrefab;
	public Transform cameraLocatorPremade;
	public Transform carouselLocator;
	public Transform levelCarouselLocator;
	public float swipePos;
	public float swipeTime;
	
	/// <summary>
	/// A release counts as a tap only when timer lies strictly between Min and Max and the pointer
	/// moved at most levelSelectOffset from where it was pressed.
	/// </summary>
	public float levelSelectTimeMax;
	public float levelSelectTimeMin;
	public float levelSelectOffset;
	
	public GameObject loadingLevelsText;
	public Transform moreLevels;
	
	/// <summary>
	/// levelGap is the world distance between neighbours and also the size of one scroll step in
	/// listPosition.
	/// </summary>
	public int maxLevels = 21;
	private float levelGap = 4.0f;
	
	private bool inputDisabled;
	
	/// <summary>
	/// Parallel to levelIndices: levelIndices[i] is the slot of levels[i] relative to the centre,
	/// where 0 is selected and only -1..1 stay active.
	/// </summary>
	private Level[] levels;
	private int[] levelIndices;
	
	/// <summary>
	/// Full ordered ID list; for user levels its last entry is "Template".
	/// </summary>
	private string[] levelIDs;
	
	private bool editEnabled;
	private bool showingUserLevels;
	
	/// <summary>
	/// templateLevelIndex is -1 for premade levels so it never matches. currentLevelIndex indexes
	/// levelIDs, currentItemIndex indexes levels and is set by FindLevelItem.
	/// </summary>
	private int templateLevelIndex;
	private int currentLevelIndex;
	private int currentItemIndex;
	
	/// <summary>
	/// -1 means there is no previous drag sample; listPosition is the scroll offset in world units
	/// and rests on multiples of levelGap.
	/// </summary>
	private float lastPointer = -1; 
	private float listPosition;
	private int stepsTaken;
	

	/// <summary>
	/// Record which button set is on screen so Update switches buttons only once per transition.
	/// </summary>
	private bool templateButtonsShown;
	private bool userButtonsShown;
	private bool premadeButtonsShown;
	
	private bool levelLocked;
	
	private float timer;
	
	private float startPos;
	private bool swipeFast;
	
	private bool canInteract = true;
	
	/// <summary>
	/// Mirror whether each button is active so it is toggled only on a change.
	/// </summary>
	private bool editActive;
	private bool removeActive;
	private bool createActive;
	
	private int numberOfLevels;
	/// <summary>
	/// lockedHash maps a premade file name to 1 while locked and to 0 once bought;
	/// loadAndInitLevels reads it to set lock flags.
	/// </summary>
	private Array lockedLevels;
	private Hashtable lockedHash;
	private Array allLevels;
	
	private StateUI stateUI;
	private GameObject tGO;
	private GameObject levelNameObject;
	private bool buyLevel;
	
	private bool lastLock;
	
	/// <summary>
	/// Either flag forces Update to find the centred level again.
	/// </summary>
	private bool levelMoved = true;
	private bool isFirst = true;
	private bool firstLock = true;
	
	[System.NonSerialized]
	private static Hashtable themes = new Hashtable();
	
	
	/// <summary>
	/// 0 or 1: how many objects sit left of the centre when the carousel is built.
	/// </summary>
	private int offset;
	
	private bool luiDone;
	
	/// <summary>
	/// Record which list is currently built, so a repeat call for the same list can reuse the
	/// objects.
	/// </summary>
	private bool initializedPremade;
	private bool initializedUser;
	

	/// <summary>
	/// Rebuilds the carousel or reuses it, and reports any exception to the log instead of
	/// throwing.
	/// </summary>
	public void InitLevels ( bool userLevels, bool reset, bool newLevelAdded )
	{
		try
		{
			// Same list, no reset and no new level: only refresh which objects are active.
			if(userLevels && initializedUser && !reset && !newLevelAdded)
			{
				for(int i=0; i<levels.Length; i++ )
				{
					if(levelIndices[i]<-1 || levelIndices[i] >1)
					{
						if(levels[i].gameObject.active)
							levels[i].gameObject.SetActiveRecursively(false);
					}
					else
					{
						if(!levels[i].gameObject.active)
							levels[i].gameObject.SetActiveRecursively(true);										
					}
				}
			}
			else if (!userLevels && initializedPremade && !reset && !newLevelAdded)
			{
				
				for(int i=0; i<levels.Length; i++ )
				{
					if(levelIndices[i]<-1 || levelIndices[i] >1)
					{
						if(levels[i].gameObject.active)
						levels[i].gameObject.SetActiveRecursively(false);
					}
					else
					{
						if(!levels[i].gameObject.active)
							levels[i].gameObject.SetActiveRecursively(true);										
					}
				}
			}
			else
			{
				// Clear the counters so loadAndInitLevels and the lazy scene setup start again
				// from index 0.
				if(levels != null)
				{
					foreach(Level lvl in levels)
						GameObject.Destroy(lvl.gameObject);
					levels = null;
					levelIndices = null;
					levelIDs = null;
									
					levelsLoaded = 0;
					scenesInitialized = 0;
					stepsTaken = 0;
					

				}
			
			
							
				
				//get the state UI object
				stateUI = gameObject.transform.parent.GetComponent<StateUI>();
	
				
				//if user levels
				if( userLevels )
				{
					// Switching over from premade levels starts at the first level, unless a level
					// was just added.
					if(initializedPremade && !newLevelAdded)
						reset = true;
					
					initializedUser = true;
					initializedPremade = false;
					
					showingUserLevels = true;
					editEnabled = true;
				
					string[] ids = PlayerWrapper.getLevelsKeyArray();
					
					// One slot longer than the saved count so the template sits last; for example
					// 3 saved levels give length 4 and template index 3.
					levelIDs = new string[ PlayerWrapper.getLevelCount() +1 ];
					templateLevelIndex = levelIDs.Length - 1;
					levelIDs[ templateLevelIndex ] = "Template";
					ids.CopyTo(levelIDs, 0);
					
					// A length above 1 means at least one saved level exists, so Edit and Remove
					// apply.
					if(levelIDs.Length > 1){
						stateUI.ActivateButtonWithAnim("Edit");
						stateUI.ActivateButtonWithAnim("Remove");
						stateUI.DeactivateButton("Create");
						createActive = false;
						editActive = true;
						removeActive = true;
					}
					else{
						stateUI.ActivateButtonWithAnim("Create");
						stateUI.DeactivateButton("Remove");
						stateUI.DeactivateButton("Edit");
						createActive = true;
						editActive = false;
						removeActive = false;
						
					}
				}
				else	//if premade levels
				{	
					if(initializedUser)
						reset = true;

					initializedUser = false;
					initializedPremade = true;
						
					showingUserLevels = false;
					editEnabled = false;
					
					
					// Unlocked levels come first and locked ones are appended after them, so
					// locked premade levels appear at the end of the carousel.
					levelIDs =  levelList;
					
					allLevels  = listUnlockedLevels( levelIDs );
					
					
					lockedLevels = new Array((IEnumerable)listLockedLevels( (string[])allLevels.ToBuiltin(typeof(string))));
					
					lockedHash = new Hashtable();
					int h = 0;
					for(h=0; h<lockedLevels.length; h++ )
					{
						allLevels.Add( lockedLevels[h] );
						lockedHash.Add( lockedLevels[h], 1);
					}
					
					levelIDs = (string[])allLevels.ToBuiltin(typeof(string));
					
					templateLevelIndex = -1;
					stateUI.DeactivateButton("Create");
					stateUI.DeactivateButton("Remove");
					stateUI.DeactivateButton("Edit");
					createActive = false;
					editActive = false;
					removeActive = false;
					
				}
				
				
				// Without reset, building starts one level before the current one so the carousel
				// resumes where it was; e.g. 30 IDs, current 5 and maxLevels 21 skip 4 IDs and
				// give min(21, 26) = 21 objects.
				int len = Mathf.Min(maxLevels, levelIDs.Length - ((!reset ? Mathf.Max(currentLevelIndex - 1, 0) : 0)));
				levels = new Level[len];
				levelIndices = new int[len];
				
				// An offset of 1 puts the previous level at slot -1 and the current level at slot
				// 0.
				offset = ( reset || currentLevelIndex == 0 ) ? 0 : 1;
				luiDone = false;
				
				for ( int i=0; i<levels.Length; i++ )
				{
	
					levels[i] = ((GameObject)GameObject.Instantiate( levelPrefab, new Vector3( levelCarouselLocator.position.x + (i-offset)*levelGap, levelCarouselLocator.position.y, levelCarouselLocator.position.z), Quaternion.identity )).GetComponent<Level>();
					
					//deactivate those that are too far away..
					if ( i > 1 )
						levels[i].gameObject.SetActiveRecursively(false);
					
					// The "more levels" object is parented to the last premade level one gap
					// further right, so it moves and hides with it.
					if(i == levels.Length -1 && initializedPremade)
					{
						moreSoonInstance = (GameObject)GameObject.Instantiate( moreLevels.gameObject, new Vector3( levelCarouselLocator.position.x + (i+1-offset)*levelGap, levelCarouselLocator.position.y, levelCarouselLocator.position.z), Quaternion.identity );
						moreSoonInstance.transform.parent = levels[i].gameObject.transform;
					}
				}

				loadAndInitLevels(reset);
				
				//reset
				if ( reset )
				{
					// Done after loading, because loadAndInitLevels reads the old
					// currentLevelIndex when no reset is requested.
					currentLevelIndex = 0;
					listPosition = 0;
				}

				
				// Counts every ID, including the template, not just the instantiated objects.
				numberOfLevels = levelIDs.Length;
				
			}
		}
		catch(System.Exception e)
		{
			Debug.Log(e);
		}
		
		
	}
	
	/// <summary>
	/// Hides every level object; levels must already be built.
	/// </summary>
	public void DeinitLevels()
	{
		foreach ( Level level in levels )
				level.gameObject.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Shows slots -1..1 again and locks input; Update unlocks it 1.5 s later. firstLock forces the
	/// Locked button to refresh.
	/// </summary>
	public void OnEnable()
	{
			
		ShowAllLevels();
		firstLock = true;
		
		disableInput();
		
		timer=0;
		canInteract=false;
		isFirst = true;
		levelMoved  = true;
		stepsTaken = 0;
	}
	
	public void OnDisable()
	{
		
		disableInput();
		
		timer=0;
		canInteract = false;
		
		if(loadingTextInstance)
			GameObject.Destroy( loadingTextInstance );
		
		StateManager.instance.SwitchAds(BUTTON_RIGHT, false);
		StateManager.instance.SwitchAds(BUTTON_LEFT, false);
		
	}
	
	private GameObject loadingTextInstance;
	private GameObject moreSoonInstance;
	
	
	/// <summary>
	/// Frame countdown for lazy scene setup: any pointer activity sets it to 10, and each setup
	/// sets it to 2, so setups run every second idle frame.
	/// </summary>
	private int counter = 4;
	private int levelsLoaded;
	private int scenesInitialized;
	/// <summary>
	/// Runs once per frame: unlocks input after the delay, handles drag, snap and tap, lazily sets
	/// up scenes, updates the buttons, and recomputes the centred level and its lock display.
	/// </summary>
	public void Update()
	
	{
		int i = 0;
		counter--;
		
		float swipeDistance=0;
		
		float localTouchPos = Input.mousePosition.x;
		
		timer += Time.deltaTime;
		
		
		if(!canInteract && timer > 1.5f)
		{
			timer = 0;
			canInteract=true;
			enableInput();
			
			//if levels still loading...
			if(scenesInitialized < levels.Length)
				showAnyText();
			else
			{
				if(showingUserLevels)
				{
					StateManager.instance.SwitchAds(BUTTON_LEFT, true);
				}
				else
				{
					StateManager.instance.SwitchAds(BUTTON_RIGHT, true);
				}
			}
		}
		
		
		
		if (!inputDisabled)
		{
			
			float scrollOffset = levelSelectOffset;
			
			if(!StateManager.instance.isRetina ){
				scrollOffset*=0.5f;	
			}
			
			// check if we are scrolling
			if(Input.GetMouseButton(0) || Input.GetMouseButtonUp(0) || Input.GetMouseButtonDown(0))
			{
				// The scrolling flag is set on the shared LevelState once the pointer has moved
				// beyond the threshold from where it was pressed.
				if (Mathf.Abs(startPos-localTouchPos) > scrollOffset)
				{
					LevelState.isScrolling = true;
				}
				else
				{
					LevelState.isScrolling = false;					
				}
			}
			else
			{
				LevelState.isScrolling = false;	
			}
			
			//if the mouse was first pressed. Determine kind of swipe
			if ( Input.GetMouseButtonDown(0) )
			{
				// Resetting on press makes timer measure how long the press lasts for the tap
				// test.
				timer = 0;
				
				startPos=localTouchPos;
				
				counter=10;
				//level has to be moved a certain distance or the speed will count as a tap...
				if ( (Mathf.Abs(startPos-localTouchPos) >= swipePos) && (timer <= swipeTime) )
				{
					swipeFast=true;
				}
				
				if ( swipeFast )
				{
					if ( startPos-localTouchPos > 0)
					{
						localTouchPos/=2;
						
					}
					else
					{
						localTouchPos*=1.4f;
					}
				}
				
			}
			
			//if we are swiping
			if ( Input.GetMouseButton(0) )
			{
				counter=10;
				
				// After a release lastPointer is -1, so the first drag frame adds no distance.
				if ( lastPointer >= 0 )
					swipeDistance=(localTouchPos-lastPointer);
				
				lastPointer = localTouchPos;
								
				
				//save old position for later use
				float oldPos = listPosition;
				// Pixels become world units via 0.01 × scale: 0.5 on retina tablets, 2 on
				// non-retina phones, otherwise 1. A 50 px drag on a non-retina phone moves 1 unit,
				// a quarter of a 4-unit gap.
				float scale =1.0f;
				if(StateManager.instance.isRetina && StateManager.instance.isTablet)
					scale = 0.5f;
				
				if(!StateManager.instance.isRetina && !StateManager.instance.isTablet)
					scale = 2;
					
				
				//calculate the new position
				listPosition=Mathf.Clamp( listPosition-(swipeDistance * (0.01f * scale)), -2f,(levelIDs.Length-1)*levelGap+(levelGap/2-0.01f) );
				
				
				//if stepping outside the level change the animation direction
				if ( Mathf.RoundToInt(oldPos/levelGap) != Mathf.RoundToInt(listPosition/levelGap) )
				{
					levelMoved = true;
					MoveLevels( listPosition >= oldPos );
				
				}
					
				
			}
			else
			{
				// release the grabs lastPointer
				lastPointer = -1;
				// returntoend
				listPosition += (Mathf.Round(listPosition/levelGap)*levelGap-listPosition) * 0.2f;
				
				
			}
			
			//animate levels to target location
			for(int n=0; n<levels.Length; n++ )
			{
	
				// x = slot × gap minus the distance from the nearest slot; slot 1 at listPosition
				// 5 gives 4 − 1 = 3.
				float position=levelIndices[n]*levelGap-(listPosition - Mathf.Round(listPosition/levelGap) *levelGap);
			
				Vector3 levelPosition = levels[n].transform.position;
				levelPosition.x = position;
				levels[n].transform.position = levelPosition;
				
			}
			
			
			
			
			//if mouse btn is up
			if ( Input.GetMouseButtonUp(0 ) )
			{
				counter=10;
				//allow swiping again
				if( timer < levelSelectTimeMax && timer > levelSelectTimeMin && Mathf.Abs(startPos-localTouchPos) <= levelSelectOffset	)
				{
					RaycastHit hit = new RaycastHit();
					Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
					if (Physics.Raycast(ray, out hit))
					{
						// Only the tag is checked; the level that starts is always the centred
						// one, found by StartLevel.
						if ( hit.transform.tag == "Level")
						{
							//level at position-> load it
							if ( !templateButtonsShown && !levelLocked )
							{

								if(!showingUserLevels)
								{
									if(GameState.instance.getAI() == GameState.SOLO)
									{
										StateManager.instance.LogFlurry("Solo Battle STARTED", false);
									}
									else
									{
										StateManager.instance.LogFlurry("Multi Battle STARTED", false);
									}
								}
								else
								{
									
									if(GameState.instance.getAI() == GameState.SOLO)
									{
										StateManager.instance.LogFlurry("Solo USER Battle STARTED", false);
									}
									else
									{
										StateManager.instance.LogFlurry("Multi USER Battle STARTED", false);
									}
								}
								hideAnyText();
								StartLevel( false );
							}	
							else if ( levelLocked )
							{
								stateUI.playButtonSound(SOUND_CLICK_NEGATIVE);
								stateUI.flashButton("Locked");
							}
						}
					}
				}
				swipeFast = false;
				localTouchPos = 0;
				startPos = 0;
			}
			
			// With no pointer activity for a few frames, set up one more scene, or remove the
			// loading text once all are done.
			if(!Input.GetMouseButtonUp(0) && !Input.GetMouseButton(0) && counter <= 0 )
			{
				if(scenesInitialized < levels.Length)
				{
					initScene(scenesInitialized, false);
					if(!loadingTextInstance)
						showAnyText();
				}
				else if(loadingTextInstance)
				{
					hideAnyText();
				}
				counter = 2;
			
			}
			
		}
		
			// set correct button state depending on given level
		if ( currentLevelIndex == templateLevelIndex )
		{
				
				if ( !templateButtonsShown )
				{
					
					if(editActive )
					{
						stateUI.DeactivateButtonWithAnim("Edit");
						editActive = !editActive;
					}
					
					if(removeActive )
					{
						stateUI.DeactivateButtonWithAnim("Remove");
						removeActive = !removeActive;
					}
					
					if ( !createActive )
					{
						stateUI.ActivateButtonWithAnim("Create");
						createActive = !createActive;
					}
						templateButtonsShown = true;
						userButtonsShown = false;
						premadeButtonsShown = false;
				}

		}
		else if ( editEnabled )
			{
				if(!userButtonsShown)
				{
					if(!editActive )
					{
						stateUI.ActivateButtonWithAnim("Edit");
						editActive = !editActive;
					}
					
					if(!removeActive )
					{
						stateUI.ActivateButtonWithAnim("Remove");
						removeActive = !removeActive;
					}
					
					if ( createActive )
					{
						stateUI.DeactivateButtonWithAnim("Create");
						createActive = !createActive;
					}
					
					templateButtonsShown = false;
					userButtonsShown = true;
					premadeButtonsShown = false;
				}
			}
			else
			{
				if(!premadeButtonsShown)
				{
					if(editActive )
					{
						stateUI.DeactivateButton("Edit");
						editActive = !editActive;
					}
					
					if(removeActive )
					{
						stateUI.DeactivateButton("Remove");
						removeActive = !removeActive;
					}
					
					if ( createActive )
					{
						stateUI.DeactivateButton("Create");
						createActive = !createActive;
					}
					
					templateButtonsShown = false;
					userButtonsShown = false;
					premadeButtonsShown = true;
				}
			}
		
		

		
		
		//check which level is in the middle -> set it to selected => color in the transition screen
		
		if ( (!inputDisabled || canInteract ) && levelMoved || isFirst || buyLevel)
		{
			levelMoved = false;
			isFirst = false;
			// The loop leaves i at the centred object for the price block below, or at Length if
			// none is found.
			for ( i=0; i<levelIndices.Length; i++ )
			{
			
				if ( levelIndices[i] == 0 )
				{
					// activate text ->
					if(!levelNameObject)
						levelNameObject = stateUI.getButton("LevelName");
					((TextMesh)levelNameObject.GetComponentInChildren(typeof(TextMesh))).text = levels[i].levelName;
					
					
					// A pending purchase unlocks the centred level in the hash, the player data
					// and the object, and counts it in the statistics and achievements.
					if(buyLevel)
					{
						lockedHash[levels[i].fileName] = 0;
						PlayerWrapper.addUnlockedLevel (levels[i].getID());
						levels[i].setLocked(false);
						buyLevel = false;
						levelLocked = false;
						
						StateManager.instance.LogFlurry("Table UNLOCKED",false);
						PlayerWrapper.setStatistic(GameStatistics.TABLES_UNLOCKED, PlayerWrapper.getStatistic(GameStatistics.TABLES_UNLOCKED)+1);
						
						StateManager.instance.SubmitSingleAchievement("com.melvifen.pinwar.003");
						
						StateManager.instance.IncrementAchievement("com.melvifen.pinwar.023");	
						StateManager.instance.IncrementAchievement("com.melvifen.pinwar.024");	
						
					}
					else if (levels[i].isLocked())
						levelLocked = true;
					else
						levelLocked = false;
					
					break;
				}
				
			}
		}
		
		// Refresh the Locked button only when the lock state changes, or on the first frame after
		// enable.
		if ( lastLock != levelLocked || firstLock )
		{
			lastLock = levelLocked;
			firstLock = false;
			
			if ( levelLocked )
				stateUI.ActivateButtonWithAnim("Locked");
			else
				stateUI.DeactivateButtonWithAnim("Locked");
		}
		
		//if this there is a locked level show the price
		if( levelLocked && i < levelIndices.Length && levelIndices[i] == 0)
		{
			GameObject lockObject = stateUI.getButton("Locked");
			int priceInt = levels[i].getPrice();
			string price  = null;
			// Prices below 3 are displayed as " <3".
			if(priceInt >= 3 )
				price = priceInt +"";
			else
				price = " <3";
			
			((TextMesh)lockObject.transform.GetChild(0).FindChild("Price").GetComponent(typeof(TextMesh))).text = price;

			
		}
		
	}
	
	public void disableInput()
	{
		inputDisabled = true;
	}
	
	public void enableInput()
	{
		inputDisabled = false;
	}
	
	//starts the level like it was started from the main menu -> isQuick is false
	public void StartLevel( bool editor )
	{
		
		FindLevelItem();
		
		
		levels[currentItemIndex].SelectLevel();

		GameHud.instance.runningFromEditor = editor;
		GameHud.instance.isQuick = false;
		GameHud.instance.isRematch = false;
	
		GameStateInitializer initializer = new GameStateInitializer();
		initializer.isEditor = editor;
		initializer.isUserlevel = showingUserLevels;
		initializer.startedLevel = levels[currentItemIndex];
		
		HideAllButSelectedLevel();
		
		StateManager.instance.SetState( typeof(GameState), initializer );
	}
	
	//when scrolling the levels, shift the indices and activate the visible ones
	private void MoveLevels( bool right )
	{
		int inc = (right ? 1 : -1);
		currentLevelIndex += inc;
		if (currentLevelIndex < 0)
		{
			currentLevelIndex = 0;
			return;
		}
		stepsTaken+=inc;
		
		for ( int i =0; i<levels.Length; i++ )
		{
			levelIndices[i] = levelIndices[i] - inc;
		
			if(levelIndices[i]<-1 || levelIndices[i] >1)
			{
				if(levels[i].gameObject.active)
					levels[i].gameObject.SetActiveRecursively(false);
			}
			else
			{
				if(!levels[i].gameObject.active)
					levels[i].gameObject.SetActiveRecursively(true);										
			
				if(!levels[i].sceneinit)
				{
					initScene(i,true);
				}
			}
			
			
		}
		
	}
	
	/// <summary>
	/// Selects the centred level for the editor and switches to the editor state, in EDIT or CREATE
	/// mode.
	/// </summary>
	public void EditLevel ( bool create )
	{
		
		FindLevelItem();
		//store a reference to selected level
		EditorHud.level = levels[currentItemIndex];
		
		//if creating create new files...
		if ( create )
		{
			
			// The ID is "2" prefixed to the next unique number: 17 gives ID 217 and file name
			// "ppt_2217".
			string uniquenumber = PlayerWrapper.getNextUniqueID()+"";
			uniquenumber = 2 + uniquenumber;
			
			//create a unique id for saving a new level... 
			EditorHud.level.setID(int.Parse(uniquenumber));
			EditorHud.levelFileName = "ppt_2" + uniquenumber;
			
			
			
		}
		else //... otherwise continue saving to existing ones...
		{
			EditorHud.levelFileName = EditorHud.level.fileName;
		}
		
		
		
		HideAllButSelectedLevel();
		
		
		//hide glows on level
		EditorHud.level.glowCombinator.ResetGlows( true );
		currentItemIndex--;
		
		
		StateManager.instance.SetState( typeof(EditorState), (!create) ? "EDIT" : "CREATE" );
	}
	
	/// <summary>
	/// Deletes the centred level and re-enters LevelState with a removal reason.
	/// </summary>
	public void DeleteLevel ()
	{
		FindLevelItem();
		levels[currentItemIndex].Delete();
		StateManager.instance.SetState( typeof(LevelState), "LEVELREMOVED_USER_LEVELS" );
	}
	
	
	/// <summary>
	/// Before InitLevels has run, levels is null and nothing happens.
	/// </summary>
	private void ShowAllLevels()
	{
		
		if(levels == null)
			return;
		
		for(int i=0; i<levels.Length; i++ )
		{
			if(levelIndices[i]<-1 || levelIndices[i] >1)
			{
				levels[i].gameObject.SetActiveRecursively(false);
			}
			else
			{
				levels[i].gameObject.SetActiveRecursively(true);										
			}
		}
	}
	
	private void HideAllButSelectedLevel()
	{
		if(levels == null)
			return;
		
		for(int i=0; i<levels.Length; i++ )
		{
			if(i != currentItemIndex)
			{
				Level tLevel = levels[i];
				// Unity's bool conversion skips entries whose objects were destroyed.
				if(tLevel)
					tLevel.gameObject.SetActiveRecursively(false);
			}
		}
	}
	
	public void removeSelf()
	{
		DeinitLevels();
	}
	
	//gets a list of all the levels, which are installed on the device
	private Array listUnlockedLevels( string[] levelIDs )
	{
		Array levelsList = new Array();
		
		int i =0;
		TextAsset asset = null;
		string[] lines = null;
		string name = null;
		bool isDownloaded = false;
		
		var levels = Resources.LoadAll("BattleLevels");
		try
		{
			for( int n =0; n < levels.Length; n++ )
		   	{
				asset = levels[n] as TextAsset;
		   		lines = asset.text.Split('\n');
				
				for(int j =0; j < lines.Length; j++)
				{
					if(lines[j].Contains("name "))
					{
						//check if it is a valid level
						
						//get the name
						string[] tname = lines[j].Split(' ');
						// The second space-separated token, e.g. "name foo" gives "foo".
						name = tname[1];
						
						isDownloaded = false;
						
						for(int k =0; k < levelList.Length; k++)
						{
							if( name.Equals(levelList[k]))
							{
								isDownloaded = true;
								break;
							}
						}
						
						if(!isDownloaded  )
						{
							//both arrays dont match so skip it
							break;
						}
						
					}
					if(lines[j].Contains("id "))
					{
						
						string[] nstringarr = lines[j].Split(' ');
						
						// Contains also matches "id " inside other words, so the first token must
						// be exactly "id".
						if(!nstringarr[0].Equals("id"))
							continue;
						
						
						int id = int.Parse(nstringarr[1]);
						if(id > 0 && PlayerWrapper.isUnlockedLevel(id))
						{
							levelsList.Add( asset.name );
							i++;
						}
					}
					
					
				}
				
				
				
		   	}
		   	
		   	return levelsList;
	   	}
	   	catch(System.Exception)
		{
			return new Array((IEnumerable)levelIDs);
		}
	   	
	   	
   	}
   	
   	//gets a list of all the levels, which have not yet be unlocked on the device
   	private string[] listLockedLevels( string[] unlockedLevels )
   	{
   		int j=0;
   		int k=0;
   		int l=0;
   		bool unlocked=false;
   		
   		//instantiate an array of the lenght diff to the unlocked levels
   		string[] lockedList = new string[levelList.Length - unlockedLevels.Length];
   		//if we have any locked levels return them in a array
   		if(lockedList.Length > 0)
   		{
   			k = 0;
   			
   			//loop over
	   		for(j = 0; j < levelList.Length; j++)
	   		{
	
	   			for(l = 0; l< unlockedLevels.Length; l++)
	   			{
	   				if(levelList[j].Equals(unlockedLevels[l]))
					{
						unlocked = true;
					}
	   			}
	   			
				if(!unlocked)
				{
					lockedList[k] = levelList[j];
					k++;
				}
				
				unlocked = false;
	   		}
   		}
   		
   		return lockedList;
   	}
	
	/// <summary>
	/// Linear search by file name; if nothing matches, currentItemIndex keeps its previous value.
	/// </summary>
	private void FindLevelItem()
	{
		for ( int i=0; i<levels.Length; i++ )
		{
			//retrieve the current level item from the templatelevellist
			if ( levels[i].fileName == levelIDs[currentLevelIndex] )
			{
				currentItemIndex = i;
				break;
			}	
		}
	}
	
	/// <summary>
	/// Returns a new random GUID string.
	/// </summary>
	public static string CreateUniqueNumber( int number , int length)
	{
		
		
		return System.Guid.NewGuid().ToString();
		
		
	}
	
	public int levelCount()
	{
		return numberOfLevels;
	}
	
	public void levelBought()
	{
		buyLevel = true;
	}
	
	/// <summary>
	/// Returns the object at slot 0, or null if there is none.
	/// </summary>
	public Level currentLevel()
	{
		for(int i=0;i<levelIndices.Length;++i)
		{
			if (levelIndices[i] == 0)
				return levels[i];
		}
		
		return null;
	}

	/// <summary>
	/// Resumes from levelsLoaded and uses the same ID skip as InitLevels. The first two objects are
	/// fully loaded and marked as set up; the rest are only loaded and get set up later by
	/// initScene.
	/// </summary>
	public void loadAndInitLevels(bool reset)
	{
		while(levelsLoaded < levels.Length)
			{
				//assign id
				levels[levelsLoaded].fileName = levelIDs[ levelsLoaded + ((!reset ? Mathf.Max(currentLevelIndex - 1, 0) : 0)) ];
				
				// User level file names are numeric IDs, except the template.
				if(showingUserLevels && !levels[levelsLoaded].fileName.Equals("Template")){
					int id = int.Parse(levels[levelsLoaded].fileName);
					levels[levelsLoaded].setID(id);
				}
				
				if( levelsLoaded > 1)
					levels[levelsLoaded].Load(showingUserLevels);
				else
				{
					scenesInitialized++;
					levels[levelsLoaded].sceneinit = true;
					LoadAndInitLevel(levels[levelsLoaded], false, false);
				}
				
				// A missing key (null) and a bought level (0) both count as unlocked.
				if(object.Equals(lockedHash[levels[levelsLoaded].fileName], 1))
					levels[levelsLoaded].setLocked(true);
				else
					levels[levelsLoaded].setLocked(false);
				
				
				
				
				//initialize proper indices
				levelIndices[levelsLoaded] = levelsLoaded - offset;
				
				
				
				levelsLoaded++;
			
			}
	}
	
	public void LoadAndInitLevel(Level level, bool noWakeUp, bool deactive)
	{
		if(noWakeUp)
			level.LoadAndInitWithOutWakeUP(showingUserLevels);
		else
			level.LoadAndInit(showingUserLevels);
			
		if(deactive)
			level.gameObject.SetActiveRecursively(false);
	}
	
	public Hashtable getThemes()
	{
		// Recreates the shared table if it was set to null.
		if(themes == null)
			themes = new Hashtable();
		
		return themes;
	}
	
	public void setThemes(Hashtable themes)
	{
		LevelCarousel.themes = themes;
	}
	
	/// <summary>
	/// Replaces any existing loading text with a new one 5 units in front of the camera, at 80% of
	/// screen width and height. It is parented to the camera, tripled in x and y, tilted 10° on z,
	/// and both arrows are hidden.
	/// </summary>
	public void showAnyText()
	{
		if(loadingTextInstance)
			hideAnyText();
		
		
		loadingTextInstance = (GameObject)GameObject.Instantiate( loadingLevelsText, Camera.main.ScreenToWorldPoint( new Vector3(Screen.width*0.8f,Screen.height*0.8f,5)), Camera.mainCamera.transform.rotation );
		loadingTextInstance.transform.parent = Camera.mainCamera.transform;
		Vector3 scale = loadingTextInstance.transform.localScale;
		scale.x = scale.x*3;
		loadingTextInstance.transform.localScale = scale;
		scale = loadingTextInstance.transform.localScale;
		scale.y = scale.y*3;
		loadingTextInstance.transform.localScale = scale;
		Quaternion rotation = loadingTextInstance.transform.localRotation;
		Vector3 eulers = rotation.eulerAngles;
		eulers.z = 10;
		rotation.eulerAngles = eulers;
		loadingTextInstance.transform.localRotation = rotation;
		
		//hide left and right arrow while loading levels
		StateManager.instance.SwitchAds(BUTTON_RIGHT, false);
		StateManager.instance.SwitchAds(BUTTON_LEFT, false);
	}
	
	public void hideAnyText()
	{
		if(loadingTextInstance)
			GameObject.Destroy( loadingTextInstance );
			
		//show left and right arrow after loading is done
		if(showingUserLevels)
		{
			StateManager.instance.SwitchAds(BUTTON_LEFT, true);
		}
		else
		{
			StateManager.instance.SwitchAds(BUTTON_RIGHT, true);
		}
	}
	
	
	/// <summary>
	/// Activates the object so init runs on an active object, then deactivates it again if it
	/// should stay hidden; each call counts toward scenesInitialized, which Update compares with
	/// levels.Length.
	/// </summary>
	private void initScene( int i , bool show)
	{
		scenesInitialized++;
		
		levels[i].gameObject.SetActiveRecursively(true);
		levels[i].init();
		levels[i].sceneinit = true;
		
		if(!show)
			levels[i].gameObject.SetActiveRecursively(false);
		
	}

}
