/*
 * Builds world-space 3D buttons in front of a camera from the `UIbuttoninfo` entries in `buttons`,
 * and turns mouse or touch presses on them into a returned selection. `Initialize` creates one
 * instance per entry in the same order, so `buttonInstances[i]` always pairs with `buttons[i]`;
 * most methods walk both in step with the shared `counter` field. `OnActivate` builds the
 * instances lazily and sends each animated child an Enter or Wait message. The owner calls
 * `OnUpdate` every frame: it advances flashing, applies queued deactivations, and, once
 * `enableInput` has been called, returns `[UIbuttoninfo, GameObject]` for a completed click or
 * null otherwise. `OnDeactivate` destroys the instances, so the next `OnActivate` rebuilds them.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class StateUI : MonoBehaviour
{
    public Camera cam;
    public UIbuttoninfo[] buttons;
    public UnityEngine.Transform parent;
    public bool groupToParent;
    public float flashTime;
    public float flashFreq;
    public UnityEngine.Color flashColor;
    public UnityEngine.Color oldColor;
    public UnityEngine.Color selectingColor;
    private bool isInit;
    private bool inputHit;
    private UnityScript.Lang.Array buttonInstances;
    private UnityEngine.GameObject tempObject;
    private UnityEngine.Ray ray;
    private RaycastHit hit;
    /// <summary>
    /// Shared loop index that keeps `buttons` and `buttonInstances` aligned; each method resets it
    /// to 0 before use.
    /// </summary>
    private int counter;
    private Touch touch;
    private Vector3 moved;
    /// <summary>
    /// The raycast hit from the initial press on a UIButton; a new empty `RaycastHit` (no collider)
    /// means nothing is currently pressed.
    /// </summary>
    private RaycastHit clickedButton;
    /// <summary>
    /// Set by `checkInput` when a press is cancelled; `OnUpdate` then re-shows the pressed button's
    /// GUIplane and clears both this flag and `clickedButton`.
    /// </summary>
    private bool resetButtonColor;
    /// <summary>
    /// True between a press on a UIButton and its release or cancellation; it switches `checkInput`
    /// from press detection to hold/release tracking.
    /// </summary>
    private bool itemSelected;
    /// <summary>
    /// Starts true, so `OnUpdate` ignores presses until `enableInput` is called.
    /// </summary>
    private bool inputDisabled;
    private float flashTimer;
    private bool flashingAButton;
    private UnityEngine.GameObject buttonToFlash;
    private float lastTime;
    /// <summary>
    /// Names queued by the WithAnim deactivations; `OnUpdate` deactivates them once
    /// `deactivateTimer` runs out, which gives their Exit message time to play.
    /// </summary>
    private UnityScript.Lang.Array buttonsDeactivated;
    /// <summary>
    /// Countdown in seconds; it only decreases while the queue is non-empty and is reset to 0.5
    /// after each flush.
    /// </summary>
    private float deactivateTimer;
    private bool deactivateAllButtonsWithAnim;
    /// <summary>
    /// Set only for the duration of `OnActivateWithWait`, so animated children receive Wait instead
    /// of Enter.
    /// </summary>
    private bool noEnterAnim;
    private bool inputGotten;

    /// <summary>
    /// Input starts disabled and default button sound starts on.
    /// </summary>
    public StateUI()
    {
        buttonInstances = new UnityScript.Lang.Array();
        clickedButton = new RaycastHit();
        inputDisabled = true;
        buttonsDeactivated = new UnityScript.Lang.Array();
        deactivateTimer = 0.5f;
        defaultButtonSound = true;
    }
    
    #region framework functions
    // virtual methods
	public virtual void Initialize()
	{
	    this.counter = 0;
	    // Destroys any earlier instances and starts a fresh array, so calling this again never
	    // leaves duplicates or shifts the index pairing.
	    if (this.buttonInstances.length > 0)
	    {
	        UnityEngine.GameObject tempObject = null;
	        for (int i = 0; i < this.buttonInstances.length; i++)
	        {
				tempObject = this.buttonInstances[i] as UnityEngine.GameObject;
	        	UnityEngine.Object.Destroy(tempObject);
	        }
	        this.buttonInstances = new UnityScript.Lang.Array();
	    }
	    foreach (UIbuttoninfo button in this.buttons)
	    {
	        // `x` and `y` are fractions of the screen and `z` is a multiple of the near clip
	        // distance. For example, `x`=0.5, `y`=0.25 and `z`=2 on a 1920x1080 screen with near
	        // plane 0.3 gives screen point (960, 270, 0.6), which is 0.6 units in front of the
	        // camera; `posOffset` is then added in world space.
	        this.tempObject = UnityEngine.GameObject.Instantiate(button.prefab.gameObject, this.cam.ScreenToWorldPoint(new UnityEngine.Vector3(UnityEngine.Screen.width * button.x, UnityEngine.Screen.height * button.y, this.cam.nearClipPlane * button.z)) + button.posOffset, this.cam.transform.localRotation) as UnityEngine.GameObject;
	        // Turns the instance to face the camera, using the camera's up so the button is not
	        // rolled.
	        this.tempObject.transform.LookAt(this.cam.transform, this.cam.transform.up);
	        this.tempObject.transform.localScale = button.scale;
	        // Each direct child first gets `rotateButton`, then the whole instance gets
	        // `rotateWhole`; this lets the visible part be tilted separately from the group.
	        IEnumerator enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(this.tempObject.transform);
			while (enumerator.MoveNext())
			{
				UnityEngine.Transform child = (UnityEngine.Transform)enumerator.Current;
				child.Rotate(button.rotateButton);
			}

	        this.tempObject.transform.Rotate(button.rotateWhole);
	        // If `groupToParent` is set but `parent` is null, the instance stays at the scene
	        // root; otherwise it is parented to the camera so it follows it.
	        if (this.groupToParent)
	        {
	            if (this.parent != null)
	            {
	                this.tempObject.transform.parent = this.parent.transform;
	            }
	        }
	        else
	        {
	            this.tempObject.transform.parent = this.cam.transform;
	        }
	        // Buttons marked inactive are still created and stored, only hidden, so indices keep
	        // matching `buttons`.
	        this.buttonInstances.Add(this.tempObject);
	        if (!button.active)
	        {
	            this.tempObject.SetActiveRecursively(false);
	        }
	    }
	    this.isInit = true;
	}
	
	/// <summary>
	/// Activates without playing entry animations; the flag is cleared right after, so later calls
	/// animate normally.
	/// </summary>
	public virtual void OnActivateWithWait()
	{
		noEnterAnim = true;
		this.OnActivate();
		noEnterAnim = false;
	}
	
	public virtual void OnActivate()
	{
		// Drops any pending deferred deactivation, so an Exit queued before reactivation cannot
		// hide buttons afterwards.
		this.buttonsDeactivated = new UnityScript.Lang.Array();
	    this.deactivateTimer = 0.5f;
	    this.deactivateAllButtonsWithAnim = false;
		if (this.flashingAButton)
		{
			resetFlash();
			this.flashingAButton = false;
		}
		// The first activation, or the first after `OnDeactivate`, instantiates everything; later
		// ones only reuse the existing instances.
		if (!this.isInit)
		{
	    	this.Initialize();
		}
		else
		{
			this.counter = 0;
		}
		IEnumerator enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(this.buttonInstances);
		while (enumerator.MoveNext())
		{
			UnityEngine.GameObject gameObject = (UnityEngine.GameObject)enumerator.Current;
			// Buttons whose info says inactive are left as they are, not forced off.
			if (this.buttons[counter].active)
			{
				gameObject.SetActiveRecursively(true);
			}
	        if (this.buttons[counter].animate)
	        {
	            IEnumerator enumerator1 = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(gameObject.transform);
	            while (enumerator1.MoveNext())
	            {
	                UnityEngine.Transform transform = (UnityEngine.Transform)enumerator1.Current;
					if(noEnterAnim)
						transform.gameObject.SendMessage("Wait", SendMessageOptions.DontRequireReceiver);
					else
	                	transform.gameObject.SendMessage("Enter", SendMessageOptions.DontRequireReceiver);
	            }
	        }
	        this.counter++;
		}
	}
	
	/// <summary>
	/// Clears `groupToParent`, so the next rebuild parents to the camera unless `initToParent` is
	/// called again.
	/// </summary>
	public virtual void OnDeactivate()
	{
		this.groupToParent = false;
		this.resetFlash();
	    if (this.isInit)
	    {
	        this.counter = 0;
	        IEnumerator enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(this.buttonInstances);
	        while (enumerator.MoveNext())
	        {
				UnityEngine.GameObject gameObject = (UnityEngine.GameObject)enumerator.Current;
	            // `DestroyImmediate` removes the objects at once, within this call, before
	            // `isInit` is cleared.
	            UnityEngine.Object.DestroyImmediate(gameObject);
	            this.counter++;
	        }
	        this.isInit = false;
	    }
	}
	
	/// <summary>
	/// Per-frame driver, in this order: flash, deferred deactivation, then input. It returns a
	/// two-element array (button info, then the clicked child GameObject) on the frame a click
	/// completes, and null otherwise.
	/// </summary>
	public virtual UnityScript.Lang.Array OnUpdate()
	{
		if (this.flashingAButton)
		{
		    this.flashTimer -= UnityEngine.Time.deltaTime;
		    if (this.flashTimer > 0)
		    {
		        this.flickFlash();
		    }
		    else
		    {
		        this.resetFlash();
		    }
		}
		if (this.buttonsDeactivated.length > 0)
		{
		    this.deactivateTimer -= UnityEngine.Time.deltaTime;
		    if (this.deactivateTimer <= 0)
		    {
		        // Every queued name is applied in one go; for each popped name the whole `buttons`
		        // list is rescanned, so duplicate names in `buttons` are all deactivated.
		        while (this.buttonsDeactivated.length > 0)
		        {
					string name = (string)this.buttonsDeactivated.Pop();
		            this.counter = 0;
		            foreach (UIbuttoninfo button in this.buttons)
		            {
		                if (button.name.Equals(name))
		                {
							UnityEngine.GameObject gameObject = (UnityEngine.GameObject)this.buttonInstances[this.counter];
		                    gameObject.SetActiveRecursively(false);
		                    button.active = false;
		                }
		                this.counter++;
		            }
		        }
		        this.deactivateTimer = 0.5f;
		    }
		}
		if (!this.inputDisabled)
		{
		    // `checkInput` returns true only on release over a still-selected button; `inputHit`
		    // then stays set until a matching child collider is found.
		    if (this.checkInput())
		    {
		        this.inputHit = true;
		    }
		    this.counter = 0;
		    IEnumerator enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(this.buttonInstances);
		    while (enumerator.MoveNext())
		    {
				UnityEngine.GameObject buttonInstance = (UnityEngine.GameObject)enumerator.Current;
		        IEnumerator enumerator1 = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(buttonInstance.transform);
		        while (enumerator1.MoveNext())
		        {
		            UnityEngine.Transform transform = (UnityEngine.Transform)enumerator1.Current;
		            if (this.inputHit)
		            {
		                // The clickable collider sits on a direct child of each instance, so `hit`
		                // is compared against every child's collider.
		                if (this.hit.collider.Equals(transform.gameObject.collider))
		                {
		                    IEnumerator enumerator_children = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(transform);
		                    while (enumerator_children.MoveNext())
		                    {
		                        UnityEngine.Transform transform_child = (UnityEngine.Transform)enumerator_children.Current;
		                        // GUIplane is a grandchild of the instance. Showing it again
		                        // undoes the pressed look that was set while the button was held.
		                        if (transform_child.name.Equals("GUIplane"))
		                        {
		                            transform_child.renderer.enabled = true;
									if(defaultButtonSound)
										this.playButtonSound(1);
		                        }
		                    }
		                    this.resetButtonColor = false;
		                    this.itemSelected = false;
		                    this.inputHit = false;
		                    this.clickedButton = new RaycastHit();
		                    UnityScript.Lang.Array arr = new UnityScript.Lang.Array();
		                    arr.Push(this.buttons[counter]);
		                    arr.Push(transform.gameObject);
		                    // Returning here skips the Wait handling for the remaining buttons on
		                    // this frame.
		                    return arr;
		                    
		                }
		            }
		            else
		            {
						// While nothing is pressed, or this child has no collider, the rest of
						// this instance's children are skipped.
						if ((RuntimeServices.EqualityOperator(this.clickedButton, null) || transform == null) || (this.clickedButton.collider == null || transform.collider == null))
		                {
		                    break;
		                }
		                if (this.clickedButton.collider.Equals(transform.gameObject.collider))
		                {
		                    IEnumerator enumerator_children = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(transform);
		                    while (enumerator_children.MoveNext())
		                    {
		                        UnityEngine.Transform transform_child = (UnityEngine.Transform)enumerator_children.Current;
		                        // While the button is held its GUIplane is hidden as pressed
		                        // feedback; after a cancel it is shown again.
		                        if (transform_child.name.Equals("GUIplane"))
		                        if (!(this.resetButtonColor))
		                        {
		                            transform_child.renderer.enabled = false;
		                        }
		                        else
		                        {
		                            transform_child.renderer.enabled = true;
		                        }
		                    }
		                    if (this.resetButtonColor)
		                    {
		                        this.clickedButton = new RaycastHit();
		                        this.resetButtonColor = false;
		                    }
		                }
		            }
		        }
		        if (this.buttons[counter].animate)
		        {
		            IEnumerator enumerator2 = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(buttonInstance.transform);
		            while (enumerator2.MoveNext())
		            {
		                UnityEngine.Transform transform = (UnityEngine.Transform)enumerator2.Current;
		                // Children whose Animation has stopped, for example after an Enter clip
		                // ends, are told to Wait.
		                if (!(transform.gameObject.animation.isPlaying))
		                {
		                    transform.gameObject.SendMessage("Wait", SendMessageOptions.DontRequireReceiver);
		                }
		            }
		        }
		        this.counter++;
		    }
		}
		return null;
	}
    #endregion
    
    #region global framework function
    // player interaction methods
    private bool checkInput()
    {
        this.inputGotten = false;
        if (!(this.itemSelected))
        {
            // When multi-touch is enabled only touches are read here, and only the first touch is
            // used; mouse clicks are not checked in that case.
            if (UnityEngine.Input.multiTouchEnabled)
            {
                if (UnityEngine.Input.touchCount > 0)
                {
                    this.touch = UnityEngine.Input.touches[0];
                    this.ray = UnityEngine.Camera.main.ScreenPointToRay((UnityEngine.Vector3)touch.position);
                    inputGotten = true;
                }
            }
            else if (UnityEngine.Input.GetMouseButtonDown(0))
            {
                this.ray = UnityEngine.Camera.main.ScreenPointToRay(UnityEngine.Input.mousePosition);
                inputGotten = true;
            }
            if (inputGotten)
            {
                if (UnityEngine.Physics.Raycast(this.ray, out this.hit))
                {
                    if (this.hit.transform.gameObject.tag.Equals("UIButton"))
                    {
						this.clickedButton = this.hit;
                        this.itemSelected = true;
                    }
                }
            }
            return false;
        }
        else
        {
            if (UnityEngine.Input.GetMouseButtonUp(0))
            {
                return true;
            }
            else if (UnityEngine.Input.GetMouseButton(0))
            {
                this.ray = UnityEngine.Camera.main.ScreenPointToRay(UnityEngine.Input.mousePosition);
                if (UnityEngine.Physics.Raycast(this.ray, out this.hit))
                {
                    if (!(this.clickedButton.collider.Equals(this.hit.collider)))
                    {
                        this.itemSelected = false;
                        this.resetButtonColor = true;
                    }
                }
                else
                {
                    this.itemSelected = false;
                    this.resetButtonColor = true;
                }
            }
            else
            {
                this.itemSelected = false;
                this.resetButtonColor = true;
            }
            return false;
        }
    }
    
    // Button actions
    public virtual void DeactivateAllButtonsWithAnim()
    {
        counter = 0;
        foreach (UIbuttoninfo button in this.buttons)
        {
            UnityEngine.GameObject buttonObject = (UnityEngine.GameObject)this.buttonInstances[this.counter];
            buttonObject.transform.GetChild(0).SendMessage("Exit", SendMessageOptions.DontRequireReceiver);
            this.buttonsDeactivated.Add(button.name);
            this.counter++;
        }
        this.deactivateAllButtonsWithAnim = true;
    }
    
    /// <summary>
    /// Turns every instance off right away and marks its info inactive, so `OnActivate` will not
    /// bring them back.
    /// </summary>
    public virtual void DeactivateAllButtons()
    {
        this.counter = 0;
        foreach (UIbuttoninfo button in this.buttons)
        {
            UnityEngine.GameObject buttonObject = (UnityEngine.GameObject)this.buttonInstances[this.counter];
            buttonObject.SetActiveRecursively(false);
            button.active = false;
            this.counter++;
        }
    }
    
    /// <summary>
    /// Clears the deferred-deactivation queue, so a pending animated deactivation cannot hide the
    /// buttons turned on here.
    /// </summary>
    public virtual void ActivateAllButtonsWithAnim()
    {
        counter = 0;
        foreach (UIbuttoninfo button in this.buttons)
        {
            UnityEngine.GameObject buttonObject = (UnityEngine.GameObject)this.buttonInstances[this.counter];
            buttonObject.SetActiveRecursively(true);
            buttonObject.transform.GetChild(0).SendMessage("Enter", SendMessageOptions.DontRequireReceiver);
            button.active = true;
            this.counter++;
            this.buttonsDeactivated.Clear();
        }
    }
    
    public virtual void ActivateAllButtons()
    {
        counter = 0;
        foreach (UIbuttoninfo button in this.buttons)
        {
            UnityEngine.GameObject buttonObject = (UnityEngine.GameObject)this.buttonInstances[this.counter];
            buttonObject.SetActiveRecursively(true);
            button.active = true;
            this.counter++;
        }
    }
    
    /// <summary>
    /// The name is queued even if no entry matches it or no instances exist yet; Exit is sent only
    /// to a matching, existing instance.
    /// </summary>
    public virtual void DeactivateButtonWithAnim(string name)
	{
	    this.buttonsDeactivated.Add(name);
	    this.counter = 0;
	    foreach (UIbuttoninfo button in this.buttons)
	    {
	        if (button.name.Equals(name) && this.buttonInstances.length > 0)
	        {
	            UnityEngine.GameObject buttonInstance = (UnityEngine.GameObject)this.buttonInstances[this.counter];
	            buttonInstance.transform.GetChild(0).SendMessage("Exit", SendMessageOptions.DontRequireReceiver);
	        }
	        this.counter++;
	    }
	}
	
	public virtual void DeactivateButton(string name)
	{
	    this.counter = 0;
	    foreach (UIbuttoninfo button in this.buttons)
	    {
	        if (button.name.Equals(name))
	        {
	            UnityEngine.GameObject buttonInstance = (UnityEngine.GameObject)this.buttonInstances[this.counter];
	            buttonInstance.SetActiveRecursively(false);
	            button.active = false;
	        }
	        this.counter++;
	    }
	}
	
	/// <summary>
	/// `index` must be valid for both `buttons` and `buttonInstances`.
	/// </summary>
	public virtual void DeactivateButton(int index)
	{
		UIbuttoninfo button = this.buttons[index];
	    button.active = false;
	    UnityEngine.GameObject buttonInstance = (UnityEngine.GameObject)this.buttonInstances[index];
        buttonInstance.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Removing the name from the queue cancels a pending animated deactivation. If instances don't
	/// exist yet, only the info is marked active, and `Initialize` will then show the button.
	/// </summary>
	public virtual void ActivateButtonWithAnim(string name)
    {
        this.counter = 0;
        foreach (UIbuttoninfo button in this.buttons)
        {
            if (button.name.Equals(name))
            {
                if (this.buttonInstances.length > 0)
                {
                    UnityEngine.GameObject buttonInstance = (UnityEngine.GameObject)this.buttonInstances[this.counter];
                    buttonInstance.SetActiveRecursively(true);
                    buttonInstance.transform.GetChild(0).SendMessage("Enter", SendMessageOptions.DontRequireReceiver);
					this.buttonsDeactivated.Remove(button.name);
                }
                button.active = true;
            }
            this.counter++;
        }
    }

    public virtual void ActivateButton(string name)
    {
        this.counter = 0;
        foreach (UIbuttoninfo button in this.buttons)
        {
            if (button.name.Equals(name))
            {
                if (this.buttonInstances.length > 0)
                {
                    UnityEngine.GameObject buttonInstance = (UnityEngine.GameObject)this.buttonInstances[this.counter];
                    buttonInstance.SetActiveRecursively(true);
                }
                button.active = true;
            }
            this.counter++;
        }
    }

    public virtual void ActivateButton(int index)
    {
        UIbuttoninfo button = this.buttons[index];
        button.active = true;
        if (!(RuntimeServices.EqualityOperator(this.buttonInstances, null)))
        {
            UnityEngine.GameObject buttonInstance = (UnityEngine.GameObject)this.buttonInstances[index];
            buttonInstance.SetActiveRecursively(true);
        }
    }

    /// <summary>
    /// Reparents the current instances under `parent` and sets `groupToParent`, so a later
    /// `Initialize` uses `parent` too.
    /// </summary>
    public virtual void initToParent()
    {
        if (!(RuntimeServices.EqualityOperator(this.buttonInstances, null)))
        {
			this.groupToParent = true;
            IEnumerator enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(this.buttonInstances);
            while (enumerator.MoveNext())
            {
                UnityEngine.GameObject buttonInstance = (UnityEngine.GameObject)enumerator.Current;
                buttonInstance.transform.parent = this.parent;
            }
        }
    }
    
    // accessors
    public virtual UnityScript.Lang.Array getGameObjects()
    {
        return this.buttonInstances;
    }
    
    public virtual UIbuttoninfo[] getButtonInfos()
    {
        return this.buttons;
    }
    
    /// <summary>
    /// `name` must match an entry in `buttons`; otherwise `getItemIndex` gives -1.
    /// </summary>
    public virtual UnityEngine.GameObject getButton(string name)
    {
        int itemIndex = this.getItemIndex(name);
        return ((UnityEngine.GameObject)this.buttonInstances[itemIndex]);
    }
    
    public virtual UIbuttoninfo getButtonInfo(string name)
    {
        int itemIndex = this.getItemIndex(name);
        return (this.buttons[itemIndex]);
    }
    
    /// <summary>
    /// Returns the first match when names repeat, or -1 when none match.
    /// </summary>
    private int getItemIndex(string name)
    {
        int counter = 0;
        foreach (UIbuttoninfo button in this.buttons)
        {
            if (button.name.Equals(name))
            {
                return counter;
            }
            counter++;
        }
        return -1;
    }
    
    /// <summary>
    /// For the entry named "Xp", writes `PlayerWrapper.getGoldCoins()` into the "money" TextMesh
    /// and narrows its x scale as the number grows. For example, 500 gives 0.05, 5000 gives 0.04
    /// and 5,000,000 gives 0.03; values from 10000 to 100000 inclusive keep the current scale.
    /// </summary>
    public virtual void updateXp()
    {
        int counter = 0;
        UnityEngine.GameObject temp = null;
        foreach (UIbuttoninfo button in this.buttons)
        {
            if (button.name.Equals("Xp"))
            {
                temp = (UnityEngine.GameObject)this.buttonInstances[counter];
                UnityEngine.Transform transformXpNmbr = temp.transform.FindChild("MoneyButtonPrefab").transform.FindChild("money");
                ((UnityEngine.TextMesh)transformXpNmbr.GetComponent("TextMesh")).text = PlayerWrapper.getGoldCoins().ToString();
                if (PlayerWrapper.getGoldCoins() > 100000)
                {
					Vector3 scale = transformXpNmbr.localScale;
					scale.x =0.03f;
					transformXpNmbr.localScale = scale;

                    if (PlayerWrapper.getGoldCoins() > 10000000)
                    {
						Vector3 adjustedScale = transformXpNmbr.localScale;
						adjustedScale.x = .02f;
						transformXpNmbr.localScale = adjustedScale;
                    }
                }
                else if (PlayerWrapper.getGoldCoins() < 10000)
                {
					Vector3 scale = transformXpNmbr.localScale;
					scale.x =0.04f;
					transformXpNmbr.localScale = scale;
                    if (PlayerWrapper.getGoldCoins() < 1000)
                    {
						Vector3 adjustedScale = transformXpNmbr.localScale;
						adjustedScale.x = 0.05f;
						transformXpNmbr.localScale = adjustedScale;
                    }
                }
            }
            else if (button.name.Equals("XpTitle"))
            {
                temp = (UnityEngine.GameObject)this.buttonInstances[counter];
                UnityEngine.Transform transformXpNmbr = temp.transform.FindChild("XpTitle").transform.FindChild("CurrentXpNmbr");
                ((UnityEngine.TextMesh)transformXpNmbr.GetComponent("TextMesh")).text = PlayerWrapper.getGoldCoins().ToString();
            }
            counter++;
        }
    }
    
    /// <summary>
    /// Shows the count of missions done plus one. For example, 4 done gives "Mission  5", with two
    /// spaces, in the Count text under the Title button's first child.
    /// </summary>
    public virtual void updateMissionCount()
    {
        UnityEngine.GameObject temp = null;
        temp = this.getButton("Title");
        int num = PlayerWrapper.getMissionsDone() + 1;
        ((UnityEngine.TextMesh)temp.transform.GetChild(0).FindChild("Count").GetComponent("TextMesh")).text = RuntimeServices.op_Addition("Mission  ", num.ToString());
    }
    // modification methods
    public virtual Vector3 moveButton(string str, float x, float y, float z)
    {
        UnityEngine.GameObject temp = null;
        temp = this.getButton(str);
        Vector3 res = temp.transform.position;
        temp.transform.position = cam.ScreenToWorldPoint(new Vector3(UnityEngine.Screen.width * x, UnityEngine.Screen.height * y, cam.nearClipPlane * z));
        return res;
    }
    
    public virtual Vector3 moveButton(string str, Vector3 v)
    {
        UnityEngine.GameObject temp = null;
        temp = this.getButton(str);
        Vector3 res = temp.transform.position;
        temp.transform.position = v;
        return res;
    }
    
    public virtual void disableInput()
    {
        if (!(this.inputDisabled))
        {
            this.inputDisabled = true;
        }
    }
    
    public virtual void enableInput()
    {
        if (this.inputDisabled)
        {
            this.inputDisabled = false;
        }
    }

    /// <summary>
    /// Input is disabled first, so no click can be returned during the exit. Only active, animated
    /// buttons get Exit; the objects themselves stay active.
    /// </summary>
    public virtual void exitUI()
    {
        this.disableInput();
        this.resetFlash();
        this.counter = 0;
        IEnumerator enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(this.buttonInstances);
        while (enumerator.MoveNext())
        {
			UnityEngine.GameObject gameObject = (UnityEngine.GameObject)enumerator.Current;
	        if ((this.buttons[counter].active && this.buttons[counter].animate))
	        {
	            gameObject.transform.GetChild(0).SendMessage("Exit", SendMessageOptions.DontRequireReceiver);
	        }
	        this.counter++;
		}
    }
    #endregion
    
    #region sfx & vfx functions

    /// <summary>
    /// A `flashTime` of 0 or less falls back to 2 seconds. The GUIplane is hidden at once, and
    /// `lastTime` starts at the full timer.
    /// </summary>
    public virtual void flashButton(string name)
    {
        if (this.flashTime > 0)
        {
            this.flashTimer = this.flashTime;
        }
        else
        {
            this.flashTimer = 2;
        }
        this.lastTime = this.flashTimer;
        this.flashingAButton = true;
        this.buttonToFlash = this.getButton(name);
        foreach (UnityEngine.Transform child in this.buttonToFlash.transform.GetChild(0))
        {
            if (child.name.Equals("GUIplane"))
            {
                child.renderer.enabled = false;
            }
        }
    }

    /// <summary>
    /// Shows the GUIplane again on the last flashed button, if any, and stops flashing.
    /// </summary>
    void resetFlash()
    {
        if (this.buttonToFlash)
        {
            foreach (UnityEngine.Transform child in this.buttonToFlash.transform.GetChild(0))
            {
                if (child.name.Equals("GUIplane"))
                {
                    child.renderer.enabled = true;
                }
            }
        }
        this.flashingAButton = false;
    }

    /// <summary>
    /// Toggles the GUIplane each time `flashFreq` seconds have passed since the last toggle. With
    /// `flashTime` 1 and `flashFreq` 0.25, it shows at 0.75 s left, hides at 0.5 and shows at 0.25;
    /// `resetFlash` then runs when the timer reaches 0.
    /// </summary>
    void flickFlash()
    {
        // A non-positive frequency is replaced with 0.5, and that value is kept for later flashes.
        if (this.flashFreq <= 0)
        {
            this.flashFreq = 0.5f;
        }
        if (!((this.lastTime - this.flashTimer) < this.flashFreq))
        {
            this.lastTime = this.flashTimer;
            foreach (UnityEngine.Transform child in this.buttonToFlash.transform.GetChild(0))
            {
                if (child.name.Equals("GUIplane"))
                {
                    child.renderer.enabled = !child.renderer.enabled;
                }
            }
        }
    }
    
	/// <summary>
	/// While true, `OnUpdate` plays sound 1 on each completed click; `useCustomSound` leaves the
	/// sound to the caller.
	/// </summary>
	bool defaultButtonSound;
	/// <summary>
	/// Only 1 and 2 play a sound; any other value does nothing.
	/// </summary>
	public virtual void playButtonSound(int sound)
	{
		if(sound == 1)
			SfxClips.instance.PlaySfx(SoundEffect.button1);
		if(sound == 2)
			SfxClips.instance.PlaySfx(SoundEffect.button2);
	}
	
	public virtual void setDefaultSound()
	{
		defaultButtonSound = true;
	}
	
	public virtual void useCustomSound()
	{
		defaultButtonSound = false;
	}
	
    #endregion
}
