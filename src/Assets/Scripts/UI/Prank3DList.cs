using UnityEngine;

[System.Serializable]
public class Prank3DList
{

// Variables to work with, passed by the constructor
	private Vector2 startingPoint;
	private Vector3 creationPoint;
	private bool horizontal;
	private GameObject item;
	private int itemsCount;
	private string[] showedItems;
	private Camera cam;

// Variables to place the list objects
	private int newTopItemPosition;
	private int newBottomItemPosition;	
	private int topItemListPosition;
	private int bottomItemListPosition;
	private int nmbrOfItems = 8;
	private GameObject instantier;
	private int creationCounter = 0;
	
	private Transform listPrefab;
	
// Variables to save the last position and calculate the movement
	private bool listClicked;
	private bool objectClicked;
	private Vector2 mouseStartPosition = new Vector2(-1, -1);
	private Vector3 originalListPosition;
	private float maxOffsetAccurateFound;
	
// Other variables
	private GameObject[] gameObjectList;
	private Vector3 topItemPos;
	private Boo.Lang.ICallable selectAction;
	
// Helping variables
	private string clickedObjectName;
	private Transform bg;
	private GameObject bgo;
	private bool maxRot;
	private bool middlePassed;
	private float lastRot;
	private float lengthBetweenItems;
	
/* Constructor
 * params as in the attributes declaration
 */
	public Prank3DList(Camera cam, 
						Vector2 startingPoint,
						bool horizontal,
						GameObject item,
						string[] showedItems,
						object instantier,
						Boo.Lang.ICallable selectAction,
						Transform bg)
	{
		this.bg = bg;
		
		this.cam = cam;
		this.startingPoint = startingPoint;
		creationPoint = cam.ScreenToWorldPoint(new Vector3(Screen.width * startingPoint.x,
												   	   Screen.height * startingPoint.y,
												  	   cam.nearClipPlane));
		this.horizontal = horizontal;
		
		this.item = item;
		itemsCount = item.transform.GetChildCount();
		
		this.showedItems = showedItems;
		
		this.instantier = (GameObject)instantier;
		
// List prefab creation
		GameObject newPrefab = new GameObject("3DList");
		newPrefab.transform.position = cam.ScreenToWorldPoint(new Vector3(Screen.width * .9f, Screen.height * .6f, cam.nearClipPlane));
		listPrefab = newPrefab.transform;
		listPrefab.gameObject.layer = LayerMask.NameToLayer("3DList");
		listPrefab.gameObject.AddComponent(typeof(BoxCollider));
		((BoxCollider)listPrefab.gameObject.GetComponent(typeof(BoxCollider))).size = new Vector3(0.2f, 0.2f, showedItems.Length * (3.0f / nmbrOfItems));
		originalListPosition = listPrefab.position;
		
		gameObjectList = new GameObject[showedItems.Length];
		
		this.selectAction = selectAction;
		
		setBackground();
	
/* End constructor
 */
	}

	
/* Check the user actions on the list and the position of its elements
*/
	public virtual void Update () {
/*
 * Release mouse button
 */
		if (Input.GetMouseButtonUp(0))
		{
/*
 * The user has clicked on one of the items.
 * A long is interpreted as an scrolling so wah want the item just if the
 * user wasn't scrolling
 */
			if (objectClicked)
				if (!(Mathf.Abs(mouseStartPosition.y - Input.mousePosition.y) > 30))
				{
					clickedObjectName = clickedObjectName.Replace("(Clone)", string.Empty);
					if (clickedObjectName.Contains("Flipper"))
						clickedObjectName = clickedObjectName.Replace("P1", string.Empty);
	/* Saves the object clicked*/
					selectAction.Call(new object[] { 0, clickedObjectName });
				}
			
/* The click is terminated, so we are changing the original position*/
			originalListPosition.z = listPrefab.position.z;
			
			mouseStartPosition = new Vector2(-1, -1);
/* End release */
		}
/*
 * Click on a pressed mouse button
 */
		if (Input.GetMouseButtonDown(0))
		{
// Calculate the hit ray from the camera
			checkRaycast();
/* End clicked down */
		}
		
		
		// Move List
		if (Input.GetMouseButton(0))
		{
/*
 * The user is clicking the list and it has been hit by the raycast, this way, we move it
 */
			if (listClicked)
			{
				float mouseMovement = 0.0f;
				int numberOfRotatedPositions = 0;
				float offsetPercentage = 0.0f;
				if (!horizontal)
				{
					mouseMovement = mouseStartPosition.y - Input.mousePosition.y;
					numberOfRotatedPositions = (int)((mouseMovement / Screen.height) * (100 / nmbrOfItems));
					offsetPercentage = (mouseMovement / Screen.height) * (100 / nmbrOfItems);
				
/*
 * Vertical scrolling. The offset applied to the list cannot be greater than the difference of the movement of each
 * element in the array and its next registry, that means, that the list cannot be placed between two elements, only
 * at the exact position of an item in the list
 */
					if (!(offsetPercentage <= 0))
					{
						if (!(gameObjectList[0].transform.position.z >= topItemPos.z))
						{
/*
 * If no maxOffsetAccurateFound is assigned (the user doesn't surpased the maximum offset), trigger this "is the desired maximum"
 */
							if (maxOffsetAccurateFound != 0)
							{
								offsetPercentage = maxOffsetAccurateFound; 
								numberOfRotatedPositions = (int)offsetPercentage;
								maxOffsetAccurateFound = 0;
							}
						}
						else
						{
/*
 * End of the list
 */
							maxOffsetAccurateFound = offsetPercentage;
							float newOriginalPosition = originalListPosition.z - offsetPercentage * lengthBetweenItems;
							Vector3 currentPosition = listPrefab.position;
							currentPosition.z = newOriginalPosition;
							listPrefab.position = currentPosition;
/*
 * End of the list end
 */
						}
					}
					else if (!(offsetPercentage >= 0))
					{
						if (!(gameObjectList[gameObjectList.Length - 1].transform.position.z
							 <= topItemPos.z - (lengthBetweenItems * (nmbrOfItems - 1))))
						{
							if (maxOffsetAccurateFound != 0)
							{
								offsetPercentage = maxOffsetAccurateFound; 
								numberOfRotatedPositions = (int)offsetPercentage;
								maxOffsetAccurateFound = 0;
							}
						}
						else
						{
							maxOffsetAccurateFound = offsetPercentage;
							float newOriginalPosition = originalListPosition.z - offsetPercentage * lengthBetweenItems;
							Vector3 currentPosition = listPrefab.position;
							currentPosition.z = newOriginalPosition;
							listPrefab.position = currentPosition;
						}
					}
				
					for (int o = 0; o < gameObjectList.Length; o++)
						if (gameObjectList[o].transform.position.z > topItemPos.z + lengthBetweenItems || !(gameObjectList[o].transform.position.z
						 >= topItemPos.z - (lengthBetweenItems * nmbrOfItems)))
							gameObjectList[o].SetActiveRecursively(false);
						else
							gameObjectList[o].SetActiveRecursively(true);
				}
			}
		}
		else
		{
/* Not dragging the list so there is not click at all */
			objectClicked = false;
			listClicked = false;
		}
		
        for (int index = 0; index < gameObjectList.Length; index++)
			if (!maxRot)
				gameObjectList[index].transform.Rotate(new Vector3(0, 0, 0.15f));
			else
				gameObjectList[index].transform.Rotate(new Vector3(0, 0, -0.15f));
		
		if (!maxRot)
		{
			if (gameObjectList[0].transform.rotation.eulerAngles.z > 40
				&& gameObjectList[0].transform.rotation.eulerAngles.z < 300)
			{
				maxRot = true;
			}
		}
		else
		{
			if (gameObjectList[0].transform.rotation.eulerAngles.z < 340
				&& gameObjectList[0].transform.rotation.eulerAngles.z > 300)
			{
				maxRot = false;
			}
		}
	}

/*
 * If the ray hit the list, we store it (mouseStartPosition as a Vector2 and objectClicked as a boolean flag)
 */
	public virtual void checkRaycast()
	{
		Ray ray;
		RaycastHit hit;
/* Creates the ray from the camera and saves it on the variable ray. It is only possible to select object on the layers of
	the list, thanks to this feature, we can click through objects that aren't on the list to select it*/
		ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		int layerMask = 1 << LayerMask.NameToLayer("3DList");
			
		if (Physics.Raycast(ray, out hit, Mathf.Infinity, layerMask))
		{
			mouseStartPosition = Input.mousePosition;
			
			layerMask = 1 << LayerMask.NameToLayer("3DListObject");
			
			if (Physics.Raycast(ray, out hit, Mathf.Infinity, layerMask))
			{
				clickedObjectName = hit.collider.gameObject.name;
				objectClicked = true;
			}
			
			listClicked = true;
		}
	}
	
	
	public virtual void lockList () {
		
	}
	
