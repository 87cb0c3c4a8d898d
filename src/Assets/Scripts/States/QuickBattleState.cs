/*
 * Runs the quick-battle menu. On activation it points the main camera's TargetLocator at this
 * state's UI camera, then shows or hides the Back button from the "firsttime" flag in TempData.
 * Each frame OnUpdate reads the pressed button from StateUI and either changes state or starts a
 * battle. A battle first runs RandomizeLevelSettings, which writes ball, health and pickup counts
 * into TempData. SetUpAndStartLevel then picks a level file through RandomizeLevel, instantiates
 * and loads it, and hands it to GameState in a GameStateInitializer. RandomizeLevel clears
 * "firsttime", so only the first battle gets the fixed settings and the first eligible level.
 */
using System;
using UnityEngine;

[Serializable]
public class QuickBattleState : StateBase
{
	public override void OnActivate( object param )
	{
		base.OnActivate( param );
		
		GameState.instance.isMission = false;
		
		StateManager.instance.LogFlurry( "Quick Battle Menu ENTERED", false );
			
		// The StateUI is looked up on the first activation and cached for later ones.
		if ( !stateUI )
		{
			stateUI = (StateUI)gameObject.GetComponent( typeof(StateUI) );
		}
		
		((TargetLocator)Camera.main.GetComponent( typeof(TargetLocator) )).SetLocator( stateUI.cam.transform );
		
		stateUI.OnActivate();
		
		// object.Equals compares the boxed TempData value, so only a stored boolean true hides
		// Back; a missing item or false shows it.
		if ( object.Equals( TempData.getItem( "firsttime" ), true ) )
		{
			stateUI.DeactivateButton( "Back" );
		}
		else
		{
			stateUI.ActivateButton( "Back" );
		}
	}
	
	public override void OnDeactivate(  )
	{
		base.OnDeactivate();
	}
	
