/*
 * Loads, builds, edits and saves a pinball-style level whose layout is the list of Element records
 * in `elements`. Load fills that list from a user save, a premade level or a mission text asset,
 * and InitScene turns each record into a themed prefab on the table. InitFromScene reads the scene
 * back into the list, and Save writes it through PlayerWrapper. The theme prefab cache is shared
 * with the LevelCarousel, and themeObjectArr is static, so both outlive any single Level. Mirror
 * elements are extra copies linked through EditorElement.mirrorObjects and kept in step by
 * UpdateMirrorObject.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;
using System.Globalization;

[Serializable]
public class Level : MonoBehaviour
{
	public string levelName = "TestLevel";
	public string fileName = "testlevel";
	public bool isMission;
	public string levelTheme = "default";
	public bool sceneinit;
	private int uid = -1; //not a real uid! gets read from the level file! -1 mean we didn't acess the level through the Playerwrapper
	private bool locked;

	/// <summary>
	/// Fallback prefab list, searched by FindPrefab by object name only when the theme cache holds
	/// no themes.
	/// </summary>
	public elementData[] data;
	private GameObject[] newData;

	public GameObject table;
	public string[] availableThemes;
	public GlowCombiner glowCombinator;
	public GameObject glowFences;

	private static EditorElement lastEditorElement;
	private static bool lastZWasLess;
	private GameObject[] coinSpawners;
	private int coinSpawnCount;
	private Texture2D newTempText2;
	private Texture2D newTempText;
	private bool useDef;
	private Material tempMat;
	private Texture tempText;
	private Material newTempMat;
	private Material[] anothertemp;
	private bool dontReset;
	private GameObject theme;
	private MissionOptions missionOptions;
	private EditorElement createdElement;
	private GameObject inf;
	private bool isPremadeLevel;
	/// <summary>
	/// Default price for a level whose file has no "price" line; Save writes it back out either
	/// way.
	/// </summary>
	private int price = 500;

	private Hashtable tempHTable = new Hashtable();
	/// <summary>
	/// Found once by LoadAndInit and then shared by every Level; Load and FindPrefab dereference
	/// it, so it must be set before either runs.
	/// </summary>
	private static LevelCarousel carousel;
	/// <summary>
	/// Theme cache: loaded theme object name maps to a Hashtable from child name to prefab
	/// GameObject.
	/// </summary>
	private Hashtable themes;
	public Transform myCombinedGlows;
	public UnityScript.Lang.Array elements = new UnityScript.Lang.Array(); // actual data being stored : List<Element> (in C#)

	/// <summary>
	/// Generation stamp for InitFromScene; each pass increments it so stamps from earlier passes no
	/// longer match.
	/// </summary>
	private int saveIndex;
	/// <summary>
	/// Every theme object loaded by FindPrefab, across all Level instances; getTheme searches it by
	/// name.
	/// </summary>
	private static UnityScript.Lang.Array themeObjectArr = new UnityScript.Lang.Array();

	public virtual void Delete()
	{
		erase();
	}
	
	/// <summary>
	/// Order matters: Load fills `elements` and `themes`, InitScene instantiates them, and
	/// getCoinSpawners and CombineGlows only see objects that already exist. This is the only entry
	/// point that locates the carousel, which Load needs.
	/// </summary>
	public virtual void LoadAndInit(bool isUser)
	{
		if (carousel == null)
		{
			carousel = (LevelCarousel)(GameObject.Find("LevelState").transform.GetChild(0)).GetComponent(typeof(LevelCarousel));
		}
		
		Load(isUser);
		InitScene();
		UpdateTheme();
		getCoinSpawners();
		LevelWakeup wakeUp = (LevelWakeup)GetComponent(typeof(LevelWakeup));
		if (wakeUp) 
		{
			wakeUp.myInit();
		}
		glowCombinator.CombineGlows();
	}

	/// <summary>
	/// Rebuilds from the current `elements` without reading a file, and skips the wake-up effects
	/// instead of playing them.
	/// </summary>
	public virtual void init()
	{
		InitScene();
		UpdateTheme();
		getCoinSpawners();
		LevelWakeup wakeUp = (LevelWakeup)GetComponent(typeof(LevelWakeup));
		if (wakeUp) wakeUp.SkipEffects();
		glowCombinator.CombineGlows();
	}							

	/// <summary>
	/// Same sequence as LoadAndInit minus the carousel lookup, so the carousel must already be set
	/// by an earlier call.
	/// </summary>
	public virtual void LoadAndInitWithOutWakeUP (bool isUser)
	{
		Load(isUser);
		InitScene();
		UpdateTheme();
		getCoinSpawners();
		LevelWakeup wakeUp = (LevelWakeup)GetComponent(typeof(LevelWakeup));	
		if (wakeUp) wakeUp.SkipEffects();
		glowCombinator.CombineGlows();
	}

	public virtual void initS() 
	{
		InitScene();
	}
	public virtual void initOther() 
	{
	 	UpdateTheme();
		getCoinSpawners();
		glowCombinator.CombineGlows();
	}
	
	/// <summary>
	/// Destroy only takes effect at the end of the frame, so each child is deactivated first to
	/// vanish at once. Coin spawners live under Elements too and are destroyed here;
	/// getCoinSpawners rebuilds the list afterwards.
	/// </summary>
	public virtual void ResetScene()
	{		
		Transform elements = transform.Find("Elements");
		foreach(Transform elem in elements)
		{
			elem.gameObject.active = false;
			Destroy(elem.gameObject);
		}
		if (coinSpawners != null)
		{
			foreach(GameObject coinspawner in coinSpawners)
			{
				Destroy(coinspawner);
			}
		}
	}
	
	public virtual void InitScene()
	{
		ResetScene();
		
		Transform elementsRoot = transform.Find("Elements");		
		string type = null;
		string prefab = null;
		Vector3 newpos = new Vector3();
		Transform instance = null;
		EditorElement editor = null;
		float start = Time.realtimeSinceStartup;		
		
		// Each record's 2D position maps x to world x and y to world z, offset by the Elements
		// root.
		foreach(Element x in elements)
		{
			type = x.type.ToString();
			prefab = type;
			newpos = new Vector3(x.position.x, 0, x.position.y) + elementsRoot.position;
			// Ball holes and flippers use a side-specific prefab chosen by which half of the table
			// they sit on. Example: a "Flipper" at z = -2 loads "FlipperP1", while a ball hole at
			// z = 3 loads "BallHoleP2".
			if (x.type.Contains("BallHole"))
			{
				if (newpos.z<0)
				{
					prefab = "BallHoleP1";
				}
				else
				{
					prefab = "BallHoleP2";
				}
			}			
			else if (x.type.Contains("Flipper"))
			{
				if (newpos.z<0)
				{
					prefab = type + "P1";
				}
				else
				{
					prefab = type + "P2";
				}
			}				
			instance = ((Instantiate(FindPrefab(prefab), newpos, Quaternion.identity)) as GameObject).transform;
			editor = (EditorElement)instance.GetComponentInChildren(typeof(EditorElement));
			editor.level = this;
			// The instance keeps the base type name, without the P1/P2 suffix, so InitFromScene
			// saves the type that Load expects.
			instance.name = type;
			
			// The stored angle becomes the world Y rotation of both the collision child and the
			// visual child, keeping their other axes.
			float rot = x.rotation;
			Quaternion currRot = instance.FindChild("EditorCollision").transform.rotation;
			Vector3 newrot = currRot.eulerAngles;
			newrot.y = rot;
			currRot.eulerAngles = newrot;
			instance.FindChild("EditorCollision").transform.rotation = currRot;
			
			rot = x.rotation;
			Quaternion objRot = instance.Find("Object").rotation;
			Vector3 newobjRot = objRot.eulerAngles;
			newobjRot.y = rot;
			objRot.eulerAngles = newobjRot;
			instance.Find("Object").rotation = objRot;
			
			FixTransform(editor);			
			instance.parent = elementsRoot;
			activate(instance,true);
			
			// Mirror 0 is always built first. Mode 4 passes index 4 of UpdateMirrorObject's
			// tables, which leaves position and yaw unchanged, and CreateMirrorElements then
			// repositions mirror 0 with mode 1 and adds the other two.
			if (x.mirror != 0)
			{
				editor.mirrorObjects[0] = CreateMirrorElement(editor,0);
				UpdateMirrorObject(editor.mirrorObjects[0], instance.Find("Object"), x.mirror, levelTheme);
				editor.mirrorMode = x.mirror;
				editor.mirrorObjects[0].mirrorMode = x.mirror;
				if (x.mirror == 4)
				{
					CreateMirrorElements((EditorElement)instance.GetComponentInChildren(typeof(EditorElement)));
				}
			}
		}
		// Everything is instantiated in its non-running state.
		elementsRoot.BroadcastMessage("SetElementRunning",false,SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// Walks the subtree depth first and activates the renderer of each node that has one.
	/// </summary>
	public virtual void activate(Transform o, bool flag)
	{
		if (o.GetChildCount() > 0) 
		{
			foreach (Transform x in o)
			{
				activate(x, flag) ;
			}
		}
		if (o.renderer != null)
			o.renderer.active = true;
	}
	
	/// <summary>
	/// Rebuilds `elements` from the scene. Mirror copies are stamped with the current saveIndex as
	/// their original is read, so when the loop reaches them they are skipped. Only originals are
	/// stored, carrying the mirror mode that InitScene uses to recreate the copies.
	/// </summary>
	public virtual void InitFromScene()
	{
		Transform elementsRoot = transform.Find("Elements");
		saveIndex++;

        elements.Clear();
		
		foreach (Transform instance in elementsRoot)
		{
			EditorElement editorElement = (EditorElement)instance.GetComponentInChildren(typeof(EditorElement));
			// Children without an EditorElement are always saved.
			if (!editorElement || (editorElement.saveIndex != saveIndex))
			{
				Element x = new Element();
				x.type = instance.name;
				x.position = new Vector2(instance.position.x, instance.position.z);
				x.rotation = instance.Find("Object").localRotation.eulerAngles.y;

				if (editorElement && editorElement.mirrorMode > 0)
				{
					// Mode 4 and above owns three mirror copies; modes 1 to 3 own one.
					for (int j = 0; j < ((editorElement.mirrorMode >= 4) ? 3 : 1); j++)
					{
						x.mirror = editorElement.mirrorMode;
						editorElement.mirrorObjects[j].saveIndex = saveIndex;
					}
				} else
				{
					x.mirror = 0;
				}
				elements.Add(x);
			}
			// Stamping each processed element lets a later pass tell this generation apart from
			// earlier ones.
			if (editorElement)
			{
				editorElement.saveIndex = saveIndex;
			}
		}
	}
	
	/// <summary>
	/// For user levels, uid must already be set through setID, because it keys the PlayerWrapper
	/// lookup before the file's own "id" line is read. Missing premade or mission assets log a
	/// message and return without touching `elements`.
	/// </summary>
	public virtual void Load(bool isUser)
	{
		themes = carousel.getThemes();
		TextReader file = null;
		// Only used in the not-found message.
		String s = Application.persistentDataPath+"/"+fileName+".txt";
		if (!isMission)
		{
			if ( isUser && !fileName.Equals("Template") )
			{
				file = new StringReader(PlayerWrapper.loadLevel(uid.ToString()));
				isPremadeLevel = false;
			}
			else
			{
				TextAsset preMadeLevel = (TextAsset) Resources.Load("BattleLevels/"+fileName, typeof(TextAsset));
				if (preMadeLevel)
				{
					file = new StringReader(preMadeLevel.text);
					isPremadeLevel = true;
				}
				else
				{
					Debug.Log("File '"+s+"' not found.");
					return;
				}
			}
		} else
		{
			TextAsset mission = (TextAsset) Resources.Load("missions/"+fileName, typeof(TextAsset));
			if (mission)
			{
				file = new StringReader(mission.text);
				isPremadeLevel = true;
			}
			else
			{
				 Debug.Log("File '"+"missions/"+fileName+"' not found.");
				 return;
			}
		}
		// Cleared only once a source was found, so a failed load keeps the previous layout.
		elements.Clear();
		string line = file.ReadLine();
		// Reading stops at the first empty line or end of input. Each line is split on single
		// spaces and keyed by its first word; unknown keys are ignored.
		while (!string.IsNullOrEmpty(line))
		{
			string[] segments = line.Split(" "[0]);
			switch (segments[0])
			{
			case "id":
				uid = int.Parse(segments[1]);
				break;
			// Rejoins everything after "name" with single spaces, so "name My Level" gives "My
			// Level".
			case "name":
				levelName = string.Empty;
				for (int i = 1; i < segments.Length; i++)
				{
					if (i!=1) levelName+=" "+ segments[i];
					else	  levelName =  segments[i];
				}
				break;
			case "theme":
				levelTheme = segments[1];
				break;
			// Format is "element type x y rotation [mirror]". Numbers are parsed with the
			// invariant culture, so a period is always the decimal separator, and a missing sixth
			// field means no mirror.
			case "element":
				if (levelTheme == null) levelTheme = "default";
				Element x = new Element();
				x.type = segments[1];
				x.position = new Vector2(float.Parse(segments[2], CultureInfo.InvariantCulture), float.Parse(segments[3], CultureInfo.InvariantCulture));
				x.rotation = float.Parse(segments[4], CultureInfo.InvariantCulture);
				x.mirror = (segments.Length > 5 ? int.Parse(segments[5] ) : 0);
				elements.Add(x);
				break;
			case "price":
				price = int.Parse(segments[1]);
				break;
			}
			line = file.ReadLine();
		}
		if (levelTheme.Equals(string.Empty) || levelTheme==null)
		{
			levelTheme = "default";
		}
		if (uid <10) uid = -1;  // all levels in the editor have unique uids: any <10 id is reserved
		file.Close();
	}	
	
	private void erase()
	{
		PlayerWrapper.deleteLevel(uid);
	}

	/// <summary>
	/// Writes the same line format Load reads, for example "element Bumper 1.5 -2 90 0". The mirror
	/// field is always included, and the invariant culture keeps the text readable in any locale.
	/// The text is stored under the uid as a string.
	/// </summary>
	public virtual void Save()
	{
		string data = string.Empty;
		
		data += "name "+levelName+"\n";
		data += "id "+uid+"\n";
		if (!string.IsNullOrEmpty(levelTheme)) data += "theme "+levelTheme+"\n";
		else data += "theme default"+"\n";
		data += "price " + price + "\n";
		
		foreach (Element e in elements)
		{
			data += "element " + e.type + " " + e.position.x.ToString(CultureInfo.InvariantCulture) + " " + e.position.y.ToString(CultureInfo.InvariantCulture) + " " + e.rotation.ToString(CultureInfo.InvariantCulture) + " " + e.mirror + "\n";
		}
		PlayerWrapper.saveLevel(uid.ToString(),data);
	}
	
	/// <summary>
	/// Ensures the current theme is cached, then looks the prefab up by child name. Each time a
	/// theme is loaded, its "info" object is instantiated under this level and replaces the
	/// previous one.
	/// </summary>
	public virtual GameObject FindPrefab(String name)
	{
		// Reached when Load has not run, since Load takes the carousel's cache.
		if (themes == null) 
		{
			themes = new Hashtable();
			if (levelTheme == null) levelTheme = "default";
			theme = (GameObject)Resources.Load("themes/"+levelTheme);
			themeObjectArr.Add(theme);
			tempHTable = new Hashtable();
			foreach( Transform themePart in theme.transform)
			{
				tempHTable.Add(themePart.name,themePart.gameObject);
			}
			// Entries are keyed by the loaded object's name, but the lookups below use levelTheme.
			themes.Add(theme.name,tempHTable);
			
			GameObject o2 = (GameObject)Resources.Load("themes/table/"+levelTheme+"/info",typeof(GameObject));
			o2 = (GameObject)Instantiate(o2, transform.position,transform.rotation);
			o2.transform.parent = transform;
			if (inf != null) Destroy(inf);
			inf = o2;
		}
		
		if (themes[levelTheme] == null)
		{
			theme = (GameObject)Resources.Load("themes/"+levelTheme);
			if (theme!=null)
			{
				themeObjectArr.Add(theme);
				tempHTable = new Hashtable();
				foreach( Transform themePart in theme.transform)
				{
					tempHTable.Add(themePart.name,themePart.gameObject);
				}
				themes.Add(theme.name,tempHTable);
			
				GameObject o2 = (GameObject)Resources.Load("themes/table/"+levelTheme+"/info",typeof(GameObject));
				o2 = (GameObject)Instantiate(o2, transform.position,transform.rotation);
				o2.transform.parent = transform;
				if (inf != null) Destroy(inf);
				inf = o2;
			}
		}
		// Hands the possibly extended cache back so other levels reuse it.
		carousel.setThemes(themes);
		// Also recreates the info object when a theme came from the shared cache and none exists
		// under this level yet.
		if (!inf)
		{
			GameObject o2 = (GameObject)Resources.Load("themes/table/"+levelTheme+"/info",typeof(GameObject));
			o2 = (GameObject)Instantiate(o2, transform.position,transform.rotation);
			o2.transform.parent = transform;
			inf = o2;
		}
		
		if (themes.Count == 0) 
		{
			foreach (elementData x in  data) 
					{	
						if (x.elementObject.name == name) 
						{
				
							return x.elementObject;
						}
					}
		}
		else
		{
		 	// Returns null when the theme has no child with that name.
		 	return (themes[levelTheme] as Hashtable)[name] as GameObject;
		}

		return null;
	}
	
	/// <summary>
	/// Keeps an element on the tabletop. The position is clamped inside the table renderer's bounds
	/// with a 0.01 margin, and a ray is cast straight down from height 10 against the Table layer
	/// only. On a hit, the axes the element may move along are snapped to the hit point, height is
	/// set if either axis moves, and the element is tilted to the surface normal.
	/// </summary>
	public static void FixTransform(EditorElement element)
	{
		Transform transform = element.element;
		float margin = 0.01f;
		Bounds tabletopBounds = element.level.table.renderer.bounds;
		float clampedX = Mathf.Clamp(transform.position.x,tabletopBounds.min.x+margin,tabletopBounds.max.x-margin);
		float clampedZ = Mathf.Clamp(transform.position.z,tabletopBounds.min.z+margin,tabletopBounds.max.z-margin);
		
		int mask = 1 << (LayerMask.NameToLayer("Table")) ;
		RaycastHit hit = new RaycastHit();
		Vector3 rayOrigin = new Vector3(clampedX, 10, clampedZ);
		
		if (Physics.Raycast(rayOrigin, -Vector3.up, out hit, Mathf.Infinity, mask))
		{
			if (element.xMovement) 
			{
				var newpos = transform.position;
				newpos.x = (hit.point.x);
				transform.position = newpos;
			}
			if (element.zMovement) 
			{
				var newpos = transform.position;
				newpos.z = (hit.point.z);
				transform.position = newpos;
			}
			if (element.xMovement || element.zMovement)
			{
				var newpos = transform.position;
				newpos.y = (hit.point.y);
				transform.position = newpos;							
			}
			transform.up = hit.normal;
			// Recomputing forward from the new up and the old right keeps the axes perpendicular
			// after tilting.
			transform.forward = Vector3.Cross(transform.up, transform.right);
		}

		transform.FindChild("EditorCollision").collider.enabled = false;
		transform.FindChild("EditorCollision").collider.enabled = true;
	}
	
	/// <summary>
	/// Places a mirror copy from the original's Object child. Each table is indexed by mode: x and
	/// z scale the parent's local position, r scales the yaw and a adds to it. Example: in mode 1,
	/// a parent at local x = 2, z = 3 with yaw 30 puts the mirror at x = -2, z = 3 with yaw -30 +
	/// 180 = 150. The theme argument is not read.
	/// </summary>
	public static void UpdateMirrorObject(EditorElement mirrorObject, Transform @object, int mode, string theme)
	{
		float factorx = @object.parent.localPosition.x;
		float factorz = @object.parent.localPosition.z;
		
		float[] x = {1.0f,-1.0f,1.0f,-1.0f,1.0f};
		float[] z = {1.0f,1.0f,-1.0f,-1.0f,1.0f};
		float[] r = {1.0f,-1.0f,-1.0f,1.0f,1.0f};
		float[] a = {0.0f,180.0f,0.0f,180.0f,0.0f};
		
		factorx = @object.parent.localPosition.x * x[mode];
		Vector3 _Epos = mirrorObject.element.localPosition;
		_Epos.x = factorx;
		mirrorObject.element.localPosition = _Epos;
			
		factorz = @object.parent.localPosition.z * z[mode];
		_Epos = mirrorObject.element.localPosition;
		_Epos.z = factorz;
		mirrorObject.element.localPosition = _Epos;
			
		// The mirrored spot is snapped back onto the table before the rotation is applied.
		FixTransform(mirrorObject);
		float rotz = (@object.localRotation.eulerAngles.y * r[mode]) + a[mode];
		Quaternion _Erot = mirrorObject.@object.localRotation;
		Vector3 eulerRot = _Erot.eulerAngles;
		eulerRot.y = rotz;
		_Erot.eulerAngles = eulerRot;
		mirrorObject.@object.localRotation = _Erot;
			
		GameObject replacement = null;
		GameObject nobj = null;
		int k = 0;
		int index2 = 0;
		
		bool ownerUnchanged = false;
		bool isFlipper = false;
		
		// A ball hole or flipper mirrored to the other half changes owner and swaps its visual for
		// that side's prefab, as InitScene does when loading.
		if (mirrorObject.transform.parent.name.Contains("BallHole") || mirrorObject.transform.parent.name.Contains("Flipper"))
		{
			if (mirrorObject.element.position.z<0)
			{
				if ( (mirrorObject.owner == Owner.P1))
				{
					ownerUnchanged = true;
				} else
				{
					mirrorObject.owner = Owner.P1;
					if (mirrorObject.transform.parent.name.Contains("BallHole"))
					{
						replacement = (GameObject) Instantiate( mirrorObject.level.FindPrefab("BallHoleP1"), mirrorObject.@object.position ,mirrorObject.@object.rotation );
					}
					else
					{
						replacement = (GameObject) Instantiate( mirrorObject.level.FindPrefab(@object.parent.name + "P1"), mirrorObject.@object.position ,mirrorObject.@object.rotation);
						isFlipper = true;
					}
				}
			}
			else
			{
				if ((mirrorObject.owner == Owner.P2))
				{
					ownerUnchanged = true;
				} else
				{
					mirrorObject.owner = Owner.P2;
					if (mirrorObject.transform.parent.name.Contains("BallHole"))
						replacement = (GameObject) Instantiate( mirrorObject.level.FindPrefab("BallHoleP2"), mirrorObject.@object.position ,mirrorObject.@object.rotation );
					else
					{
						replacement = (GameObject) Instantiate( mirrorObject.level.FindPrefab(@object.parent.name + "P2"), mirrorObject.@object.position ,mirrorObject.@object.rotation);
						isFlipper = true;
					}
				}
			}
			// The new Object child is taken from a temporary instance of the side's prefab and
			// placed into the mirror. The old Object children are removed with DestroyImmediate so
			// FindChild stops returning them; the child count caps the loop.
			if (!ownerUnchanged)
			{
				nobj = replacement.transform.FindChild("Object").gameObject;
				(((EditorElement)mirrorObject.transform.parent.GetComponentInChildren(typeof(EditorElement)))).@object = nobj.transform;
				k = mirrorObject.transform.parent.childCount;
				while(mirrorObject.transform.parent.FindChild("Object"))
				{
					if (index2 > k)
					{
						break;
					}
					GameObject.DestroyImmediate( ((mirrorObject.transform.parent.FindChild("Object")) as Transform).gameObject);
					index2++;
				}
				nobj.transform.parent = mirrorObject.transform.parent;
				GameObject.Destroy(replacement);
					
				// A swapped flipper is reactivated, while other swapped objects are lifted to
				// height 0.5.
				if (isFlipper)
				{
					((FlipperLogic)nobj.GetComponentInChildren(typeof(FlipperLogic))).OnActivate();
				}
				else
				{
					nobj.transform.position = new Vector3(nobj.transform.position.x,0.5f,nobj.transform.position.z);
				}
			}
		}
			 
		// The original's local Euler angles are copied onto the mirror's own transform, each
		// scaled by r[mode] with no offset; the original's z and x angles go into the mirror's x
		// and z.
		float rotz2 = @object.localRotation.eulerAngles.y * r[mode];
		Quaternion _Erot2 = mirrorObject.transform.localRotation;
		Vector3 eulerRot2 = _Erot2.eulerAngles;
		eulerRot2.y = rotz2;
		_Erot2.eulerAngles = eulerRot2;
		mirrorObject.transform.localRotation = _Erot2;
		
		float rotx = @object.localRotation.eulerAngles.z * r[mode];
		Quaternion _Erot3 = mirrorObject.transform.localRotation;
		Vector3 eulerRot3 = _Erot3.eulerAngles;
		eulerRot3.x = rotx;
		_Erot3.eulerAngles = eulerRot3;
		mirrorObject.transform.localRotation = _Erot3;
		
		float rotw = @object.localRotation.eulerAngles.x * r[mode];
		Quaternion _Erot4 = mirrorObject.transform.localRotation;
		Vector3 eulerRot4 = _Erot4.eulerAngles;
		eulerRot4.z = rotw;
		_Erot4.eulerAngles = eulerRot4;
		mirrorObject.transform.localRotation = _Erot4;
	}
	
	/// <summary>
	/// Applies modes 1, 2 and 3 to mirror slots 0, 1 and 2, so all three slots must exist.
	/// </summary>
	public static void UpdateMirrorObjects(EditorElement editorElement, Transform @object, string theme)
	{
		for(int i = 0; i<3; i++)
		{
			UpdateMirrorObject(editorElement.mirrorObjects[i], @object, (i+1), theme);
		}
	}
	
	/// <summary>
	/// Spawns a prefab slightly below z = 0, snaps it onto the table and parents it under Elements.
	/// It is remembered for getCreatedElement.
	/// </summary>
	public virtual EditorElement CreateElement(string name)
	{
		Transform instance = ((Instantiate(FindPrefab(name), new Vector3(0,0,-0.01f), Quaternion.identity)) as GameObject).transform;
		EditorElement editor = (EditorElement)instance.GetComponentInChildren(typeof(EditorElement));
		editor.level = this;
		instance.name = name;
		FixTransform(editor);
		Transform p = transform.Find("Elements");
		instance.parent = p;
		createdElement = editor;
		return editor;
	}

	/// <summary>
	/// The copy is created from the original's element name and stored in the original's slot. In
	/// the copy, the same slot index points back to the original, and the copy takes the original's
	/// mirror mode.
	/// </summary>
	public virtual EditorElement CreateMirrorElement(EditorElement o, int index)
	{
		EditorElement parent = o;
		parent.mirrorObjects[index] = CreateElement(o.element.gameObject.name);
		// new mirror element points to the original 'normal' object
		var newMirrorElement = parent.mirrorObjects[index];
		newMirrorElement.mirrorObjects[index] = o;
		newMirrorElement.mirrorMode = parent.mirrorMode;
		return parent.mirrorObjects[index];
	}

	
	/// <summary>
	/// Slot 0 must already exist. Slots 1 and 2 are created, and all three take modes 1 to 3 and
	/// mode 4. Afterwards each mirror's own index points to the original and its other two slots
	/// point to its sibling mirrors; for example, mirror 1 holds [m0, original, m2].
	/// </summary>
	public virtual void CreateMirrorElements(EditorElement element)
	{
		for(int i = 0; i<3; i++)
		{
			if (i!=0) element.mirrorObjects[i] = CreateMirrorElement(element, i);
			UpdateMirrorObject(element.mirrorObjects[i], element.@object, i+1, levelTheme);
			element.mirrorObjects[i].mirrorMode = 4;
		}
		for(int i = 0; i<3; i++)
		{
			for(int j = 0; j<3; j++)
			{
				if (i != j)
				{
					element.mirrorObjects[i].mirrorObjects[j] = element.mirrorObjects[j];
				}
			}
		}
	}

	
	/// <summary>
	/// Calls Awake on every BallHoleLogic under Elements.
	/// </summary>
	public virtual void SelectLevel()
	{
		foreach(BallHoleLogic ours in transform.Find("Elements").GetComponentsInChildren(typeof(BallHoleLogic)))
		{
			ours.Awake();
		}
	}
	
	public virtual void updateObjectTheme(Transform o, string str)
	{
	}	
	/// <summary>
	/// If either of the theme's two table materials is missing, both are taken from the default
	/// theme, so the walls and surface never mix themes. Each target object is optional.
	/// </summary>
	public virtual void UpdateTheme()
	{
	 	if(levelTheme == null) levelTheme = "default";
		Material tempMat = (Material) Resources.Load("themes/table/"+levelTheme+"/griddytexture-glow", typeof(Material));
		Material newTempMat = (Material) Resources.Load("themes/table/"+levelTheme+"/griddytexture-final", typeof(Material));
		
		if ((tempMat == null)||(newTempMat == null))
		{
			tempMat = (Material) Resources.Load("themes/table/default/griddytexture-glow", typeof(Material));
			newTempMat = (Material) Resources.Load("themes/table/default/griddytexture-final", typeof(Material));
		}
		
		if ((tempMat!=null)&&(newTempMat!=null))
		{
			Transform finalWalls = gameObject.transform.Find("table-outside").Find("griddywalls-final");
			if (finalWalls) finalWalls.gameObject.renderer.material=newTempMat;
			Transform tableSurface = gameObject.transform.Find("table-outside").Find("griddywalls-tablesurface");
			if (tableSurface) tableSurface.gameObject.renderer.material=tempMat;		
		}
	}
	
	public virtual void setMissionOptions(MissionOptions mo)
	{
		missionOptions = mo;
	}
	
	public virtual MissionOptions getMissionOptions()
	{
		return missionOptions;
	}
	public virtual EditorElement getCreatedElement()
	{
		return createdElement;
	}
	/// <summary>
	/// Keeps only tagged objects that are direct children of Elements, and coinSpawnCount becomes
	/// the number kept. While a MissionState is current, each spawner's materials are made clear so
	/// it is hidden.
	/// </summary>
	public virtual void getCoinSpawners()
	{		
		coinSpawners = Array.FindAll(GameObject.FindGameObjectsWithTag("CoinSpawner"), s => s.transform.parent == transform.Find("Elements"));
		if (coinSpawners!=null)
		{
			coinSpawnCount = 0;
			foreach( GameObject spawner in coinSpawners )
			{
				coinSpawnCount++;
				if ( StateManager.instance.GetCurrentStateType() == typeof(MissionState))
				{
					Material[] mats = spawner.transform.Find("Object").renderer.materials;
					foreach (Material mat in mats)
						mat.color = Color.clear;
				}
			}
		}
	}
	
	/// <summary>
	/// Returns how many coins were spawned, and 0 if there are no spawners. Integer Random.Range
	/// excludes its upper bound.
	/// </summary>
	public virtual int spawnCoins(int max, bool spawntoall)
	{
		if (coinSpawners!=null)
		{
			int a = 0;
			int o = 0;
			int spawned = 0;
			// Random mode: the count is drawn from 0 to max, so max 3 gives 0 to 3. Each coin
			// picks a spawner by 1-based position; picks may repeat, and only spawnCoin calls that
			// return true are counted.
			if (!spawntoall)
			{
				max = UnityEngine.Random.Range(0,max+1);
				if (max > 0)
				{			
					for (int i = 1; i <= max; i++)
					{
						a = 1;
						o = UnityEngine.Random.Range(1,coinSpawnCount+1);
						foreach (GameObject spawner in coinSpawners)
						{
							if (a == o)
							{
								if ( (spawner.transform.Find("Object").GetComponentInChildren(typeof(CoinSpawnLogic)) as CoinSpawnLogic).spawnCoin()) spawned++;
								break;
							}
							a++;
						}
					}
				}
			} 
			else if (max > 0)
			{
				UnityScript.Lang.Array tempArray = new UnityScript.Lang.Array();
				
				// Chooses max distinct indices by drawing until a new one appears, then sorts them
				// and walks the spawners in order. Example: 5 spawners and max 2 may give [3, 1],
				// sorted to [1, 3], so spawners 1 and 3 fire. Every spawnCoin call in this branch
				// counts as spawned.
				if (max < coinSpawnCount)
				{
					a = 0;
					
					o = UnityEngine.Random.Range(0,coinSpawnCount);
					tempArray.Add(o);
					a++;	
					while(max > a)
					{
						o = UnityEngine.Random.Range(0,coinSpawnCount);
						for (int j = 0; j < tempArray.length; j++)
						{
							if( (int)tempArray[j] == o)
							{	
								break;
							} 
							else if (j == tempArray.length-1)
							{
								tempArray.Add(o);
								a++;
								break;
							}
						}
					}
					tempArray.Sort();
					
					int spawnerIndex = 0;
					foreach (GameObject spawner2 in coinSpawners)
					{
						if ((int)tempArray[0] == spawnerIndex)
						{
							tempArray.Shift();
							(spawner2.transform.Find("Object").GetComponentInChildren(typeof(CoinSpawnLogic)) as CoinSpawnLogic).spawnCoin();
							spawned++;
						}
						spawnerIndex++;
						
						if (tempArray.length == 0)
						{
							break;
						}
					}
				} else
				{
					foreach (GameObject s in coinSpawners)
					{
						(s.transform.Find("Object").GetComponentInChildren(typeof(CoinSpawnLogic)) as CoinSpawnLogic).spawnCoin();
						spawned++;				
					}
				}
			}
			return spawned;
		}
		return 0;
	}
	
	/// <summary>
	/// Nulling the list makes later spawnCoins calls return 0 until getCoinSpawners runs again.
	/// </summary>
	public virtual void emptySpawners()
	{
		if (coinSpawners != null)
		{
			foreach (GameObject spawner in coinSpawners)
			{
				Destroy(spawner);
			}
		}
		coinSpawners = null;
	}
	
	/// <summary>
	/// Searches the static list for the object named after levelTheme and falls back to the first
	/// entry loaded.
	/// </summary>
	public virtual GameObject getTheme()
	{
		for (int i = 0; i < themeObjectArr.length; i++)
		{
			if ((  themeObjectArr[i] as GameObject).name.Equals(levelTheme)) 
			{
				return (themeObjectArr[i] as GameObject);
			}
		}
		return (themeObjectArr[0] as GameObject);
	}
	
	public virtual void setID(int id)
	{
		uid = id;
	}
	public virtual int getID()
	{
		return uid;
	}
	
	 public virtual void setLocked(bool b)
	 {
		locked=b;
	 }
	 
	 public virtual bool isLocked()
	 {
		return locked;
	 }
	 
	 /// <summary>
	 /// When the StateManager's crappyDevice flag is set, the fences are left as they are.
	 /// </summary>
	 public virtual void SwitchFences(bool onoroff)
	 {
		if(StateManager.instance.crappyDevice == false) glowFences.active = onoroff;
	 }

	 public virtual int getPrice()
	 {
	 	return price;
	 }
}