	public virtual void createListHidden()
	{
		createList();
		hide();
	}
/*
 * Creates the list
 */
	public virtual void createList () {
		if (itemsCount <= 0)
			return;
		
		float arraySpace = 1.0f/nmbrOfItems;
		
		for (int h = 0; h < showedItems.Length; h++)
		{
			foreach (Transform itemForeach in item.transform)
			{
				if (showedItems[h].Equals(itemForeach.name))
				{	
					Transform prefabPart = null;
					if (itemForeach.name.Contains("Flipper"))
					{
						foreach (Transform s in item.transform)
						{
							if ((itemForeach.name + "P1").Equals(s.name))
							{
								prefabPart = (Transform)Object.Instantiate(s, creationPoint, Quaternion.identity);
								
								break;
							}
						}
					}
					else
					{
						prefabPart = (Transform)Object.Instantiate(itemForeach, creationPoint, Quaternion.identity);
					}
					
					prefabPart.gameObject.layer = LayerMask.NameToLayer("3DListObject");
					prefabPart.gameObject.AddComponent(typeof(SphereCollider));
					((SphereCollider)prefabPart.gameObject.GetComponent(typeof(SphereCollider))).radius = -(nmbrOfItems/40f)+0.55f;
					
					prefabPart.localScale = new Vector3(0.25f, 0.25f, 0.25f);
					Object.Destroy(prefabPart.FindChild("EditorCollision").gameObject);
					
					startingPoint.y -= arraySpace;
					creationPoint = cam.ScreenToWorldPoint(new Vector3(Screen.width * startingPoint.x,
																   Screen.height * startingPoint.y,
																   cam.nearClipPlane));
					
					prefabPart.parent = listPrefab.transform;
					
					gameObjectList[creationCounter] = prefabPart.gameObject;
					
					creationCounter++;
					
					if (prefabPart.name.Contains("Flipper"))
					{
						Object.Destroy(prefabPart.FindChild("Object").FindChild("Joint").GetComponent(typeof(FlipperLogic)));
						Object.Destroy(prefabPart.FindChild("Object").FindChild("Joint").GetComponent(typeof(HingeJoint)));
						Object.Destroy(prefabPart.FindChild("Object").FindChild("Joint").GetComponent(typeof(Rigidbody)));
						Object.Destroy(prefabPart.FindChild("Object").FindChild("Joint").FindChild("AIrange").GetComponent(typeof(AILogic)));
						prefabPart.FindChild("Object").transform.Rotate(new Vector3(15, -45, 0));
					}
					else
						if (prefabPart.name.Contains("Bumper") && !prefabPart.name.Contains("Triangle"))
							prefabPart.FindChild("Object").transform.Rotate(new Vector3(-40, 0, 45));
						else
							if (prefabPart.name.Contains("Pin"))
								prefabPart.FindChild("Object").transform.Rotate(new Vector3(40, 0, 45));
							else
								prefabPart.FindChild("Object").transform.Rotate(new Vector3(15, 0, 45));
					
					
					if (creationCounter > nmbrOfItems)
					{
						prefabPart.gameObject.SetActiveRecursively(false);
					}
					else
					{
						bottomItemListPosition++;
					}	
					
					break;	
				}
			}
		}
		
		if (gameObjectList.Length == 1)
			lengthBetweenItems = 0;
		else if (horizontal)
			lengthBetweenItems = Mathf.Abs(gameObjectList[0].transform.position.x - gameObjectList[1].transform.position.x);
		else
			lengthBetweenItems = Mathf.Abs(gameObjectList[0].transform.position.z - gameObjectList[1].transform.position.z);
		topItemPos = gameObjectList[0].transform.position;
	}
	
