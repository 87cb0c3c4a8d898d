/*
 * Runs the level editor screen: it places, drags, rotates, mirrors and erases table pieces, pans
 * the zoomed camera, switches themes, renames the level, and handles the save-or-discard exit
 * dialog. OnEnable builds the piece list, the theme list and the gizmo from the static level,
 * which must be assigned before the component is enabled. Each frame, Update reads the mouse or
 * touch to select an element and routes drags through the gizmo mode to MoveElement or
 * RotateElement. It then maps the command returned by StateUI to view switches. OnGUI draws the
 * gizmo over the selected element and paints the theme list while settings are open.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

[System.Serializable]
public class EditorHud : MonoBehaviour{

	public GUISkin skin;
	
	public Texture translationTextureUpDown;
	public Texture translationTextureLeftRight;
	public Texture rotationTexture;
	public Texture[] mirrorTextures;
	public Texture eraseTexture;
	public Texture fadeTexture;
	
	[System.NonSerialized]
	public static bool editorEnabled;
	
	public GameObject levelPrefab;
	[System.NonSerialized]
	public static Level level;
	[System.NonSerialized]
	public static string levelFileName;
	
	public Transform cameraLocator;
	public Transform cameraCloseLocator;
	public Transform beamPrefab;
	public Transform prank3dlistBackground;
	
	[System.NonSerialized]
	private static EditorElement lastSelectedEditor;
	[System.NonSerialized]
	private static bool lastZWasLess;
	
	private Transform selectedElement;
	private EditorElement selectedEditorElement;
	/// <summary>
	/// True until the first frame of a press is handled; only that first frame may select an
	/// element or arm activeAreaTrigger.
	/// </summary>
	private bool selectionTrigger = true;
	private bool activeAreaTrigger;
	/// <summary>
	/// Either the offset from the grab point to the dragged element, or the grabbed table point
	/// while panning. It is set on the first drag frame while movingTrigger is true.
	/// </summary>
	private Vector3 movingReference;
	private bool movingTrigger = true; 
	private float rotationReference;
	private bool rotationTrigger = true;
	private Vector3 closeCameraOriginalPos;
	private EditorGizmo gizmo;
	private PrankList list;
	
	private TouchScreenKeyboard keyboard;
	
	private bool showSettings = false;
	private bool showExitQuestion = false;
	private bool textInputActive = false;
	private bool zoomEnabled = false;

	private TargetLocator targetLocator;
	private Hashtable menutextures = new Hashtable();
	private Texture2D tex;
	
	private string unsavedTheme = string.Empty;
	private PrankList themeList;
	
	private StateUI stateUI;
	
	private Array returned;
	
	private GameObject nameButton;
	private Color tempColor;
	
	private bool createdBeam = false;
	
	private float timer = -1;
	private float maxTime = 0;
	private GameObject beam;
	private LineRenderer beamRend;
	
	private Vector3 goal;
	private Vector3 start;
	
	private Prank3DList p3dl;
	private string[] editorItems;
	
	private bool cameraStopped = false;
	
	private GameObject themeListBG;
	
	private string[] unlockedThemes;
	private bool wasNewLevel;
	private bool created = false;
	
	private int multiplyer = 1;
	
	private Rect[] layoutRects;
	
	private bool mirrorPressed;
	private int maxCharLength = 20;
	
	public virtual void OnEnable()
	{
		level.gameObject.transform.position = new Vector3(0, 0, 0);
		
		// The multiplier passed to the gizmo doubles its sizes on retina screens.
		if (StateManager.instance.isRetina)
			multiplyer = 2;
		else
			multiplyer = 1;
	
		stateUI = (StateUI)gameObject.transform.parent.GetComponent(typeof(StateUI));
		
		createdBeam = false;
		
		//Initialises and adds all of the layout rectangles
		layoutRects = new Rect[] {new Rect(Screen.width*0.5f-50,Screen.height-50,100,50),
			new Rect(Screen.width*0.5f-210,Screen.height-75,75,75),
			new Rect(Screen.width*0.5f-130,Screen.height-75,75,75),
			new Rect(0,0,0,0),
			new Rect(0,Screen.height-50,50,50),
			new Rect(Screen.width-50,Screen.height-50,50,50)		
		};
	
		gizmo = new EditorGizmo(rotationTexture,translationTextureUpDown,translationTextureLeftRight,mirrorTextures,eraseTexture,110, 70, multiplyer);
		// Collects the names of level entries flagged inEditor; Shift pops from the front, so
		// editorItems keeps the level data order.
		Array itemNames = new Array ();
		for (var i  = 0; i < level.data.Length; ++i)
			if(level.data[i].inEditor)
				itemNames.Add(level.data[i].elementObject.name);
		editorItems = new string[itemNames.length];
		for (var i  = 0; i < editorItems.Length; ++i)
			editorItems[i] = itemNames.Shift() as string;
		
		p3dl = new Prank3DList(this.stateUI.cam,new Vector2(0.88f, 0.95f), false, level.getTheme(), editorItems, this.gameObject, new CallableAction(ListActions), prank3dlistBackground);
		p3dl.createList();
		
		//unlocked themes and their names are fetched
		int lengthOfUnlockedThemes = PlayerWrapper.getUnlockedThemesLength();
		
		string[] unlockedThemes = new string[lengthOfUnlockedThemes];
		string[] lockedThemes = new string[] {};
		// Sized to hold the rest: with 5 available themes and 3 unlocked, lockedThemes gets 2
		// slots.
		if(lengthOfUnlockedThemes < level.availableThemes.Length)
			lockedThemes = new string[level.availableThemes.Length - lengthOfUnlockedThemes];
		
		var availableThemes = level.availableThemes.Length; //the amount of available themes
		int unlockedThemeIterator = 0;
		int lockedThemeIterator = 0; 
		
		bool themeUnlocked = false;
		
		// Splits availableThemes into unlocked and locked, each in original order. For themes
		// A,B,C,D with B and D unlocked, the split is unlocked [B,D] and locked [A,C].
		for(var i = 0; i < level.availableThemes.Length; ++i) {
			if(PlayerWrapper.isUnlockedTheme(level.availableThemes[i])) { //If theme is unlocked
				unlockedThemes[unlockedThemeIterator] = level.availableThemes[i].ToString();
				++unlockedThemeIterator;
				themeUnlocked = true;
			}
			
			if(!themeUnlocked) {
				lockedThemes[lockedThemeIterator] = level.availableThemes[i].ToString();
				++lockedThemeIterator;
			} else
				themeUnlocked = false;
		}
		
		int lockedThemesIterator = 0;
		string[] availableThemesNames;
		
		//If there are locked themes (> 0), the names of these are appended to the names of unlocked themes
		if(lockedThemes.Length > 0) {
			availableThemesNames = new string[level.availableThemes.Length];
			
			for(var i = 0; i < availableThemesNames.Length; ++i)
				if(i < unlockedThemes.Length)
					availableThemesNames[i] = unlockedThemes[i];
				else {
					availableThemesNames[i] = lockedThemes[lockedThemesIterator];
					lockedThemesIterator++;
				}
			
			this.unlockedThemes = unlockedThemes;
			unlockedThemes = availableThemesNames;
		}
		
		themeList = new PrankList(new Rect(5,Screen.height*0.6f,Screen.width+6,Screen.height * 0.15f), new Vector2(Screen.height * 0.15f, Screen.height * 0.15f), unlockedThemes, new CallableAction(ListPaint), new CallableAction(ThemeListActions), true);
		
		cameraStopped = false;
		targetLocator = (TargetLocator)Camera.main.GetComponent(typeof(TargetLocator));
		targetLocator.SetLocator(cameraLocator);
		// Puts the close camera locator over the far locator's x and z, so the first zoom starts
		// above the same table point.
		Vector3 closePosition = cameraCloseLocator.position;
		closePosition.x = cameraLocator.position.x;
		closePosition.z = cameraLocator.position.z;
		cameraCloseLocator.position = closePosition;
		
		showSettings = false;
		showExitQuestion = false;
		unsavedTheme = string.Empty;
		
		EditorHud.editorEnabled = true;
	}
	
	public virtual void OnDisable()
	{
		EditorHud.editorEnabled = false;
		p3dl.deactivate();
		themeListBGKill();
	}
	
	public virtual void OnGUI()
	{
		GUI.skin = skin;
		
		// While the exit question is shown, neither the gizmo nor the lists are drawn.
		if(showExitQuestion)
			return;
		
		if (showSettings)
		{
			if(textInputActive) {
				((TextMesh)stateUI.getButton("Name").GetComponentInChildren(typeof(TextMesh))).text = level.levelName;
			}
			else if(cameraStopped)
				paintThemeList();
		}
		else
		{
			if(selectedElement)
			{
				Vector3 pos = Camera.main.WorldToScreenPoint(selectedElement.position);
				float x = pos.x;
				// Screen points have their origin at the bottom, GUI at the top, so y is flipped
				// before the gizmo is placed.
				float y = Screen.height - pos.y;
				
				gizmo.setMirrorMode(selectedEditorElement.mirrorMode);
				gizmo.setActions(selectedEditorElement.zMovement, selectedEditorElement.xMovement, selectedEditorElement.rotation, selectedEditorElement.removable, selectedEditorElement.mirrorable);
				gizmo.SetPosition(x,y);
				gizmo.SetRotation(selectedElement.localRotation.eulerAngles.y * Mathf.Deg2Rad);
				gizmo.Paint();
			}
			if(cameraStopped)
				paintItemList();
		}
		
	}	
	
	public virtual void SwitchMirrorMode(EditorElement element) {
		gizmo.nextMirrorMode();
		// Cycles through modes 0 to 4 and wraps, so 4 becomes 0. The sound and mirror work below
		// follow the new value.
		element.mirrorMode = (element.mirrorMode + 1) % 5;
		
		switch(element.mirrorMode) {
			case 0: SfxClips.instance.PlaySfx(SoundEffect.pieceSymmetry1); break;
			case 1: SfxClips.instance.PlaySfx(SoundEffect.pieceSymmetry2); break;
			case 2: SfxClips.instance.PlaySfx(SoundEffect.pieceSymmetry3); break;
			case 3: SfxClips.instance.PlaySfx(SoundEffect.pieceSymmetry4); break;
			case 4: SfxClips.instance.PlaySfx(SoundEffect.pieceSymmetry5); break;
		}
		
		if(element.mirrorMode > 0) { //If not mirror mode "none"
			//Create element
			if(element.mirrorMode == 1)
				element.mirrorObjects[0] = level.CreateMirrorElement(element, 0);
			
			
			
			//Update element position
			if(element.mirrorMode < 4) {
				Level.UpdateMirrorObject(element.mirrorObjects[0], element.@object, element.mirrorMode, level.levelTheme);
				element.mirrorObjects[0].mirrorMode = element.mirrorMode;
			} else
				level.CreateMirrorElements(element);
		} else {
			// Returning to mode 0 destroys the game objects behind all three mirror slots.
			for(var i = 0; i < 3; ++i) {
				Destroy(element.mirrorObjects[i].element.gameObject);
			}
		}
	}
			
	public virtual void Update()
	{
		if(!showExitQuestion) {
			// Advances the beam end 0.2 units per frame toward the new element. Once it arrives,
			// the beam is destroyed and the timers are reset.
			if(createdBeam) {
				if(!start.Equals(goal)) {
					start = Vector3.MoveTowards(start, goal, 0.2f);
					beamRend.SetPosition(1, start);
				} else {
					timer = 0;
					maxTime = 0;
					DestroyImmediate(beam);
					createdBeam = false;
				}
			}
			
			// Text entry takes over the frame, so no selection, dragging or button command runs
			// while the name is being typed.
			if(textInputActive) {
				TextInput();
				return;
			}
			
			int mousePosX = (int)Input.mousePosition.x;
			int mousePosY = (int)(Screen.height - Input.mousePosition.y);
			
			if(Input.GetMouseButton(0))
			{
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				
				// Only the first frame of a press arms activeAreaTrigger; it stays armed until
				// release, so the gizmo keeps reading its mode during the drag.
				if(selectionTrigger)
					activeAreaTrigger = true;
				
				if(selectedElement)
				{
					//Seting the gizmo's interaction possibilities
					gizmo.setActions(selectedEditorElement.zMovement, selectedEditorElement.xMovement, selectedEditorElement.rotation, selectedEditorElement.removable, selectedEditorElement.mirrorable);
					
					if(activeAreaTrigger)
						gizmo.UpdateMode(mousePosX, mousePosY);
					
					// While the gizmo claims the press, StateUI input is turned off so the drag
					// does not also trigger buttons.
					if(gizmo.GetMode() != GizmoModeType.NONE)
						stateUI.disableInput();
					
					switch(gizmo.GetMode())
					{
						case GizmoModeType.TRANSLATE: MoveElement(selectedEditorElement, ray, false); break;
						case GizmoModeType.ROTATE: RotateElement(selectedEditorElement, ray); break;
						
						// Each mirror copy is reset to mode 0 and its mirror links are cleared, so
						// it stays as a standalone element; then the whole element root is
						// destroyed. After the destroy takes effect, selectedElement compares as
						// null and the gizmo is no longer drawn.
						case GizmoModeType.ERASEPRESSED: //User is in remove element mode and has next clicked on element, meaning that the element is flagged to be removed
							
							//loop mirroring elements and send animation messages
							for(var i = 0; i < 3; ++i) {
								if(selectedEditorElement && selectedEditorElement.mirrorObjects[i]) {
									//Kill mirror elements
									var mirror = selectedEditorElement.mirrorObjects[i];
									mirror.mirrorMode = 0;
									for(var j = 0; j < 3; ++j)
										mirror.mirrorObjects[j] = null;
								}
							}
							Destroy(selectedElement.parent.gameObject);
						break;
						
						case GizmoModeType.MIRRORPRESSED:
							// Only the frame the button goes down counts, so holding the press
							// advances the mirror mode once, not once per frame.
							if(Input.GetMouseButtonDown(0))
								SwitchMirrorMode(selectedEditorElement);
						break;
					}
					
					if(gizmo.GetMode() != GizmoModeType.NONE) {
						var mirrorMode = selectedEditorElement ? selectedEditorElement.mirrorMode : 0;
						
						
						// After any gizmo action, the mirror copies follow the original: mode 4
						// updates all three, and modes 1 to 3 update the single copy.
						if(mirrorMode == 4)
							Level.UpdateMirrorObjects(selectedEditorElement, selectedElement, level.levelTheme);
						else if (mirrorMode > 0)
							Level.UpdateMirrorObject(selectedEditorElement.mirrorObjects[0], selectedElement, mirrorMode, level.levelTheme);
					}
				}
				
				// A new selection is tried only on the first frame of a press that the gizmo did
				// not claim. A miss sets selectedElement to null, which deselects.
				if(gizmo.GetMode() == GizmoModeType.NONE && activeAreaTrigger && selectionTrigger)
				{
					gizmo.ResetMirrors();
					
					selectedElement = SelectElement(ray);
					
					if(selectedElement)
					{
						stateUI.disableInput();
						// The EditorElement sits on the sibling named EditorCollision, under the
						// same parent as the selected Object.
						selectedEditorElement = (EditorElement)selectedElement.parent.Find("EditorCollision").GetComponent(typeof(EditorElement));
					}
				}
				else if(gizmo.GetMode()==GizmoModeType.NONE)
					stateUI.enableInput();
				
				// Panning needs zoom on, a press already past its first frame, and nothing
				// selected.
				if (zoomEnabled && activeAreaTrigger && !selectionTrigger && !selectedElement)
					MoveCamera(Camera.main, ray);
				
				selectionTrigger = false;
			}
			else
			{
				// Releasing re-arms all first-frame references, so the next drag, rotation or pan
				// measures from its own start.
				selectionTrigger = true;
				activeAreaTrigger = false;
				movingTrigger = true;
				rotationTrigger = true;
				
				gizmo.ResetMode();
			}
		}
		
		if(showSettings)
			themeList.Update();
		if(!showSettings && !showExitQuestion)
			p3dl.Update();
		
		returned = stateUI.OnUpdate();
		
		try {
			var i = 0;
			UIbuttoninfo btnInfo;
			string command = null;
			
			// Only the first returned entry supplies the command. When the list is empty, command
			// stays null and the Equals call throws; the empty catch absorbs this, so frames
			// without a press reach the camera check below.
			foreach(object value in returned) {
				if(i==0) {
					btnInfo = value as UIbuttoninfo;
					command = btnInfo.command;
					i++;
				}
			}
			
			if(command.Equals("Back")) {
				zoomEnabled = false;
				p3dl.hide();
				stateUI.groupToParent = false;
				showExitQuestion = true;
				
				stateUI.DeactivateButtonWithAnim("Back");
				stateUI.DeactivateButtonWithAnim("Start");
				stateUI.DeactivateButtonWithAnim("Zoom");
				stateUI.DeactivateButtonWithAnim("Settings");
				stateUI.ActivateButtonWithAnim("Yes");
				stateUI.ActivateButtonWithAnim("No");
				stateUI.ActivateButtonWithAnim("Cancel");
				stateUI.ActivateButtonWithAnim("Text");
			}
			else if(command.Equals("Settings")) {
				showSettings = true;
				p3dl.hide();
				themeListBGShowCreate();
				
				stateUI.ActivateButtonWithAnim("Audio");
				stateUI.DeactivateButtonWithAnim("Back");
				stateUI.DeactivateButtonWithAnim("Start");
				stateUI.DeactivateButtonWithAnim("Zoom");
				stateUI.DeactivateButtonWithAnim("Settings");
				stateUI.ActivateButtonWithAnim("Name");
				stateUI.ActivateButtonWithAnim("OK");
				stateUI.ActivateButtonWithAnim("Xp");
				stateUI.updateXp();
				
				((TextMesh)stateUI.getButton("Name").GetComponentInChildren(typeof(TextMesh))).text = level.levelName;
			}
			else if(command.Equals("Zoom")) {
				SfxClips.instance.PlaySfx(SoundEffect.zoomLoop);
				// Turning zoom off recenters the close locator over the far one, so any panning
				// done while zoomed is dropped before the next zoom.
				if(zoomEnabled) {
					Vector3 closePosition = cameraCloseLocator.position;
					closePosition.x = cameraLocator.position.x;
					closePosition.z = cameraLocator.position.z;
					cameraCloseLocator.position = closePosition;
				}
				
				zoomEnabled = !zoomEnabled;
				
				if(zoomEnabled)
					stateUI.initToParent();
				
				targetLocator.SetLocator(!zoomEnabled ? cameraLocator : cameraCloseLocator);
			}
			else if(command.Equals("Start")) {
				zoomEnabled = false;
				(StateManager.instance.GetComponentsInChildren(typeof(LevelCarousel), true)[0] as LevelCarousel).StartLevel(true);
			}
			else if(command.Equals("Name")) {
				StartLevelNaming();
			}
			else if(command.Equals("OK")) {
				showSettings = false;
				themeListBGHide();
				p3dl.show();
				
				stateUI.ActivateButtonWithAnim("Back");
				stateUI.ActivateButtonWithAnim("Start");
				stateUI.ActivateButtonWithAnim("Zoom");
				stateUI.ActivateButtonWithAnim("Settings");
				stateUI.DeactivateButtonWithAnim("Name");
				stateUI.DeactivateButtonWithAnim("OK");
				stateUI.DeactivateButtonWithAnim("Audio");
				stateUI.DeactivateButtonWithAnim("Xp");
			}
			else if(command.Equals("Yes")) {
				
				stateUI.DeactivateButtonWithAnim("Yes");
				stateUI.DeactivateButtonWithAnim("No");
				stateUI.DeactivateButtonWithAnim("Cancel");
				stateUI.DeactivateButtonWithAnim("Text");
				
				// Captures the scene into the level data, then saves it under levelFileName. A new
				// level also tells the coin logic, and the state change carries a different
				// message for new and existing levels.
				level.InitFromScene();
				level.fileName = levelFileName;
				level.Save();
				if (wasNewLevel) {
					InGameCoinLogic.GetInstance().customLevelSaved();
					StateManager.instance.SetState(typeof(LevelState), "LEVELADDED");
				} else {
					StateManager.instance.SetState(typeof(LevelState), "RELOAD_USER_LEVELS");
				}
			}
			else if(command.Equals("No")) {
				stateUI.DeactivateButtonWithAnim("Yes");
				stateUI.DeactivateButtonWithAnim("No");
				stateUI.DeactivateButtonWithAnim("Cancel");
				stateUI.DeactivateButtonWithAnim("Text");
				
				// Discarding a new level refunds its cost. The theme from before any theme switch
				// is restored, then the level is reloaded from file and the scene rebuilt.
				if (wasNewLevel) InGameCoinLogic.GetInstance().refundCustomLevel();
				
				if(unsavedTheme != string.Empty) {
					level.levelTheme = unsavedTheme;
					level.UpdateTheme();
				}
				
				level.Load(true);
				level.InitScene();
				StateManager.instance.SetState(typeof(LevelState));
			}
			else if(command.Equals("Cancel")) {
				showExitQuestion = false;
				p3dl.show();
				stateUI.ActivateButtonWithAnim("Back");
				stateUI.ActivateButtonWithAnim("Start");
				stateUI.ActivateButtonWithAnim("Zoom");
				stateUI.ActivateButtonWithAnim("Settings");
				stateUI.DeactivateButtonWithAnim("Yes");
				stateUI.DeactivateButtonWithAnim("No");
				stateUI.DeactivateButtonWithAnim("Cancel");
				stateUI.DeactivateButtonWithAnim("Text");
			}
			else if(command.Equals("audio")) {
				// The command string here is lowercase while the button is looked up as "Audio";
				// both spellings are kept as written.
				GameObject tempObjectA = stateUI.getButton("Audio");
				AudioToggle toggler = (AudioToggle)tempObjectA.GetComponentInChildren(typeof(AudioToggle));
				toggler.ToggleAudio();
			}
			else if(command.Equals("xp")){
				StateManager.instance.SetState(typeof(StoreState));
			}
		} catch (System.Exception) {
			
		}
		
		//Enables the prank list one frame after the camera has stopped
		if(!cameraStopped && ((TargetLocator)Camera.main.GetComponent(typeof(TargetLocator))).IsReady()) {
			cameraStopped = true;
			p3dl.lockList();
		}
	}

	public virtual void settingsOn() {
		showSettings = true;
		
		p3dl.hide();
		themeListBGShowCreate();
	}
	
	public virtual void StartLevelNaming() {
		showSettings = true;
		textInputActive = true;
		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
			keyboard = TouchScreenKeyboard.Open(level.levelName, TouchScreenKeyboardType.Default);
	}
	
	private Transform SelectElement(Ray ray)
	{
		RaycastHit hit = new RaycastHit();
		// Casts up to 1000 units against the EditorCollisions layer and returns the hit collider's
		// sibling named Object, or null on a miss.
		var layerMask = 1 << LayerMask.NameToLayer("EditorCollisions");
		
		if(Physics.Raycast(ray, out hit, 1000, layerMask))
			return hit.transform.parent.Find("Object");
		
		return null;
	}
	
	/// <summary>
	/// With create false, it drags the element along the Table layer. With create true, it skips
	/// the raycast and runs only the owner check below; that check also runs after any real move.
	/// </summary>
	private void MoveElement(EditorElement element, Ray ray, bool create)
	{
		bool moved = false;
		
		if(!create) {
			RaycastHit hit = new RaycastHit();
			var layerMask = 1 << LayerMask.NameToLayer("Table");
			if(Physics.Raycast(ray, out hit, 1000, layerMask))
			{
				stateUI.disableInput();
				
				if(movingTrigger)
				{
					// Keeps the grab offset so the element does not jump under the finger. For
					// example, with the element at x=3 and the first hit at x=1, the offset is 2;
					// when the hit reaches x=4, the element goes to x=6.
					movingReference = element.element.position - hit.point;
					movingTrigger = false;
				}
				
				if(selectedEditorElement.xMovement) {
					if(element.element.position.x != hit.point.x + movingReference.x)
						moved = true;
					Vector3 elementPosition = element.element.position;
					elementPosition.x = hit.point.x + movingReference.x;
					element.element.position = elementPosition;
				}
				
				if(selectedEditorElement.zMovement) {
					if(element.element.position.z != hit.point.z + movingReference.z) 
						moved = true;
					Vector3 elementPosition = element.element.position;
					elementPosition.z = hit.point.z + movingReference.z;
					element.element.position = elementPosition;
				}
				
				// Height also follows the table hit plus offset whenever either horizontal axis
				// may move.
				if(selectedEditorElement.xMovement || selectedEditorElement.zMovement) {
					if(element.element.position.y != hit.point.y + movingReference.y) 
						moved = true;
					Vector3 elementPosition = element.element.position;
					elementPosition.y = hit.point.y + movingReference.y;
					element.element.position = elementPosition;
				}
				
				Level.FixTransform(element);
			}
		}
		
		// created is set by ListActions, so a newly placed piece gets its owner checked once even
		// though it has not moved.
		if (moved || created) { //If moved or just created
			if(created)
				created = false;
			
			GameObject root = element.transform.parent.gameObject;
			
			//Begin ===== FlipperP1/P2 ======
			GameObject replacement = null;
			GameObject newObject = null;
			bool ownerUnchanged = false;
			bool isFlipper = false;
			
			// Ball holes and flippers belong to a player by side: z below 0 means P1, otherwise
			// P2. When an element crosses sides, its object is swapped for the other player's
			// prefab.
			if(element.transform.parent.name.Contains("BallHole") || element.transform.parent.name.Contains("Flipper")) {
				if(root.transform.position.z < 0) {
					
					if(element.owner == Owner.P1)
						ownerUnchanged = true;
					else {
						element.owner = Owner.P1;
						
						if(element.transform.parent.name.Contains("BallHole"))
							replacement = (GameObject)Instantiate(element.level.FindPrefab("BallHoleP1"), element.@object.position, element.@object.rotation);
						else {
							isFlipper = true;
							// The flipper prefab name is the parent name plus the P1 or P2 suffix,
							// so the prefab must exist under that exact name.
							replacement = (GameObject)Instantiate(element.level.FindPrefab(element.transform.parent.name + "P1"), element.@object.position, element.@object.rotation);
						}
					}
				} else {
					
					if(element.owner == Owner.P2)
						ownerUnchanged = true; //Nothing needs to be changed
					else {
						//id's mismatch and thus needs to be changed
						element.owner = Owner.P2;
						
						if(element.transform.parent.name.Contains("BallHole"))
							replacement = (GameObject)Instantiate(element.level.FindPrefab("BallHoleP2"), element.@object.position, element.@object.rotation);
						else {
							isFlipper = true;
							replacement = (GameObject)Instantiate(element.level.FindPrefab(element.transform.parent.name + "P2"), element.@object.position, element.@object.rotation);
						}
					}
				}
				
				if(!ownerUnchanged) {
					
					// Takes the Object child from the new prefab, removes every Object child under
					// the old root, and moves the new one in. DestroyImmediate removes each child
					// at once, so the loop ends when none are left. The rest of the replacement is
					// then destroyed.
					GameObject newElement = replacement.transform.FindChild("Object").gameObject;
					
					element.@object = newElement.transform;
					
					while (root.transform.FindChild("Object"))
                		DestroyImmediate(root.transform.FindChild("Object").gameObject);
					
					newElement.transform.parent = root.transform;
					
					Destroy(replacement);
					
					// The selection follows the swapped object, so the gizmo keeps tracking it.
					selectedElement = newElement.transform;
					
					//Some after update actions
					if(isFlipper)
						((FlipperLogic)newElement.GetComponentInChildren(typeof(FlipperLogic))).OnActivate();
					else {
						Vector3 newPosition = newElement.transform.position;
						newPosition.y = 0.5f;
						newElement.transform.position = newPosition;
					}
				}
			}
			//End ===== FlipperP1/P2 ======
		}
	}
	
	private void RotateElement(EditorElement element, Ray ray)
	{
		RaycastHit hit = new RaycastHit();
		var layerMask = 1 << LayerMask.NameToLayer("Table");
		if(Physics.Raycast(ray, out hit, 1000, layerMask))
		{
			Vector3 direction = (hit.point - element.@object.position).normalized;
			// Measures the angle from the object to the table point. Negating atan2 matches
			// Unity's y-rotation direction.
			float angle = -Mathf.Atan2(direction.z, direction.x) * Mathf.Rad2Deg;
			
			if(rotationTrigger)
			{
				rotationReference = angle;
				rotationTrigger = false;
			}
			
			if(selectedEditorElement.rotation) {
				// Adds only the change since the last frame, to both the Object and the
				// EditorElement's transform. For example, with a reference of 30 and an angle of
				// 45, both turn 15 degrees more. A jump from 179 to -179 adds -358, which is the
				// same as +2 degrees.
				float objectAngle = element.@object.localRotation.eulerAngles.y + (angle - rotationReference);
				Quaternion euler = element.@object.localRotation;
				Vector3 eulerAngles = euler.eulerAngles;
				eulerAngles.y = objectAngle;
				euler.eulerAngles = eulerAngles;
				
				element.@object.localRotation = euler;
				
				float elementAngle = element.gameObject.transform.localRotation.eulerAngles.y + (angle - rotationReference);
				Quaternion trans = element.gameObject.transform.localRotation;
				
				Vector3 transAngles = trans.eulerAngles;
				transAngles.y = elementAngle;
				trans.eulerAngles = transAngles;
				
				element.gameObject.transform.localRotation = trans;
			}
				
			// Updated every frame, so each frame applies only its own step.
			rotationReference = angle;
		}
	}
	
	private void MoveCamera(Camera camera, Ray ray)
	{
		RaycastHit hit = new RaycastHit();
		var layerMask = 1 << LayerMask.NameToLayer("Table");
		if(Physics.Raycast(ray, out hit, 1000, layerMask))
		{
			if(movingTrigger)
			{
				movingReference = hit.point;
				movingTrigger = false;
			}
			
			// Moves the close locator against the drag direction. For example, with the reference
			// at x=2 and the hit at x=1.5, the locator moves +0.5. It is then clamped inside the
			// table renderer bounds.
			Vector3 transDiff = (movingReference - hit.point);
			
			Vector3 closePosition = cameraCloseLocator.position;
			closePosition.x = closePosition.x + transDiff.x;
			closePosition.z = closePosition.z + transDiff.z;
			cameraCloseLocator.position = closePosition;
			
			var edgeOffset = 0;
			
			Bounds bounds = level.table.renderer.bounds;
			closePosition = cameraCloseLocator.position;
			closePosition.x = Mathf.Clamp(closePosition.x, bounds.min.x + edgeOffset, bounds.max.x - edgeOffset);
			closePosition.z = Mathf.Clamp(closePosition.z, bounds.min.z + edgeOffset, bounds.max.z - edgeOffset);
			cameraCloseLocator.position = closePosition;
			
			Vector3 cameraPosition = camera.transform.position;
			cameraPosition.x = cameraCloseLocator.position.x;
			cameraPosition.z = cameraCloseLocator.position.z;
			camera.transform.position = cameraPosition;
			
			// hit plus transDiff equals the old reference, so the grabbed table point stays fixed
			// while the camera moves toward putting it back under the finger.
			movingReference = hit.point + transDiff;
		}
	}
	
	private void ListPaint(int index, string name, Rect rect) {
		var keyEnabled = false;
		
		// Textures are cached by theme name, and the default fallback is cached too, so a missing
		// texture is looked up only once.
		if(menutextures[name] != null)
			tex = menutextures[name] as Texture2D;
		else {
			tex = Resources.Load("menutextures/" + name) as Texture2D;
			
			if(tex == null)
				tex = Resources.Load("menutextures/defaultmenu") as Texture2D;
			
			menutextures[name] = tex;
		}
		
		GUI.DrawTexture(rect, tex);
		
		if(unlockedThemes != null) { //If the unlocked themes aren't null, set as standard
			for(var i = 0; i < unlockedThemes.Length; ++i) {
				if(unlockedThemes[i].Equals(name)) {
					keyEnabled = true;
					break;
				}
			}
		} else
			keyEnabled = true;
		
		// Mouse y here is measured from the bottom, so 25 to 40 percent of the height matches the
		// theme list rect placed at 60 to 75 percent from the top. A held press over an entry
		// draws it in the default button style instead of TextureButton.
		if(Input.GetMouseButton(0))
			if(Input.mousePosition.x > rect.x)
				if(Input.mousePosition.x < (rect.x + rect.width))
					if(Input.mousePosition.y < Screen.height*0.4f)
						if(Input.mousePosition.y > Screen.height*0.25f) {
							GUI.Button(rect, "");
							return;
						}
		
		GUI.Button(rect, "", "TextureButton");
	}
	
	private void ListActions(int index, string item) {
		// Marks the new element so the following MoveElement call runs its owner check once.
		created = true;
		
		SfxClips.instance.PlaySfx(SoundEffect.pieceSelectFromList);

		level.CreateElement(item);
		selectedEditorElement = level.getCreatedElement();
		selectedElement = (selectedEditorElement.GetComponent(typeof(EditorElement)) as EditorElement).@object;
		
		if(beam)
			DestroyImmediate(beam);
		
		// Creates a beam at the press point on the near plane. Both ends start at depth 5 under
		// the cursor, and Update then moves the far end toward the new element.
		beam = (GameObject)GameObject.Instantiate(beamPrefab.gameObject, Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.main.nearClipPlane)), transform.rotation);
		beamRend = beam.renderer as LineRenderer;
		
		timer = 0.5f;
		maxTime = 0.5f;
		
		beamRend.SetPosition(0, Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 5)));
		beamRend.SetPosition(1, Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 5)));
		
		goal = selectedElement.position;
		start = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 5));
		createdBeam = true;
		
		MoveElement(selectedEditorElement, new Ray(), true);
	}
	
	private void ThemeListActions(int index, string item) {
		SfxClips.instance.PlaySfx(SoundEffect.changeTheme);
		
		// Keeps only the theme from before the first switch, so No can restore it however many
		// themes were tried.
		if(unsavedTheme == string.Empty)
			unsavedTheme = level.levelTheme;
		level.levelTheme = item;
		level.UpdateTheme();
		level.InitFromScene();
		level.InitScene();
		
		//Recreate prankentry
		p3dl.deactivate();
		// Rebuilds the piece list for the new theme but keeps it hidden, because the settings view
		// is open; OK shows it.
		p3dl = new Prank3DList(this.stateUI.cam,new Vector2(0.88f, 0.95f), false, level.getTheme(), editorItems, this.gameObject, new CallableAction(ListActions), prank3dlistBackground);
		p3dl.createListHidden();
	}
	
	private void TextInput() {
		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) 
		{
			// On touch devices, a finished keyboard or any touch ends entry, and text over 20
			// characters is cut to maxCharLength.
			if(keyboard.done) {
				GameObject temp = stateUI.getButton("Name");
				
				GameObject outer = GameObject.Find("LevelNameButton");
				outer.gameObject.renderer.material.SetColor("_Color", tempColor);
				
				textInputActive = false;
			}
			else {
				if(keyboard.text.Length < maxCharLength)
					level.levelName = keyboard.text;
				else
					level.levelName = keyboard.text.Substring(0, maxCharLength);
			}
			
			if (Input.GetMouseButton(0)) 
			{
				GameObject temp2 = stateUI.getButton("Name");
				
				GameObject outer1 = GameObject.Find("LevelNameButton");
				outer1.gameObject.renderer.material.SetColor("_Color", tempColor);
				
				textInputActive = false;
				
				if (keyboard != null)
					keyboard.active = false;
			}
		} else {
			// On desktop, each typed character is handled in order. Backspace drops one character
			// and never empties past zero, Enter or Return ends entry, and other characters are
			// added only while under maxCharLength.
			foreach (char c in Input.inputString) {
				if (c == "\b"[0]) { // handle backspace, make sure that at least one character is removed
					if (level.levelName.Length > 0) 
						level.levelName = level.levelName.Substring(0, level.levelName.Length-1);
				} else if (c == "\n"[0] || c == "\r"[0]) { // handle line feed
					GameObject temp2 = stateUI.getButton("Name");
					
					GameObject outer = GameObject.Find("LevelNameButton");
					outer.gameObject.renderer.material.SetColor("_Color", tempColor);
					
					textInputActive = false;
				} else if (level.levelName.Length < maxCharLength) {
					level.levelName += c;
				}
			}
		}
	}
	
	private void paintItemList() {
		
	}
	
	private void paintThemeList() {
		themeList.Paint();
	}
	
	private void themeListBGShowCreate() {
		// The background is created once on first use and positioned at mid-screen, 32.5 percent
		// of the height from the bottom; later calls only reactivate it.
		if(themeListBG == null) {
			themeListBG = (GameObject)GameObject.Instantiate(prank3dlistBackground.gameObject, transform.gameObject.transform.position, transform.gameObject.transform.rotation);
			themeListBG.transform.position = this.stateUI.cam.ScreenToWorldPoint(new Vector3(Screen.width * 0.5f, Screen.height * 0.325f, this.stateUI.cam.nearClipPlane));
			themeListBG.transform.localScale = new Vector3(0.1f, 0.1f, 0.025f);
			return;
		}
		
		themeListBG.SetActiveRecursively(true);
	}
	
	private void themeListBGHide() {
		themeListBG.SetActiveRecursively(false);
	}
	
	private void themeListBGKill() {
		Destroy(themeListBG);
	}
	
	/// <summary>
	/// Read on Yes and No to choose between new-level and existing-level handling.
	/// </summary>
	public virtual void isNewLevel(bool b) {
		wasNewLevel = b;
	}
	
	public virtual void Main() {}
	
}