	public override void OnUpdate(  )
	{
		base.OnUpdate();
	
		// check our UI manager for button input!
		
		UnityScript.Lang.Array buttonPressed = ((StateUI)gameObject.GetComponent( typeof(StateUI) )).OnUpdate();
		
		// StateUI.OnUpdate returns null when nothing was pressed; otherwise Shift removes and
		// returns the first entry as the button info.
		if ( buttonPressed != null )
		{
			UIbuttoninfo buttonid = buttonPressed.Shift() as UIbuttoninfo;
			 
			// Commands are compared case-sensitively against "back", "sp", "mp" and "Xp"; any
			// other command does nothing.
			if ( buttonid.command.Equals( "back" ) )
			{
				StateManager.instance.SetState( typeof(MenuState) );
			}
			else
			{
				if ( (buttonid.command.Equals( "sp" )) != false )
				{
					StateManager.instance.LogFlurry( "Solo Quick Battle STARTED", false );
				
					RandomizeLevelSettings();
				
					// "ai" is 1 for the solo battle and 0 for the two-player one below, written
					// before the level is set up.
					TempData.setItem( "ai", 1 );
				
					SetUpAndStartLevel();
					return;
				}
				else
				{
					if ( (buttonid.command.Equals( "mp" )) != false )
					{
						StateManager.instance.LogFlurry( "Multi Quick Battle STARTED", false );
					
						RandomizeLevelSettings();
					
						TempData.setItem( "ai", 0 );
					
						SetUpAndStartLevel();
						return;
					}
					else
					{
						if ( buttonid.command.Equals( "Xp" ) )
						{
							StateManager.instance.SetState( typeof(StoreState) );
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Fills "multiballs", "p1health", "p2health" and "pickups" in TempData. Fewer balls come with
	/// lower health and more pickups.
	/// </summary>
	public virtual void RandomizeLevelSettings(  )
	{
		if ( object.Equals( TempData.getItem( "firsttime" ), true ) )
		{
			TempData.setItem( "multiballs", 2 );
			
			TempData.setItem( "p1health", 5 );
			
			TempData.setItem( "p2health", 5 );
			
			TempData.setItem( "pickups", 3 );
		}
		else
		{
			// Range(0f, 3f) returns a float in [0, 3], and CeilToInt makes it 0 to 3. For example,
			// 2.3 becomes 3 balls, which sets health 5 and pickups 2 below. The 5f range can reach
			// 4 or 5, which gives pickups 1.
			if ( StateManager.instance.crappyDevice == true )
			{
				TempData.setItem( "multiballs", Mathf.CeilToInt( UnityEngine.Random.Range( 0f, 3f ) ) );
			}
			else
			{
				TempData.setItem( "multiballs", Mathf.CeilToInt( UnityEngine.Random.Range( 0f, 5f ) ) );
			}
			
			
			int amount = ((int)(TempData.getItem( "multiballs" )));
			
			if ( amount > 1 )
			{
			
				TempData.setItem( "p1health", 5 );
			
				TempData.setItem( "p2health", 5 );
			
				if ( amount < 4 )
				{
					TempData.setItem( "pickups", 2 );
				}
				else
				{
					TempData.setItem( "pickups", 1 );
				}
			}
			else
			{
				// In this branch amount is 0 or 1, and a rolled 0 is raised to one ball.
				if ( amount <= 1 )
				{
					TempData.setItem( "multiballs", 1 );
				}
			
				TempData.setItem( "p1health", 3 );
			
				TempData.setItem( "p2health", 3 );
			
				TempData.setItem( "pickups", 3 );
			}
			
			// Random.value lies in [0, 1], so about 15% of battles on devices without crappyDevice
			// replace all four values with 10 balls, 10 health each and no pickups.
			if ( (UnityEngine.Random.value < 0.15f) && StateManager.instance.crappyDevice == false )
			{
				TempData.setItem( "multiballs", 10 );
				
				TempData.setItem( "p1health", 10 );
				
				TempData.setItem( "p2health", 10 );
				
				TempData.setItem( "pickups", 0 );
			}
		}
	}
	
	/// <summary>
	/// Destroys the level object stored by the last SetUpAndStartLevel.
	/// </summary>
	public virtual void Reset(  )
	{
		UnityEngine.Object.Destroy( levelGameObject );
	}
	
	public virtual void SetUpAndStartLevel(  )
	{
		string levelname = RandomizeLevel();
		
		// The level prefab is placed at the LevelCarouselLocator object's position;
		// GameObject.Find returning null here would throw.
		Level level = ((Level)((GameObject)(UnityEngine.Object.Instantiate( levelPrefab.gameObject, GameObject.Find( "LevelCarouselLocator" ).transform.position, Quaternion.identity ))).GetComponent( typeof(Level) ));
		
		level.fileName = levelname;
		
		level.LoadAndInit( false );
		
		GameStateInitializer initializer = new GameStateInitializer();
		initializer.isMission = false;
		initializer.isEditor = false;
		initializer.isQuick = true;
		initializer.startedLevel = level;
		level.SelectLevel();
		
		GameHud.instance.isRematch = false;
		
		GameHud.instance.runningFromEditor = false;
		
		GameHud.instance.isQuick = true;
		
		// Kept so Reset can destroy this level later.
		levelGameObject = level.gameObject;
		
		// The initializer reaches GameState as the param of its OnActivate.
		StateManager.instance.SetState( typeof(GameState), initializer );
	}
	
	/// <summary>
	/// Scans every TextAsset under Resources/BattleLevels line by line. A "name " line whose second
	/// word is not in the carousel's levelList ends that file's scan. An "id " line with a
	/// positive, unlocked id adds the file's asset name once and ends the scan. Any exception is
	/// logged, and the entries added so far are kept.
	/// </summary>
	public virtual string RandomizeLevel(  )
	{
		// ### randomize config file set using "firsttime" data
		LevelCarousel carousel = ((LevelCarousel)GameObject.Find( "LevelState" ).transform.FindChild( "LevelCarousel" ).GetComponent( typeof(LevelCarousel) ));
		
		// Capacity equals the number of unlocked levels reported by PlayerWrapper; only the first
		// howManyAdded slots are filled.
		string[] levelrandomizerList = new string[PlayerWrapper.getUnlockedLevelsLength()];
		
		int howManyAdded = 0;
		
		TextAsset currentBattleTextFile = null;
		
		string[] levelSplit = null;
				
				string levelname = null;

				bool foundLevel = false;
		
		UnityEngine.Object[] data = Resources.LoadAll( "BattleLevels" );
		
		try
		{
			for (int i=0; i < data.Length; i++)
			{
				currentBattleTextFile = data[i] as TextAsset;
				
				// "\n"[0] is the newline character. A line "name Arena" splits on spaces below
				// into "name" and "Arena", and split[1] is taken.
				levelSplit = currentBattleTextFile.text.Split( "\n"[0] );
				
				for (int j=0; j < levelSplit.Length; j++)
				{
					if ( levelSplit[j].Contains( "name " ) )
					{
						string[] split = levelSplit[j].Split( " "[0] );
						
						levelname = split[1];
						
						foundLevel = false;
						
						for (int k=0; k < carousel.levelList.Length; k++)
						{
							if ( levelname.Equals( carousel.levelList[k] ) )
							{
								foundLevel = true;
								
								break;
							}
						}
						
						if ( ! foundLevel )
						{
							// Leaves the line loop, so a file naming a level outside the carousel
							// adds nothing.
							break;
						}
					}
					
					
				
					if ( levelSplit[j].Contains( "id " ) )
					{
						string[] split = levelSplit[j].Split( " "[0] );
						
						int id = int.Parse( split[1] );
						if ( id > 0 && PlayerWrapper.isUnlockedLevel( id ) )
						{
							levelrandomizerList[howManyAdded] = currentBattleTextFile.name;
							
							howManyAdded++;
							
							break;
						}
					}
				}
			}
		}
		catch (System.Exception exc)
		{
			Debug.Log( exc );
		}
		
		string deployLevel = null;
		
		// When the flag is exactly false, Random.Range with int bounds excludes the maximum: with
		// 4 entries added, the index is 0 to 3. Otherwise the flag is cleared and the first
		// eligible file is used.
		if ( object.Equals( TempData.getItem( "firsttime" ), false ) )
		{
			deployLevel = levelrandomizerList[UnityEngine.Random.Range( 0, howManyAdded )];
		}
		else
		{
			TempData.setItem( "firsttime", false );
			
			deployLevel = levelrandomizerList[0];
		}
		return deployLevel;
	}
	
	public QuickBattleState()
	{
	}
	
	/// <summary>
	/// Prefab whose Level component is instantiated for every quick battle.
	/// </summary>
	public UnityEngine.Transform levelPrefab;
	
	private StateUI stateUI;
	
	private GameObject levelGameObject;
	
}