	public virtual void deactivate()
	{
		for (int d = 0; d < gameObjectList.Length; d++)
		{
			Object.Destroy(gameObjectList[d]);
		}
			
		Object.Destroy(bgo);
		
		Object.Destroy(listPrefab.gameObject);
	}

	public virtual void unlockList () {
		
	}
	
	public virtual void hide()
	{
		listPrefab.gameObject.SetActiveRecursively(false);
		
		bgo.SetActiveRecursively(false);
	}
	
	public virtual void show()
	{
		listPrefab.gameObject.active = true;
		
		for (int r = 0; r < gameObjectList.Length; r++)
			if (gameObjectList[r].transform.position.z > topItemPos.z + lengthBetweenItems || !(gameObjectList[r].transform.position.z
			 >= topItemPos.z - (lengthBetweenItems * nmbrOfItems)))
				gameObjectList[r].SetActiveRecursively(false);
			else
				gameObjectList[r].SetActiveRecursively(true);
		
		bgo.SetActiveRecursively(true);
	}
	
	private void setBackground()
	{
		bgo = (GameObject)Object.Instantiate(bg.gameObject, listPrefab.position, listPrefab.rotation);
		
		bgo.transform.localScale = new Vector3(0.024f, 0.1f, 0.15f);
		Vector3 bgoPosition = bgo.transform.position;
		bgoPosition.z -= 0.145f;
		bgoPosition.y -= 0.1f;
		bgoPosition.x += 0.01f;
		bgo.transform.position = bgoPosition;
		
		if (horizontal)
			bgo.transform.Rotate(new Vector3(0, 0, 90));
	}
}
